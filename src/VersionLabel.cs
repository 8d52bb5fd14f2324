/*
 * Sets the attached label to "Version " plus the build version, then removes itself.
 */
using TMPro;
using UnityEngine;

public class VersionLabel : MonoBehaviour
{
    private void Start()
    {
        TextMeshProUGUI label = GetComponent<TextMeshProUGUI>();
        label.text = "Version " + BuildInfo.GetVersion();
        Destroy(this);
    }
}
