/*
 * Keeps a string-to-string dictionary in memory and persists it in PlayerPrefs as one '|'-joined
 * text under "_ep", with a check value under "_sp". Every accessor first calls Load, which fills
 * the dictionary once per run and only when the check value matches. Set writes both entries again
 * through Save. GetData and SetData move the stored pair out and back in as a single '#'-joined
 * string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class EncryptedPrefs {
	private const string key = "_ep";
	private const string hash = "_sp";
	private const string pass = "YOUR_PREFS_SALT";
	private const char mainSep = '|';
	private const char xtSep = '#';
    /// <summary>
    /// content and loaded are static and shared by all callers; loaded stays true until SetData
    /// clears it.
    /// </summary>
    static Dictionary<string, string> content = new Dictionary<string, string>();
    static bool loaded = false;
    public static void Set(string key, int value)
    {
        Set(key, value.ToString());
    }
    public static void Set(string key, string value)
    {
        Load();
        if (!content.ContainsKey(key))
            content.Add(key, value);
        else
            content[key] = value;
        Save();
    }
    /// <summary>
    /// Without a default, a missing key throws KeyNotFoundException, and the typed getters also
    /// throw when the stored text does not parse.
    /// </summary>
    public static string Get(string key)
    {
        Load();
        return content[key];
    }
    public static float GetFloat(string key)
    {
        Load();
        return float.Parse(content[key]);
    }
    public static bool GetBool(string key)
    {
        Load();
        return bool.Parse(content[key]);
    }
    public static int GetInt(string key)
    {
        Load();
        return int.Parse(content[key]);
    }
    public static uint GetUInt(string key)
    {
        Load();
        return uint.Parse(content[key]);
    }
    /// <summary>
    /// A missing key gets the default stored in memory only; it reaches PlayerPrefs at the next
    /// Save, which happens in Set or GetData.
    /// </summary>
    public static string Get(string key, string def)
    {
        Load();
        if (!content.ContainsKey(key))
            content[key] = def;
        return content[key];
    }
    public static float GetFloat(string key, float def)
    {
        Load();
        if (!content.ContainsKey(key))
            content[key] = def.ToString();
        return float.Parse(content[key]);
    }
    public static bool GetBool(string key, bool def)
    {
        Load();
        if (!content.ContainsKey(key))
            content[key] = def.ToString();
        return bool.Parse(content[key]);
    }
    public static int GetInt(string key, int def)
    {
        Load();
        if (!content.ContainsKey(key))
            content[key] = def.ToString();
        return int.Parse(content[key]);
    }
    public static uint GetUInt(string key, uint def)
    {
        Load();
        if (!content.ContainsKey(key))
            content[key] = def.ToString();
        return uint.Parse(content[key]);
    }
    /// <summary>
    /// Parses the stored text into the enum type of def; a missing key returns def without storing
    /// it.
    /// </summary>
    public static object GetEnum(string key, object def)
    {
        Load();
        string value;
        if (content.TryGetValue(key, out value))
            return Enum.Parse(def.GetType(), value);
        return def;
    }
	public static void DebugContent(string pre) { 	
		StringBuilder sb = new StringBuilder(pre);
		foreach(KeyValuePair<string, string> pair in content)
		{
			sb.Append(pair.Key);
			sb.Append(":");
			sb.Append(pair.Value);
			sb.Append("\n");
		}
		Debug.Log(sb.ToString());
	}

	static void Load()
	{
		if( !loaded )
		{
			content.Clear();
			if( PlayerPrefs.HasKey( key ) && PlayerPrefs.HasKey(hash) )
			{
				string containerText = PlayerPrefs.GetString(key);
				string checkHash     = PlayerPrefs.GetString(hash);
				
				// The check is the hash of the stored text followed by the hash of the salt
				// constant, which is the same value Save writes. On a mismatch, content stays
				// empty.
				if( Support.GetHash(containerText + Support.GetHash(pass)) == checkHash)
				{
					string[] v = containerText.Split(mainSep);
					// Save ends every value with a separator, so "a|1|b|2|" splits into five parts
					// with an empty last one. Stepping by two reads a/1 and b/2, then stops at i =
					// 4.
					for(int i = 0; i < v.Length-1; i+=2)
						content.Add(v[i], v[i+1]);
				}
			}
			loaded = true;
		}
	}
	
	static void Save()
	{
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<string, string> kv in content )
		{
			sb.Append(kv.Key);
			sb.Append(mainSep);
			sb.Append(kv.Value);
			sb.Append(mainSep);
		}
		PlayerPrefs.SetString(key, sb.ToString());
		
		// The check value is built after the text is stored, by appending the salt's hash to the
		// same builder.
		sb.Append(Support.GetHash(pass));
		PlayerPrefs.SetString(hash, Support.GetHash(sb.ToString()));
	}
	
	public static string GetData()
	{
		Load();
		// Calling Load and then Save makes the exported text include defaults added by Get calls
		// since the last save.
		Save();
		StringBuilder sb = new StringBuilder();
		sb.Append(PlayerPrefs.GetString(key));
		sb.Append(xtSep);
		sb.Append(PlayerPrefs.GetString(hash));
		return sb.ToString();
	}
	
	public static void SetData(string data)
	{
		string[] v = data.Split(xtSep);
		if( v.Length != 2)
		{
			Debug.Log ("incorrect data format saving to encprf");
			return;
		}
		PlayerPrefs.SetString(key, v[0]);
		PlayerPrefs.SetString(hash, v[1]);
		// Clearing loaded forces Load to parse the new text again; if its check fails, content
		// ends up empty.
		loaded = false;
		Load();
	}
}
