using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Localized texts by id, read from Resources/Localize (JSON: language name -> id -> a text or a
/// list of texts). A language without the id falls back to English.
/// </summary>
public static class LanguageManager
{
	static Dictionary<string, Dictionary<string, JsonElement>> table;
	static SystemLanguage currentLanguage;
	static bool languageRead;

	/// <summary>
	/// Starts as the saved language. It is read on first use, not in a static constructor, because
	/// a fresh save asks GetCurrentLanguage while DataManager is still loading.
	/// </summary>
	public static SystemLanguage CurrentLanguage {
		get {
			if (!languageRead) {
				currentLanguage = DataManager.GameData.currentLanguage;
				languageRead = true;
			}
			return currentLanguage;
		}
		set {
			currentLanguage = value;
			languageRead = true;
		}
	}

	public static SystemLanguage GetCurrentLanguage()
	{
		return Application.systemLanguage;
	}

	public static string GetLocalize(int id)
	{
		return find(id).GetString();
	}

	public static string[] GetLocalizeArray(int id)
	{
		return find(id).EnumerateArray().Select(e => e.GetString()).ToArray();
	}

	static JsonElement find(int id)
	{
		if (table == null) {
			JsonSerializerOptions options = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip };
			table = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(Resources.Load<TextAsset>("Localize").text, options);
		}
		Dictionary<string, JsonElement> texts;
		JsonElement text;
		if (table.TryGetValue(CurrentLanguage.ToString(), out texts) && texts.TryGetValue(id.ToString(), out text)) {
			return text;
		}
		return table["English"][id.ToString()];
	}
}
