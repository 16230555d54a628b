/*
 * Loads localized strings from other_stringdata.xml in streaming assets into a dictionary keyed by
 * id, then by language code, and serves them through a lazily created singleton component. Load
 * starts the LoadXml coroutine. GetText must wait until that finishes, because lookups index the
 * dictionaries directly and throw on a missing id or language.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class OtherStringDataFactory : MonoBehaviour {

	/// <summary>
	/// The keys are "t" plus the entry id in the XML, the same prefix that LoadXml adds.
	/// </summary>
	public const string SPECIAL_INTRODUCTION="t1";
	public const string SPECIAL_CAMPAIGN="t2";
	public const string SECRET_INTRODUCTION="t3";
	public const string SECRET_CAMPAIGN="t4";
	public const string RESTORE_CAUTION="t5";
	public const string SPECIAL_STEP1="t6";
	public const string SPECIAL_STEP2="t7";
	public const string SPECIAL_STEP3="t8";
	public const string SECRET_STEP1="t9";
	public const string NEW_QUESTION_SUGGEST="t10";
	public const string FACEBOOK_CONNECT="t11";
	public const string UPDATE_ANNOUNCE="t12";
	public const string NEW_QUESTION_SUGGEST_COLLABO="t13";

	Dictionary<string,Dictionary<string,string>> stringData;

	public OtherStringDataFactory()
	{
		stringData = new Dictionary<string, Dictionary<string,string>>();
	}


	private static OtherStringDataFactory _instance;

	/// <summary>
	/// Reuses the object named ExtendUtil, or creates it, and adds the component there; the
	/// constructor, not Awake, creates the dictionary.
	/// </summary>
	public static OtherStringDataFactory instance{
		get{ 
			if (_instance == null) {
				GameObject obj = GameObject.Find ("ExtendUtil");
				if (obj == null) { 
					obj = new GameObject ("ExtendUtil"); 
				}
				_instance = obj.AddComponent<OtherStringDataFactory> ();
			} 
			return _instance; 
		}
	}

	public static void Load(){
		instance.StartCoroutine("LoadXml" );
	}

	public static string GetText(string index){
		Dictionary<string,string> stringdata = instance.GetStringData (index);
		// The language index must be one of the ten codes stored per entry, such as "en".
		return stringdata [SystemLanguageManager.getLanguageIndex ()];
	}

	/// <summary>
	/// xmlからロード
	/// </summary>
	public IEnumerator LoadXml()
	{
		string path = CreateNativeDataPath("other_stringdata.xml");
		string _result = string.Empty;
		// URL-style paths, such as the one used on Android where streaming assets sit inside the
		// archive, are fetched with WWW; plain paths are read from disk synchronously.
		if(path.Contains("://") || path.Contains(":///")){
			Debug.Log("!!!!! path : "+path );
			WWW www = new WWW(path);
			yield return www;
			_result = www.text;
		}else{
			_result = System.IO.File.ReadAllText(path);
		}

		XmlDocument xml  = new XmlDocument();
		// Without a resolver, external entities and DTDs are not fetched during parsing.
		xml.XmlResolver = null;
		xml.LoadXml(_result);
		XmlNodeList entry = xml.GetElementsByTagName("entry");
		foreach(XmlNode node in entry){
			Dictionary<string,string > data = new Dictionary<string, string> ();
			// Each entry needs an id and all ten language elements, or a missing child is null and
			// throws; a repeated id, or a second Load, makes Add throw.
			string index = "t"+node["id"].InnerText;
			data.Add("ja",node["ja"].InnerText);
			data.Add("en",node["en"].InnerText);
			data.Add("fr",node["fr"].InnerText);
			data.Add("it",node["it"].InnerText);
			data.Add("de",node["de"].InnerText);
			data.Add("es",node["es"].InnerText);
			data.Add("pr",node["pr"].InnerText);
			data.Add("zh",node["zh"].InnerText);
			data.Add("tw",node["tw"].InnerText);
			data.Add("kr",node["kr"].InnerText);
			stringData.Add(index,data);
		}
	}

	public string CreateNativeDataPath(string origin)
	{
		string absPath = Application.streamingAssetsPath + "/";
		return absPath + origin;
	}

	public Dictionary<string,string> GetStringData(string index){
		return stringData [index];
	}
}
