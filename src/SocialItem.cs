using System;

/// <summary>
/// One item the backend keeps for the user (content uploaded before), as returned by FetchItems.
/// None of an item's fields is read, so none is declared.
/// </summary>
[Serializable]
public class SocialItem
{
}
