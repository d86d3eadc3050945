using UnityEngine;

/// <summary>
/// Slightly modified version of the Unity decorator attribute that has different behavior:
/// Hides the property when other bool property is set.
/// </summary>
public class HideIfSetAttribute : PropertyAttribute
{
    public HideIfSetAttribute(string boolProperty)
    {
        this.BoolProperty = boolProperty;
    }

    public string BoolProperty { get; private set; }
}
