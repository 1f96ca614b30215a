/*
 * Ids of the paging elements shared by the multiplayer room lists.
 */
public enum GUILink_multiplayerjoinafterobjectivecomplete
{
	counter = 1,
	prev_button = 2,
	next_button = 3
}
