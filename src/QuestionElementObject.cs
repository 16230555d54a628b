/*
 * Reads Inspector settings and, once the main question starts, adds a configured QuestionElement
 * to this GameObject. OnEnable only queues Init on the QuestionBase tagged "quest_main", and only
 * while in game. Init then creates the element and applies the settings. It hooks OnClearBehavior
 * components and collider resets to the element and adds it to that question's
 * QuestionJudgeManager.
 */
using UnityEngine;

/** Element(クリアジャッジ用)付与用クラス */
public class QuestionElementObject : MonoBehaviour
{
	public GameObject	target;						//クリア判定を行う対象のオブジェクト
	public string		targetAttribute;			//判定対象が持つ属性
	public QuestionElement.CompareType compareAttribute = QuestionElement.CompareType.TAG;
													//クリア判定を行う方法
	public EventTarget.CollisionType collisionType;
													//衝突判定の種類
	public int			requireCount = 1;			//クリア判定に必要な数
	/// <summary>
	/// Multiplies requireCount before it is passed to the element.
	/// </summary>
	public float		requireCountRatio = 1.0f;	//スケールによるオブジェクトの数とクリア数の不整合を防ぐための倍率
	public bool			autoCountRequireCount;		//オブジェクト数に自動で合わせるのか
	public bool			useRotationLimit;			//回転制限をかけるかどうか
	public float		rotationLimitBase;			//回転制限の基準値
	public float		rotationLimitRange;			//回転制限の範囲
	public bool			isUnavailableOnExit;		//離したら不成立判定になるかどうか
	public bool			defaultClearState;			//クリア判定の初期値(true or false)
	public bool			isAboveCount;				//クリア判定を何回以上に対して以下に対しても行うか
	public bool			ignoreAreadyHit;			//一度触れたものがを再度クリア判定をとることを許すか
	/// <summary>
	/// Copied to isDelayCollisionEnter on the element during Init.
	/// </summary>
	public bool			delayCollisionEnter;		//判定処理を1フレーム後に行う

	private QuestionJudgeManager mManager;
	private QuestionElement mElement;
		
	/// <summary>初期化処理</summary>
	private void OnEnable()
	{
		//ゲーム内なら
		if (ExtendUtil.IsInGame())
		{
			QuestionBase question = GameObject.FindGameObjectWithTag("quest_main").GetComponent<QuestionBase>();
			question.RegisterStartDelegate(Init);
		}
	}
	
	/// <summary>
	/// Runs as a start delegate of QuestionBase, so the manager and tagged objects are looked up at
	/// that time.
	/// </summary>
	private void Init()
	{
		GameObject mainQuestion = GameObject.FindGameObjectWithTag("quest_main");
		mManager = mainQuestion.GetComponent<QuestionJudgeManager>();
		
		//クリア判定を行う対象のオブジェクトが指定されていたらタグを勝手に拾ってくる
		if (target != null)
		{
			// A set target replaces targetAttribute with the target's tag or name, depending on
			// compareAttribute.
			targetAttribute = GetGameObjectAttribute(target);
		}

		if (autoCountRequireCount && compareAttribute == QuestionElement.CompareType.TAG)
		{
			// With TAG, the count becomes the number of objects carrying that tag. The element
			// then receives (int)(requireCount * requireCountRatio), which truncates, so 5 objects
			// at ratio 0.5 give 2.
			requireCount = GameObject.FindGameObjectsWithTag(targetAttribute).Length;
		}

		//QuestionElement付与
		mElement	= QuestionElement.Create(gameObject, collisionType, isUnavailableOnExit, (int)(requireCount * requireCountRatio));
		
		//設定を反映
		mElement.SetCompareAttribute(compareAttribute, GetGameObjectAttribute(gameObject), targetAttribute);
		// The element's own attribute is this object's tag or name, set just before through
		// SetCompareAttribute.
		mElement.SetAboveRequireCount(isAboveCount);
		// Also sets the element's current clear flag to the default.
		mElement.SetDafaultClearState(defaultClearState);
		mElement.isDelayCollisionEnter = delayCollisionEnter;
		
		// Without the limit the element keeps its default range, so no angle check applies.
		if (useRotationLimit)
		{
			mElement.SetClearRotationLimit(rotationLimitBase, rotationLimitRange);
		}
		
		// Runs after every setting is applied and before the element reaches the manager, so
		// behaviours get a fully set-up element.
		InitOnClearBehaviors();
		SetColliderReset();
		mManager.AddElement(mElement);
	}


	
	private string GetGameObjectAttribute( GameObject pObject )
	{
		string attribute = string.Empty;
		switch (compareAttribute)
		{
			case QuestionElement.CompareType.NAME:
				attribute = pObject.name;
				break;
			case QuestionElement.CompareType.TAG:
				attribute = pObject.tag;
				break;
		}
		return attribute;
	}

	/// <summary>
	/// Registers one reset delegate per Collider2D on this object, each toggling that collider off
	/// and on.
	/// </summary>
	private void SetColliderReset()
	{
		Collider2D[] colliders = ExtendUtil.GetComponentList<Collider2D>(gameObject);
		foreach (Collider2D currentCollider in colliders)
		{
			Collider2D _collider = currentCollider; // Closure内でiteratorを使えないので、このようなワークアラウンドが必要
			QuestionBase question = mManager.gameObject.GetComponent<QuestionBase>();
			question.RegisterResetDelegate(() =>
			{
				// Colliderを無効/有効で、Onへと伝達される衝突状態をリセットする

				_collider.enabled = false;	
				_collider.enabled = true;
			});

			
		}
	}

	/// <summary>
	/// Returns the QuestionJudgeManager on the "quest_main" object, adding and initializing one if
	/// that object has none.
	/// </summary>
	private QuestionJudgeManager InitQuestionJudgeManager()
	{
		GameObject mainQuestion			= GameObject.FindGameObjectWithTag("quest_main");
		QuestionJudgeManager manager	= mainQuestion.GetComponent<QuestionJudgeManager>();
		if (manager == null)
		{
			manager = mainQuestion.AddComponent<QuestionJudgeManager>();
			manager.Init(mainQuestion);
		}
		return manager;
	}

	private void InitOnClearBehaviors()
	{
		// Each OnClearBehavior on this object is bound to the element created above.
		OnClearBehavior[] behaviours = gameObject.GetComponents<OnClearBehavior>();
		foreach (OnClearBehavior behaviour in behaviours)
		{
			behaviour.Init(mElement);
		}
	}
}
