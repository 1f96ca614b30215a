/*
 * Adds a hold-to-fix button to the fly-to-target step. Reaching the waypoint hides it and draws a
 * thumb icon over the target's screen position; leaving restores the waypoint. Each frame, Update
 * checks whether the left button is held inside the icon. A hold starts the repair timer once, and
 * letting go cancels it and resets it to zero. OnGUI passes the timer's progress to the icon
 * material. When pressTime runs out, the step reports to the monitor if counted as a fix point,
 * fades to black and skips ahead.
 */
using System;
using System.Collections;
using UnityEngine;

public class FixTarget : FlyToTarget
{
	[SerializeField]
	private Material thumbMaterial;

	private bool prevPressed;

	private bool displayFixButton;

	private Timer fixTimer;

	private Rect fixRect;

	[SerializeField]
	private float pressTime = 2f;

	private bool fixing;

	[SerializeField]
	private bool countAsFixPoint;

	protected override void Awake()
	{
		base.Awake();
		if (countAsFixPoint)
		{
			monitor.Register(this);
		}
	}

	protected override void Activate()
	{
		base.Activate();
		displayFixButton = false;
		fixing = false;
		Notifiers notifiers = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		notifiers.SetObjective(Localization.Translate(goalText).ToUpper(), Localization.Translate(hintText).ToUpper());
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		displayFixButton = false;
	}

	protected override void OnTargetReached(Collider other)
	{
		displayFixButton = true;
		waypoint.Hide();
	}

	protected override void OnTargetLeft(Collider other)
	{
		displayFixButton = false;
		waypoint.Show();
	}

	protected void Start()
	{
		// Works on a copy of the assigned material, so setting _AlphaCut below changes only this
		// icon.
		thumbMaterial = new Material(thumbMaterial);
	}

	protected void OnGUI()
	{
		if (displayFixButton)
		{
			Vector3 screenPos = camControl.mainCamera.WorldToScreenPoint(target);
			fixRect = Math.ScaleRect(GUIMaster.Get(GUILink_hud.phase1_thumb), ScreenType.type != ScreenType.Type.Phone ? 1f : 1.5f);
			fixRect.x = screenPos.x - fixRect.width / 2f;
			// Screen y counts up from the bottom and GUI y counts down from the top, so it is
			// flipped here.
			fixRect.y = Screen.height - screenPos.y - fixRect.height / 2f;
			thumbMaterial.SetFloat("_AlphaCut", (!fixTimer.expired) ? fixTimer.progress : 0f);
			GUIUtils.Draw(fixRect, thumbMaterial);
		}
	}

	protected void Update()
	{
		// Flipped the same way, so the pointer can be tested against the GUI-space fixRect.
		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (displayFixButton && Input.GetMouseButton(0) && fixRect.Contains(mousePos))
		{
			InsideQTEButton();
		}
		else
		{
			OutsideQTEButton();
		}
	}

	private void InsideQTEButton()
	{
		if (!fixing)
		{
			// Runs only on the first inside frame of a hold; the fixing flag keeps later frames
			// from restarting the timer.
			StopCoroutine("StartRepairGameTimer");
			StartCoroutine("StartRepairGameTimer");
		}
		fixing = true;
	}

	private void OutsideQTEButton()
	{
		fixing = false;
		StopCoroutine("StartRepairGameTimer");
		fixTimer = new Timer(0f);
	}

	private IEnumerator StartRepairGameTimer()
	{
		fixTimer = new Timer(pressTime);
		while (fixTimer)
		{
			yield return null;
		}
		if (countAsFixPoint)
		{
			monitor.Finish(this);
		}
		StartCoroutine("FadeAndSkip");
	}

	private IEnumerator FadeAndSkip()
	{
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 0.3f);
		yield return handle.WaitforFadeIn();
		handle.Release(0.3f);
		Skip();
	}
}
