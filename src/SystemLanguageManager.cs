/*
 * Loads localized system texts from an XML file in StreamingAssets and returns them by TextIndex
 * in the device's language. The device language becomes a locale code, which then becomes the
 * element name looked up in each entry; any language not listed falls back to English. InitData
 * must finish before GetText is used, and until then GetText returns an empty string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 端末の言語とシステムテキスト（StreamingAssets/system_language.xml）の管理
/// </summary>
public static class SystemLanguageManager
{
	private const string TEXT_FILE = "system_language.xml";
	private const string DEFAULT_LANGUAGE_INDEX = "en";

	/// <summary>
	/// テキストの番号（xmlのidと同じ名前）
	/// </summary>
	public enum TextIndex
	{
		ERR = 0,
		HINT_DIALOG_TITLE,
		HINT_DIALOG_MSG01,
		HINT_DIALOG_MSG02,
		uil_shop_registered_error,
		uil_shop_purchase_error,
		uil_succeess_restoration,
	}

	// 言語ごとのテキスト（TextIndex → 言語 → テキスト）
	private static Dictionary<string, Dictionary<string, string>> m_TextData = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// 端末の言語（"ja_JP"形式）
	/// </summary>
	public static string GetDeviceLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Japanese: return "ja_JP";
			case SystemLanguage.French: return "fr_FR";
			case SystemLanguage.Italian: return "it_IT";
			case SystemLanguage.German: return "de_DE";
			case SystemLanguage.Spanish: return "es_ES";
			case SystemLanguage.Portuguese: return "pt_PT";
			case SystemLanguage.ChineseSimplified: return "zh_CN";
			case SystemLanguage.ChineseTraditional: return "zh_TW";
			case SystemLanguage.Korean: return "ko_KR";
			default: return "en_US";
		}
	}

	/// <summary>
	/// 言語テキストのキー（"ja", "en"...。xmlの要素名）
	/// </summary>
	public static string getLanguageIndex()
	{
		switch (GetDeviceLanguage())
		{
			case "ja_JP": return "ja";
			case "fr_FR": return "fr";
			case "it_IT": return "it";
			case "de_DE": return "de";
			case "es_ES": return "es";
			case "pt_PT": return "pr";
			case "zh_CN": return "zh";
			case "zh_TW": return "tw";
			case "ko_KR": return "kr";
			default: return DEFAULT_LANGUAGE_INDEX;
		}
	}

	/// <summary>
	/// テキストデータの読み込み
	/// </summary>
	public static IEnumerator InitData()
	{
		string path = Application.streamingAssetsPath + "/" + TEXT_FILE;
		// Reading through WWW lets the same code fetch the file on platforms where StreamingAssets
		// is not a plain folder.
		WWW www = new WWW(path);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("SystemLanguageManager: " + www.error);
			yield break;
		}

		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(www.text);
		m_TextData.Clear();
		// Each entry yields one map from child element name to text, keyed by its id element; a
		// later entry with the same id replaces an earlier one.
		foreach (XmlNode entry in xml.GetElementsByTagName("entry"))
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			foreach (XmlNode node in entry.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.Name != "id")
				{
					texts[node.Name] = node.InnerText;
				}
			}
			m_TextData[entry["id"].InnerText] = texts;
		}
		Debug.Log("SystemLanguageManager: " + m_TextData.Count + " texts, language " + getLanguageIndex());
	}

	/// <summary>
	/// 端末の言語のテキスト（無ければ英語）
	/// </summary>
	public static string GetText(TextIndex _index)
	{
		Dictionary<string, string> texts;
		// The enum name is the key, so TextIndex.ERR looks up id "ERR".
		if (!m_TextData.TryGetValue(_index.ToString(), out texts))
		{
			return string.Empty;
		}

		string text;
		// Falls back to the "en" text when the device language has none, and returns an empty
		// string when neither exists.
		if (texts.TryGetValue(getLanguageIndex(), out text) || texts.TryGetValue(DEFAULT_LANGUAGE_INDEX, out text))
		{
			return text;
		}
		return string.Empty;
	}

	public static string GetText(int _index)
	{
		// An int with no named member converts to its digits, such as "42", and must then match an
		// id.
		return GetText((TextIndex)_index);
	}
}
