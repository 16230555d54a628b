using UnityEngine;

namespace jp.co.zenvelia.share
{
	/// <summary>
	/// DataShareManagerのUnityEditor実装クラス
	/// </summary>
	public class DataShareManagerUnityEditor : DataShareManager
	{
		/// <summary>
		/// 共有する
		/// </summary>
		/// <param name="type">データの種類</param>
		/// <param name="message">メッセージ</param>
		/// <param name="param">ファイルパス[LocalPath]</param>
		public override void Share( DataType type, string message, string param = "" )
		{
			
		}
	}	
}
