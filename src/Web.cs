/*
 * Sends signed form posts and checks signed JSON replies for a web API. Call serializes a
 * Hashtable or ArrayList to JSON and posts it with a signature from CalcSignature. ParseRequest
 * recomputes that signature over the reply's data field and decodes the data only when the two
 * match, keeping the raw text or error in lastParsedText.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Class for obtaining web items. Reference:
/// http://docs.unity3d.com/Documentation/ScriptReference/WWW.html
/// </summary>
public static class Web {

    public const string API_BASE_URL = "http://api.example/";

	public static Encryption.Type encryptionType = Encryption.Type.SHA256;
	public static string baseUrl = string.Empty;
	/// <summary>
	/// An empty baseUrl falls back to API_BASE_URL.
	/// </summary>
	public static string ROOT { get { return string.IsNullOrEmpty(baseUrl) ? API_BASE_URL : baseUrl; } }
	#region Signature

	private const string HASH_KEY = "HASH_KEY_PLACEHOLDER";


    public const string RESPONSE_SUCCESS = "RESPONSE_SUCCESS";
    public const string RESPONSE_FAIL = "RESPONSE_FAIL";
    
    #endregion

    public static string lastParsedText { get; private set; }

    public static WWW Call(string url) {
        return new WWW(url);
    }

    public static WWW Call(string url, Hashtable data) {
        string jsonParameters = JSON.JsonEncode(data);
        return Call(url, jsonParameters);
    }

    public static WWW Call(string url, ArrayList data){
        string jsonParameters = JSON.JsonEncode(data);
        return Call(url, jsonParameters);
    }

    public static WWW Call(string url, string data) {
        string signature = CalcSignature(data);

        WWWForm parameters = new WWWForm();
        // Two form fields are posted: data holds the JSON text and signature holds its hex hash.
        parameters.AddField("data", data);
        parameters.AddField("signature", signature);

        WWW request = new WWW(url, parameters);
        return request;
    }

    /// <summary>
    /// Verify a response signature, using SHA-256.
    /// </summary>
    /// <returns>Parsed response data, RESPONSE_SUCCESS if there is no data, or RESPONSE_FAIL if the request failed.</returns>
    /// <param name="request">Web response.</param>
    public static object ParseRequest(WWW request) {
        // A transport error skips decoding; its text is kept in lastParsedText.
        if (!string.IsNullOrEmpty(request.error)) {
            lastParsedText = request.error;
            return RESPONSE_FAIL;
        }

        try {
            lastParsedText = request.text;
            var jsonData = (Hashtable)JSON.JsonDecode(request.text);

            //get code, 0 is for success without data.
            int code = int.Parse(jsonData["code"].ToString());
            // A non-negative code with no data key counts as success. A negative code without data
            // reaches the data lookup, whose null value throws and ends in the catch as
            // RESPONSE_FAIL.
            if (code >= 0 && !jsonData.ContainsKey("data")) {
                return RESPONSE_SUCCESS;
            }

            string data = jsonData["data"].ToString();
            string signature = jsonData["signature"].ToString();

            //signature
            string sig = CalcSignature(data);

            //verify signature
            if (sig != signature) {
                Debug.LogError("Corrupt server response detected!");
                return RESPONSE_FAIL;
            }

            //successful result, return object(s) if any.
            return string.IsNullOrEmpty(data) ? RESPONSE_SUCCESS : JSON.JsonDecode(data);
        }
        catch (Exception e) {
            // Any parse failure, such as a reply that is not a hashtable or lacks a code or
            // signature key, returns RESPONSE_FAIL instead of throwing.
            Debug.LogError("Invalid server response!\n" + e.Message);
            return RESPONSE_FAIL;
        }
    }

    public static string CalcSignature(string data) {
        StringBuilder sb = new StringBuilder();
        sb.Append(data);
        // The hash covers the data text followed by HASH_KEY, so a matching signature needs both
        // the same text and the same appended key.
        sb.Append(HASH_KEY);

        var bytes = System.Text.Encoding.Default.GetBytes(sb.ToString());
        var hash = Encryption.Encrypt(bytes, encryptionType);

        //extract result
        sb.Length = 0;
        for (int i = 0; i < hash.Length; i++) {
            // Each hash byte becomes two lowercase hex digits, so 10 gives 0a and the string is
            // twice the hash length.
            sb.Append(hash[i].ToString("x2"));
        }

        return sb.ToString();
    }
}
