/*
 * Runs a two-second hold-to-repair minigame around a station. CreateTrigger spawns a waypoint zone
 * and subscribes to its enter and leave events. When the local player's own ship enters the zone,
 * the marker hides and a coroutine starts. OnGUI then draws the thumb button at the station's
 * screen position. Holding the button inside its rect until the timer expires raises OnGameWon
 * once.
 */
using System;
using System.Collections;
using UnityEngine;



public class MultiplayerFixISSTarget : MonoBehaviour
{
    const float REPAIR_TIME = 2.0f;


	private Waypoint waypoint;
	private Camera _mainCam;
	/// <summary>
	/// The empty delegate lets Victory invoke without a null check, and every CreateTrigger call
	/// adds one more listener.
	/// </summary>
	private event Action<GameObject> OnGameWon = delegate {};
    private Transform _trans;

	private Camera MainCamera
	{
		get
		{
			if(_mainCam == null)
			{
				// The camera is found by tag on first use and cached after that.
				CameraControl mainCameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
				_mainCam = mainCameraControl.mainCamera;
			}
			return _mainCam;
		}
	}

    private Transform trans
    {
    	get
    	{
    		if(_trans == null)
    			_trans = transform;
    		return _trans;
    	}
    }

    public void CreateTrigger(float radius,
                        Action<GameObject> trigger,
                        GameObject waypointPrefab)
    {
        gameObject.SetActive(true);

		GameObject go = Instantiate(waypointPrefab, 
            transform.position, 
            transform.rotation) as GameObject;

		go.transform.parent = transform;
		waypoint = go.GetComponentInChildren<Waypoint>();
        waypoint.ColliderSize = radius;
        this.OnGameWon += trigger;

        waypoint.OnWaypointReached += OnTargetReached;
        waypoint.OnWaypointLeft += OnTargetLeft;
    }

    public void DisableTrigger()
    {
        gameObject.SetActive(false);

        if (waypoint)
        {
            waypoint.OnWaypointReached -= OnTargetReached;
            waypoint.OnWaypointLeft -= OnTargetLeft;
        }
    }

    private void OnTargetReached(Collider other)
    {
        // Only the locally owned networked object starts or stops the repair, so other players'
        // ships entering the zone have no effect.
        if (PhotonView.Get(other.gameObject).isMine)
        {
            StartGame();
            waypoint.Hide();
        }
    }

    private void OnTargetLeft(Collider other)
    {
        if (PhotonView.Get(other.gameObject).isMine)
        {
            StopGame();
            waypoint.Show();
        }
    }

    private void StartGame()
    {
        StartCoroutine("CheckRepairStatus");
        inProgress = true;
    }

    private void StopGame()
    {
        // Stopping by name works only because StartGame started the coroutine by the same name.
        StopCoroutine("CheckRepairStatus");
        inProgress = false;
    }

    #region repair mechanics

    private bool inProgress = false;
    
    private Timer fixTimer;

    private Rect fixRect;

    [SerializeField] private Material thumbMaterial;
    private bool wasFixing;

    protected void OnGUI()
    {
        if (inProgress)
        {
            Vector3 pos = MainCamera.WorldToScreenPoint(trans.position);
            // The button rect is scaled by 1.5 on phones and by 1 elsewhere.
            fixRect = Math.ScaleRect(GUIMaster.Get(GUILink_hud.phase1_thumb), ScreenType.type == ScreenType.Type.Phone ? 1.5f : 1);
            fixRect.x = pos.x - fixRect.width / 2;
            // WorldToScreenPoint counts y from the bottom of the screen, but GUI rects count from
            // the top, so y is flipped to centre the rect on the station.
            fixRect.y = Screen.height - pos.y - fixRect.height / 2;

            // The shader cut follows the timer's progress while the button is held, and is 0
            // otherwise.
            thumbMaterial.SetFloat("_AlphaCut", isFixing ? fixTimer.progress : 0);
            GUIUtils.Draw(fixRect, thumbMaterial);
        }
    }

    private bool isFixing {
        get { return !fixTimer.expired && insideButton; }
    }

    private bool insideButton
    {
        get
        {
            var mpos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButton(0) && fixRect.Contains(mpos);
        }
    }

    private IEnumerator CheckRepairStatus()
    {
        inProgress = true;
        while (true)
        {
            // On the first pressed frame, wasFixing is false, so a fresh timer starts. While the
            // press is held, isFixing stays true. When the timer expires with the press still
            // inside the rect, isFixing turns false while wasFixing is true, which means victory.
            // Releasing early clears wasFixing, so the next press restarts the full two seconds.
            if (!isFixing && insideButton)
            {
                if (!wasFixing)
                {
                    fixTimer = new Timer(REPAIR_TIME);
                }
                else
                {
                    Victory();
                    yield break;
                }
            }

            wasFixing = isFixing;
            yield return null;
        }
    }

    private void Victory()
    {
        OnGameWon.Invoke(gameObject);
    }

    #endregion repair mechanics
}
