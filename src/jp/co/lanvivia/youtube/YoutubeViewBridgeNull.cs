using System;
using UnityEngine;

namespace jp.co.lanvivia.youtube
{
	/// <summary>
	/// Youtube表示用
	/// Null版ブリッジクラス
	/// 
	/// Youtubeビデオ表示を行わないプラットフォーム向けの処理です。
	/// これにより別プラットフォームの場合はなにもしません。
	/// </summary>
	public class YoutubeViewBridgeNull : YoutubeViewBridge
	{

        /// <summary>
        /// Youtubeビュー生成してYoutubeビデオ表示する（何もしない）
        /// </summary>
        /// <param name="identifier">Youtubeビデオ識別用ビデオID</param>
        public override void CreateView(String identifier)
        {
        }
	}
}
