using System;
using UnityEngine;

/// <summary>
/// One item the backend keeps for the user (content uploaded before), as returned by FetchItems.
/// </summary>
[Serializable]
public class SocialItem
{
    [SerializeField]
    private string id;
    [SerializeField]
    private string kind;
    [SerializeField]
    private string name;
    [SerializeField]
    private string data;
    [SerializeField]
    private long timestamp;
}
