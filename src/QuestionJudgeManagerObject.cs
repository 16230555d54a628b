/*
 * Inspector front end for the QuestionJudgeManager on the same object. OnEnable queues Init as a
 * start delegate of the "quest_main" QuestionBase. Init initializes the manager, builds an element
 * from the chosen template, and binds OnClearBehavior components to it. It then applies the count
 * display, text colour, text position and draw colour.
 */
using System;
using UnityEngine;


[RequireComponent(typeof(QuestionJudgeManager))]
public class QuestionJudgeManagerObject : MonoBehaviour
{
	public TemplateSetting	templateSetting;		//Override User Template Settings
	public bool				isCount;				//フィールド変更表示を行うか
	public bool				useTextColor;			//テキストを反映させるかどうか
	public Color			textColor;				//フィールド変更表示を行う場合の表示テキスト色
	public Vector2			textPosition;			//フィールド変更表示を行う場合の表示テキスト位置
	public bool				useDrawColor;
	public Color			drawColor;

	/// <summary>クリア判定をサクッと取れるようにしたもの。</summary>
	[Serializable]
	public class TemplateSetting
	{
		public JudgeTemplate		template;		//基礎的なゲームルールオブジェクト
		public string				fieldTag;		//フィールド変更感
		public EventTarget.CollisionType collisionType;
		/// <summary>
		/// Used only by the ClearAndCheck template.
		/// </summary>
		public int					requireCount = 1;
	}

	/// <summary>基礎的なゲームルール判定用オブジェクト。</summary>
	public enum JudgeTemplate
	{
		None,				//テンプレ使わないで弄る場合
		ClearAndCheck,		//タグがclear_targetをcheck_targetに当てて消すタイプ
		Field,				//フィールド変更タイプ
	}



	/// <summary>QuestionBase#Startで呼ばれることを保証するためOnEnableで判定</summary>
	private void OnEnable()
	{
		//ゲーム内なら
		if (ExtendUtil.IsInGame())
		{
			QuestionBase question = GameObject.FindGameObjectWithTag("quest_main").GetComponent<QuestionBase>();
			question.RegisterStartDelegate(Init);
		}
	}
	
	private void Init()
	{
		QuestionElement element = null;
		QuestionJudgeManager manager = gameObject.GetComponent<QuestionJudgeManager>();
		// Must come before SetTextColor and SetTextPosition, which use the text objects this call
		// looks up.
		manager.Init(gameObject);
		switch (templateSetting.template)
		{
			//フィールド判定タイプ
			case JudgeTemplate.Field:
				
				// The Field template uses only fieldTag, with COLLISION_ENTER and one required
				// object. The collision type and required count here are not used.
				element = manager.SetCollisionToField(templateSetting.fieldTag);
				
				break;

			//クリア判定タイプ
			case JudgeTemplate.ClearAndCheck:
				// isCount is passed on as the count flag, so it also makes the clear undo when an
				// object leaves.
				element = manager.SetCollisionClear_Check(templateSetting.collisionType, isCount, templateSetting.requireCount);
				
				break;
				
				
		}

		if (element != null)
		{
			OnClearBehavior[] behaviours = gameObject.GetComponents<OnClearBehavior>();
			foreach (OnClearBehavior behaviour in behaviours)
			{
				behaviour.Init(element);
			}
		}
				
		manager.SetClearCount(isCount);
				
		if (useTextColor)
		{
			//テキストカラーを設定する
			manager.SetTextColor(textColor);
		}
		// Applied even when useTextColor is off, with the Vector2 widened to a Vector3 whose z is
		// 0.
		manager.SetTextPosition (textPosition);
		if (useDrawColor)
		{
			SingletonScript<PhysicsDrawManagerScript>.Instance.drawColor = drawColor;
		}
	}
}
