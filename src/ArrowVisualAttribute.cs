using System;

/// <summary>
/// Marks a component as an input preview visual.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ArrowVisualAttribute : Attribute
{
}
