/*
 * Blends a pulled-along pose against a calm pose by the rigidbody's speed, and handles collisions
 * the same way as the other astronaut animation controller. On a hit outside layer 9 it plays a
 * bump sound whose volume follows the impact speed, then runs the hit clip for the stabilize time,
 * during which other collisions are ignored.
 */
using System.Collections;
using UnityEngine;

public class AstronautAnimationController_P5 : MonoBehaviour
{
	private Animation _animation;
	private Rigidbody _rigidbody;
	
	private bool isStabilizing = false;
	
	private SoundEffectsManager _soundEffectsManager;
	
	private Vector2 velocitySqrLimits = new Vector2(2.0f, 10.0f);
	public Vector2 velocityHitLimtis = new Vector2(0.5f, 25.0f);
	
	private float stabilizeTime = 1.5f;
	
	void Awake()
	{
		_rigidbody = rigidbody;
		
		_animation = GetComponentInChildren<Animation>();
		
		_soundEffectsManager = Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager");
	}
	
	// Update is called once per frame
	void Update()
	{
		float velocityIntensity = _rigidbody.velocity.sqrMagnitude;
		// Squared speed is mapped from 2..10 onto 0..1. A speed of 2 gives 4, so the displacement
		// is (4 - 2) / 8 = 0.25.
		float displacement = Mathf.InverseLerp(velocitySqrLimits.x, velocitySqrLimits.y, velocityIntensity);
		
		// The two weights always sum to 1, so the pose cross-fades between the pulled and calm
		// clips.
		_animation.Blend("Astronaut_Pulled", displacement, 0.3f);
		_animation.Blend("Astronaut_Pulled_Calm", 1.0f - displacement, 0.3f);
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(isStabilizing)
			return;
		
		if(collision.gameObject.layer != 9)
		{
			// Volume is the squared impact speed placed between the squared limits 0.25 and 625,
			// clamped to 0–1.
			_soundEffectsManager.bumpPlayer.audioPlayer.SetVolume(Mathf.InverseLerp(velocityHitLimtis.x * velocityHitLimtis.x, velocityHitLimtis.y * velocityHitLimtis.y, rigidbody.velocity.sqrMagnitude));
			_soundEffectsManager.PlayBump(transform.position);
		}
		
		if(collision.gameObject.layer == 9)
			return;
		
		StartCoroutine(HitCo());
	}
	
	private IEnumerator HitCo()
	{
		isStabilizing = true;
		
		_animation.Blend("Astronaut_Hit_New", 1.0f, 0.15f);
		yield return new WaitForSeconds(stabilizeTime);
		_animation.Blend("Astronaut_Hit_New", 0.0f, 0.3f);
		isStabilizing = false;
	}
}
