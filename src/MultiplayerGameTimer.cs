/*
 * The round's clock on a game cartridge: the master starts it and sends its start and end to the
 * others (also to players who join later); the HUD shows the time left.
 */
using UnityEngine;

public class MultiplayerGameTimer : MonoBehaviour
{
	public GUIStyleAsset style;

	private double startTime;
	private double endTime;
	private bool started;

	public double TimeRun
	{
		get { return started ? PhotonNetwork.time - startTime : 0; }
	}

	public bool isFinished
	{
		get { return started && PhotonNetwork.time >= endTime; }
	}

	public void StartTimer(double seconds)
	{
		SetGameTimer(PhotonNetwork.time, PhotonNetwork.time + seconds);
		PhotonView.Get(this).RPC("SetGameTimer", PhotonTargets.Others, startTime, endTime);
	}

	[RPC]
	private void SetGameTimer(double start, double end)
	{
		startTime = start;
		endTime = end;
		started = true;
	}

	private void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (PhotonNetwork.isMasterClient && started)
			PhotonView.Get(this).RPC("SetGameTimer", player, startTime, endTime);
	}

	private void OnGUI()
	{
		if (!started)
			return;
		int left = Mathf.Max(0, Mathf.CeilToInt((float)(endTime - PhotonNetwork.time)));
		TextUtils.Label(GUIMaster.Get(GUILink_hud.gametimer_header), Localization.Translate("time").ToUpper(), style, ScreenType.fontMultiplier);
		TextUtils.Label(GUIMaster.Get(GUILink_hud.gametimer_counter), string.Format("{0}:{1:00}", left / 60, left % 60), style, ScreenType.fontMultiplier);
	}
}
