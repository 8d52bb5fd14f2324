/// <summary>
/// Tracks which streamed objects are in view. PrefabPoolManager keeps a field of this type for it
/// but decides visibility with its proximity queries, so no member of it is used.
/// </summary>
public class VisibilityTracker
{
}
