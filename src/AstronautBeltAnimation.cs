/*
 * Keeps the astronaut body and its belt in step by forwarding each call to two Animation
 * components. The clip name gets the prefix "Astronaut_" for the player and "Belt_" for the belt.
 * CrossFade("ArmsMoving") therefore plays Astronaut_ArmsMoving and Belt_ArmsMoving with identical
 * fade settings, so both sets of clips need matching names.
 */
using UnityEngine;
using System.Collections;

public class AstronautBeltAnimation : MonoBehaviour, IEnumerable
{
	public const string CHAR = "Astronaut_";
	public const string BELT = "Belt_";

	public Animation playerAnimation;
	public Animation beltAnimation;
	
	public void Stop()
	{
		playerAnimation.Stop();
		beltAnimation.Stop();
	}
	
	public void Stop(string name)
	{
		playerAnimation.Stop(CHAR+name);
		beltAnimation.Stop(BELT+name);
	}
	
	public void Blend(string animation)
	{
		playerAnimation.Blend(CHAR+animation);
		beltAnimation.Blend(BELT+animation);
	}

	public void Blend(string animation, float targetWeight)
	{
		playerAnimation.Blend(CHAR+animation, targetWeight);
		beltAnimation.Blend(BELT+animation, targetWeight);
	}

	public void Blend(string animation, float targetWeight, float fadeLength)
	{
		playerAnimation.Blend(CHAR+animation, targetWeight, fadeLength);
		beltAnimation.Blend(BELT+animation, targetWeight, fadeLength);
	}

	public void CrossFade(string animation)
	{
		playerAnimation.CrossFade(CHAR+animation);
		beltAnimation.CrossFade(BELT+animation);
	}
	
	public void CrossFade(string animation, float fadeLength)
	{
		playerAnimation.CrossFade(CHAR+animation, fadeLength);
		beltAnimation.CrossFade(BELT+animation, fadeLength);
	}

	public void CrossFade(string animation, float fadeLength, PlayMode mode)
	{
		playerAnimation.CrossFade(CHAR+animation, fadeLength, mode);
		beltAnimation.CrossFade(BELT+animation, fadeLength, mode);
	}
	
	/// <summary>
	/// Sets both states back to their first frame without starting playback; a missing player clip
	/// is logged with its full name, while the belt clip is not checked.
	/// </summary>
	public void Rewind(string animation)
	{
		if(playerAnimation[CHAR+animation] == null)
			Debug.Log("Can't find 'Astronaut_"+animation+"' on player!");
		else
			playerAnimation[CHAR+animation].normalizedTime = 0.0f;
		beltAnimation[BELT+animation].normalizedTime = 0.0f;
	}
	
	public void Sample()
	{
		playerAnimation.Sample();
		beltAnimation.Sample();
	}
	
	/// <summary>
	/// True only when both components are playing something, not necessarily the same clip.
	/// </summary>
	public bool isPlaying 
	{
		get 
		{
			return playerAnimation.isPlaying && beltAnimation.isPlaying;
		}
	}
	
	/// <summary>
	/// Also requires normalizedTime below 1 on both, so a clip that has reached its end counts as
	/// finished even if the component still reports it playing; Phase1_Game waits on this for the
	/// fumble clip.
	/// </summary>
	public bool IsPlaying(string name)
	{
		return playerAnimation[CHAR+name].normalizedTime < 1f && playerAnimation.IsPlaying(CHAR+name) &&
			beltAnimation[BELT+name].normalizedTime < 1f && beltAnimation.IsPlaying(BELT+name);
	}
	
	/// <summary>
	/// Enumerates only the player's animation states.
	/// </summary>
	public IEnumerator GetEnumerator()
	{
		return playerAnimation.GetEnumerator();
	}
}
