/*
 * Adds nothing to Phase1_Game; it is the same minigame under another component type.
 */
using UnityEngine;

public class Phase1_Game_Tap : Phase1_Game
{	

}
