/*
 * Wraps a GUIStyle in a ScriptableObject asset, and pairs a style with a string identifier, so
 * that styles can be stored as assets and looked up by name.
 */
using UnityEngine;

/// <summary>
/// Asset which can be used in the editor to define a named GUIStyle.
/// </summary>
public class GUIStyleAsset : ScriptableObject
{
	/// <summary>
	/// The GUIStyle.
	/// </summary>
	public GUIStyle guiStyle;
	
	/// <summary>
	/// Implicitly converts a GUIStyleAsset to a GUIStyle.
	/// </summary>
	/// <param name="guiasset">
	/// A <see cref="GUIStyleAsset"/> which will be implicitly converted.
	/// </param>
	public static implicit operator GUIStyle(GUIStyleAsset guiasset)
	{
		// A null asset makes this member access throw, so callers must pass a real asset.
		return guiasset.guiStyle;
	}
}

/// <summary>
/// Links GUIStyles to an identifier
/// </summary>
[System.Serializable]
public class GUIStyleDefinition
{
	/// <summary>
	/// Identifier for the GUIStyle.
	/// </summary>
	public string identifier;

	/// <summary>
	/// Associated GUIStyle
	/// </summary>
	public GUIStyle GUIstyle;
}
