/// <summary>
/// Available types of authentication.
/// </summary>
public enum CustomAuthenticationType : byte
{
    /// <summary>Use a custom authentification service. Currently the only implemented option.</summary>
    Custom = 0,

    /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
    Steam = 1,

    /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly!</summary>
    Facebook = 2,

    /// <summary>Disables authentication. </summary>
    None = 255
}

public enum AspectType
{
    scaleWithResolution = 0,
    keepPixelSize = 1,
    scaleHeight = 2,
    scaleWidth = 3,
    scaleHeightOnly = 4,
    scaleWidthOnly = 5,
    scaleSmart = 6
}

#region GUILink

public enum GUILink_mainmenu
{
    main_menu_grp = 22,
    main_button_1 = 23,
    main_button_2 = 24, 
    main_button_3 = 25,
    main_button_4 = 26,
    mission_button_1 = 35,
    mission_button_2 = 132,
    mission_button_3 = 93,
    mission_button_4 = 10,
    main_title = 88,
    main_separator = 102,
    menu_footer = 131
}

public enum GUILink_missionmenu
{
    mission_menu_grp = 134,
    spectator_next = 1,
}

public enum GUILink_createroom
{
    room_password_error_message = 1,
    room_already_exist = 2,
    connecting_message = 3,
    room_name_textfield = 266,
    room_password_textfield = 267,
    room_name_title = 268,
    room_password_title = 269,
    room_password_desc = 270,
}

public enum GUILink_gamelobby
{
    desc_text = 242
}

#endregion

#region PHOTON CONSTRUCTS

/// <summary>
/// The CloudRegionCode class lists short codes for the cloud servers used by Photon.
/// </summary>
public enum CloudServerRegion 
{
    /// <summary>
    /// Region code for Europe.
    /// </summary>
    EU = 0,

    /// <summary>
    /// Region code for United States.
    /// </summary>
    US = 1,

    /// <summary>
    /// Region code for Asia.
    /// </summary>
    Asia = 2,

    /// <summary>
    /// Region code for Japan.
    /// </summary>
    Japan = 3
};

#endregion

//Cutscenes
public enum Cutscene7Part
{
    Part1,
    Part2
}
