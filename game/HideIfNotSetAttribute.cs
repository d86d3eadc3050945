using UnityEngine;

/// <summary>
/// Slightly modified version of the Unity decorator attribute that has different behavior:
/// Hides the property when other bool property is NOT set.
/// </summary>
public class HideIfNotSetAttribute : PropertyAttribute
{
    public HideIfNotSetAttribute(string boolProperty)
    {
        this.BoolProperty = boolProperty;
    }

    public string BoolProperty { get; private set; }
}
