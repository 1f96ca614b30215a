/*
 * Ids of the multiplayer hub's layout elements.
 */
public enum GUILink_multiplayermainmenu
{
	join_room = 1,
	create_room = 2,
	current_rank_label = 3,
	current_rank = 4,
	games_won_label = 5,
	games_won = 6,
	win_pointlabel = 7,
	win_points = 8,
	ended_last_label = 9,
	ended_last = 10,
	highscore_button = 11,
	share_button = 12,
	separator_1 = 13,
	separator_2 = 14
}
