/*
 * Base of the option screens that a SettingsManager holds as children. A screen is drawn only while
 * its manager is open: it starts enabled, so its OnEnable and OnDisable apply and store the saved
 * settings once at start, then follows the manager. Screens draw in front of the menus.
 */
using UnityEngine;

public abstract class SettingsScreen : MonoBehaviour
{
	public const int guiDepth = -10;

	public Texture2D fontGradient;
	protected SettingsManager manager;

	protected virtual void Awake()
	{
		manager = Hierarchy.GetComponentInParents<SettingsManager>(transform);
	}

	void Start()
	{
		enabled = manager.enabled;
	}

	protected virtual void OnGUI()
	{
		GUI.depth = guiDepth;
	}
}
