/*
 * Lists Photon rooms for joining, four to a page, filtered by a private/public toggle and a search
 * string and sorted with open rooms first, all drawn through Unity's immediate-mode GUI. Each
 * OnGUI pass rebuilds _roomList through FilterRoomList, draws the rows and tracks the selection
 * through roomName and roomSelection. The join button hands the chosen room to TryJoinRoom, which
 * creates a room, opens the password prompt drawn by EnterPasswordGUI, or joins and sets
 * connectingToRoom. Photon's join and create callbacks then start MoveToNext, which waits for the
 * room before sending "Next". Activate creates _roomList and the comparer that FilterRoomList
 * uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiplayerJoinRoom : InterfaceScreen
{
	public GUIStyleAsset objectiveTitleText;
	public GUIStyleAsset rankingTable;
	public GUIStyleAsset rankingPlayerHighlightBackground;
 	public GUIStyleAsset genericButton;
	public Texture2D background;
	public Texture2D rankingSeparator;
	public GUIStyleAsset tableText;
	public Texture2D overlay;
	public GUIStyleAsset rankingTitle;
	public GUIStyleAsset counterText;
	public GUIStyleAsset textfield;
	public GUIStyleAsset searchTextStyle;
	public GUIStyleAsset toggle;
	public GUIStyleAsset tableTop;
	public GUIStyleAsset tableBottom;
	public GUIStyleAsset tableTextCentered;

	private const string SEARCH_TEXT = "";
	/// <summary>
	/// Rows per page, and also the number of room_N, players_N and selection_N layout slots the row
	/// loop looks up by name, with N running from 1 to this value.
	/// </summary>
	private const int maxRoomPerPage = 4;

	/// <summary>
	/// Name of the selected room; the join button finds the room by this name, not by
	/// roomSelection, so it decides what actually gets joined.
	/// </summary>
	private string roomName = string.Empty;

	/// <summary>
	/// While true, OnGUI shows only the connecting message; OnPhotonJoinRoomFailed and Activate
	/// clear it.
	/// </summary>
	private bool connectingToRoom;
	/// <summary>
	/// Switches OnGUI to EnterPasswordGUI; set by TryJoinRoom for rooms carrying a "password"
	/// property and cleared by the cancel button or Activate.
	/// </summary>
	private bool enterPassword;

	/// <summary>
	/// OnGUI writes this every frame, so the selection is cleared only on a real change, when the
	/// list switches between rooms with and without a password.
	/// </summary>
	private bool showPrivateRooms
	{
		get
		{
			return _showPrivateRooms;
		}
		set
		{
			if (value != _showPrivateRooms)
			{
				roomName = string.Empty;
				roomSelection = null;
			}

			_showPrivateRooms = value;
		}
	}
	private bool _showPrivateRooms;

	/// <summary>
	/// Capped at 20 characters, so a 25-character entry keeps its first 20; the value must be
	/// non-null because its Length is read.
	/// </summary>
	private string password
	{
		get
		{
			return _password;
		}
		set
		{
			_password = value.Length > 20 ? value.Substring(0, 20) : value;
		}
	}
	private string _password;

	/// <summary>
	/// Shown for three seconds at a time by the DisplayWrongPassword coroutine.
	/// </summary>
	private bool displayWrongPassword;

	/// <summary>
	/// Same 20-character cap; OnGUI passes the text in upper case, and IsSearched lowercases both
	/// sides before matching.
	/// </summary>
	private string searchField
	{
		get
		{
			return _searchField;
		}
		set
		{
			_searchField = value.Length > 20 ? value.Substring(0, 20) : value;
		}
	}
	private string _searchField;

	/// <summary>
	/// Row index on the current page (0 to 3) of the selected room, or null; it places the
	/// highlight and enables the join button.
	/// </summary>
	private int? roomSelection;

	/// <summary>
	/// Both are recomputed from the filtered list on every OnGUI pass.
	/// </summary>
	private int numPages;
	private int numRooms;

	/// <summary>
	/// Index in _roomList of the first row shown, clamped to 0..numRooms-1; with 6 rooms, setting 8
	/// stores 5.
	/// </summary>
	private int PageOffset
	{
		get
		{
			return pageOffset;
		}
		set
		{
			pageOffset = Mathf.Clamp(value, 0, Mathf.Max(numRooms - 1, 0));
		}
	}
	private int pageOffset;

	/// <summary>
	/// Clamped to 0..numPages; HasNextPage is what keeps the Next button from going past the last
	/// page.
	/// </summary>
	private int CurrentPage
	{
		get
		{
			return currentPage;
		}
		set
		{
			currentPage = Mathf.Clamp(value, 0, numPages);
		}
	}
	private int currentPage;

	/// <summary>
	/// With 6 rooms numPages is 2, so Next is enabled only on page 0.
	/// </summary>
	private bool HasNextPage
	{
		get
		{
			return CurrentPage < numPages - 1;
		}
	}

	private bool HasPrevPage
	{
		get
		{
			return CurrentPage > 0;
		}
	}

	/// <summary>
	/// Filtered, sorted list rebuilt every frame; it can start with a placeholder room made by
	/// FilterRoomList.
	/// </summary>
	private List<RoomInfo> _roomList;
	/// <summary>
	/// Room waiting for its password to be checked in EnterPasswordGUI.
	/// </summary>
	private RoomInfo _roomToJoin;
	private RoomInfoComparer _roomInfoComparer;

	/// <summary>
	/// Resets the per-visit state each time the screen opens.
	/// </summary>
	protected override void Activate() 
	{
		base.Activate();

		enterPassword = false;
		connectingToRoom = false;
		password = string.Empty;
		searchField = string.Empty;
		_roomList = new List<RoomInfo>();
		_roomInfoComparer = new RoomInfoComparer();	

		// When Photon reports at most one room, the first row of the filtered list is preselected;
		// if that list is empty, roomName stays empty.
		if (PhotonNetwork.countOfRooms <= 1)
		{
			roomSelection = 0;
			FilterRoomList(PhotonNetwork.GetRoomList());
			roomName = _roomList.Count > 0 ? _roomList[0].name : string.Empty;
		}
	}

	/// <summary>
	/// Cancels any MoveToNext or DisplayWrongPassword coroutine this screen still has running.
	/// </summary>
	protected override void Deactivate()
	{
		base.Deactivate();

		StopAllCoroutines();
	}

	/// <summary>
	/// Draws the background and table chrome first, then returns early for the connecting or
	/// password states, and only otherwise rebuilds and draws the room list and buttons.
	/// </summary>
	private void OnGUI()
	{
		if (!isActive)
		{
			return;
		}

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.ScaleAndCrop);

		// Table
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.table_top), string.Empty, tableTop.guiStyle);
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.table_bottom), string.Empty, tableBottom.guiStyle);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerjoinaroom.server_name_title), Localization.Translate("server_names").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerjoinaroom.players_title), Localization.Translate("players").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);

		// Toggle for private rooms
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerjoinaroom.show_text0), Localization.Translate("show_private_text").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		showPrivateRooms = TextUtils.Toggle(GUIMaster.Get(GUILink_multiplayerjoinaroom.private_check), GUIMaster.Get(GUILink_multiplayerjoinaroom.private_check), showPrivateRooms, string.Empty, toggle.guiStyle, ScreenType.fontMultiplier);
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.private_text), Localization.Translate("private_toggle").ToUpper(), tableText.guiStyle, ScreenType.fontMultiplier);

		// Search Box
		searchField = GUI.TextField(GUIMaster.Get(GUILink_multiplayerjoinaroom.search_box), searchField.ToUpper(), textfield.guiStyle);
		// The hint label stands in for an empty search box.
		if (string.IsNullOrEmpty(searchField))
		{
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.search_text), Localization.Translate("search_room").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
		}

		// Selected
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.selected_server_label), string.Empty, rankingTitle.guiStyle, ScreenType.fontMultiplier);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerjoinaroom.separator), rankingSeparator, ScaleMode.StretchToFill);

		// The offline message is drawn, but the list below is still built and shown.
		if (!PhotonNetwork.connected)
		{
			TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_password_error_message), Localization.Translate("cannot_connect_error").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
		}

		// Redrawing the background covers everything drawn so far, and the return leaves no button
		// active while the join is in progress.
		if (connectingToRoom)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.ScaleAndCrop);
			TextUtils.Label(GUIMaster.Get(GUILink_createroom.connecting_message), Localization.Translate("creating_room").ToUpper(), tableTextCentered.guiStyle, ScreenType.fontMultiplier);
			return;
		}

		if (enterPassword)
		{
			EnterPasswordGUI();
			return;
		}

		// Rebuilt every frame so the list follows Photon's latest room list and the current toggle
		// and search text.
		FilterRoomList(PhotonNetwork.GetRoomList());
		if (_roomList != null && _roomList.Count == 0)
		{
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.selected_server_name), Localization.Translate("no_rooms_available").ToUpper(), counterText.guiStyle, ScreenType.fontMultiplier);
		}
		else
		{
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayerjoinaroom.selected_server_name), roomName.ToUpper(), counterText.guiStyle, ScreenType.fontMultiplier);
		}

		numRooms = _roomList.Count;
		// For example, 6 rooms gives CeilToInt(6 / 4) = 2 pages.
		numPages = Mathf.CeilToInt((float)_roomList.Count / maxRoomPerPage);

		// The PageOffset + i check keeps the last page inside the list: with 6 rooms and offset 4,
		// rows 0 and 1 are drawn and rows 2 and 3 are skipped.
		int rooms = Mathf.Min(_roomList.Count, maxRoomPerPage);
		for (int i = 0; i < rooms; i++)
		{
			if (PageOffset + i < numRooms)
			{
				RoomInfo roomInfo = _roomList[PageOffset + i];

				bool private_room = HasPassword(roomInfo);
				// Same public/private test that FilterRoomList applies.
				if ((!private_room && !showPrivateRooms) || (private_room && showPrivateRooms))
				{
					// The row index is derived again from roomName each frame, so the highlight
					// follows the selected room if sorting moves it within the page.
					if (roomInfo.name == roomName)
					{
						roomSelection = i;
					}
					// Layout keys are resolved by name; Enum.Parse throws if no enum member
					// matches, so a slot must exist for each row number.
					Rect nameR = GUIMaster.Get((GUILink_multiplayerjoinaroom)System.Enum.Parse(typeof(GUILink_multiplayerjoinaroom), "room_" + (i + 1).ToString()));
					TextUtils.LabelWithOverlay(nameR, roomInfo.name.ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);

					Rect nameP = GUIMaster.Get((GUILink_multiplayerjoinaroom)System.Enum.Parse(typeof(GUILink_multiplayerjoinaroom), "players_" + (i + 1).ToString()));
					TextUtils.LabelWithOverlay(nameP, roomInfo.playerCount + "/" + roomInfo.maxPlayers, tableText.guiStyle, overlay, ScreenType.fontMultiplier);

					{
						Rect r = GUIMaster.Get((GUILink_multiplayerjoinaroom)System.Enum.Parse(typeof(GUILink_multiplayerjoinaroom), "selection_" + (i + 1).ToString()));
						// A style-less button over the whole row makes the row clickable, and
						// stores both its index and its room name.
						if (TextUtils.Button(r, r, string.Empty, GUIStyle.none, ScreenType.dpiMultiplier))
						{
							roomSelection = i;
							roomName = _roomList[PageOffset + i].name;
						}
					}
				}
				else
				{
					roomSelection = null;
					roomName = string.Empty;
				}
			}
		}

		// Drops a selection whose index is no longer inside the list.
		if (roomSelection != null && roomSelection >= _roomList.Count)
		{
			roomSelection = null;
			roomName = string.Empty;
		}

		// Highlight
		if (roomSelection != null)
		{
			Rect r = GUIMaster.Get((GUILink_multiplayerjoinaroom)System.Enum.Parse(typeof(GUILink_multiplayerjoinaroom), "selection_" + (roomSelection + 1)));
			TextUtils.Label(r, string.Empty, rankingPlayerHighlightBackground.guiStyle);
		}

		// Proceed Button
		if (roomSelection != null && TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game), GUIMaster.Get(GUILink_options.settings_button_resume_game), Localization.Translate("join_room").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			RoomInfo roomInfo = _roomList.Find(r => r.name == roomName);
			if (roomInfo != null)
			{
				TryJoinRoom(roomInfo);
			}
		}

		// Back Button
		if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("back").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			SendEvent("Previous");
		}

		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerjoinaroom.selected_server_label), Localization.Translate("selected_server").ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);

		// GUI.enabled greys out the button and is set back to true so the controls after it stay
		// usable.
		GUI.enabled = HasNextPage;
		if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.next_button), GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.next_button), Localization.Translate("next").ToUpper(), genericButton.guiStyle))
		{
			// Paging moves the offset to page × 4 (page 1 starts at index 4) and clears the
			// selection.
			CurrentPage++;
			PageOffset = CurrentPage * maxRoomPerPage;
			roomSelection = null;
			roomName = string.Empty;
		}
		GUI.enabled = true;

		GUI.enabled = HasPrevPage;
		if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.prev_button), GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.prev_button), Localization.Translate("prev").ToUpper(), genericButton.guiStyle))
		{
			CurrentPage--;
			PageOffset = CurrentPage * maxRoomPerPage;
			roomSelection = null;
			roomName = string.Empty;
		}
		GUI.enabled = true;
	}

	/// <summary>
	/// Any room whose custom properties contain a "password" key counts as private, whatever its
	/// value.
	/// </summary>
	private bool HasPassword(RoomInfo roomInfo)
	{
		return roomInfo.customProperties.ContainsKey("password");
	}

	/// <summary>
	/// A room with no players, such as the placeholder FilterRoomList adds, is not joined;
	/// MultiplayerUtils.CreateRoom is called instead, and OnCreatedRoom then moves on.
	/// </summary>
	private void TryJoinRoom(RoomInfo roomInfo)
	{
		if (roomInfo.playerCount == 0)
		{
			MultiplayerUtils.CreateRoom(string.Empty, 8);
		}
		else if (HasPassword(roomInfo))
		{
			_roomToJoin = roomInfo;
			enterPassword = true;
		}
		else
		{
			GA.API.Design.NewEvent("Multiplayer_Game_Join");
			connectingToRoom = true;
			PhotonNetwork.JoinRoom(roomInfo);
		}
	}

	/// <summary>
	/// Takes over from the room list while enterPassword is set and compares the typed text with
	/// the room's "password" custom property.
	/// </summary>
	private void EnterPasswordGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.ScaleAndCrop);
		
		// Table
		TextUtils.Label(GUIMaster.Get(GUILink_passwordpopup.table_top), string.Empty, tableTop.guiStyle);
		TextUtils.Label(GUIMaster.Get(GUILink_passwordpopup.table_bottom), string.Empty, tableBottom.guiStyle);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_passwordpopup.password_prompt), Localization.Translate("password_prompt_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);

		// Input is masked with '*' and goes through the 20-character setter.
		password = GUI.PasswordField(GUIMaster.Get(GUILink_passwordpopup.password_textfield), password, "*"[0], textfield.guiStyle);

		if (displayWrongPassword)
		{
			// The content colour is saved and restored so only the notice is tinted red.
			Color c = GUI.contentColor;
			GUI.contentColor = Color.red;
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_passwordpopup.notification), Localization.Translate("wrong_password").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			GUI.contentColor = c;
		}

		if (TextUtils.Button(GUIMaster.Get(GUILink_passwordpopup.cancel_button), GUIMaster.Get(GUILink_passwordpopup.cancel_button), Localization.Translate("cancel").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			displayWrongPassword = false;
			enterPassword = false;
		}
		if (TextUtils.Button(GUIMaster.Get(GUILink_passwordpopup.join_button), GUIMaster.Get(GUILink_passwordpopup.join_button), Localization.Translate("join").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			if (password.Equals(_roomToJoin.customProperties["password"]))
			{
				GA.API.Design.NewEvent("Multiplayer_Game_Join");
				connectingToRoom = true;
				PhotonNetwork.JoinRoom(_roomToJoin);
			}
			else
			{
				// Stopping by name first restarts the timer, so each failed attempt shows the
				// notice for a full three seconds.
				StopCoroutine("DisplayWrongPassword");
				StartCoroutine("DisplayWrongPassword");
			}
		}
	}

	/// <summary>
	/// Clears and refills _roomList. When RequiresEmptyRoom holds, a placeholder with a unique name
	/// and an empty property table is added first without the toggle or search checks. It keeps the
	/// rooms that match the private toggle and, if search text is set, IsSearched, then sorts the
	/// whole list, placeholder included.
	/// </summary>
	private void FilterRoomList(RoomInfo[] roomInfo)
	{
		_roomList.Clear();

		if (RequiresEmptyRoom())
		{
			_roomList.Add(new RoomInfo(MultiplayerUtils.CreateUniqueRoomName(), new Hashtable()));
		}

		for (int i = 0; i < roomInfo.Length; ++i)
		{
			bool private_room = HasPassword(roomInfo[i]);

			if ((!private_room && !showPrivateRooms) || (private_room && showPrivateRooms))
			{
				if (!string.IsNullOrEmpty(searchField) && !searchField.Equals(string.Empty))
				{
					if (IsSearched(roomInfo[i]))
					{
						_roomList.Add(roomInfo[i]);
					}
				}
				else
				{
					_roomList.Add(roomInfo[i]);					
				}
			}
		}

		_roomList.Sort(_roomInfoComparer);
	}

	/// <summary>
	/// True when Photon reports no rooms or none of the listed rooms has a free place; an empty
	/// list leaves allRoomsAreFull true. Rooms at 8/8 and 3/8 stop the loop at the second and give
	/// false.
	/// </summary>
	private bool RequiresEmptyRoom()
	{
		bool noRoomsAreAvailable = PhotonNetwork.countOfRooms == 0;
		bool allRoomsAreFull = true;
		RoomInfo[] roomsAvailable = PhotonNetwork.GetRoomList();
		for (int i = 0; i < roomsAvailable.Length; i++)
		{
			if (roomsAvailable[i].playerCount < roomsAvailable[i].maxPlayers)
			{
				allRoomsAreFull = false;
				break;
			}
		}
		return noRoomsAreAvailable || allRoomsAreFull;
	}

	/// <summary>
	/// Case-insensitive substring match on the room name, then on each '|'-separated nickname in
	/// the "players" property; searching "BO" matches "bob|alice".
	/// </summary>
	private bool IsSearched(RoomInfo roomInfo)
	{
		string s = searchField.ToLower();

		if (roomInfo.name.ToLower().Contains(s))
		{
			return true;
		}

		string players = (string)roomInfo.customProperties["players"];
		if (!string.IsNullOrEmpty(players))
		{
			string[] nicknames = players.Split('|');
			for (int j = 0; j < nicknames.Length; j++)
			{
				if (nicknames[j].ToLower().Contains(s))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Photon callbacks; both join and create go to the next screen through MoveToNext.
	/// </summary>
	private void OnJoinedRoom()
	{
		StartCoroutine("MoveToNext");
	}

	private void OnCreatedRoom()
	{
		StartCoroutine("MoveToNext");
	}

	private IEnumerator DisplayWrongPassword()
	{
		displayWrongPassword = true;
		yield return new WaitForSeconds(3);
		displayWrongPassword = false;
	}

	private void OnDisconnectedFromPhoton()
	{
		Debug.Log("Disconnected from Photon.");
	}

	/// <summary>
	/// Clearing the flag lets OnGUI show the room list again.
	/// </summary>
	private void OnPhotonJoinRoomFailed()
	{
		Debug.Log("OnPhotonJoinRoomFailed");
		connectingToRoom = false;
	}

	/// <summary>
	/// Does nothing if the screen is inactive. Otherwise it stops Photon's message dispatch, polls
	/// each frame until PhotonNetwork.room is set, then sends "Next"; the queue is left stopped.
	/// </summary>
	IEnumerator MoveToNext()
	{
		if (!isActive) yield break;
		PhotonNetwork.isMessageQueueRunning = false;
		while (PhotonNetwork.room == null)
		{
			yield return 0;
		}

		SendEvent("Next");
	}

	/// <summary>
	/// Full rooms (playerCount equal to maxPlayers) go last, sorted by name; open rooms are ordered
	/// by player count descending, then by name. A 3/8, B 5/8, C 8/8, D 3/8 sorts to B, A, D, C.
	/// </summary>
	internal class RoomInfoComparer : IComparer<RoomInfo>
	{
		public int Compare(RoomInfo x, RoomInfo y)
		{
			if (x.playerCount == x.maxPlayers)
			{
				if (y.playerCount == y.maxPlayers)
				{
					// Both full, sort by name
					return x.name.CompareTo(y.name);
				}
				else
				{
					// Squeeze it in the backs
					return 1;
				}
			}
			else
			{
				if (y.playerCount == y.maxPlayers)
				{
					// Open rooms go before full ones
					return -1;
				}
				if (x.playerCount == y.playerCount)
				{
					// Same number of players, sort by name
					return x.name.CompareTo(y.name);
				}
				else
				{
					// Sort by descending number of players
					return y.playerCount.CompareTo(x.playerCount);
				}
			}
		}
	}
}
