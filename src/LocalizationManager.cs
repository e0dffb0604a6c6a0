/*
 * Loads the "i18n" CSV text asset from Resources once, in a coroutine started by Awake. The header
 * row selects the language columns, and each later row maps its first cell, with spaces removed,
 * to an array of translations in header order. It then restores the language saved in PlayerPrefs
 * (default "fr"), marks itself initialised and fires updateLocalization. All state is static and
 * shared; until loading ends, lookups return the key unchanged.
 */
using UnityEngine;
using i18n;
using CsvHelper;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour
{
	/// <summary>
	/// Links a language code to its CSV column and its slot in the dict arrays. For the header
	/// "KEY,en,fr", en gets csvIndex 1 and index 0, and fr gets csvIndex 2 and index 1.
	/// </summary>
	[Serializable]
	private class KeyIndex
	{
		public string key = string.Empty;
		public int csvIndex;
		public int index;

		public static string[] acceptedKeys = new string[] { "fr", "en", "es", "de" };

		public KeyIndex(string a_key, int a_csvIndex, int a_index)
		{
			key = a_key;
			csvIndex = a_csvIndex;
			index = a_index;
		}
	}

	private static List<KeyIndex> keys = new List<KeyIndex>();
	public static Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
	static bool _isInit = false;
	static bool _isInLoading = false;

	static KeyIndex _currentLanguage = null;
	public static Action updateLocalization;

	#region Public Methods

	/// <summary>
	/// Spaces are stripped from the key to match how keys were stored, so "MY KEY" finds "MYKEY". A
	/// missing key returns the key itself.
	/// </summary>
	public static string Localize(string a_key)
	{
		string localizeValue = a_key;
		if (!_isInit)
		{
			return localizeValue;
		}
		if (_currentLanguage != null)
		{
			string key = a_key.Replace(" ", string.Empty);
			if (dict.ContainsKey(key))
			{
				localizeValue = dict[key][_currentLanguage.index];
			}
		}
		else
		{
			Debug.LogError("Current language not defined");
		}
		return localizeValue;
	}

	public static string Localize(string a_key, string a_languageKey)
	{
		string localizeValue = a_key;
		if (!_isInit)
		{
			return localizeValue;
		}
		KeyIndex key = keys.Find(x => a_languageKey.ToLower().Equals(x.key.ToLower()));
		if (key != null)
		{
			string k = a_key.Replace(" ", string.Empty);
			if (dict.ContainsKey(k))
			{
				localizeValue = dict[k][key.index];
			}
		}
		else
		{
			Debug.LogError("Language not found : " + a_languageKey);
		}
		return localizeValue;
	}

	/// <summary>
	/// The match ignores case. An unknown code changes nothing; a known one is saved under "i18n"
	/// and every subscriber is told to retranslate.
	/// </summary>
	public static void SetLanguage(string a_key)
	{
		KeyIndex key = keys.Find(x => a_key.ToLower().Equals(x.key.ToLower()));
		if (key != null)
		{
			_currentLanguage = key;
			PlayerPrefs.SetString("i18n", key.key);
			PlayerPrefs.Save();
			updateLocalization();
		}
	}

	/// <summary>
	/// Null until a language has been set.
	/// </summary>
	public static string GetCurrentLanguage()
	{
		return _currentLanguage != null ? _currentLanguage.key : null;
	}

	public static List<string> GetAllLanguages()
	{
		List<string> langs = new List<string>();
		foreach (KeyIndex item in keys)
		{
			langs.Add(item.key);
		}
		return langs;
	}
	#endregion Public Methods

	#region Private Methods

	private string path { get { return "file://" + Path.Combine(Application.streamingAssetsPath, "i18n.csv"); } }

	public void Awake()
	{
		// _isInLoading stops a second instance's Awake from starting a parallel load into the
		// shared static tables.
		if (!_isInit && !_isInLoading)
		{
			_isInLoading = true;
			Parse();
		}
	}

	/// <summary>
	/// Row 0 registers accepted language columns in their order of appearance. For each later row,
	/// the cells in those columns are copied into a new array. For example, "HELLO,Hi,Salut" under
	/// "KEY,en,fr" gives dict["HELLO"] = ["Hi","Salut"]. Rows with an empty first cell are skipped.
	/// </summary>
	private void MyReader(int a_lineIndex, List<string> a_words)
	{
		if (a_lineIndex == 0)
		{
			for (int i = 0; i < a_words.Count; i++)
			{
				if (Contains(KeyIndex.acceptedKeys, a_words[i].ToLower()))
				{
					keys.Add(new KeyIndex(a_words[i].ToLower(), i, keys.Count));
				}
			}
			if (keys.Count == 0)
			{
				Debug.LogError("No language recognized !");
				return;
			}
		}
		else if (!string.IsNullOrEmpty(a_words[0]))
		{
			List<string> words = new List<string>();
			foreach (KeyIndex language in keys)
			{
				words.Add(a_words[language.csvIndex]);
			}
			string key = a_words[0].Replace(" ", string.Empty);
			// For a duplicate key the later row wins, and an error is logged.
			if (dict.ContainsKey(key))
			{
				Debug.LogError("Key already register : " + key);
				dict[key] = words.ToArray();
			}
			else
			{
				dict.Add(key, words.ToArray());
			}
		}
	}

	IEnumerator WaitForRequest()
	{
		yield return new WaitForEndOfFrame();
		string s = Resources.Load("i18n").ToString();
		var byteArray = System.Text.Encoding.UTF8.GetBytes(s);
		var stream = new MemoryStream(byteArray);
		List<string> columns = new List<string>();
		using (CsvFileReader reader = new CsvFileReader(stream, EmptyLineBehavior.Ignore))
		{

			reader.Delimiter = ',';
			reader.Quote = '"';

			int lineIndex = 0;
			while (reader.ReadRow(columns))
			{
				MyReader(lineIndex, columns);
				lineIndex++;
			}
		}
		// SetLanguage fires updateLocalization before _isInit is set, while Localize still returns
		// raw keys; the second call after _isInit makes subscribers translate for real.
		string currentLanguage = PlayerPrefs.GetString("i18n", "fr");
		SetLanguage(currentLanguage);

		_isInit = true;
		updateLocalization();
		_isInLoading = false;
	}

	private void Parse()
	{
		StartCoroutine(WaitForRequest());
	}

	private bool Contains(string[] a_array, string a_value)
	{
		foreach (string item in a_array)
		{
			// Exact, case-sensitive comparison; the caller lowercases the header cell first.
			if (item.Equals(a_value))
			{
				return true;
			}
		}
		return false;
	}
	#endregion Private Methods
}
