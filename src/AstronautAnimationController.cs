/*
 * Drives the astronaut's animation blend weights each frame from the input controller's
 * translation and rotation, splitting every signed axis into a pair of clips: the negative part
 * goes to one clip and the positive part to the other. On a collision with anything outside layer
 * 9, it sets the bump sound's volume from the impact speed, plays the sound and starts a timed
 * push animation. While that animation runs, further collisions are ignored. PlayPullBackAnimation
 * runs the pull clip once to its end, fades it out and returns the coroutine so callers can yield
 * on it.
 */
using System.Collections;
using UnityEngine;

public class AstronautAnimationController : MonoBehaviour
{
	private AstronautInputController _astronautInputController;
	private Animation _animation;
	
	private SoundEffectsManager _soundEffectsManager;
	
	public Vector2 velocityHitLimtis = new Vector2(0.5f, 25.0f);
	
	private bool isStabilizing = false;
	
	private const float fadeTime = 0.4f;
	private const float stabilizeTime = 1.5f;
	
	void Awake()
	{
		_astronautInputController = GetComponent<AstronautInputController>();
		_animation = GetComponentInChildren<Animation>();
		
		_soundEffectsManager = Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager");
	}
	
	// Update is called once per frame
	void Update()
	{
		// Negative forward translation is gas. For example, z = -0.6 gives gas -0.6 and a blend
		// weight of 0.6, while the brake line below gives 0 for the same input. Passing true asks
		// for raw, uncubed input unless the controller is using custom input.
		float gas = Mathf.Min(0.0f, _astronautInputController.GetTranslation(true).z);
		_animation.Blend("Astronaut_Gass", Mathf.Abs(gas), fadeTime);
		
		float brake = Mathf.Max(0.0f, _astronautInputController.GetTranslation(true).z);
		_animation.Blend("Astronaut_Brake", brake, fadeTime);
		
		float rotate_left = Mathf.Min(0.0f, _astronautInputController.GetRotation(true).y);
		_animation.Blend("Astronaut_Rotate_Left", Mathf.Abs(rotate_left), fadeTime);
		
		float rotate_right = Mathf.Max(0.0f, _astronautInputController.GetRotation(true).y);
		_animation.Blend("Astronaut_Rotate_Right", rotate_right, fadeTime);
		
		float rotate_up = Mathf.Min(0.0f, _astronautInputController.GetRotation(true).x);
		_animation.Blend("Astronaut_Rotate_Up", Mathf.Abs(rotate_up), fadeTime);
		
		float rotate_down = Mathf.Max(0.0f, _astronautInputController.GetRotation(true).x);
		_animation.Blend("Astronaut_Rotate_Down", rotate_down, fadeTime);
		
		float roll_left = Mathf.Min(0.0f, _astronautInputController.GetRotation(true).z);
		_animation.Blend("Astronaut_Roll_Left", Mathf.Abs(roll_left), fadeTime);
		
		float roll_right = Mathf.Max(0.0f, _astronautInputController.GetRotation(true).z);
		_animation.Blend("Astronaut_Roll_Right", roll_right, fadeTime);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// While the push animation plays, the collision is dropped entirely, so no bump sound
		// plays either.
		if(isStabilizing)
			return;
		
		if(collision.gameObject.layer != 9)
		{
			// Volume is where the squared speed falls between the squared limits 0.25 and 625,
			// clamped to 0–1. A speed of 5 gives 25, so the volume is (25 - 0.25) / 624.75 ≈ 0.04.
			_soundEffectsManager.bumpPlayer.audioPlayer.SetVolume(Mathf.InverseLerp(velocityHitLimtis.x * velocityHitLimtis.x, velocityHitLimtis.y * velocityHitLimtis.y, rigidbody.velocity.sqrMagnitude));
			_soundEffectsManager.PlayBump(transform.position);
		}
		
		// Layer 9 contacts never trigger the push animation.
		if(collision.gameObject.layer == 9)
			return;
		
		StartCoroutine(HitCo());
	}
	
	public Coroutine PlayPullBackAnimation()
	{
		return StartCoroutine("PlayPullBackAnimationImpl");
	}
	
	public IEnumerator PlayPullBackAnimationImpl()
	{
		_animation.Rewind("Player_Pulled");
		_animation.Blend("Player_Pulled", 1.0f, 0.15f);
		
		// Waits until the clip reaches its end, or until something else disables it.
		while(_animation["Player_Pulled"].normalizedTime < 1.0f && _animation["Player_Pulled"].enabled)
			yield return null;
		
		_animation.Blend("Player_Pulled", 0.0f, 0.3f);
	}
	
	private IEnumerator HitCo()
	{
		// Set before the blend starts so that collisions during the whole stabilize time are
		// ignored.
		isStabilizing = true;
		
		_animation.Blend("Player_Pushed", 1.0f, 0.15f);
		yield return new WaitForSeconds(stabilizeTime);
		_animation.Blend("Player_Pushed", 0.0f, 0.3f);
		isStabilizing = false;
	}
}
