/*
 * Ids of the join-a-room screen's layout elements.
 */
public enum GUILink_multiplayerjoinaroom
{
	table_top = 1,
	table_bottom = 2,
	server_name_title = 3,
	players_title = 4,
	show_text0 = 5,
	private_check = 6,
	private_text = 7,
	search_box = 8,
	search_text = 9,
	selected_server_label = 10,
	separator = 11,
	selected_server_name = 12,
	/// <summary>
	/// Each of the four room rows takes three consecutive ids (room, players, selection), so row n
	/// starts at 13 + 3(n-1); row 3 starts at 19.
	/// </summary>
	room_1 = 13,
	players_1 = 14,
	selection_1 = 15,
	room_2 = 16,
	players_2 = 17,
	selection_2 = 18,
	room_3 = 19,
	players_3 = 20,
	selection_3 = 21,
	room_4 = 22,
	players_4 = 23,
	selection_4 = 24
}
