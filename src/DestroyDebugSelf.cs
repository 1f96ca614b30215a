using UnityEngine;

public class DestroyDebugSelf : MonoBehaviour {

	private float startTime;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time >= startTime + 3.0f){
			Destroy(gameObject);
		}
	}
}
