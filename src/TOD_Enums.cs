using System;

/// <summary>
/// Color Space Options.
/// </summary>
public enum TOD_ColorSpaceType
{
    /// <summary>
    /// Members take implicit values from zero in declaration order. Unity stores enum fields as
    /// these integers, so inserting or reordering entries changes settings already saved in scenes.
    /// </summary>
    Auto,
    Linear,
    Gamma
}

/// <summary>
/// Color Range Options.
/// </summary>
public enum TOD_ColorRangeType
{
    Auto,
    HDR,
    LDR,
}

/// <summary>
/// Color Output Options.
/// </summary>
public enum TOD_ColorOutputType
{
    Raw,
    Dithered
}

/// <summary>
/// Reflection Options.
/// </summary>
public enum TOD_ReflectionType
{
    None,
    Cubemap,
}

/// <summary>
/// Fog Options.
/// </summary>
public enum TOD_FogType
{
	None,
	Color,
	Directional,
}

/// <summary>
/// Sky Quality Options.
/// </summary>
public enum TOD_SkyQualityType
{
    PerVertex,
    PerPixel
}

/// <summary>
/// Mesh Quality Options.
/// </summary>
public enum TOD_MeshQualityType
{
    /// <summary>
    /// Low, Medium and High are stored as 0, 1 and 2, so new levels belong at the end to keep saved
    /// values meaning the same level.
    /// </summary>
    Low,
    Medium,
    High
}

/// <summary>
/// Cloud Quality Options.
/// </summary>
public enum TOD_CloudQualityType
{
    Low,
    Medium,
    High
}

/// <summary>
/// Star Quality Options.
/// </summary>
public enum TOD_StarQualityType
{
    Low,
    Medium,
    High
}

/// <summary>
/// Moon Position Options.
/// </summary>
public enum TOD_MoonPositionType
{
    OppositeToSun,
    Realistic,
}

/// <summary>
/// Star Position Options.
/// </summary>
public enum TOD_StarsPositionType
{
    Static,
    Rotating,
}
