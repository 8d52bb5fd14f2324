using UnityEngine;

[System.Obsolete("Use GameConfig for global configuration values")]
public static class StreamingSettings
{
    // controls the distance from which on objects like level chunks, npcs etc. pop in
    public static float LoadDistance = 25f;
    /// <summary>
    /// Unload distance is smaller than load distance, which gives a band where a loaded object is
    /// neither loaded again nor dropped.
    /// </summary>
    public static float UnloadDistance = 12f;

    [System.Obsolete(
        "Load one section ahead, will be completely removed when switching to chunk based level loading system."
    )]
    public static bool PreloadNextSection = true;
}
