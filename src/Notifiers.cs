/*
 * Shows a modal message above all other GUI. Notify and RetryQuery store the text and start
 * NotifyImpl, which yields until the text is cleared. Callers can therefore yield on the returned
 * Coroutine to wait for dismissal. In OnGUI, a null result selects a single tap-anywhere
 * dismissal. A RetryResult selects two buttons, and one of them sets retry. KillNotifier and
 * UpdateState clear the message from outside. SetObjective only records strings for other readers.
 */
using UnityEngine;
using System.Collections;

public class Notifiers : SpaghettiStateManager 
{
	string text, subtext;

	public float waitTime = 1;
	
	public GUIStyleAsset textStyle;
	public GUIStyleAsset subtextStyle;
	public GUIStyleAsset buttonStyle;
	public GUIStyleAsset background;
	
	public string lastNotification
	{
		get;
		private set;
	}
	
	public string lastSubtext
	{
		get;
		private set;
	}
	
	RetryResult result;
	bool showButton;
	
	
	/// <summary>
	/// Clicks are ignored until this timer has expired; the wait is zero in the editor.
	/// </summary>
	Timer closeAllowedTimer;
	
	public Coroutine Notify(string text, string subtitle, bool showButton = true)
	{
		this.text = text;
		this.subtext = subtitle;
		this.showButton = showButton;
		// A null result makes OnGUI use the tap-to-continue mode rather than the two-button mode.
		result = null;
		
		closeAllowedTimer = new Timer((Application.isEditor) ? 0 : waitTime, true);
		
		// NotifyImpl finishes on the frame after text becomes null, so the returned Coroutine
		// completes on dismissal.
		return StartCoroutine("NotifyImpl");
	}
	
	public Coroutine RetryQuery(string text, out RetryResult result)
	{
		// The same object is kept here and handed back to the caller. The caller reads retry after
		// the coroutine ends; it stays false unless "try again" was chosen or KillNotifier ran.
		result = new RetryResult();
		this.result = result;
		this.text = text;
		// With no subtext, OnGUI places the text in the notifier_text_2 rectangle instead.
		this.subtext = null;
		
		closeAllowedTimer = new Timer((Application.isEditor) ? 0 : waitTime, true);
		
		return StartCoroutine("NotifyImpl");
	}
	
	public void KillNotifier()
	{
		text = null;
		subtext = null;
		if(result != null)
		{
			// Killing a pending retry query reports it as a retry.
			result.retry = true;
			result = null;
		}
	}
	
	IEnumerator NotifyImpl()
	{
		while(text != null)
		{
			yield return null;
		}
	}
	
	protected void OnGUI()
	{
		// A very low depth draws this GUI in front of GUI with higher depth values.
		GUI.depth = -1000001;
		
		if(text != null)
		{
			GUI.Box(GUIMaster.Get(GUILink_notifier.notifier_background), string.Empty, background);

			if(text != null)
			{
				Rect textRect = subtext != null ? GUIMaster.Get(GUILink_notifier.notifier_text_1) : GUIMaster.Get(GUILink_notifier.notifier_text_2);
				TextUtils.Label(textRect, text.ToStickyUpper(), textStyle);
			}

			if(subtext != null)
			{
				TextUtils.Label(GUIMaster.Get(GUILink_notifier.notifier_subtext), subtext.ToStickyUpper(), subtextStyle);
			}
			
			if(result == null)
			{
				if(showButton)
				{
					TextUtils.Label(GUIMaster.Get(GUILink_notifier.notifier_button_ok), Localization.Translate("touch_to_continue").ToUpper(), buttonStyle);
					
					// An invisible full-screen button, so a tap anywhere dismisses the message.
					if(GUI.Button(new Rect(0,0,Screen.width, Screen.height), string.Empty, GUIStyle.none))
					{
						// Taps before the timer expires are discarded, not queued.
						if(closeAllowedTimer.expired)
						{
							text = null;
							subtext = null;
						}
					}
				}
			}
			else
			{
				Rect buttonRect = GUIMaster.Get(GUILink_notifier.notifier_button_ok);
				// The "try again" label sits in the notifier_button_ok rectangle and is the only
				// button that sets retry.
				if(TextUtils.Button(buttonRect, StickyStrings.ToStickyUpper(Localization.Translate("try_again")), buttonStyle,Vector2.one, ScreenType.fontMultiplier))
				{
					if(closeAllowedTimer.expired)
					{
						text = null;
						subtext = null;
						result.retry = true;
					}
				}

				buttonRect = GUIMaster.Get(GUILink_notifier.notifier_button_retry);
				// The "main menu" choice closes the message and leaves retry false.
				if(TextUtils.Button(buttonRect, StickyStrings.ToStickyUpper(Localization.Translate("main_menu")), buttonStyle,Vector2.one, ScreenType.fontMultiplier))
				{
					if(closeAllowedTimer.expired)
					{
						text = null;
						subtext = null;
					}
				}
			}
		}
	}
	
	public void SetObjective(string objectiveTitle, string objectiveBody)
	{
		this.lastNotification = objectiveTitle;
		this.lastSubtext = objectiveBody;
	}
	
	public override void UpdateState (System.Collections.Generic.List<InterfaceScreen> activeScreens)
	{
		// Ends any message still waiting, so its coroutine completes. It does not touch result, so
		// a pending retry reads as false.
		text = null;
		this.lastNotification = null;
		this.lastSubtext = null;
	}
	
	public class RetryResult
	{
		public bool retry;
	}
}
