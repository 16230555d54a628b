using System;

namespace jp.co.lanvivia.youtube
{
    /// <summary>
    /// Youtube表示用ブリッジベースクラス
    /// 
    /// Android版とNull版のブリッジクラスを差し替え可能にするために
    /// 切り替え窓口インタフェース、及び継承元を用意しています。
    /// </summary>
    public abstract class YoutubeViewBridge
    {
        /// <summary>
        /// Youtube表示ビュー作成
        /// </summary>
        /// <param name="identifier">Youtubeビデオ識別用ビデオID</param>
        public abstract void CreateView(String identifier);

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns>YoutubeViewBridge派生クラス</returns>
        public static YoutubeViewBridge CreateInstance()
        {
            // Always returns the Android bridge, whatever the platform; the Null bridge is never
            // picked here, so switching variants means changing this line.
            return new YoutubeViewBridgeAndroid();
        }
    }
}
