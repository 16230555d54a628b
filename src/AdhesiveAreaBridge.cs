/*
 * During play, adds an AdhesiveArea with the serialized data at start, and resets that area when
 * the question resets or releases, and when this object is destroyed.
 */
using UnityEngine;
using jp.co.lanvivia.physics;

/// <summary>
/// ゲーム中に限り実行時にAdhesiveAreaを追加する
/// </summary>
public class AdhesiveAreaBridge : MonoBehaviour
{
	[ SerializeField ]
	AdhesiveData data;

	AdhesiveArea obj;

	void Start()
	{
		if( !ExtendUtil.IsInGame() )
		{
			return;
		}

		obj = gameObject.AddComponent<AdhesiveArea>();		
		obj.data = data;
		var quest = GameObject.FindObjectOfType<QuestionBase>();
		quest.RegisterResetDelegate( OnReset );
		quest.RegisterReleaseDelegate( OnReset );
		
	}

	public void OnReset()
	{
		obj.OnReset();
	}

	void OnDestroy()
	{
		// Outside play obj is never created, so destroying skips the reset.
		if( obj == null )
		{
			Debug.LogWarning("AAA");
			return;
		}
		obj.OnReset();
	}
}
