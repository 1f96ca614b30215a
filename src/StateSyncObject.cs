using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// There is one state sync object per spot where on a per multiplayer session basis
/// we will be syncing state across photon network.
/// </summary>
public class StateSyncObject : Photon.MonoBehaviour {
	
	private GameCartridgeShelf gameShelf;
	private string state;
	private int gameCartridge;
	private UnitySerializer serializer = new UnitySerializer();
	
	
	private List<int> playerRanking = new List<int>();
	private List<PlayerScore> playerScores = new List<PlayerScore>();
	
	private void Awake()
	{
		StaticEventDispatcher.Subscribe<MultiplayerRequestStateChange>(RequestStateChange);
		StaticEventDispatcher.Subscribe<MultiplayerRequestCartridgeChange>(RequestGameCartridgeChange);
		StaticEventDispatcher.Subscribe<MultiplayerRequestScoreChange>(RequestScoreChange);
		gameShelf = (GameCartridgeShelf)FindObjectOfType(typeof(GameCartridgeShelf));
	}
	
	private void OnDestroy()
	{
		StaticEventDispatcher.Unsubscribe<MultiplayerRequestStateChange>(RequestStateChange);
		StaticEventDispatcher.Unsubscribe<MultiplayerRequestCartridgeChange>(RequestGameCartridgeChange);
		StaticEventDispatcher.Unsubscribe<MultiplayerRequestScoreChange>(RequestScoreChange);
	}

	#region STATE
	/// <summary>
	/// The string state managed by master that is broadcast across the network
	/// (this is checked by SessionStateMachine)
	/// </summary>
	public string State 
	{ 
		get
		{
			return state;
		}
		set
		{
			state = value;
			if(PhotonNetwork.isMasterClient)
			{
				photonView.RPC("SetState", PhotonTargets.Others, value);
			}
			else
			{
				StaticEventDispatcher.Invoke(new MultiplayerStateChanged(value));
			}
		}
	}
		
	private void RequestStateChange(MultiplayerRequestStateChange change) 
	{
		State = change.State;
	}
	
	/// <summary>
	/// Setting the state from a client.
	/// </summary>
	/// <param name='newState'>
	/// State.
	/// </param>
	[RPC]
	private void SetState(string newState)
	{
		State = newState;
	}
	#endregion
	
	#region GAMECART
	/// <summary>
	/// Gets or sets the game cartridge.
	/// gameCart index is based on the index of the GameCartridgeShelf
	/// </summary>
	/// <value>
	/// The index of the game cartridge.
	/// </value>
	public int GameCartridge 
	{ 
		get
		{
			return gameCartridge;
		}
		set
		{
			gameCartridge = value;
			
			if(PhotonNetwork.isMasterClient)
			{
				photonView.RPC("SetGameCartridge", PhotonTargets.Others, value);
			}
			
			StaticEventDispatcher.Invoke(new MultiplayerCartridgeChanged(gameShelf.Games[value]));
		}
	}
	
	private void RequestGameCartridgeChange(MultiplayerRequestCartridgeChange change) 
	{
		for(int i=0; i<gameShelf.Games.Length; i++)
		{
			if(gameShelf.Games[i].Equals(change.CartridgeSettings))
			{
				GameCartridge = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// Event from the master client requesting game cart change
	/// </summary>
	/// <param name='newGameCartridge'>
	/// Newgame.
	/// </param>
	[RPC]
	private void SetGameCartridge(int newGameCartridge)
	{
		if(newGameCartridge < 0 || newGameCartridge >= gameShelf.Games.Length)
		{
			return;
		}
		GameCartridge = newGameCartridge;
	}
	#endregion
	
	#region SCORE
	public List<PlayerScore> PlayerScores { get{return playerScores;} set{playerScores = value;} }
	
	#region SCORE_MANAGEMENT
	public void RequestScoreChange(MultiplayerRequestScoreChange change)
	{
		ChangeScore(change.OwnerId, change.Score, change.TimeStamp, change.Additive);
		//If this is the master client, sync this person's score values to the rest of the clients immediately
		int playerIndex = GetPlayerScoreIndex(change.OwnerId);
		if(PhotonNetwork.isMasterClient)
		{
			SyncPlayerScores(playerScores[playerIndex], null);
		}   
	}

	private void ChangeScore(int ownerId, int score, double timeStamp, bool additive)
	{
		int playerIndex = GetPlayerScoreIndex(ownerId);
		if(additive)
		{
			playerScores[playerIndex].AddScore(score, timeStamp);
		}
		else
		{
			playerScores[playerIndex].SetScore(score, timeStamp);
		}
		
		StaticEventDispatcher.Invoke(new MultiplayerScoreChanged(playerScores));
	}
	
	[RPC]
	private void SetPlayerScoreRpc(int ownerId, byte[] byteScores)
	{
		if(byteScores == null)
		{
			return;
		}

		int playerIndex = GetPlayerScoreIndex(ownerId);

		serializer.ByteArray = byteScores;
		
		List<int> intScores = new List<int>();
		
		int count = serializer.DeserializeInt();
		if(count < 0 || count > byteScores.Length)
		{
			return;
		}
		for(int i=0; i<count; i++)
		{
			intScores.Add(serializer.DeserializeInt());
		}
		
		List<double> timeStamps = new List<double>();
		count = serializer.DeserializeInt();
		if(count < 0 || count > byteScores.Length)
		{
			return;
		}
		for(int i=0; i<count; i++)
		{
			timeStamps.Add(serializer.DeserializeDouble());
		}
		
		playerScores[playerIndex].SetScore(intScores, timeStamps);
		
		StaticEventDispatcher.Invoke(new MultiplayerScoreChanged(playerScores));
	}
	
	private void SyncAllPlayerScores(PhotonPlayer player)
	{
		for(int i=0; i<playerScores.Count; i++)
		{
			SyncPlayerScores(playerScores[i], player);
		}
	}
	#endregion
	
	#region SCORE_RPC
	private void SyncPlayerScores(PlayerScore playerScore, PhotonPlayer player)
	{
		serializer.Clear();
		serializer.Serialize(playerScore.Score.Count);
		for(int i = 0; i < playerScore.Score.Count; i++)
		{
			serializer.Serialize(playerScore.Score[i]);
		}
		
		serializer.Serialize(playerScore.TimeStamps.Count);
		for(int i =0; i < playerScore.TimeStamps.Count; i++)
		{
			serializer.Serialize(playerScore.TimeStamps[i]);
		}
		if(player == null)
		{
			photonView.RPC("SetPlayerScoreRpc", PhotonTargets.Others, playerScore.OwnerId, serializer.ByteArray);		
		}
		else
		{
			photonView.RPC("SetPlayerScoreRpc", player, playerScore.OwnerId, serializer.ByteArray);		
		}
	}
	#endregion
	#endregion

	#region PLAYER_SCORE
	private int GetPlayerScoreIndex(int ownerId)
	{
		for(int i=0; i<playerScores.Count; i++)
		{
			if(playerScores[i].OwnerId == ownerId)
			{
				return i;
			}
		}
			
		playerScores.Add(new PlayerScore(ownerId));
		return playerScores.Count - 1;
	}
	
	public PlayerScore GetScoreByID(int ownerId)
	{
		int playerIndex = GetPlayerScoreIndex(ownerId);
		return playerScores[playerIndex];
	}

	/// <summary>
	/// This returns the Ids of each player scorer, sorted by their scores.
	/// The order does not matter because it is up to the view to reconcile
	/// the Ids to their names.
	/// </summary>
	public List<int> GetPlayerRanking()
	{
		//Strip out any scores for invalid user IDs.
		StripUnusedPlayers(playerScores);		
		
		List<PlayerScore> copy = new List<PlayerScore>(playerScores);		
		copy.Sort(PlayerScoreComparer);
		
		playerRanking.Clear();
		for(int i=0; i<copy.Count; i++)
		{
			playerRanking.Add(copy[i].OwnerId);
		}
		
		//Make sure all players are accounted for, add their ID
		//if they are not in the list of high scorers.
		for(int i=0; i<PhotonNetwork.playerList.Length; i++)
		{
			int id = PhotonNetwork.playerList[i].ID;
			if(!playerRanking.Contains(id)) playerRanking.Add(id);
		}
		
		return playerRanking;
	}
	
	/// <summary>
	/// Strips the unused players.
	/// Internal out-of-index for some reason. This is just a safe-guard.
	/// </summary>
	/// <param name='scoresRef'>
	/// Scores reference.
	/// </param>
	private void StripUnusedPlayers(List<PlayerScore> scoresRef)
	{
		for(int i=scoresRef.Count-1; i>=0; i--)
		{
			if(!MultiplayerUtils.IsValidPlayerId(scoresRef[i].OwnerId)) scoresRef.RemoveAt(i);
		}
	}

	/// <summary>
	/// Gets the player place.
	/// </summary>
	/// <returns>
	/// The player place.
	/// </returns>
	/// <param name='ownerId'>
	/// Owner identifier.
	/// </param>
	public int GetPlayerPlace(int ownerId)
	{
		List<int> rankings = GetPlayerRanking();
		
		return rankings.IndexOf(ownerId);
	}

	public int PhotonPlayerScoreComparer(PhotonPlayer x, PhotonPlayer y)
	{
		return PlayerScoreComparer(GetScoreByID(x.ID), GetScoreByID(y.ID));
	}

	/// <summary>
	/// This method follows the business rules for tie-breaking the player rankings.
	/// </summary>
	/// <returns>The comparer.</returns>
	/// <param name="x">The first player score.</param>
	/// <param name="y">The second player score.</param>
	private int PlayerScoreComparer(PlayerScore x, PlayerScore y)
	{
		//Method follows
		// http://msdn.microsoft.com/en-us/library/system.comparison(v=vs.110).aspx
		
		//Return a negative number if x occurs earlier in the list than y in the sorted order. 
		//If the two values are considered equal in the sort order, return 0.
		//Return a positive number if x occurs later in the sorted order.
		int scoreCompare = y.ScoreTotal.CompareTo(x.ScoreTotal);
		if(scoreCompare != 0) return scoreCompare;
		
		if(x.TimeStamps.Count == 0 || y.TimeStamps.Count == 0)
		{	
			//one of them has no time stamps, just compare them directly.
			return x.TimeStamps.Count.CompareTo(y.TimeStamps.Count);
		}
		else
		{
			double xTime = x.TimeStamps[x.TimeStamps.Count - 1];
			double yTime = y.TimeStamps[y.TimeStamps.Count - 1];
			scoreCompare = xTime.CompareTo(yTime);
			if(scoreCompare != 0) return scoreCompare;
		}
		
		return x.OwnerId.CompareTo(y.OwnerId);
	}

	
	#endregion

	#region PLAYER_CALLBACK
	/// <summary>
	/// Callback from PhotonPlayer
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if(PhotonNetwork.isMasterClient)
		{
			SyncDataWithPlayer(player);
		}
	}

	private void SyncDataWithPlayer(PhotonPlayer player)
	{
		//need to sync scores, as well as the cart
		photonView.RPC("SetGameCartridge", player, GameCartridge);
		SyncAllPlayerScores(player);
		photonView.RPC("SetState", player, State);
	}
	#endregion
}
