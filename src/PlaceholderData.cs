/// <summary>
/// Declares an empty public class with no fields, methods or behaviour.
/// </summary>
public class PlaceholderData
{
}
