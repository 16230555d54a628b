/*
 * Stores bool and string values in Unity's PlayerPrefs under keys that CreateKey wraps in a fixed
 * prefix and suffix, so each Save and Load pair agrees on the key for the same name. Booleans are
 * stored as text and parsed back when loaded.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonq.save
{
	/// <summary>
	/// PlayerPrefsへの保存・読み込みを行うユーティリティ
	/// </summary>
	public static class PlayerPrefsUtility
	{
		private const string PREFIX = "jp.co.lanvivia.bakabonq.";	// キーの接頭辞
		private const string SUFFIX = "_KEY__";					// キーの接尾辞
		
		public static void SaveBool( string _keyName, bool _value )
		{
			string key = CreateKey( _keyName );
			// bool.ToString yields "True" or "False", which bool.Parse reads back.
			string value = _value.ToString();
			PlayerPrefs.SetString( key, value );
		}
		
		public static bool LoadBool( string _keyName )
		{
			string key = CreateKey( _keyName );
			string value = PlayerPrefs.GetString( key, string.Empty );
			
			// A missing key or empty text loads as false.
			if( string.IsNullOrEmpty( value ) ){
				return false;
			}
			
			// Any other text stored under this key makes bool.Parse throw a FormatException.
			bool result = bool.Parse( value );
			return result;
		}
		
		public static void SaveString( string _keyName, string _value )
		{
			string key = CreateKey( _keyName );
			PlayerPrefs.SetString( key, _value );
		}
		
		public static string LoadString( string _keyName )
		{
			string key = CreateKey( _keyName );
			// A missing key yields an empty string, not null.
			string value = PlayerPrefs.GetString( key, string.Empty );
			return value;
		}
		
		private static string CreateKey( string _keyName )
		{
			// Example: "mute" becomes "jp.co.lanvivia.bakabonq.mute_KEY__".
			return PREFIX + _keyName + SUFFIX;
		}
	}
}
