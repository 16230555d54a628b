/*
 * Declares GetInput, which platform-specific touch detectors implement to return touch information
 * as a list of TouchData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.ui.touch
{
    /// <summary>
    /// 全プラットフォームに対応したタッチ検知クラス
    /// (iOS/Android/PC)
    /// 
    /// 各プラットフォームに合わせたタッチ情報を、統一的な感覚で利用できるように抽象化したクラスを提供する
    /// 
    /// </summary>
    public abstract class InputDetector
    {
        public abstract List<TouchData> GetInput();
    }

}
