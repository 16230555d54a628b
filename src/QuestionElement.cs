/*
 * Decides whether one clear condition is met by counting the objects that touch this object. Init
 * picks Collision2D or Collider2D enter and exit handlers from EventTarget, and each event goes
 * through CallClearJudgement. An event whose timing matches clearTrigger goes to ClearJudgement,
 * which records matching instance IDs and flips isClear when the count is reached. The opposite
 * timing goes to UnClearJudgement, which can undo the clear. IsClear also requires the z rotation
 * to be in range and not be read in the frame of a Reset, whose flag LateUpdate clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * CollisionTypeによって、呼び出すOnEnterとOnExitが変わります。
 * Collisionの場合はCollisionのもの、Triggerの場合はTriggerのもの。
 */

/**
 * クリアジャッジ用コンポーネント
 */
public class QuestionElement : EventTarget
{
	/// <summary>
	/// Selects whether GetAttribute reads the tag or the name, for both this object and the other
	/// object.
	/// </summary>
	public enum CompareType
	{
		TAG,		//タグで判定
		NAME,		//名前で判定
	}
	
	//判定対象が当たった時かはなれた時か
	public enum TriggerTiming
	{
		/// <summary>
		/// The timing at which a touch counts towards clearing; events with the other timing go to
		/// UnClearJudgement.
		/// </summary>
		ENTER,
		EXIT,
	}

	//クリアかどうか
	private bool			isClear;
	//触れた物体の重複防止リスト
	private List<int>		hitedObjects;
	//どう判定するか
	private CompareType		compareType;
	//自分の属性名
	private string			myAttribute;
	//比較対象の属性名
	private string			targetAttribute;
	//離したら未クリア判定になるかどうか
	private bool			isUnavailableOnExit;
	//リセット後のフレーム
	private bool			isResetFrame;
	//クリアの初期値(true or false)
	private bool			clearInit;
	//触れている物体が既に触れていないか
	private bool			ignoreAreadyHited;
	//クリア条件となる数
	private int				requiredCount;
	//条件は超えればクリア
	private bool			isAboveRequire;

	// クリア判定時のトリガタイミング
	private TriggerTiming	clearTrigger;

	//クリア判定時に呼び出される処理
	private List<Action<GameObject>> onClearEnterEvents;
	/// <summary>
	/// Listeners run with the touching object when the clear is undone in UnClearJudgement.
	/// </summary>
	private List<Action<GameObject>> onClearExitEvents;

	//回転制限
	private Vector2			rotation;
	
	/// <summary>コンストラクタ</summary>
	public QuestionElement()
	{
		isClear			= false;
		onClearEnterEvents	= new List <Action<GameObject>>();
		onClearExitEvents	= new List <Action<GameObject>>();
		hitedObjects	= new List<int>();
		// The default base 0 and range 360 give limits of -360 to 360, so any z angle passes
		// CheckRotation until SetClearRotationLimit is called.
		rotation		= new Vector2(0, 360);
	}

	/** クリア判定 */
	public bool IsClear
	{
		get
		{
			// All three conditions must hold, so a stored isClear of true still reads false in a
			// Reset frame or outside the rotation limit.
			return isClear && CheckRotation() && isResetFrame == false;
		}

		set
		{
			// The setter writes the raw flag only; the getter still applies the rotation and
			// reset-frame checks.
			isClear = value;
		}
	}

	//現在触れている物体の数
	public int HitCount
	{
		// 触っている物体の数を返す
		get{ return hitedObjects.Count; }
	}

	#region 静的イニシャライザ
	/// <summary>QuestionElementを生成して返す</summary>
	/// <param name="pObject">追加するオブジェクト</param>
	/// <param name="pType">衝突判定の種類</param>
	/// <param name="pIsUnavailableOnExit">離したら無効判定にするか</param>
	/// <returns>生成したQuestionElement</returns>
	public static QuestionElement Create( GameObject pObject, EventTarget.CollisionType pType, bool pIsUnavailableOnExit, int pRequiredCount )
	{
		// The component is added to pObject, so its collision events come from that object's
		// colliders.
		QuestionElement element = pObject.AddComponent<QuestionElement>();
		element.Init(pType, pIsUnavailableOnExit, pRequiredCount);
		return element;
	}

	/// <summary>Create(GameObject , EventTarget.CollisionType , bool , int)のオーバーロード</summary>
	public static QuestionElement Create( GameObject pObject, EventTarget.CollisionType pType, bool pIsUnavailableOnExit )
	{
		// The required count defaults to 1.
		return Create(pObject, pType, pIsUnavailableOnExit, 1);
	}

	/// <summary>Create(GameObject , EventTarget.CollisionType , bool)のオーバーロード</summary>
	public static QuestionElement Create( GameObject pObject )
	{
		// The defaults are a trigger-enter clear with one object, and leaving does not undo the
		// clear.
		return Create(pObject, EventTarget.CollisionType.TRIGGER_ENTER, false, 1);
	}
	#endregion

	/// <summary>初期化。衝突判定の種類や初期化タイミング等を設定する。</summary>
	/// <param name="pType">衝突時と離したときのどちらで判定を行うか。</param>
	/// <param name="pIsUnavailableOnExit">離したときに未クリアにするかどうか。</param>
	/// <param name="pRequiredCount">クリア判定になる数</param>
	public void Init( EventTarget.CollisionType pType, bool pIsUnavailableOnExit, int pRequiredCount )
	{
		// Handler choice follows the enum value: 0 and 1 get Collision2D handlers, 2 and 3 get
		// Collider2D handlers, and higher values register none. Even values clear on ENTER and odd
		// values clear on EXIT, so for value 3 a trigger exit calls ClearJudgement and a trigger
		// enter calls UnClearJudgement.
		isUnavailableOnExit	= pIsUnavailableOnExit;
		requiredCount		= pRequiredCount;

		//デフォルトの比較を行う
		SetCompareAttribute(CompareType.TAG, "clear_target", "check_target");
		
		//どのイベントが呼び出されるか
		if ((int)pType <= 1)
		{
			// Collisionのもの
			InitOnHitAction( (Collision2D pCollision) =>
			{
				// The collider of the other body is passed on, not this object's own collider.
				this.CallClearJudgement(TriggerTiming.ENTER, pCollision.collider.gameObject);
			},
			(Collision2D pCollision) =>
			{
				this.CallClearJudgement(TriggerTiming.EXIT, pCollision.collider.gameObject);
			});
		}
		else if ((int)pType <= 3)
		{
			// Triggerのもの
			InitOnHitAction( (Collider2D pCollider) =>
			{
				this.CallClearJudgement(TriggerTiming.ENTER, pCollider.gameObject);
			},
			(Collider2D pCollider) =>
			{
				this.CallClearJudgement(TriggerTiming.EXIT, pCollider.gameObject);
			});
		}
		
		
		//クリア判定時に使うトリガを設定する
		//ENTER、EXITは列挙体で交互に設定しているのでそれを奇数、偶数で判定してセットする
		if (((int)pType) % 2 == 1)
		{
			// 奇数は離した時
			clearTrigger = TriggerTiming.EXIT;
		}
		else
		{
			// 偶数は触った時
			clearTrigger = TriggerTiming.ENTER;
		}
	}

	/// <summary>Init(pType , pIsUnavailableOnExit , int)のオーバーロード</summary>
	public void Init( EventTarget.CollisionType pType, bool pIsUnavailableOnExit )
	{
		// Same as the three-argument Init with a required count of 1.
		Init( pType, pIsUnavailableOnExit, 1 );
	}

	/// <summary>Init(pType , pIsUnavailableOnExit , int)のオーバーロード</summary>
	public void Init()
	{
		Init( EventTarget.CollisionType.TRIGGER_ENTER, false, 1 );
	}
	
	/// <summary>
	/// Restores the initial clear state and forgets every touched object. The reset flag then makes
	/// IsClear false and blocks new counts until this frame's LateUpdate.
	/// </summary>
	public override void Reset()
	{
		isClear		= clearInit;
		isResetFrame	= true;
		hitedObjects.Clear();
		base.Reset();
	}


	#region メソッド設定群
	/// <summary>デフォルトのクリア判定を設定する。</summary>
	/// <param name="pIni">クリア判定の初期化時の判定。</param>
	public void SetDafaultClearState( bool pIni )
	{
		// Also overwrites the current isClear, so calling this after a clear has happened cancels
		// it.
		clearInit	= pIni;
		isClear		= clearInit;
	}

	/// <summary>触れている物体の判定を無視するかどうか。</summary>
	/// <param name="pIsIgnore">Trueで無視する。</param>
	public void SetIgnoreAreadyHited( bool pIsIgnore )
	{
		// When true, an object already in the list can be counted again, and UnClearJudgement
		// keeps its ID in the list.
		ignoreAreadyHited = pIsIgnore;
	}

	/// <summary>比較属性を変更。デフォルト -> CompareType:TAG、Mine:"clear_target"、Target:"check_target"</summary>
	/// <param name="pType">どういう風に判定するか。</param>
	/// <param name="pMyAttribute">自分の属性。</param>
	/// <param name="pTargetAttribute">比較対象の属性。</param>
	public void SetCompareAttribute( CompareType pType, string pMyAttribute, string pTargetAttribute )
	{
		// Init calls this with TAG, "clear_target" and "check_target", so a call made before Init
		// is overwritten.
		compareType		= pType;
		myAttribute		= pMyAttribute;
		targetAttribute	= pTargetAttribute;
	}

	/// <summary>クリア条件を指定回数以上触っているか。（デフォルトは指定回数で判定）</summary>
	public void SetAboveRequireCount( bool pIsAbove )
	{
		// False means the count must equal requiredCount exactly; true means requiredCount or
		// more.
		isAboveRequire = pIsAbove;
	}

	/// <summary>
	/// pBase is the centre angle in degrees and pRange is the allowed distance on either side of
	/// it.
	/// </summary>
	public void SetClearRotationLimit( float pBase, float pRange )
	{
		rotation = new Vector2( pBase, pRange );
	}

	/// <summary>Enter、Exit時の判定処理。基本的にはInitで設定入るので設定しない。</summary>
	public void InitOnHitAction( Action<Collision2D> pEnterDelegate, Action<Collision2D> pExitDelegate )
	{
		// The override of AllDeleteColliderEvents also empties both clear listener lists.
		// Listeners added through AddOnClearAction before Init or InitOnHitAction are therefore
		// lost.
		AllDeleteColliderEvents();
		AddOnHitAction(pEnterDelegate, pExitDelegate);
	}

	/// <summary>OnHitActionのオーバーロード</summary>
	public void InitOnHitAction( Action<Collider2D> pEnterDelegate, Action<Collider2D> pExitDelegate )
	{
		AllDeleteColliderEvents();
		AddOnHitAction(pEnterDelegate, pExitDelegate);
	}

	/// <summary>Enter、Exit時の判定処理を登録する。</summary>
	public void AddOnClearAction( Action<GameObject> pEnterDelegate, Action<GameObject> pExitDelegate )
	{
		// Both lists are passed to AddDelegate from EventTarget, so the enter and exit listeners
		// are registered together.
		AddDelegate(onClearEnterEvents, pEnterDelegate);
		AddDelegate(onClearExitEvents, pExitDelegate);
	}

	/// <summary>Enter時の判定処理のみ登録する。</summary>
	public void AddOnClearAction( Action<GameObject> pEnterDelegate )
	{
		AddDelegate(onClearEnterEvents, pEnterDelegate);
	}

	/// <summary>全ての衝突時の処理を全て削除する。</summary>
	public override void AllDeleteColliderEvents()
	{
		base.AllDeleteColliderEvents();
		AllDeleteOnClearEvents();
	}

	/// <summary>全てのクリア時の処理を全て削除する。</summary>
	public void AllDeleteOnClearEvents()
	{
		onClearEnterEvents.Clear();
		onClearExitEvents.Clear();
	}

	/// <summary>クリア時に登録されている処理を削除する。</summary>
	/// <returns>0の場合削除失敗。削除した数。</returns>
	public int RemoveClearEnterEvent( Action<GameObject> pDelegate )
	{
		// Returns the count that RemoveDelegate reports, with 0 meaning nothing matched.
		return RemoveDelegate(onClearEnterEvents, pDelegate);
	}

	/// <summary>クリア時に登録されている処理を削除する。</summary>
	/// <returns>0の場合削除失敗。削除した数。</returns>
	public int RemoveClearExitEvent( Action<GameObject> pDelegate )
	{
		return RemoveDelegate(onClearExitEvents, pDelegate);
	}
	#endregion

	/// <summary>回転角が制限範囲内かどうかを判定する</summary>
	/// <returns>範囲内ならtrue</returns>
	public bool CheckRotation()
	{
		// Unity reports eulerAngles.z in the range 0 to 360.
		float eulerZ = gameObject.transform.eulerAngles.z;

		float baseAngle = rotation.x;
		float rangeAngle = rotation.y;
		
		// For example, base 0 and range 30 give limits of -30 to 30. An angle of 350 is then
		// mapped to -10 and passes.
		float limitMin = baseAngle - rangeAngle;
		float limitMax = baseAngle + rangeAngle;

		// 角度範囲をマイナスの範囲まで伸ばす設定のときは
		if (limitMin < 0 && 180 < eulerZ)
		{
			// -179°の範囲をー1°とか-2°に変換して範囲内に含ませるようにする
			eulerZ = -Math.Abs(eulerZ - 360.0f);
		}
		
		//角度判定、範囲内ならtrue範囲外ならfalse
		return eulerZ >= limitMin && eulerZ <= limitMax;
	}

	/// <summary>
	/// Counts the object only if it passes three checks: its tag or name pair matches, it is not
	/// already counted (unless ignoreAreadyHited is set), and this is not a reset frame.
	/// </summary>
	public void ClearJudgement(GameObject pObject)
	{
		int id = pObject.GetInstanceID();
		// Both this object's attribute and the other object's attribute must match, so a touch
		// from the wrong kind of object is ignored.
		if (IsValidPair(pObject))
		{
			//同じ物体の判定を行わない
			if (hitedObjects.IndexOf(id) == -1 || ignoreAreadyHited == true)
			{
				if (isResetFrame == false)
				{
					// In exact mode with requiredCount 2, the second object clears, but a third
					// makes the count 3 and does not clear again.
					hitedObjects.Add(id);
					//追加した物体の数が規定数になったら
					bool judge = hitedObjects.Count == requiredCount;

					//規定数以上で判定したい場合は、以上で判定
					if (isAboveRequire == true) judge = hitedObjects.Count >= requiredCount;

					//クリア判定
					if (judge)
					{
						// Clearing sets the opposite of clearInit, so with a default state of
						// true, reaching the count makes isClear false.
						isClear = clearInit != true;
						// Enter listeners run each time judge is true, which in above mode
						// includes every further object counted.
						CallEventListeners(onClearEnterEvents, pObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless the object is already counted and isUnavailableOnExit is set. In that
	/// case it removes the object and may restore clearInit.
	/// </summary>
	public void UnClearJudgement(GameObject pObject)
	{
		int id = pObject.GetInstanceID();
		
		//物体が既に登録済みならリストから削除
		if (hitedObjects.IndexOf(id) > -1 && isUnavailableOnExit == true)
		{
			// With ignoreAreadyHited set the ID stays in the list, so the count does not drop and
			// the exact-mode check depends only on the current count.
			if (ignoreAreadyHited == false)
			{
				hitedObjects.Remove(id);
			}
		
			// In exact mode any count other than requiredCount undoes the clear. In above mode it
			// is undone once fewer than requiredCount remain.
			bool judge = hitedObjects.Count != requiredCount;

			//指定数以上で判定したい場合は、指定数未満でクリア判定を取る
			if (isAboveRequire == true) judge = hitedObjects.Count < requiredCount;

			//クリア判定
			if (judge == true)
			{
				// Undoing the clear returns to the initial state rather than to false.
				isClear = clearInit;
				CallEventListeners(onClearExitEvents, pObject);
			}
		}
	}


	/// <summary>クリア判定を強制的に外す。</summary>
	public void PreventClearJudge()
	{
		// Goes through the setter, so only the raw flag changes, and a later ClearJudgement can
		// set it again.
		IsClear = false;
	}
	

	/// <summary>
	/// Compares against the stored attribute names with a case-sensitive Equals.
	/// </summary>
	private bool IsValidPair( GameObject pTarget )
	{
		//自分と比較対象の属性名を取る
		string my		= GetAttribute(gameObject);
		string target	= GetAttribute(pTarget);

		//判定
		return ( my.Equals(myAttribute) && target.Equals(targetAttribute) );
	}

	private string GetAttribute( GameObject pObject )
	{
		// Reads the tag unless the compare type is NAME.
		string attribute = pObject.tag;
		if (compareType == CompareType.NAME)
		{
			attribute = pObject.name;
		}

		return attribute;
	}

	/// <summary>
	/// Runs after the frame's updates, so a Reset flag set during this frame lasts until this
	/// frame's LateUpdate.
	/// </summary>
	private void LateUpdate()
	{
		if (isResetFrame == true)
		{
			isResetFrame = false;
		}
	}

	/// <summary>
	/// Whichever timing is not clearTrigger undoes the clear, so the enter and exit roles swap for
	/// odd collision types.
	/// </summary>
	private void CallClearJudgement (TriggerTiming pTiming, GameObject pObject)
	{
		if (pTiming == clearTrigger)
		{
			ClearJudgement(pObject);
		}
		else
		{
			UnClearJudgement(pObject);
		}
	}
}
