/*
 * Ids of the in-game list of players' layout elements.
 */
public enum GUILink_multiplayerlistofplayers
{
	list_of_player_icon = 1,
	list_of_player_icon_collider = 2,
	separator = 3,
	mission_goal_description_0 = 4,
	mission_goal_description_1 = 5,
	mission_goal_description_2 = 6,
	mission_goal_description_3 = 7,
	mission_goal_description_4 = 8,
	mission_goal_description_5 = 9
}
