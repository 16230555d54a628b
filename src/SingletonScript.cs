/*
 * Gives each subclass a static Instance that looks up the first loaded object of type T and caches
 * it in a static field per T.
 */
using UnityEngine;

/// <summary>
/// Singleton基底クラス
/// 各マネージャーが継承していくIsSingleton
/// テンプレートはMonoBehaviour継承クラスを対象
/// </summary>
public class SingletonScript<T>  : MonoBehaviour where T : MonoBehaviour
{
	// 外部アクセス可能なインスタンス
	public static T Instance
	{
		get
		{
			// nullだったら実体を探してくる（アタッチされているオブジェクト全域から探索）
			if( instance == null )
			{
				// When no such object exists, this stays null and the search runs again on the
				// next access.
				instance = (T)FindObjectOfType(typeof(T));
			}

			// インスタンスを返す
			return instance;
		}
	}

    protected static T instance;

}
