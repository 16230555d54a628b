/*
 * Runs the start-up flow: Start calls Initialize only when GameData.GameInitialize is already set,
 * and Initialize passes through InitContextData and CheckUpdate straight to Next. Next removes any
 * dialog, marks the game as initialized, loads game data and, once that load reports back,
 * switches to the main scene.
 */
using UnityEngine;
using jp.co.lanvivia.physics.data;
using UnityEngine.SceneManagement;

public class InitLayerScript : LayerBaseScript
{
	Transform m_SelfTrans;

	GameObject m_Dialog;

	void Awake()
	{

	}

	protected override void Start()
	{
		base.Start();

		m_SelfTrans = transform;

		if (GameData.GameInitialize)
		{
			Initialize();
		}
	}

	protected override void Update()
	{
		base.Update();
	}

	public override void Initialize()
	{
		base.Initialize();

		System.Action _act = delegate
		{
			InitContextData();
		};

		_act();
	}

	void InitContextData()
	{
		CheckUpdate();
	}

	void SetActiveDialog(bool _active)
	{
		if (m_Dialog == null) return;

		m_Dialog.SetActive(_active);
	}

	public void ButtonFunction(ButtonScript.ButtonLabel _label)
	{
		switch (_label)
		{
		case ButtonScript.ButtonLabel.INIT_UPDATE_YES:
			// Opens the app's store page before moving on; either answer ends in Next.
			Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.lanvivia.physics");
			Next();break;
		case ButtonScript.ButtonLabel.INIT_UPDATE_NO:Next();break;
		}
	}

	void CheckUpdate()
	{
        Next();
	}

	void Next()
	{
		//次の画面へ
		if(m_Dialog)
		{
			Destroy(m_Dialog);
			m_Dialog = null;
		}

		Dispose();

		GameData.GameInitialize = true;

		// The scene change waits for the data-load callback, so the main scene starts only after
		// the load has reported back.
		SingletonScript<UtilityManagerScript>.Instance.GameDataLoad
			(()=>{

				//タイトルシーンへ
				SceneManager.LoadScene ("01_Q_Main");

			});

	}
	public override void Dispose()
	{
		base.Dispose();
	}
}
