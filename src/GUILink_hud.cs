/*
 * Gives fixed numeric ids to heads-up display elements, so code can name an element instead of
 * using a raw number.
 */
using UnityEngine;

/// <summary>
/// Members are grouped by element, not by value, so the ids are out of order and have gaps. Because
/// each value is explicit, moving members changes nothing, but changing a number changes which
/// element it names.
/// </summary>
public enum GUILink_hud
{
    gamestatus_displays = 1,
    gameplace_counter = 22,
    gameplace_header = 21,
    gameplace_root = 15,
    gameprogress_counter = 7,
    gameprogress_header = 6,
    gameprogress_root = 5,
    gametimer_counter = 3,
    gametimer_header = 2,
    gametimer_root = 4,
    swipe_path_1 = 37,
    swipe_path_2 = 38,
    swipe_path_3 = 39,
    swipe_paths = 36,



    chat = 8,
    chat_button = 11,
    chat_button_icon = 12,
    chat_icon = 303,
    chat_window = 9,
    chat_window_text = 10,

    controls_left = 96,
    controls_left_down = 97,
    controls_left_left = 98,
    controls_left_right = 99,
    controls_left_top = 100,
    controls_left_up = 101,

    phase2_color = 145,
    phase2_feedback = 144,
    phase2_thumb = 95,
    phase1_arrow = 17,
    phase1_color = 18,
    phase1_thumb = 16,
    phase1_thumb_area = 136,
    phase1_thumb_area_1 = 137,
    phase1_thumb_area_2 = 138,
    phase1_thumb_area_3 = 139,
    phase1_thumb_area_4 = 140,
    phase1_thumb_area_5 = 141,
    phase1_thumb_area_6 = 142,

    /// <summary>
    /// Each right-hand direction pairs a base id with an _over id one higher, for example down 71
    /// and down_over 72.
    /// </summary>
    controls_right = 70,
    controls_right_down = 71,
    controls_right_down_over = 72,
    controls_right_left = 73,
    controls_right_left_over = 74,
    controls_right_right = 75,
    controls_right_right_over = 76,
    controls_right_top = 77,
    controls_right_top_over = 78,
    controls_right_up = 79,
    controls_right_up_over = 80,

    countercount = 90,
    countertext = 91,
    score_notifier = 13,
    spectator_next = 14,

    statshud_root = 89,
    oxygen_counter = 92,
    oxygen_meter = 40,
    oxygen_text = 19,
    success_feedback = 20,
    timer = 23,
    timertext = 24,
    pause_icon = 133,




    attitude_display = 34,

    /// <summary>
    /// This id is far above every other value here, so any code that assumes a small range of ids
    /// would not cover it.
    /// </summary>
    player_marker_arrow = 3100,

    player_name = 308,
    player_nav_icons = 309
}
