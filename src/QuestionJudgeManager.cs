/*
 * Checks every frame whether all registered QuestionElements report IsClear and, when they do,
 * finishes the question once. Init binds the QuestionBase, registers Reset with it, and caches the
 * renderers under the "TextArea" object used for text colour. The SetCollision helpers build
 * elements that compare by tag or name and register them. With the clear count shown, full
 * clearance starts the question's count and the game clears only once IsCountFinish returns true.
 * Losing any element's clear first quits the count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class QuestionJudgeManager : MonoBehaviour
{
	private QuestionBase		currentQuestion;
	[SerializeField]
	private List<QuestionElement> elements = new List<QuestionElement>();
	/// <summary>
	/// Starts as a no-op so Update can call it without a null check. RegisterOnGameClearDelegate
	/// replaces it rather than adding to it.
	/// </summary>
	private Action				onGameClearListener = () => {};
	private GameObject			questionTextView;							//表示するテキスト
	private Renderer[]			questionTextViewRenderers;				//テキストのRenderer
	private bool				isCount;						//クリア時に指定の時間を表示するか
	private bool				isShowClearCount;
	/// <summary>
	/// Stops GameClear on QuestionBase but still lets the listener run.
	/// </summary>
	private bool				isPreventClear;					//クリア判定を抑制する
	/// <summary>
	/// Reset leaves this flag set, so the game-clear path runs at most once for this component.
	/// </summary>
	private bool				isAreadyCleared;					//既にクリア済みかどうか
	
	
	/** コール時にQuestionJudgeManager追加して初期化 */
	public static QuestionJudgeManager Create()
	{
		// Adds a new manager even if the tagged object already has one.
		GameObject question = GameObject.FindGameObjectWithTag("quest_main");

		//戻り値用にコンポーネントを取ってくる
		QuestionJudgeManager returnValue = question.AddComponent<QuestionJudgeManager>();
		returnValue.Init(question);

		return returnValue;
	}

	/// <summary>ゲームクリア時に呼ばれるメソッドを設定する。</summary>
	public void RegisterOnGameClearDelegate( Action pDelegate )
	{
		onGameClearListener = pDelegate;
	}
	
	/// <summary>ゲームクリアの判定自体を抑制する。</summary>
	public void PreventGameClear()
	{
		isPreventClear = true;
	}
	
	/// <summary>外部から呼ぶ用のゲームクリア。</summary>
	public void GameClear()
	{
		currentQuestion.GameClear();
	}



	/// <summary>衝突判定を行わせるGameObjectの設定</summary>
	/// <param name="pObject">アタッチするGameObject。</param>
	/// <param name="pIsCount">カウントするかどうか。</param>
	/// <param name="pAtr0">クリア判定用の名前。</param>
	/// <param name="pAtr1">チェック用の名前。</param>
	public QuestionElement SetCollision( GameObject pObject, EventTarget.CollisionType pType, bool pIsCount, string pAtr0, string pAtr1, int pCount )
	{
		QuestionElement.CompareType type = QuestionElement.CompareType.TAG;
		// NAME is chosen only when the object's name equals pAtr0; otherwise the element compares
		// tags.
		if ( pObject.name.Equals(pAtr0) )
		{
			type = QuestionElement.CompareType.NAME;
		}


		// pIsCount turns on the count display and is also passed to Init as the flag that undoes
		// the clear when an object leaves.
		if (pIsCount == true)
		{
			SetClearCount(true);
		}


		QuestionElement returnValue = pObject.AddComponent<QuestionElement>();
		returnValue.Init(pType, pIsCount, pCount);
		// Replaces the default comparison that Init set.
		returnValue.SetCompareAttribute(type, pAtr0, pAtr1);

		AddElement(returnValue);

		return returnValue;
	}

	/// <summary>SetCollisionのオーバーロード</summary>
	public QuestionElement SetCollision( GameObject pObject, EventTarget.CollisionType pType, bool pIsCount, string pAtr0, string pAtr1 )
	{
		return SetCollision( pObject, pType, pIsCount, pAtr0, pAtr1, 1 );
	}

	/// <summary>衝突判定を行わせるGameObjectの設定</summary>
	/// <param name="pType">判定対象とのタグ比較結果を取る箇所</param>
	/// <param name="pIsCount">カウントするかどうか</param>
	/// <param name="pCount">クリア判定に必要な数</param>
	public QuestionElement SetCollisionClear_Check( EventTarget.CollisionType pType, bool pIsCount, int pCount )
	{
		//アタッチするGameObject
		GameObject clearOrCheckObject = GameObject.FindGameObjectWithTag("clear_target");

		return SetCollision(clearOrCheckObject, pType, pIsCount, "clear_target", "check_target", pCount);
	}

	/// <summary>SetCollisionClear_Checkのオーバーロード</summary>
	public QuestionElement SetCollisionClear_Check( EventTarget.CollisionType pType, bool pIsCount )
	{
		return SetCollisionClear_Check( pType, pIsCount, 1 );
	}

	/// <summary>check_targetにクリア判定をつけ、属性に大地を設定する。</summary>
	public QuestionElement SetCollisionToField( EventTarget.CollisionType pType, string pField )
	{
		//アタッチするGameObject
		GameObject clearOrCheckObject = GameObject.FindGameObjectWithTag("check_target");

		QuestionElement returnElement = SetCollision(clearOrCheckObject, pType, false, "check_target", pField);
		returnElement.AddOnClearAction((GameObject pObject) =>
		{
			// The object that clears this field element is tinted magenta.
			ExtendUtil.SetColor( pObject, new Color(1.0f, 0.0f, 1.0f) );
		});

		return returnElement;
	}

	/// <summary>SetCollisionToFieldのオーバーロード。COLLISIONタイプの時のみ対応</summary>
	public QuestionElement SetCollisionToField( string pField )
	{
		// This overload always uses COLLISION_ENTER.
		return SetCollisionToField( EventTarget.CollisionType.COLLISION_ENTER, pField );
	}

	/// <summary>クリア判定要素(QuestionElement)の追加</summary>
	public void AddElement( QuestionElement pElement )
	{
		elements.Add( pElement );
	}

	/// <summary>クリア判定要素(QuestionElement)を削除</summary>
	public void RemoveElement( QuestionElement pElement )
	{
		int index = elements.IndexOf( pElement );
		
		if (index > -1)
		{
			elements.Remove( pElement );
		}
	}
	
	/// <summary>クリア判定要素のリセット</summary>
	public void ClearQuestionElement()
	{
		elements.Clear();
	}
	
	/// <summary>クリア表示を行うかどうかを設定する</summary>
	public void SetClearCount( bool pIsShowClearCount )
	{
		isShowClearCount = pIsShowClearCount;
	}

	/// <summary>
	/// Quits the count before resetting the elements, so no count is left running on a reset
	/// question.
	/// </summary>
	public void Reset()
	{
		QuitCount();

		for (int i = 0; i < elements.Count; i++)
		{
			elements[i].Reset();
		}
	}
	
	/// <summary>追加問題クリア時の表示テキストの色を設定する。</summary>
	/// <param name="pColor">The p color.</param>
	public void SetTextColor( Color pColor )
	{
		// テキストはQuestionClearにアタッチされているものを使用する
		// 子オブジェクトが多いと配置しっぱになりそうなので多くしない
		for (int i = 0; i < questionTextViewRenderers.Length; i++)
		{
			questionTextViewRenderers[i].material.color = pColor;
		}
	}
	
	/// <summary>追加問題クリア時の表示テキストの位置を設定する</summary>
	public void SetTextPosition( Vector3 pPosition )
	{
		questionTextView.transform.position = pPosition;
	}

	public void Init( GameObject pQuestionObject )
	{
		currentQuestion = pQuestionObject.GetComponent<QuestionBase>();
		currentQuestion.RegisterResetDelegate(Reset);

		questionTextView = GameObject.Find("TextArea");

		// One slot per direct child of TextArea; a child without a Renderer leaves its slot null.
		questionTextViewRenderers = new Renderer[questionTextView.transform.childCount];
		for (int i = 0; i < questionTextView.transform.childCount; i++)
		{
			GameObject gameObject = questionTextView.transform.GetChild( i ).gameObject;

			questionTextViewRenderers[i] = gameObject.GetComponent<Renderer>();
		}
	}
	
	/// <summary>
	/// For example, with three elements of which two are clear, clearCount is 2, so nothing clears,
	/// and a running count is quit.
	/// </summary>
	private void Update()
	{
		bool isClear = false;
		
		int clearCount = 0;
		for (int q = 0; q < elements.Count; q++)
		{
			if (elements[q].IsClear)
			{
				clearCount++;
			}
		}

		// The count must have been started in an earlier frame, so the first fully clear frame
		// only starts it and IsCountFinish is checked from the next frame on.
		if (isCount == true)
		{
			if (clearCount == elements.Count)
			{
				isClear = currentQuestion.IsCountFinish();
			}
			else
			{
				QuitCount();
			}
		}


		//クリア判定
		if (clearCount == elements.Count && elements.Count > 0)
		{
			// The condition just above also needs at least one element, so an empty list never
			// clears.
			if (isShowClearCount)
			{
				//現在カウントオフしてなければ
				StartCount();
			}
			else
			{
				isClear = true;
			}
		}


		if (isClear == true && isAreadyCleared == false)
		{
			// 二度目以降のクリア判定は無視する
			isAreadyCleared = true;

			//クリア判定を呼び出す
			onGameClearListener();

			//ゲームクリア判定を取るならば
			if (isPreventClear == false)
			{
				GameClear();
			}
		}
	}
	
	/// <summary>
	/// The flag makes QuestionBase.StartCount run once until QuitCount clears it.
	/// </summary>
	private void StartCount()
	{
		if (isCount == false)
		{
			isCount = true;

			currentQuestion.StartCount();
		}
	}
	
	private void QuitCount()
	{
		if (isCount == true)
		{
			isCount = false;
			
			currentQuestion.QuitCount();
		}
	}
}
