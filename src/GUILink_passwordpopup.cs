/*
 * Ids of the room password popup's layout elements.
 */
public enum GUILink_passwordpopup
{
	table_top = 1,
	table_bottom = 2,
	password_prompt = 3,
	password_textfield = 4,
	notification = 5,
	cancel_button = 6,
	join_button = 7
}
