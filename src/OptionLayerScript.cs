/*
 * Drives the option screen: link buttons open pages in the browser, a feedback mail is composed
 * with build details, and a button flips the sound mute. Link and mail buttons start a coroutine
 * that waits until no finger touches the screen and then one more frame before leaving the app, so
 * the button animation can finish. The sound button reads the current mute state, plays either
 * menu music or a click depending on the direction, then flips the mute and redraws the button
 * from the new state.
 */
using System.Collections;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.bakabonq.sns;
using jp.co.lanvivia.physics.data;
using UnityEngine;
using UnityEngine.UI;

public class OptionLayerScript : LayerBaseScript
{
    // プラットフォーム
    const string PLATFORM = "google";

    #region コンテクスト文
    // メールタイトル
    const string MAIL_TITLE = "[深夜！天才バカボンのQ] 問い合わせ";
    // メール送信先
    const string MAIL_ADDRESS = "support@contact.example";
	#endregion
	#region URL定数
	public const string URL_LANVIVIA = "http://www.developer.example/";
    public const string URL_D_TECHNO = "http://www.partner.example/";
    public const string URL_OFFCIAL = "http://www.official.example/";
    public const string URL_TWITTER = "https://twitter.com/sample_account";
	#endregion

    #region unityのエディタ上から操作する
    [SerializeField]
    Toggle m_SoundToggle;

    [SerializeField]
    OptionSoundButton m_SoundButton;
    #endregion

    protected override void Awake()
	{
		base.Awake();
    }

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

    public override void Initialize()
    {
		base.Initialize();

		// オプションボタン反映
		m_SoundButton.Init(SingletonScript<SoundManagerScript>.Instance.Mute);
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	//ヘッダー（戻る）
	public void OnPressHeaderBackButton()
	{

		//前のレイヤー画面へ
		SingletonScript<LayerManagerScript>.Instance.ChangePrevLayer ();

	}

	//公式ホームページ
	public void OnPressOffcialHomePage()
	{
		// The coroutine always yields at least once, so the button sound below plays before the
		// URL opens.
		StartCoroutine(OpenURL(URL_OFFCIAL));

		SingletonScript<SoundManagerScript>.Instance.SEPlay
			(SoundManagerScript.SE.BUTTON);
	}

	//ツイッター
	public void OnPressTwitter()
	{
		StartCoroutine(OpenURL(URL_TWITTER));

		SingletonScript<SoundManagerScript>.Instance.SEPlay
			(SoundManagerScript.SE.BUTTON);
	}

	//不具合報告
	public void OnPressMail()
	{
		SingletonScript<SoundManagerScript>.Instance.SEPlay
			(SoundManagerScript.SE.BUTTON);

		StartCoroutine(OpenMail());
	}

	// メール生成
	IEnumerator OpenMail()
	{
        // タッチしている間ループ
        while (Input.touchCount > 0)
        {
            yield return null;
        }

        // フレームを待つ(ボタンアニメーションを待つ)
        yield return null;

        // Builds a fixed instruction line followed by the app version and the platform constant,
        // each on its own line.
        string _text = "以下の文章は消さずに送信して下さい"
                       + System.Environment.NewLine + "App Version : " + jp.co.zenvelia.multibuilder.BuildInformation.APP_VERSION
                       + System.Environment.NewLine + "Platform : " + PLATFORM;

		SNSManager.Instance.SendFeedback(MAIL_TITLE, MAIL_ADDRESS, _text);
    }

	//サウンドボタン
	public void OnPressSound()
	{
		// The state is read before SetMuteMode, so when turning sound off the click is played
		// while sound is still on.
		bool 	_mute	=	SingletonScript<SoundManagerScript>.Instance.Mute;
		// When muted, the press turns sound on, so the current stage's menu music is started; no
		// music plays if the asset cache has no entry for that stage name.
		if(_mute)
		{
            // オフからオンになるとき
            StageComposition.Data _stageData = GameData.CurrentStage;
            StageselectResource _stageSelectRes = GameData.GameAssetCacheList.GetData(_stageData.stage.displayedStageName);
            if (_stageSelectRes != null)
            {
                Debug.Log("SR not NULL");
                SingletonScript<SoundManagerScript>.Instance.BGMPlay(
                       _stageSelectRes.menuBgm.Asset as AudioClip,false);
            }
		}
		else
		{
            // オンからオフになるとき
            SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
		}
			
        //サウンドのミュートモード変更
		SingletonScript<SoundManagerScript>.Instance.SetMuteMode(!_mute);

		// オプションボタン反映
		m_SoundButton.Init(SingletonScript<SoundManagerScript>.Instance.Mute);
    }

	//開発会社
	public void OnPressLanvivia()
	{
		StartCoroutine(OpenURL(URL_LANVIVIA));

		SingletonScript<SoundManagerScript>.Instance.SEPlay
		(SoundManagerScript.SE.BUTTON);
	}

	//協力会社
	public void OnPressDalreNix()
	{
		StartCoroutine(OpenURL(URL_D_TECHNO));

		SingletonScript<SoundManagerScript>.Instance.SEPlay
			(SoundManagerScript.SE.BUTTON);
	}

	/// <summary>
	/// Loops while any touch is down, then waits one extra frame before handing the URL to the OS.
	/// </summary>
	IEnumerator OpenURL(string url)
	{
        // タッチしている間ループ
        while (Input.touchCount > 0)
        {
            yield return null;
        }

        // フレームを待つ(ボタンアニメーションを待つ)
        yield return null;

		Application.OpenURL(url);
    }
}
