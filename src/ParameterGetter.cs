/*
 * Collects startup key/value parameters from the hosting web page and serves them through static
 * lookups. The first read of instance builds a persistent GameObject named Parameters and calls
 * sendInitVariables so the page replies to ReceiveParameters. That reply fills the shared
 * dictionary and sets ready. GetParameter does not start the request, so instance or
 * WaitForParameters must be touched first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class ParameterGetter : MonoBehaviour {
    private static ParameterGetter _instance;

    public const string GAMEOBJECT_NAME = "Parameters";

    private static Dictionary<string, string> _parameters = new Dictionary<string, string>();

    public static ParameterGetter instance {
        get {
            if (_instance == null) {
                var go = new GameObject(GAMEOBJECT_NAME);
                _instance = go.AddComponent<ParameterGetter>();
                DontDestroyOnLoad(go);

                ObtainParameters();
            }

            return _instance;
        }
    }

    public static bool ready { get; private set; }

    private static Dictionary<string, string> parameters {
        get {
            if (!ready) 
                Debug.LogWarning("Not ready!");
            return _parameters;
        }
    }



    public static Coroutine WaitForParameters() {
        return instance.StartCoroutine(instance._WaitForParameters());
    }

    private IEnumerator _WaitForParameters() {
        var waitTimer = new Timer(2f, true);
        // Yields each frame until the reply sets ready or the timer stops converting to true. The
        // coroutine ends either way, so callers must check ready afterwards.
        while (!ready && waitTimer) {
            yield return null;
        }

        if (!ready) {
            Debug.LogError("Unable to retrieve parameters - wait time expired.");
        }
    }

    public static string GetParameter(string s) {
        return GetParameter(s, string.Empty);
    }

    public static string GetParameter(string s, string defaultValue) {
        string param;
        // A missing key gives defaultValue, and the one-argument overload makes that an empty
        // string.
        if (parameters.TryGetValue(s, out param))
            return param;
        else return defaultValue;
    }
    private static void ObtainParameters() {
        Application.ExternalCall("sendInitVariables", GAMEOBJECT_NAME, "ReceiveParameters");
    }

    public void ReceiveParameters(string query) {
        //parse parameters as key=value, ex assetId=4123
        string[] split = query.Split(new[] { '&' });
        foreach (var p in split) {
            string[] param = p.Split(new[] { '=' });

            // Only pieces with exactly one '=' are kept: 'assetId=4123' is stored, while 'flag' or
            // 'a=b=c' is dropped.
            if (param.Length == 2) {
                string paramName = WWW.UnEscapeURL(param[0]).Trim();
                string paramValue = WWW.UnEscapeURL(param[1]).Trim();
                // A repeated name overwrites the earlier value.
                _parameters[paramName] = paramValue;
                Debug.Log(string.Format("[ParameterGetter] Received '{0}': '{1}'", paramName, paramValue), this);
            }
        }

        // This is set even when no pair parsed, so ready means a reply arrived, not that any key
        // exists.
        ready = true;
        Debug.Log("[PG] - Parameters received!");
    }
}
