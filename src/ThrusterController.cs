/*
 * Drives thruster particle effects and a thruster sound from the astronaut's rotation and
 * translation input. Each Update reduces both input vectors to their strongest axis. It asks every
 * config how hard its axis is pushed in its direction, and adds that power to each thruster index
 * the config lists. The summed power then starts or stops each thruster's particle system. The
 * sound starts when some thruster lights after none were lit, and is cut short when the last one
 * goes out.
 */
using System;
using UnityEngine;

public class ThrusterController : MonoBehaviour
{
	[Serializable]
	public class Thruster
	{
		public ParticleSystem particles;
		public SoundEffectsManager soundEffectsManager;

		private float _power;

		public bool enabled
		{
			get
			{
				// The particle system's playing state is the on/off state; there is no separate
				// flag.
				return particles.isPlaying;
			}
			private set
			{
				if (value && !particles.isPlaying)
				{
					particles.Play();
				}
				else if (!value && particles.isPlaying)
				{
					particles.Stop();
				}
			}
		}

		public float power
		{
			get { return _power; }
			set
			{
				_power = value;
				// Any power above zero plays the particles; zero stops them.
				enabled = (_power > 0);
			}
		}
	}

	[Serializable]
	public class ThrusterConfig
	{
		public AstronautInputController.InputTarget controlType;
		public bool positive;
		public int[] thrusterIds;
	}

	private bool wasEnabled;

	public AstronautInputController inputController;
	public Thruster[] thrusters;
	public ThrusterConfig[] configs;
	public SoundEffectPlayer thrusterPlayer;

	// Can not be serialized so setting them as default values of 0 works
	private float[] thrusterPowers = new float[0];

	/// <summary>
	/// Keeps only the strongest component, so (0.3, -0.8, 0.5) becomes (0, -0.8, 0). x wins a tie
	/// with y, z wins any tie with x or y, and a zero vector yields a zero vector.
	/// </summary>
	private static Func<Vector3, Vector3> dominantAxis = v =>
	{
		if (Mathf.Abs(v.x) >= Mathf.Abs(v.y) && Mathf.Abs(v.x) > Mathf.Abs(v.z))
			return new Vector3(v.x, 0, 0);
		else if (Mathf.Abs(v.y) > Mathf.Abs(v.x) && Mathf.Abs(v.y) > Mathf.Abs(v.z))
			return new Vector3(0, v.y, 0);
		else
			return new Vector3(0, 0, v.z);
	};

	private void Awake()
	{
	}

	protected void Update()
	{
		// Starts empty, so the first Update allocates, and it is resized if the thruster count
		// changes.
		if (this.thrusterPowers.Length != this.thrusters.Length)
		{
			this.thrusterPowers = new float[this.thrusters.Length];

		}

		// Convert the accumulated power to the thrust on each particle system
		for (var i = 0; i < this.thrusterPowers.Length; i++)
		{
			// Cleared every frame because the configs below add into it.
			this.thrusterPowers[i] = 0;
		}

		var rotation = this.inputController.GetRotation(true);
		var translation = this.inputController.GetTranslation(true);

		rotation = dominantAxis(rotation);
		translation = dominantAxis(translation);

		foreach (var config in this.configs)
		{
			var power = GetConfigPower(config, rotation, translation);
			// thrusterIds are indices into thrusters. A thruster listed by several configs sums
			// their powers, which can exceed 1.
			foreach (var thruster in config.thrusterIds)
				this.thrusterPowers[thruster] += power;
		}

		for (var i = 0; i < this.thrusters.Length; i++)
		{
			this.thrusters[i].power = this.thrusterPowers[i];
		}

		var nowEnabled = false;
		foreach(var thruster in thrusters)
		{
			if (thruster.enabled)
			{
				nowEnabled = true;
			}
		}

		// Acts only on the change between frames, so the sound is started or stopped once per
		// transition.
		if (nowEnabled && !wasEnabled)
		{
			if (thrusterPlayer != null)
			{
				thrusterPlayer.PlaySound(true);
			}
		}
		else if (!nowEnabled && wasEnabled)
		{
			if (thrusterPlayer != null)
			{
				// only play a little bit of thruster sound
				thrusterPlayer.StopSound(0.2f);
			}
		}

		wasEnabled = nowEnabled;
	}

	private static float GetConfigPower(ThrusterController.ThrusterConfig tc, Vector3 rotation, Vector3 translation)
	{
		switch (tc.controlType)
		{
			case AstronautInputController.InputTarget.RotationPitch:
                    // Each case clamps one signed axis to 0..1 in the direction the config asks
                    // for. For example, rotation.x = -0.6 gives 0 for a positive pitch config and
                    // 0.6 for a negative one. Roll, yaw and right flip the sign, so "positive"
                    // there means the negative axis.
                    return tc.positive ? Mathf.Clamp01(rotation.x) : Mathf.Clamp01(-rotation.x);
			case AstronautInputController.InputTarget.RotationRoll:
                    return tc.positive ? Mathf.Clamp01(-rotation.z) : Mathf.Clamp01(rotation.z);
			case AstronautInputController.InputTarget.RotationYaw:
                    return tc.positive ? Mathf.Clamp01(-rotation.y) : Mathf.Clamp01(rotation.y);
			case AstronautInputController.InputTarget.TranslationForward:
                    return tc.positive ? Mathf.Clamp01(translation.z) : Mathf.Clamp01(-translation.z);
			case AstronautInputController.InputTarget.TranslationRight:
                    return tc.positive ? Mathf.Clamp01(-translation.x) : Mathf.Clamp01(translation.x);
			case AstronautInputController.InputTarget.TranslationUp:
                    return tc.positive ? Mathf.Clamp01(translation.y) : Mathf.Clamp01(-translation.y);
			default:
					return 0;
		}
	}

	protected void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.cyan;
		foreach (var thruster in this.thrusters)
		{
			if(thruster != null)
			{
				if(thruster.particles != null)
				{
					Gizmos.DrawRay(thruster.particles.transform.position, thruster.particles.transform.forward);
				}
			}
		}
	}
}
