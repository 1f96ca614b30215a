/*
 * Keeps one time-scale request per caller and sets Time.timeScale to the smallest request, or 1
 * when none remain. The shared instance is found in the scene or created on first use, and
 * destroying it resets the scale to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour
{
	static TimeManager _instance;
	
	private Dictionary<MonoBehaviour, float> timeModifiers = new Dictionary<MonoBehaviour, float>();

	public static TimeManager instance {
		get {
			if (_instance == null) 
			{
				_instance = (TimeManager)FindObjectOfType(typeof(TimeManager));
				if (_instance == null)
				{
					var go = new GameObject("TimeManager");
					_instance = go.AddComponent<TimeManager>();
				}
			}
			return _instance;
		}
	}
	
	public static void AddTimeModifier(MonoBehaviour caller, float modifier)
	{
		if (!instance.timeModifiers.ContainsKey(caller))
		{
			instance.timeModifiers.Add(caller, modifier);
		}
		else
		{
			instance.timeModifiers[caller] = modifier;
		}
		
		AdjustTimeScale();
	}
	
	public static void RemoveTimeModifier(MonoBehaviour caller)
	{
		if (instance.timeModifiers.Remove(caller))
		{
			AdjustTimeScale();
		}
	}
	
	private static void AdjustTimeScale()
	{
		var scale = 1f;
		
		// The first pass raises scale to the largest request, and the second lowers it to the
		// smallest: requests 0.5 and 2 give 2, then 0.5.
		foreach (var modifier in instance.timeModifiers)
			scale = Mathf.Max(modifier.Value, scale);
		
		foreach (var modifier in instance.timeModifiers)
			scale = Mathf.Min(modifier.Value, scale);
			
		Time.timeScale = scale;
	}
	
	private void OnDestroy()
	{
		_instance = null;
		Time.timeScale = 1;
	}
}
