/*
 * Builds a row of navigation icons, one per menu section, with separator clones between them, and
 * fades or recolours that row. CreateNavigation fills m_navigationImages in section order. The
 * select and deselect methods index into that list, so CreateNavigation has to run before them.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameMenuNavigation : MonoBehaviour 
{
    [SerializeField] private GameObject m_navigationLayout = null;
    [SerializeField] private Image m_separator = null;

    /// <summary>
    /// Holds only the icon images, not the separators, so index i matches the i-th section passed
    /// to CreateNavigation.
    /// </summary>
    private List<Image> m_navigationImages = new List<Image>();

    private void CreateNavigation(List<GameMenuSection> subMenus)
    {
        // A single section gets no icons or separators at all.
        if (subMenus.Count > 1)
        {
            // Sibling slots start at 1 and alternate icon and separator; with three sections they
            // land at 1 icon, 2 separator, 3 icon, 4 separator, 5 icon.
            int count = 1;
            for (int i = 0; i < subMenus.Count; i++)
            {
                GameObject submenuObj = new GameObject();
                Image image = submenuObj.AddComponent<Image>();
                image.sprite = subMenus[i].NavigationIcon;
                submenuObj.transform.SetParent(m_navigationLayout.transform);
                submenuObj.transform.SetSiblingIndex(count);
                count++;
                submenuObj.transform.localScale = Vector3.one;
                image.preserveAspect = true;
                image.SetNativeSize();
                // The added button has no listener here.
                submenuObj.AddComponent<Button>();
                m_navigationImages.Add(image);
                
                if (i < subMenus.Count -1)
                {
                    // The clone copies the template's active state, so it is switched on
                    // explicitly.
                    GameObject sep = GameObject.Instantiate(m_separator.gameObject);
                    sep.SetActive(true);
                    sep.transform.SetParent(m_navigationLayout.transform);
                    sep.transform.SetSiblingIndex(count);
                    
                    count++;
                    sep.transform.localScale = Vector3.one;
                    sep.GetComponent<Image>().preserveAspect = true;
                    sep.GetComponent<Image>().SetNativeSize();
                }
            }
        }
    }

    private void ShowNavigation()
    {
        // Fades every child of the layout, separators included, to full alpha over half a second.
        for (int i = 0; i < m_navigationLayout.transform.childCount; i++)
        {
            m_navigationLayout.transform.GetChild(i).GetComponent<Image>().DOFade(1f, .5f);
            m_navigationLayout.transform.GetChild(i).GetComponent<TextMeshProUGUI>().DOFade(1f, .5f);
        }
    }

    private void HideNavigation()
    {
        for (int i = 0; i < m_navigationLayout.transform.childCount; i++)
        {
            m_navigationLayout.transform.GetChild(i).GetComponent<Image>().DOFade(0f, .5f);
            m_navigationLayout.transform.GetChild(i).GetComponent<TextMeshProUGUI>().DOFade(0f, .5f);
        }
    }

    private void SelectNavigationIcon(int screenNumber)
    {
        // Highlights the icon for a section index; DeselectNavigationIcon sets the same icon back
        // to white.
        m_navigationImages[screenNumber].color = ColorPalette.AccentGreen;
    }

    private void DeselectNavigationIcon(int screenNumber)
    {
        m_navigationImages[screenNumber].color = ColorPalette.White;
    }
}
