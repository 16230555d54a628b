/*
 * Attaches a WaterCutEffector at start when ExtendUtil.IsInGame allows, gives it the serialized
 * data, registers OnReset with the scene's QuestionBase, and forwards OnAction and OnReset to that
 * component.
 */
using jp.co.lanvivia.physics;
using UnityEngine;

/// <summary>
/// 水切断エフェクタビルダー
/// </summary>
public class WaterCutEffectorBridge : MonoBehaviour
{
	[SerializeField]
	private WaterCutEffectorData data;

	private WaterCutEffector obj;

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{

		if(!ExtendUtil.IsInGame()){
			return;
		}
		obj = gameObject.AddComponent<WaterCutEffector>();
		obj.data = data;
		var execute = GameObject.FindObjectOfType<QuestionBase>();
		execute.RegisterResetDelegate(OnReset);
	}

	/// <summary>
	/// アクション
	/// </summary>
	public void OnAction()
	{
		obj.OnAction();
	}

	/// <summary>
	/// リセット時
	/// </summary>
	public void OnReset()
	{
		obj.OnReset();
	}
}
