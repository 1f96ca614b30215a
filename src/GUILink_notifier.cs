/*
 * Ids of the notifier popup's layout rects.
 */
public enum GUILink_notifier
{
	notifier_background,
	notifier_text_1,
	notifier_text_2,
	notifier_subtext,
	notifier_button_ok,
	notifier_button_retry
}
