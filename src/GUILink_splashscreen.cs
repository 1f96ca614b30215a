/*
 * Ids of the splash screen's layout elements.
 */
public enum GUILink_splashscreen
{
	logo_splash = 1,
	splash_text = 2
}
