/*
 * Keeps the entries in the order AddEntry gave them and drives them from the EventBus. Focus
 * selects the first entry and subscribes four direction handlers; Unfocus deselects the current
 * entry and unsubscribes them, and disabling the group unfocuses it. Entries that are not a
 * SettingsEntry can still be selected, but Refresh and left and right skip them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The entries of one settings category. While focused (pad or keyboard navigation), up and down
/// move the selection between the entries and left and right step the selected entry's value.
/// </summary>
public class SettingsEntryGroup : MonoBehaviour
{
    private readonly List<SelectableButton> m_entries = new List<SelectableButton>();
    private int m_selectedIndex;
    private bool m_isFocused;

    public void AddEntry(SelectableButton entry)
    {
        m_entries.Add(entry);
    }

    public void Refresh()
    {
        for (int i = 0; i < m_entries.Count; i++)
        {
            SettingsEntry entry = m_entries[i] as SettingsEntry;
            if (entry != null)
            {
                entry.Refresh();
            }
        }
    }

    public void Focus()
    {
        // With no entries the group stays unfocused, so a later Unfocus also returns early and
        // never indexes the empty list.
        if (m_isFocused || m_entries.Count == 0)
        {
            return;
        }
        m_isFocused = true;
        // Each focus starts again at the first entry, whatever was selected before.
        m_selectedIndex = 0;
        m_entries[m_selectedIndex].OnSelect();
        EventBus.AddListener(InputAction2.Up, SelectPrevious);
        EventBus.AddListener(InputAction2.Down, SelectNext);
        EventBus.AddListener(InputAction2.Right, IncreaseSelected);
        EventBus.AddListener(InputAction2.Left, DecreaseSelected);
    }

    public void Unfocus()
    {
        if (!m_isFocused)
        {
            return;
        }
        m_isFocused = false;
        m_entries[m_selectedIndex].OnDeselect();
        EventBus.RemoveListener(InputAction2.Up, SelectPrevious);
        EventBus.RemoveListener(InputAction2.Down, SelectNext);
        EventBus.RemoveListener(InputAction2.Right, IncreaseSelected);
        EventBus.RemoveListener(InputAction2.Left, DecreaseSelected);
    }

    private void OnEnable()
    {
        // The entries show the options as they are each time the group is shown.
        Refresh();
    }

    private void OnDisable()
    {
        // Removes the bus listeners so that a hidden group no longer reacts to pad input.
        Unfocus();
    }

    private void SelectPrevious()
    {
        Select(Mathf.Max(0, m_selectedIndex - 1));
    }

    private void SelectNext()
    {
        // Clamped with no wrap: with three entries, Down at index 2 gives Min(2, 3) = 2, and
        // Select then ignores the unchanged index.
        Select(Mathf.Min(m_entries.Count - 1, m_selectedIndex + 1));
    }

    private void Select(int index)
    {
        if (index == m_selectedIndex)
        {
            return;
        }
        m_entries[m_selectedIndex].OnDeselect();
        m_selectedIndex = index;
        m_entries[m_selectedIndex].OnSelect();
    }

    private void IncreaseSelected()
    {
        SettingsEntry entry = m_entries[m_selectedIndex] as SettingsEntry;
        if (entry != null)
        {
            entry.Increase();
        }
    }

    private void DecreaseSelected()
    {
        SettingsEntry entry = m_entries[m_selectedIndex] as SettingsEntry;
        if (entry != null)
        {
            entry.Decrease();
        }
    }
}
