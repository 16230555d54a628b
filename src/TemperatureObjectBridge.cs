/*
 * Attaches a TemperatureObject at start when ExtendUtil.IsInGame allows, hands it the serialized
 * data, and registers OnReset with the scene's QuestionBase so resets are forwarded to it.
 */
using jp.co.lanvivia.physics;
using UnityEngine;

/// <summary>
/// 温度ビルダー
/// </summary>
public class TemperatureObjectBridge : MonoBehaviour
{
	[SerializeField]
	private TemperatureData data;

	TemperatureObject obj;

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		if(!ExtendUtil.IsInGame()){
			return;
		}
		obj = gameObject.AddComponent<TemperatureObject>();
		obj.data = data;
		var execute = GameObject.FindObjectOfType<QuestionBase>();
		execute.RegisterResetDelegate(OnReset);
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void OnReset()
	{
		obj.OnReset();
	}
}
