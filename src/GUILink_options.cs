/*
 * Assigns a fixed integer identifier to each element of the settings and options menus: section
 * roots and outer frames, tabs, sliders with their thumbs and text, radio and check items, control
 * help entries and phone-only variants. The enum holds no logic, only names and values.
 */
using UnityEngine;



/// <summary>
/// Every member has an explicit value, so reordering or inserting entries leaves the others'
/// numbers unchanged. The values are unique and the smallest is 1, so default(GUILink_options),
/// which is 0, matches no member.
/// </summary>
public enum GUILink_options
{
	settings_audio					= 46,
	settings_audio_outer			= 47,
	settings_button_exit_game_session	= 42,
	settings_button_resume_game		= 43,
	settings_controls_label			= 2,
	settings_eva_camera				= 55,
	settings_eva_camera_first_person	= 59,
	settings_eva_camera_first_person_desc	= 61,
	settings_eva_camera_first_person_radio	= 60,
	settings_eva_camera_third_person	= 56,
	settings_eva_camera_third_person_desc	= 58,
	settings_eva_camera_third_person_radio	= 57,
	settings_game					= 48,
	settings_game_outer				= 49,
	settings_game_settings_label	= 44,
	settings_invert_y_axis			= 62,
	settings_invert_y_axis_check	= 63,
	settings_invert_y_axis_check_off	= 65,
	settings_invert_y_axis_check_on	= 64,
	settings_language				= 50,
	settings_language_outer			= 51,
	settings_objective				= 52,
	settings_objective_outer		= 53,
	settings_objective_text			= 3,
	settings_options_choices_tab	= 54,
	settings_options_list_tab		= 45,
	settings_options_tab			= 68,
	settings_pause_label			= 69,
	settings_root					= 41,
	settings_video					= 66,
	settings_video_outer			= 67,
	/// <summary>
	/// The values are not in declaration order, so code that walks these by numeric range cannot
	/// rely on the listing order.
	/// </summary>
	objective_settings_root			= 1,
	video_settings_root				= 11,
	language_tab					= 10,
	brightness_slider				= 12,
	brightness_slider_thumb			= 13,
	brightness_text					= 14,
	brightness_image				= 15,
	language_scroll_area			= 16,
	audio_settings_root				= 81,
	audio_volume_slider				= 85,
	audio_volume_slider_thumb		= 82,
	audio_volume_text				= 84,
	music_volume_slider				= 83,
	music_volume_text				= 86,
	muisc_volume_slider_thumb		= 87,
	skip_scene_button				= 33,
	/// <summary>
	/// options_entry through options_entry_value have consecutive values from 4 to 9.
	/// </summary>
	options_entry					= 4,
	options_entry_slider			= 5,
	options_entry_label				= 6,
	options_entry_line				= 7,
	options_entry_thumb				= 8,
	options_entry_value				= 9,
	options_menu					= 104,
	options_paused					= 105,
	options_settings				= 106,
	options_controls				= 107,
	options_controls_explanation_title	= 108,
	options_controls_explanation_block	= 109,
	turn_left						= 110,
	turn_right						= 111,
	rotate_up						= 112,
	rotate_down						= 113,
	help_accelerate					= 114,
	help_roll_left					= 115,
	help_roll_right					= 116,
	help_stabilize					= 117,
	/// <summary>
	/// Phone variants have their own identifiers apart from their desktop counterparts, for example
	/// options_music_phone at 121 beside options_music at 122.
	/// </summary>
	options_controls_phone			= 118,
	options_fps_option				= 119,
	options_gamma					= 120,
	options_music_phone				= 121,
	options_music					= 122,
	options_sfx						= 123,
	options_fps_option_phone		= 124,
	options_title					= 125,
	options_render_area				= 27,
	options_objective				= 28,
	options_objective_phone			= 29,
	options_objective_text			= 30,
	options_objective_text_phone	= 31,
	/// <summary>
	/// At 143, this is the largest value in the enum.
	/// </summary>
	options_buttons					= 143
	
}
