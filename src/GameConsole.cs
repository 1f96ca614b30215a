/*
 * Runs a multiplayer game round as a state node. Activation turns on the chat, pause, player-list
 * and spectator screens, zeroes every player's score, refills oxygen and loads the cartridge last
 * announced through MultiplayerCartridgeChanged. The master client spawns the cartridge prefab as
 * a Photon scene object, while other clients poll by name until their copy appears; each peer then
 * parents, loads and starts it. Per-frame updates are forwarded to the cartridge, and the master
 * sends "Next" once the game is over. Deactivation turns the screens off, stops coroutines and
 * ejects the cartridge.
 */
using UnityEngine;
using System.Collections;

public class GameConsole : MultiplayerStateNode {
	
	private Notifiers _notifiers;
	public Notifiers notifiers 
	{
		get 
		{
			// Lazy lookup; it is cached once found, and the lookup repeats while it is still null.
			if(_notifiers == null) _notifiers = Hierarchy.GetComponentWithTag<Notifiers>();
			return _notifiers;
		}
	}

	/// <summary>
	/// Set in the inspector as MonoBehaviour; Initialize casts three of these to
	/// IMultiplayerScreen, and pauseScreen is only enabled or disabled.
	/// </summary>
	public MonoBehaviour ChatScreen;
	public MonoBehaviour pauseScreen;
	public MonoBehaviour PlayerListScreen;
	public MonoBehaviour SpectatorModeScreen;
	
	[SerializeField] private Oxygen oxygen;
	
	private IMultiplayerScreen chatScreen;
	private IMultiplayerScreen playerListScreen;
	private IMultiplayerScreen spectatorModeScreen;
	
	
	private GameCartridgeSettings gameCartridgeSetting;
	private GameObject loadedGameCartridgeGameObject;
	private IGameCartridge loadedGameCartridge;
	
	protected override void Initialize()
	{
		base.Initialize();
		chatScreen = (IMultiplayerScreen)ChatScreen;
		pauseScreen.enabled = false;
		playerListScreen = (IMultiplayerScreen)PlayerListScreen;
		spectatorModeScreen = (IMultiplayerScreen)SpectatorModeScreen;
		// Activate reads gameCartridgeSetting.Name and the load reads its Prefab, so a cartridge
		// event must have arrived first.
		StaticEventDispatcher.Subscribe<MultiplayerCartridgeChanged>(GameCartridgeSwapped);
	}
	
	private void OnDestroy()
	{
		StaticEventDispatcher.Unsubscribe<MultiplayerCartridgeChanged>(GameCartridgeSwapped);
	}
	
	private void GameCartridgeSwapped(MultiplayerCartridgeChanged newCartridge)
	{
		gameCartridgeSetting = newCartridge.CartridgeSettings;
	}
	
	#region IMULTIPLAYERCONTROLLER
	//IMPLEMENTING IMULTIPLAYERCONTROLLERS
	protected override void Activate()										//Do this to turn something on
	{
		base.Activate();
		chatScreen.Activate();
		pauseScreen.enabled = true;
		playerListScreen.Activate();
		spectatorModeScreen.Activate();
		ResetScore();
		oxygen.Refill();
		Debug.Log("Turned On Game Console, game cartridge loaded : " + gameCartridgeSetting.Name);
		LoadCartridge();
		// Waits for StartLoadCartridge to assign loadedGameCartridge before it fills in the
		// objective text.
		StartCoroutine(SetObjectiveHack());
	}
	
	private IEnumerator SetObjectiveHack()
	{		yield return null;		while(loadedGameCartridge == null) yield return null;		notifiers.SetObjective(StickyStrings.ToStickyUpper(Localization.Translate(loadedGameCartridge.Objective)), StickyStrings.ToStickyUpper(Localization.Translate(loadedGameCartridge.Description)));
	}
	
	private Coroutine LoadCartridge()
	{
		// Starting and stopping by name cancels any load still running before a new one begins.
		StopCoroutine("StartLoadCartridge");
		return StartCoroutine("StartLoadCartridge");
	}
	
	private IEnumerator StartLoadCartridge()
	{
		Debug.Log("StartLoadCartridge");
		if(PhotonNetwork.isMasterClient)
		{
			loadedGameCartridgeGameObject = PhotonNetwork.InstantiateSceneObject(gameCartridgeSetting.Prefab.name, Vector3.zero, Quaternion.identity, 0, null);
		}
		else
		{
			while(loadedGameCartridgeGameObject == null) 
			{
				yield return null;
				// Unity appends "(Clone)" to instantiated objects, so clients search for that name
				// each frame.
				loadedGameCartridgeGameObject = GameObject.Find(gameCartridgeSetting.Prefab.name + "(Clone)");
			}
		}
		
		// The rename drops the "(Clone)" suffix once the object is found.
		loadedGameCartridgeGameObject.name = gameCartridgeSetting.Prefab.name;		
		loadedGameCartridgeGameObject.transform.parent = transform;
		loadedGameCartridge = (IGameCartridge)loadedGameCartridgeGameObject.GetComponent(typeof(IGameCartridge));
		loadedGameCartridge.Load();
		loadedGameCartridge.StartGame();
		yield break;
	}
	
	protected override void Deactivate()
	{
		base.Deactivate();
		chatScreen.Deactivate();
		pauseScreen.enabled = false;
		playerListScreen.Deactivate();
		spectatorModeScreen.Deactivate();
		// Stops a pending load or objective coroutine so neither finishes after the cartridge is
		// ejected.
		StopAllCoroutines();
		Debug.Log("Turned Off Game Console, game cartridge ejected : " + gameCartridgeSetting.Name);
		EjectCartridge();
	}
	
	private void EjectCartridge()
	{
		// If loading never finished, the reference is null and there is nothing to eject.
		if(loadedGameCartridge != null)
		{
			loadedGameCartridge.StopGame();
			loadedGameCartridge.Eject();
			loadedGameCartridge = null;
			if(PhotonNetwork.isMasterClient)
			{
				// Only the master destroys the networked object; other peers just drop their
				// reference.
				PhotonNetwork.Destroy(loadedGameCartridgeGameObject);
			}
			loadedGameCartridgeGameObject = null;
		}
	}
	
	protected override void UpdateMasterClient()								//Master only updates, like Update()
	{
		if(loadedGameCartridge != null)
		{
			loadedGameCartridge.UpdateMasterClient();
			if(loadedGameCartridge.GameOver) SendEvent("Next");
		}
	}
	
	protected override void UpdateClient()										//Non-master updates like Update()
	{
		if(loadedGameCartridge != null) 
		{
			loadedGameCartridge.UpdateClient();
		}
	}
	#endregion
	
	private void ResetScore()
	{
		for(int i=0; i<PhotonNetwork.playerList.Length; i++)
		{
			// Sends a zeroing score-change request for each player in the room.
			StaticEventDispatcher.Invoke(new MultiplayerRequestScoreChange(PhotonNetwork.playerList[i].ID, 0, 0));
		}
	}
}
