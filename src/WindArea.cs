using Pelnevia.Downhill.Environment.Weather;
using UnityEngine;

/// <summary>
/// Registers its wind parameters with GlobalWind while enabled.
/// </summary>
public class WindArea : MonoBehaviour {
    public WindParameter Parameters;

    private void OnEnable() {
        GlobalWind.RegisterArea(this);
    }

    private void OnDisable() {
        GlobalWind.UnregisterArea(this);
    }

    protected void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "windArea", true);
    }

    /// <summary>
    /// The frustum sits 4 units along the wind direction (x from sin, z from cos, as in GlobalWind)
    /// and is yawed by 180 plus the direction, so it faces back toward the area. A direction of 0
    /// puts it at +z facing -z.
    /// </summary>
    protected void OnDrawGizmosSelected() {
        var q = Quaternion.Euler(0f, 180f + Parameters.windDirection, 0f);
        Gizmos.matrix = Matrix4x4.TRS(transform.position + new Vector3(4f * Mathf.Sin(Parameters.windDirection * Mathf.Deg2Rad), 0f, 4f * Mathf.Cos(Parameters.windDirection * Mathf.Deg2Rad)), q, new Vector3(.4f, .4f, .4f));
        Gizmos.DrawFrustum(Vector3.zero, 40, 5, 0.001f, 1f);
        Gizmos.matrix = Matrix4x4.TRS(transform.position, q, new Vector3(.4f, .4f, 4f));
        Gizmos.DrawWireCube(CameraConstants.Zero, CameraConstants.One);
    }
}
