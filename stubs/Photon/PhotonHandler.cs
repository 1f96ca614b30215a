// Stand-in for PUN's PhotonHandler: a hidden object kept across levels whose Update hands the received
// messages to the game on the main thread.
using UnityEngine;

public class PhotonHandler : MonoBehaviour
{
	static PhotonHandler instance;

	internal static void Ensure()
	{
		if (instance != null) return;
		var go = new GameObject("PhotonMono");
		go.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(go);
		instance = go.AddComponent<PhotonHandler>();
	}

	void Update() { NetworkingPeer.DispatchAll(); }
}
