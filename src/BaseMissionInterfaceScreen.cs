/*
 * Base for mission screens that holds the shared mission dependencies and can place the player
 * character when a screen starts or ends. InitVars must supply the oxygen, input controller,
 * character manager and depletion callback before Activate or Deactivate run, because the
 * placement code reads characterStateManager. Camera and scene manager are looked up lazily and
 * cached, and Skip advances by sending "Next".
 */
using UnityEngine;

public class BaseMissionInterfaceScreen : InterfaceScreen {

	#region Properties.

	protected Oxygen oxygen;
	protected AstronautInputController controller;
	protected CharacterStateManager characterStateManager;
	protected System.Action oxygenDepletedCallback;

	/// <summary>
	/// The tagged lookup runs on first use and is then cached. ReferenceEquals compares the raw
	/// reference, so the search repeats only while the field holds a plain null.
	/// </summary>
	private CameraControl _camControl;
	protected CameraControl camControl {
		get {
			if (ReferenceEquals(_camControl, null)) {
				_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
			}
			return _camControl;
		}
	}

	private SceneManager _manager;
	protected SceneManager manager {
		get {
			if (ReferenceEquals(_manager, null)) {
				_manager = Hierarchy.GetComponentWithTag<SceneManager>();
			}
			return _manager;
		}
	}

	#endregion

	#region Member Variables.

#pragma warning disable 0649
	/// <summary>
	/// When set, Activate moves the current character to startPosition and turns it to the Euler
	/// angles in startRotation; the end pair is applied the same way in Deactivate.
	/// </summary>
	[SerializeField] private bool overridePlayerStart;
	[SerializeField] private Vector3 startPosition;
	[SerializeField] private Vector3 startRotation;

	[SerializeField] private bool overridePlayerEnd;
	[SerializeField] private Vector3 endPosition;
	[SerializeField] private Vector3 endRotation;
#pragma warning restore 0649

	#endregion

	/// <summary>
	/// Every subclass that touches controller, oxygen or the character depends on this having run
	/// first.
	/// </summary>
	public void InitVars(Oxygen oxygen, AstronautInputController controller, CharacterStateManager characterStateManager, System.Action oxygenDepletedCallback)
	{
		this.oxygen = oxygen;
		this.controller = controller;
		this.characterStateManager = characterStateManager;
		this.oxygenDepletedCallback = oxygenDepletedCallback;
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

		if (overridePlayerStart)
		{
			characterStateManager.currentCharacter.transform.position = startPosition;
			characterStateManager.currentCharacter.transform.rotation = Quaternion.Euler(startRotation);
		}
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		if (overridePlayerEnd)
		{
			characterStateManager.currentCharacter.transform.position = endPosition;
			characterStateManager.currentCharacter.transform.rotation = Quaternion.Euler(endRotation);
		}
	}

	public override void Skip()
	{
		SendEvent("Next");
	}

	/// <summary>
	/// Draws a radius-2 sphere and an arrow for the start pose. With startRotation (0, 90, 0), the
	/// shaft runs from startPosition to startPosition + (2, 0, 0), the head's base sits one unit
	/// out and spans one unit to either side along Z, and a half-unit fin rises above it.
	/// </summary>
	protected virtual void OnDrawGizmosSelected()
	{
		if (overridePlayerStart)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(startPosition, 2);

			var rot = Quaternion.Euler(startRotation);
			var end = startPosition + rot * Vector3.forward * 2f;
			var forward = startPosition + rot * Vector3.forward;
			var left = startPosition + rot * Vector3.forward + rot * Vector3.left;
			var right = startPosition + rot * Vector3.forward + rot * Vector3.right;
			var top = startPosition + rot * Vector3.forward + rot * Vector3.up / 2f;

			Gizmos.DrawLine(startPosition, end);
			Gizmos.DrawLine(end, left);
			Gizmos.DrawLine(end, right);
			Gizmos.DrawLine(left, right);
			Gizmos.DrawLine(forward, top);
			Gizmos.DrawLine(top, end);
		}
	}
}
