/*
 * Measures frame rate every frame through a coroutine and keeps the samples in two places: a ring
 * buffer of the last smoothingSteps values for the live readout, and a list of every sample for
 * the per-run summary. Stop turns that list into an average, lowest and highest value and stores
 * it in a static list. The static list and run counter survive the scene reloads that Stop
 * triggers. OnGUI draws the live value bottom-left and one box for each stored run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FpsCounter : MonoBehaviour 
{
	/// <summary>
	/// Ring buffer of the latest samples; fpsIndex is the slot the next sample overwrites.
	/// </summary>
	private float[] fps;
	private int fpsIndex;

	/// <summary>
	/// Every sample since this instance started; it is empty again after each reload, so each run
	/// is summarised separately.
	/// </summary>
	List<float> frameRate = new List<float>();

	public static FpsCounter instance;

	public GUIStyle textStyle;
	public GUIStyle resultStyle;

	public int smoothingSteps = 10;

	struct FpsData
	{
		public float avgFps, lowFps, highFps;

		public FpsData(float avgFps, float lowFps, float highFps)
		{
			this.avgFps = avgFps;
			this.lowFps = lowFps;
			this.highFps = highFps;
		}
	}

	/// <summary>
	/// Static so results collected before Application.LoadLevel are still there after it.
	/// </summary>
	static List<FpsData> tests = new List<FpsData>();
	/// <summary>
	/// Starts at 1, and Stop reloads while run is 1, 2 or 3, so the fourth Stop call freezes time
	/// with four results stored.
	/// </summary>
	static int run = 1;

	void Start() 
	{
		// Set very high so targetFrameRate does not limit the rate being measured.
		Application.targetFrameRate = 10000; 
		fps = new float[smoothingSteps];
		StartCoroutine(CalculateFps());
	}

	IEnumerator CalculateFps()
	{
		while(true)
		{
			// Instantaneous rate of the last frame, e.g. deltaTime 0.02 s gives 50.
			StoreFps(1 / Time.deltaTime);
			yield return null;
		}
	}

	float GetFps()
	{
		float avg = 0;
		foreach(var f in fps)
		{
			avg += f;
		}
		// Divides by smoothingSteps, not by the number of slots filled so far. After two 60 fps
		// samples with 10 steps, this returns 12.
		avg = avg / smoothingSteps;
		return avg;
	}

	void StoreFps(float frames)
	{
		frameRate.Add(frames);
		fps[fpsIndex] = frames;
		fpsIndex ++;
		// Wraps the index, e.g. with 10 steps slot 9 is followed by slot 0.
		fpsIndex %= smoothingSteps;
	}

	public void Stop()
	{
		tests.Add(CalcData());
		if(run <= 3)
		{
			run ++;
			Application.LoadLevel(0);
		}
		else
		{
			Time.timeScale = 0;
		}
	}

	FpsData CalcData()
	{
		// A double accumulator keeps long runs of float samples from losing precision.
		double avg = 0;
		// lowest starts at float.MaxValue so the first sample replaces it. With no samples it
		// stays MaxValue, and the average below is 0/0, which is NaN.
		float highest = 0, lowest = float.MaxValue;
		foreach(var f in frameRate)
		{
			if(f > highest)
			{
				highest = f;
			}
			if(f < lowest)
			{
				lowest = f;
			}
			avg += f;
		}
		
		float finalAvg = (float)(avg / frameRate.Count);

		return new FpsData(finalAvg, lowest, highest);
	}
	
	void OnGUI()
	{
		GUI.depth = -3000;
		Rect source ;
		
		GUI.Label(new Rect(10, Screen.height - 40, 100, 25), ConvertToString(GetFps(), 1), textStyle);

		for(int i = 0; i < tests.Count; i ++)
		{
			FpsData data = tests[i];

			// Boxes are stacked 105 px apart, e.g. the third result (i = 2) starts at y = 215.
			source = new Rect(5, i * 105 + 5, 500, 100);
			GUI.Box(source, GUIContent.none);
			GUI.Box(source, GUIContent.none);
			GUI.Label(new Rect(source.x + 10, source.y + 10, source.width - 20, 15), "Avg fps: ", resultStyle);
			GUI.Label(new Rect(source.x + 200, source.y + 10, source.width - 20, 15), ConvertToString(data.avgFps, 1), resultStyle);


			GUI.Label(new Rect(source.x + 10, source.y + 40, source.width - 20, 15), "Lowest fps: ", resultStyle);
			GUI.Label(new Rect(source.x + 200, source.y + 40, source.width - 20, 15), ConvertToString(data.lowFps, 1), resultStyle);

			GUI.Label(new Rect(source.x + 10, source.y + 75, source.width - 20, 15), "highest fps: ", resultStyle);
			GUI.Label(new Rect(source.x + 200, source.y + 75, source.width - 20, 15), ConvertToString(data.highFps, 1), resultStyle);
		}
	}

	private string ConvertToString(float value, int decimalPlace)
	{
		bool isNeg = value < 0;
		value = Mathf.Abs(value);
		// Scales to a fixed-point integer and truncates rather than rounds, e.g. 59.87 with one
		// place gives 598, which becomes "59.8".
		int longValue = Mathf.FloorToInt(value * Mathf.Pow(10, decimalPlace));
		string longString = longValue.ToString();
		
		// Pads with zeros so the insert index below is never negative.
		if(longString.Length <= decimalPlace)
		{
			longString = new string('0', decimalPlace - longString.Length) + longString;
		}
		
		string outputVal = longString.Insert(longString.Length - decimalPlace, ".");
		
		// Adds the leading zero when the whole part is 0, e.g. 0.5 gives "5", then ".5", then
		// "0.5".
		if(Mathf.FloorToInt(value) == 0)
		{
			outputVal = "0" + outputVal;
		}
		if(isNeg)
		{
			outputVal = "-" + outputVal;
		}
		
		return outputVal;
	}
}
