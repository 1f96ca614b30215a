/*
 * Adds nothing to Phase1_Game; it is the same minigame under another component type.
 */
using UnityEngine;

public class Phase1_Game_Slide : Phase1_Game
{	

}
