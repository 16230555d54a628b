/*
 * Attaches a ViscosityObject at start when ExtendUtil.IsInGame allows, gives it the serialized
 * ViscosityData, and registers OnReset with the scene's QuestionBase so resets reach that
 * component.
 */
using jp.co.lanvivia.physics;
using UnityEngine;

/// <summary>
/// ねばねばコンストラクタ
/// </summary>
public class ViscosityObjectBridge : MonoBehaviour
{
	[SerializeField]
	private ViscosityData data;

	ViscosityObject obj;

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		if(!ExtendUtil.IsInGame()){
			return;
		}
		obj = gameObject.AddComponent<ViscosityObject>();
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
