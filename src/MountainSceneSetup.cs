/*
 * Scene component that, on Start, activates the GameObject of each TrackRoute in RouteSections;
 * because of ExecuteInEditMode this also happens in the editor. The other fields are not read
 * here.
 */
using UnityEngine;
using Pelnevia.Downhill;

[ExecuteInEditMode]
public class MountainSceneSetup : MonoBehaviour
{
    public Mountain.MountainInfo MountainDetails;

    public string SceneName;

    public TrackRoute[] RouteSections;


    [Range(0f, 360f)]
    public float CameraHeading;

    void Start()
    {
        EnableTerrain();
    }

    private void EnableTerrain()
    {
        for (int i = 0; i < RouteSections.Length; i++)
        {
            RouteSections[i].gameObject.SetActive(true);
        }
    }
}
