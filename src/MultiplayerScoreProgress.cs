/*
 * The round's shared goal on a game cartridge (repairs made, astronauts saved) as the master counts
 * it, sent to the others; the HUD shows it with this player's score and place, and any text overlay
 * the game asks for.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerScoreProgress : MonoBehaviour
{
	public GUIStyleAsset style;

	private string label;
	private int total;
	private int current;
	private int myScore;
	private int myPlace;
	private string overlayText;
	private float overlayEnd;

	public bool IsFinished
	{
		// False until a label has been set; once it has, a total of 0 counts as finished at once.
		get { return label != null && current >= total; }
	}

	private void Awake()
	{
		// Paired with the unsubscribes in OnDestroy, so a destroyed HUD is no longer called.
		StaticEventDispatcher.Subscribe<MultiplayerScoreChanged>(ScoreChanged);
		StaticEventDispatcher.Subscribe<MultiplayerRequestHudTextOverlay>(TextOverlay);
	}

	private void OnDestroy()
	{
		StaticEventDispatcher.Unsubscribe<MultiplayerScoreChanged>(ScoreChanged);
		StaticEventDispatcher.Unsubscribe<MultiplayerRequestHudTextOverlay>(TextOverlay);
	}

	public void SetScore(string label, int total, int current)
	{
		// The RPC target only stores values, so only the caller of SetScore or AddScore spreads
		// the state to the others.
		SetScoreProgress(label, total, current);
		Sync(null);
	}

	public void AddScore(int score)
	{
		// Keeps the current label and total; called before SetScore, it sends a null label, which
		// hides the progress display.
		SetScoreProgress(label, total, current + score);
		Sync(null);
	}

	private void Sync(PhotonPlayer player)
	{
		if (player == null)
			PhotonView.Get(this).RPC("SetScoreProgress", PhotonTargets.Others, label, total, current);
		else
			PhotonView.Get(this).RPC("SetScoreProgress", player, label, total, current);
	}

	[RPC]
	private void SetScoreProgress(string label, int total, int current)
	{
		this.label = label;
		this.total = total;
		this.current = current;
	}

	private void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		// A player who joins later gets the current progress sent only to them, and every join
		// clears the local overlay.
		if (PhotonNetwork.isMasterClient && label != null)
			Sync(player);
		overlayText = null;
	}

	private void ScoreChanged(MultiplayerScoreChanged change)
	{
		// Reads this player's total and place from the StateSyncObject in the scene rather than
		// from the message; the place it returns starts at 0, so 1 is added.
		StateSyncObject sync = (StateSyncObject)FindObjectOfType(typeof(StateSyncObject));
		myScore = sync.GetScoreByID(PhotonNetwork.player.ID).ScoreTotal;
		myPlace = sync.GetPlayerPlace(PhotonNetwork.player.ID) + 1;
	}

	private void TextOverlay(MultiplayerRequestHudTextOverlay request)
	{
		overlayText = request.Text;
		// float.MaxValue keeps the overlay up until it is replaced or a player joins; any other
		// value ends it Duration seconds from now.
		overlayEnd = request.Duration == float.MaxValue ? float.MaxValue : Time.time + request.Duration;
	}

	private void OnGUI()
	{
		if (label != null)
		{
			TextUtils.Label(GUIMaster.Get(GUILink_hud.gameprogress_header), label.ToUpper(), style, ScreenType.fontMultiplier);
			TextUtils.Label(GUIMaster.Get(GUILink_hud.gameprogress_counter), current + "/" + total, style, ScreenType.fontMultiplier);
		}
		TextUtils.Label(GUIMaster.Get(GUILink_hud.gameplace_header), Localization.Translate("score").ToUpper(), style, ScreenType.fontMultiplier);
		// Clamped to at least #1, so the place shows as #1 before any score change has arrived.
		TextUtils.Label(GUIMaster.Get(GUILink_hud.gameplace_counter), myScore + " (#" + Mathf.Max(1, myPlace) + ")", style, ScreenType.fontMultiplier);
		if (overlayText != null && Time.time < overlayEnd)
			TextUtils.Label(GUIMaster.Get(GUILink_hud.score_notifier), overlayText, style, ScreenType.fontMultiplier);
	}
}
