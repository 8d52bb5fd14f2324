using System;
using UnityEngine;

/// <summary>
/// A piece of user content uploaded to the backend and kept there as one of the user's items.
/// </summary>
[Serializable]
public class UploadPayload
{
    [SerializeField]
    private string kind;
    [SerializeField]
    private string name;
    [SerializeField]
    private string data;

    public UploadPayload(string kind, string name, string data)
    {
        this.kind = kind;
        this.name = name;
        this.data = data;
    }

    public string Kind
    {
        get { return kind; }
    }

    public string Name
    {
        get { return name; }
    }

    public string Data
    {
        get { return data; }
    }
}
