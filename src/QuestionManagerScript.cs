/*
 * Loads and runs one question at a time. CreateQuestionAsync is a coroutine: it waits for the
 * stage music and then the question prefab to finish loading, instantiates the prefab under
 * m_QuestRoot, attaches the script type named after the question UID, and loads the game sprites
 * before it calls onLoad. IsQuestClear and Reset pass through to that script, and ClearQuestion
 * undoes the whole load and also resets drawing.
 */
using UnityEngine;
using System.Collections;

using jp.co.zenvelia.resman;
using jp.co.zenvelia.resman.res;

using jp.co.lanvivia.physics.data;

public class QuestionManagerScript : SingletonScript<QuestionManagerScript> {

	const string GAME_ATLAS_PATH = "Texture/atlas/ui_000017_game";

	public Transform m_QuestRoot;

	const string PREFAB_PATH = "Prefab/Question/Question{{id}}";

	public QuestionInformation currentQuestion;

	bool m_ExecQuestion = false;

	public QuestionBase MainQuest{
		get{
			return m_QuestionScript;
		}
	}

	public bool ExecQuestion{
		get{
			return m_ExecQuestion;
		}
	}

	GameObject m_QuestionObject;
	QuestionBase m_QuestionScript;

	public Sprite[] TextSprites {
		get {
			return m_QuestTextSprites;
		}
	}

	bool m_QuestionReset = false;
	public bool QuestionReset
	{
		get { return m_QuestionReset; }
		set { m_QuestionReset = value; }
	}

	int m_Wait = 0;

	void Awake(){
		if (this != Instance) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		m_ExecQuestion = false;

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// m_Wait counts frames, so QuestionReset stays true for 31 frames after Reset and then
		// clears.
		m_Wait++;
		if (m_Wait > 30) {
			m_Wait = 0;
			m_QuestionReset = false;
		}
	}

	Sprite[] m_QuestTextSprites;

	GameAsset m_CurrnetQuestionAsset = null;
	GameAsset m_QuestTextSpritesAsset = null;

	public IEnumerator CreateQuestionAsync( jp.co.lanvivia.physics.data.QuestionInformation questionInfo, System.Action onLoad ) {
		// Initialize
		currentQuestion = questionInfo;

		var bgm = StageselectResourceManager.Instance.currentResource.gameBgm;
		while (!bgm.Finished) {
			yield return null;
		}

		// Load Prefab Resource
		m_CurrnetQuestionAsset = AssetLoadManager.Instance.GetAsset(questionInfo.questionPrefabInformation);
		while (m_CurrnetQuestionAsset.Finished == false) {
			yield return null;
		}
		var prefab = m_CurrnetQuestionAsset.Asset as GameObject;

		// Object Instantiate
		m_QuestionObject = GameObject.Instantiate(prefab) as GameObject;
		m_QuestionObject.transform.parent = m_QuestRoot;

		// The component type is looked up by name at runtime, so a question with UID 12 needs a
		// class named Question12.
		m_QuestionScript = (QuestionBase)m_QuestionObject.AddComponent(System.Type.GetType("Question" + questionInfo.questionUID.ToString()));

		m_ExecQuestion = true;

		// Maps the UID onto a menu slot from 0 to 19: UID 1 gives 0, UID 20 gives 19, and UID 21
		// wraps back to 0.
		GameData.PlayMenuItemIdx = (((int)questionInfo.questionUID)-1) % 20;

		// Text Sprite Resource Load
		m_QuestTextSpritesAsset = AssetLoadManager.Instance.GetAsset(
			SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Game)
		);

		// Any entry of the sprite asset that is not a Sprite becomes null through the as cast.
		m_QuestTextSprites = new Sprite[ m_QuestTextSpritesAsset.AllAssets.Length ];
		for (int i = 0; i < m_QuestTextSpritesAsset.AllAssets.Length; i++) {
			m_QuestTextSprites[i] = m_QuestTextSpritesAsset.AllAssets[i] as Sprite;
		}


		// end
		onLoad();
	}

	/// <summary>
	/// Returns false while no question is loaded, so the drawing manager can call it every frame
	/// before any question exists.
	/// </summary>
	public bool IsQuestClear(){
		if( m_QuestionScript == null ){
			return false;
		}
		return m_QuestionScript.CheckClear();
	}

	public void Reset(){
		if( m_QuestionScript == null ){
			return;
		}
		m_QuestionReset = true;
		m_Wait = 0;
		m_QuestionScript.ResetQuestion();
	}

	/// <summary>
	/// Expects a question to be loaded. It releases the question script, then the drawn bodies, the
	/// instance, and both asset references, in that order.
	/// </summary>
	public void ClearQuestion(){
		m_QuestionScript.ReleaseQuestion();
		PhysicsDrawManagerScript.Instance.Reset();

		// delete question object
		GameObject.Destroy( m_QuestionObject );
		m_QuestionObject = null;
		m_QuestionScript = null;
		m_ExecQuestion = false;

		GameData.PlayMenuItemIdx = -1;

		// Release Assets
		m_QuestTextSpritesAsset = AssetLoadManager.Instance.ReleaseAssetRef(m_QuestTextSpritesAsset);
		m_QuestTextSprites = null;

		// The value returned by ReleaseAssetRef replaces the stored reference.
		m_CurrnetQuestionAsset = AssetLoadManager.Instance.ReleaseAssetRef(m_CurrnetQuestionAsset);

		// Unload unused Assets
		Resources.UnloadUnusedAssets();
	}

}
