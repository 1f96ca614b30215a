/*
 * Ids of the in-game chat's send-message layout elements.
 */
public enum GUILink_multiplayersendmessage
{
	button_top = 1,
	button_middle_left_top = 2,
	button_middle_right_top = 3,
	button_middle_right_bottom = 4,
	button_middle_left_bottom = 5,
	button_botom = 6,
	message_icon = 7
}
