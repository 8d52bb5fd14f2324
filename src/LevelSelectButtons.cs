/*
 * Holds one inspector-assigned level selection button reference and defines no behaviour.
 */
using UnityEngine;

public class LevelSelectButtons : MonoBehaviour {

    [SerializeField] GameObject m_levelSelectionButton;
}
