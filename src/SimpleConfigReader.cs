/*
 * Loads a JSON settings file in the background and answers typed lookups with fallbacks. The
 * constructor builds the file address and starts a download. data stays null until the download
 * ends, then holds the parsed top-level entries, or none if the download failed. WaitForData lets
 * a caller yield until data is set, and Read returns the default for a missing key or a value of
 * the wrong type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class SimpleConfigReader
{
    /// <summary>
    /// Read when the address is built, so changing it affects only readers created afterwards.
    /// </summary>
    public static string directory = "external/settings/";

    public SimpleConfigReader(string fileName)
    {
        string address = GetAddress(fileName);

        Coroutines.Run(Download(address));
    }

    public SimpleConfigReader.Data data { get; private set; }

    private static string GetAddress(string filename)
    {
        StringBuilder builder = new StringBuilder();
		
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            builder.Append("file://");
            builder.Append(Application.dataPath);
            builder.Append("/");
        }
		
        builder.Append(directory);
        builder.Append(filename);

        return builder.ToString();
    }

    private IEnumerator Download(string address)
    {
        WWW www = new WWW(address);

        while (!www.isDone)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            data = new SimpleConfigReader.Data(www.text);
        }
        else
        {
            // An empty Data still ends WaitForData, and every Read then gives its default.
            data = new SimpleConfigReader.Data();
        }
    }

    public Coroutine WaitForData(System.Action busyCallback = null)
    {
        return Coroutines.Run(WaitForDataImpl(busyCallback));
    }

    private IEnumerator WaitForDataImpl(System.Action busyCallback)
    {
        while (data == null)
        {
            // Called once per frame while waiting.
            if (busyCallback != null)
                busyCallback();

            yield return null;
        }
    }

    public class Data
    {
        private Dictionary<string, object> dict = new Dictionary<string, object>();

        public Data()
        {

        }

        public Data(string json)
        {
            try
            {
                // A root that is not an object gives null here, which makes the loop throw. The
                // catch logs a warning and keeps any entries added so far.
                Hashtable ht = JSON.JsonDecode(json) as Hashtable;

                foreach (DictionaryEntry de in ht)
                {
                    dict.Add((string)de.Key, de.Value);
                }
            }
            catch
            {
                Debug.LogWarning("error in configuration file:\n" + json);
            }
        }

        public T Read<T>(string key, T defaultValue)
        {
            try
            {
                // A missing key, or a value boxed as a type other than T, throws here. So a number
                // stored as double but read as float returns the default.
                return (T)dict[key];
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
