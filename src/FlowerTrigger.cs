/*
 * Hides its TextMeshPro label at Start and shows it when the player enters, whatever the player ID
 * or collision flag.
 */
using TMPro;
using UnityEngine;

public class FlowerTrigger : PlayerTriggerBase
{
    
    [SerializeField] private TextMeshPro m_text;

    [SerializeField] private int m_flowerNumber;
    
    public override void OnPlayerEnter(int playerID, bool isCollision)
    {
        m_text.gameObject.SetActive(true);
    }

    private void Start()
    {
        m_text.gameObject.SetActive(false);
    }

    private void Update()
    {
        
    }
}
