/*
 * Exposes, through static members of its singleton instance, the list of mountains copied from the
 * active game config, plus one selected mountain index and one selected track route index. Changes
 * to either selection go through private setters. Every track route lookup reads from the
 * currently selected mountain, so the mountain selection decides which routes the indices refer
 * to.
 */
using System.Collections.Generic;
using UnityEngine;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;

public class MountainManager : Singleton<MountainManager>
{
    public static int SelectedIndex { get { return Instance.selectedIndex; } }
 
    public static int Count { get { return Instance.mountains.Count; } }

    public static int SelectedTrackRoute { get { return Instance.selectedTrackRoute; } }

    public static int SelectedTrackRouteCount { get { return Instance.mountains[Instance.selectedIndex].trackRouteCount; } }
 
    public static bool IsEnabled { get { return Instance.isEnabled; } }

    public static Mountain GetMountainAt(int index)
    {
        return Instance.mountains[index];
    }

    public static Mountain FindMountainByName(string targetName)
    {
        // Matches the name exactly and case-sensitively; when nothing matches, List.Find returns
        // null.
        return Instance.mountains.Find(mountain => mountain.name.Equals(targetName));
    }

    public static Mountain GetSelectedMountain()
    {
        return Instance.mountains[SelectedIndex];
    }

    public static void MoveSelection(int offset)
    {
        int current, count, next;
       
        current = Instance.selectedIndex;
        count = Count;

        // Wraps by adding or subtracting the count once, so the result stays in range for offsets
        // from -count to count. For example, with 4 mountains at index 0, an offset of -1 gives -1
        // and then 3.
        next = current + offset;
        if (next < 0)
        {
            next += count;
        }

        if (next >= count)
        {
            next -= count;
        }

        Instance.SetSelectedIndex(next);
    }

    public static void SelectMountain(Mountain target)
    {
        Instance.SetSelectedIndex(target);
    }

    public static TrackRouteInfo GetSelectedTrackRoute()
    {
        return Instance.mountains[SelectedIndex].GetTrackRoute(Instance.selectedTrackRoute);
    }

    public static TrackRouteInfo GetTrackRoute(int index)
    {
        // The index is applied to the selected mountain's routes, not to the mountain list.
        return Instance.mountains[SelectedIndex].GetTrackRoute(index);
    }
    
    public static void SelectTrackRoute(int index)
    {
        Instance.SetSelectedTrackRoute(index);
    }

    public static void SetEnabled(bool enabled)
    {
        Instance.isEnabled = enabled;
    }
    
    protected override void Initialize()
    {
        LoadMountains();

        // Both selections point at the first entry once the list is loaded; until then the fields
        // hold -1.
        selectedIndex = 0;
        selectedTrackRoute = 0;
    }
    
    private void SetSelectedIndex(Mountain target)
    {
        int index;

        // Compares Unity instance IDs, so only the same object matches, not an equal copy.
        // FindIndex yields -1 when no entry matches, and that value is stored as is.
        index = mountains.FindIndex(mountain => mountain.GetInstanceID() == target.GetInstanceID());

        SetSelectedIndex(index);
    }

    private void SetSelectedIndex(int index)
    {
        selectedIndex = index;
    }

    private void SetSelectedTrackRoute(int index)
    {
        selectedTrackRoute = index;
    }

    private void LoadMountains()
    {
        mountains = new List<Mountain>();
        // A fresh list is filled from the config, so adding or removing entries here leaves the
        // config's collection unchanged.
        mountains.AddRange(GameConfig.ActiveConfig.includedMountains);
    }
	 
    private List<Mountain> mountains;
 
    private bool isEnabled;
 
    private int selectedIndex = -1;
 
    private int selectedTrackRoute = -1;
}
