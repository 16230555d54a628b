/*
 * Holds one loaded Unity object or object array with its load result, finished flag, reference
 * count and source information; loaders fill it in and AssetLoadManager counts references on it.
 */
using System;
using UnityEngine;

namespace jp.co.zenvelia.resman.res {
	public class GameAsset : IDisposable {

		public GameAsset() {
			Reset();
		}

		virtual public void Dispose() {
			// A protected asset keeps its objects and state; otherwise Reset clears everything and
			// gives it a fresh information record.
			if(Protect) {
				return;
			}

			AllAssets = null;
			Asset = null;

			Reset();
		}

		virtual protected void Reset() 
		{
			Asset = null;
			AllAssets = null;
			Finished = false;
			Result = AssetErrorCode.NONE;
			RefCount = 0;
			AssetInformation = ScriptableObject.CreateInstance<AssetInformation>();
		}

		/// <summary>
		/// 解放しないアセットかどうか？
		/// </summary>
		public bool Protect { get; set; }

		/// <summary>
		/// 取得アセット
		/// </summary>
		virtual public UnityEngine.Object Asset { get; set; }

		/// <summary>
		/// ロードした全アセット
		/// </summary>
		public UnityEngine.Object[] AllAssets { get; set; }

		/// <summary>
		/// アセット情報
		/// </summary>
		public AssetInformation AssetInformation { get; set; }

		/// <summary>
		/// アセットのロード結果
		/// </summary>
		public AssetErrorCode Result { get; set; }

		/// <summary>
		/// IsFinished (ロード終了判定)
		/// </summary>
		public bool Finished { get; set; }

		/// <summary>
		/// Availableスクリプト使えますか？
		/// </summary>
		public bool Available {
			get {
				// Requires a loaded object, a finished load and no error, so a finished failure
				// gives false.
				return (Asset != null || AllAssets != null) && Finished && Result == AssetErrorCode.NONE;
			}
		}

		/// <summary>
		/// 参照(利用)中のカウント
		/// </summary>
		public int RefCount { get; set; }
	}
}
