/*
 * Pauses play for one step. The player model stays rendered while controls are disabled, time is
 * scaled to zero and the rigidbody's motion is cleared. After an optional wait, the translated
 * goal and hint appear through the tagged Notifiers object, and then the step skips on. Deactivate
 * undoes each change, keyed by this instance.
 */
using UnityEngine;
using System.Collections;
using SLinq;

public class ShowHint : BaseMissionInterfaceScreen
{
	[SerializeField] private string goalText;
	[SerializeField] private string hintText;
    [SerializeField] private float  waitTime;

	private InitializeRepairISSMission _phase;
	private InitializeRepairISSMission phase
	{
		get
		{
			// The tagged lookup runs on first use and its result is cached; a null result is
			// looked up again on the next access.
			return _phase = _phase ?? Hierarchy.GetComponentWithTag<InitializeRepairISSMission>("SpaghettiRoot");
		}
	}

    protected override void Awake()
    {
		base.Awake();
	}

    protected override void Initialize()
    {
        base.Initialize();
    }

	protected override void Activate()
    {
		base.Activate();

		// Player controls are disabled in this phase but the player model has to be visible. Enabling the renderers.
        characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = true);

        controller.RequestDisable(this);

		phase.SetModelVisibility(true);

        // Started by name so that StopCoroutine("DisplayHint") in Deactivate can stop it.
        StartCoroutine("DisplayHint");

        // A zero modifier registered under this instance freezes time until
        // RemoveTimeModifier(this) is called.
        TimeManager.AddTimeModifier(this, 0);

		Rigidbody rbody = characterStateManager.currentCharacter.GetComponentInChildren<Rigidbody>();
		rbody.velocity = Vector3.zero;
		rbody.angularVelocity = Vector3.zero;
	}

	private IEnumerator DisplayHint()
    {
        // With zero or a negative wait, the hint is shown at once.
        if(waitTime > 0)
        {
            Timer t = new Timer(waitTime, true);
            while(t)
            {
                yield return null;
            }
        }

        // Skip runs only after the coroutine resumes from whatever Notify returns.
        yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").Notify(Localization.Translate(goalText), Localization.Translate(hintText), true);

        Skip();
	}

	protected override void Deactivate()
    {
		base.Deactivate();

        controller.RequestEnable(this);

        phase.SetModelVisibility(false);

        characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = false);
        
        StopCoroutine("DisplayHint");

        TimeManager.RemoveTimeModifier(this);
	}
}
