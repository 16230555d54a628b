using UnityEngine;

namespace jp.co.zenvelia.share
{
	public abstract class DataShareManager : MonoBehaviour
	{
		public enum DataType
		{
			PlainText = 1,
			Picture,
			Movie,
		}
		
		// インスタンス変数
		private static DataShareManager instance;

		// プロパティ 
		public static DataShareManager Instance{
			get{ 
				// なければ 見つけてつくる
				if( instance == null ){
					// このクラスが作られているものはないか探す 
					System.Action<System.Type> Get = (type) => {
						// Reuses an existing component of the given type in the scene and creates
						// a new GameObject only if none is found.
						if( (instance = (DataShareManager)FindObjectOfType( type )) == null ){
							instance = (new GameObject( "DataShareManager" )).AddComponent( type ) as DataShareManager;
						}
					};
					
							// Always resolves to the Android implementation, whatever the
							// platform.
							Get( typeof(DataShareManagerAndroid) );
				}
				
				return instance;
			}
		}
		
		/// <summary>
		/// Awake
		/// </summary>
		protected virtual void Awake()
		{
			// Kept across scene loads so the cached singleton stays valid.
			DontDestroyOnLoad( this.gameObject );
		}

		protected virtual void Update()
		{
				
		}
		
		/// <summary>
		/// コンテンツデータを共有する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="filePath">ファイルパス[Absolute]</param>
		public virtual void SharePictureFile( string message, string filePath )
		{
			this.Share( DataType.Picture, message, filePath );
		}
		
		/// <summary>
		/// コンテンツデータを共有する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="filePath">ファイルパス[Absolute]</param>
		public virtual void ShareMovieFile( string message, string filePath )
		{
			this.Share( DataType.Movie, message, filePath );
		}
		
		/// <summary>
		/// テキストデータを共有する
		/// </summary>
		/// <param name="text">テキストデータ</param>
		public virtual void SharePlainText( string text )
		{
			// Plain text carries no file, so an empty path is passed.
			this.Share( DataType.PlainText, text, string.Empty );
		}
		
		/// <summary>
		/// 共有する
		/// </summary>
		/// <param name="type">データの種類</param>
		/// <param name="message">メッセージ</param>
		/// <param name="param">ファイルパス[LocalPath]</param>
		public abstract void Share( DataType type, string message, string param = "" );
	}	
}
