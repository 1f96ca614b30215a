/*
 * Downloads a signed word list, turns each word into a case-insensitive whole-word regex and masks
 * matches in player text with asterisks. The constructor starts the download coroutine, which
 * checks the signature before parsing and moves status from Loading to Ready or Error. FilterInput
 * relies on that status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;

using System.Linq;


public class ProfanityFilter {
	private const string PATH = "profanity.txt";

	private Regex[] badPatterns;
	/// <summary>
	/// Each entry maps one character to one character, so substitution never changes the string
	/// length.
	/// </summary>
	private static Dictionary<char, char> l33tDictionary = new Dictionary<char, char>() {
		{'3', 'e'},
		{'@', 'a'},
		{'!', 'i'},
		{'4', 'a'},
		{'1', 'i'},
		{'7', 't'},
		{'0', 'o'},
		{'5', 's'},
		{'$', 's'}
	};



	public enum Status {
		Loading,
		Ready,
		Error
	}

	public Status status {
		get;
		private set;
	}

	public bool hasError {
		get { return status == Status.Error; }
	}

	/// <summary>
	/// status starts at Loading, the enum default, and stays there until Download finishes.
	/// </summary>
	public ProfanityFilter() {
		Coroutines.Run(Download());
	}

	private IEnumerator Download() {
		var url = string.Format("{0}{1}", Web.ROOT, PATH);
		var download = new WWW(url);
		yield return download;
		if(!string.IsNullOrEmpty(download.error)) {
			Debug.LogError("[PROFANITYFILTER] Error downloading the profanity filter: " + download.error);
			status = Status.Error;
			yield break;
		}
		var result = JSON.JsonDecode(download.text) as Hashtable;
		var sig = result["signature"] as string;
		var data = result["data"] as string;
		var correctSig = Web.CalcSignature(data);
		// On a mismatch the data is never parsed, so status stays Error and badPatterns stays
		// null.
		if(sig != correctSig) {
			Debug.LogError("[PROFANITYFILTER] Incorrect signature in the profanity json");
			status = Status.Error;
			yield break;
		}
		Debug.Log("[PROFANITYFILTER] Profanity filter succesfully downloaded");
		ParseFilter(data);
	}


	private void ParseFilter(string json) {
		var badWordsList = JSON.JsonDecode(json) as Hashtable;
		var escapedWords = (badWordsList["words"] as ArrayList).Cast<string>().Select(s => {
			// Escapes regex metacharacters but leaves '*', which the next line turns into a run of
			// word characters; "bad*" becomes \bbad[\w\d]*\b and masks "badly".
			s = new Regex(@"[\-\[\]\/\{\}\(\)\+\?\.\\\^\$\|]").Replace(s, @"\$&");
			return s.Replace("*", @"[\w\d]*");
		}).ToArray();
		badPatterns = escapedWords.Select(word => new Regex(string.Format(@"\b{0}\b", word), RegexOptions.IgnoreCase)).ToArray();
		Debug.Log("[PROFANITYFILTER] Profanity filter succesfully parsed");
		status = Status.Ready;
	}

	public string FilterInput(string input) {
		if(status != Status.Ready) {
			Debug.Log("[PROFANITYFILTER] Not ready, status: " + status);
			// Until the patterns are ready every character is masked, so "hi" returns "**".
			return new string('*', input.Length);
		}

		var inputStringBuilder = new StringBuilder(input);
		// Matching runs on the de-l33ted copy while masking edits the original text, and this
		// works because the lengths match: "b@d" is matched as "bad" at index 0, and its three
		// original characters become "***".
		input = ToNonL33t(input);

		foreach(var pattern in badPatterns) {
			foreach(Match m in pattern.Matches(input)) {
				inputStringBuilder.Remove(m.Index, m.Length);
				inputStringBuilder.Insert(m.Index, new string('*', m.Length));
			}
		}
		return inputStringBuilder.ToString();
	}

	private static string ToNonL33t(string input) {
		foreach(var pair in l33tDictionary) {
			input = input.Replace(pair.Key, pair.Value);
		}
		return input;
	}

}
