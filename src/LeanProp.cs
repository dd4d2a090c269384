using System;

/// <summary>This allows you to specify a property.</summary>
[Serializable]
public enum LeanProp
{
    position,
    localPosition,
    x,
    y,
    z,
    localX,
    localY,
    localZ,

    /// <summary>
    /// scale is 8 and color 9; adding members above renumbers them.
    /// </summary>
    scale,
    color,
}
