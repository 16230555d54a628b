/*
 * Runs the startup loading only on the first Initialize in the process; any later call loads scene
 * 01_Q_Main straight away. The first run shows the loading display, loads the stage composition
 * and waits for the stage-select resource manager to initialize. It then releases the held dialog
 * asset and waits until the loading display has reported that it has appeared. After that it hides
 * the loading display, deactivates this object and initializes the next layer. Coroutines for a
 * dot-animated "Downloading" label and for a localized failure dialog that waits for OK are also
 * defined here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;

/// <summary>
/// アセットバンドル用レイヤースクリプト
/// </summary>
public class AssetBundleLoaderLayerScript : LayerBaseScript
{
    public const string LOAD_STAGE = "General";
    private const float GAUGE_WIDTH_MAX = 9.95f;

    [SerializeField]
    private InitLayerScript m_GameInitScript;


    /// <summary>
    /// Initializeが呼ばれた後かどうか
    /// </summary>
    /// <remarks>アプリ起動時のみここのレイヤーを通りたいため，2回目以降は直接メインシーンを読み込む</remarks>
    private static bool isInitialized;    //Initializeが呼ばれた後かどうか

    /// <summary>
    /// 進捗表示に使われる部分をひとまとめにしたゲームオブジェクト
    /// </summary>
    public GameObject progressRoot;

    /// <summary>
    /// 代わりのゲージ用オブジェクト
    /// </summary>
    public Transform gaugeTransform;
    /// <summary>
    /// The x value is -GAUGE_WIDTH_MAX / 2 (9.95 / 2 = 4.975), and InitializeGauge writes it back
    /// together with a zero x scale.
    /// </summary>
    private Vector3 GAUGE_DEFAULT_POS = new Vector3(-4.975f, 0.0f, -1.0f);

    /// <summary>
    /// 進捗表示の文字用
    /// </summary>
    public TextMesh downloadText;

    /// <summary>
    /// パーセント表示用
    /// </summary>
    public TextMesh percentText;

    /// <summary>
    /// Holds the reference returned by GetAsset in DisplayErrorDialog; DisposeObjects hands it to
    /// ReleaseAssetRef and keeps whatever that returns.
    /// </summary>
    private GameAsset dialog;
    private AssetLoadManager manager;

    private bool isDone;
    private bool showProgress;
    private bool connectViewVisible;
    private bool smallConnectViewVisible;

    void Awake()
    {
        // Cached in Awake so that DisposeObjects and DisplayErrorDialog can use it later without
        // looking it up again.
        manager = AssetLoadManager.Instance;
    }

    /// <summary>
    /// レイヤーの初期化時に行われる処理
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        if (isInitialized)
        {
            SceneManager.LoadScene("01_Q_Main");
            return;
        }
        // The flag is set before the coroutine starts, so a second Initialize during the download
        // already takes the main-scene branch.
        isInitialized = true;
        StartCoroutine(DownloadAction());
    }

    /// <summary>
    /// ゲージの表示設定を初期化する
    /// </summary>
    private void InitializeGauge()
    {
        if (gaugeTransform != null)
        {
            Vector3 scale = gaugeTransform.localScale;
            scale.x = 0.0f;
            gaugeTransform.localScale = scale;
            gaugeTransform.localPosition = GAUGE_DEFAULT_POS;
        }
    }

    private IEnumerator UpdateProgressText()
    {
        // Counts frames: every 30 frames the dot count steps 1, 2, 3, 0. For example, after 30
        // frames the text is "Downloading." and after 120 frames it is "Downloading" again.
        int _downLoadAnimationCount = 0;
        int _periodNum = 0;
        downloadText.text = "Downloading";
        while (true)
        {
            _downLoadAnimationCount++;
            if (_downLoadAnimationCount >= 30)
            {
                _downLoadAnimationCount = 0;
                _periodNum++;
                if (_periodNum > 3)
                {
                    _periodNum = 0;
                }
                downloadText.text = "Downloading" + DownloadStringAnimation(_periodNum);
            }
            yield return null;
        }
    }

    private IEnumerator DownloadAction()
    {
        bool _appear = false;
        // The callback only flips _appear; the wait loop below uses it so Hide is not called
        // before Show has reported back, even if loading finished first.
        SingletonScript<LoadingDisplay>.Instance.Show(() => 
        {
            _appear = true;
        }, LoadingDisplay.Mode.Right);

        // Yielding the started coroutine suspends this one until all startup resources are loaded.
        yield return StartCoroutine(LoadStartupResources());

        SetConnectViewVisibility(false);
        Debug.Log("AssetBundleLoadLayerScript: Download Finished.");

        DisposeObjects();

        while (!_appear)
        {
            yield return null;
        }
        // The order is hide, then deactivate this layer, then hand control to the init layer.
        SingletonScript<LoadingDisplay>.Instance.Hide();
        gameObject.SetActive(false);

        // ダウンロードが完了したら次に進む
        m_GameInitScript.Initialize();
    }

    /// <summary>
    /// 事前に読込必要なスタートアップリソースを取得する
    /// </summary>
    private IEnumerator LoadStartupResources()
    {
        // The composition is assigned synchronously before the stage-select Init starts, so that
        // Init already sees it.
        LoadStageComposition();
        yield return StartCoroutine(StageselectResourceManager.Instance.Init());
    }

    private void LoadStageComposition()
    {
        // A two-step load: the AssetInformation asset supplies the Resources path of the actual
        // StageComposition.
        AssetInformation stageLoader = Resources.Load<AssetInformation>("AssetInformation/StageComposition");
        StageComposition composition = Resources.Load<StageComposition>(stageLoader.assetPath);
        StageCompositionManager.Instance.compositionData = composition;
    }

    private void OnPhaseFinished(bool result)
    {
        this.isDone = result;
    }

    private void DisposeObjects()
    {
        dialog = manager.ReleaseAssetRef(dialog);
    }

    private void SetConnectViewVisibility(bool isVisible)
    {
    }

    private void SetSmallConnectViewVisibility(bool isVisible)
    {
    }

    /// <summary>
    /// Returns _periodNum dots, for example 3 gives "...". Zero or a negative value gives an empty
    /// string.
    /// </summary>
    private string DownloadStringAnimation(int _periodNum)
    {
        string _downLoadAnimation = string.Empty;
        for (int i = 0; i < _periodNum; i++)
        {
            _downLoadAnimation += ".";
        }
        return _downLoadAnimation;
    }

    protected override void Update()
    {
        base.Update();

        // Nothing beyond the base Update runs until showProgress is true. When it is, the progress
        // root is activated and the percent text is cleared on every frame.
        if (!showProgress)
        {
            return;
        }

        if (!progressRoot.activeInHierarchy)
        {
            progressRoot.SetActive(true);
        }

        percentText.text = string.Empty;
    }

    private IEnumerator DisplayErrorDialog()
    {
        bool _pressOk = false;
        // The background is parented under the dialog below, so destroying the dialog in the OK
        // callback removes it too.
        Transform _bg = SingletonScript<UtilityManagerScript>.Instance.CreateBlackBG(50, 0.9f);
        AssetInformation _info = Resources.Load<AssetInformation>("UI/ui_000003_AssetBundle_Failed");
        dialog = manager.GetAsset(_info);
        // Polls each frame until the asset manager reports the load finished, and only then reads
        // Asset.
        while (!dialog.Finished)
        {
            yield return null;
        }
        GameObject _prefab = dialog.Asset as GameObject;
        GameObject _dialog = Instantiate(_prefab) as GameObject;
        _bg.parent = _dialog.transform;
        ButtonScript _bs = _dialog.transform.FindChild("OK").gameObject.GetComponent<ButtonScript>();
        _bs.Callback = () =>
        {
            _pressOk = true;
            Destroy(_dialog);
            _dialog = null;
        };

        TextMesh _tm = _dialog.transform.FindChild("Text").gameObject.GetComponent<TextMesh>();
        // Only the exact string "ja_JP" selects Japanese; any other language gets the English
        // text.
        if(SystemLanguageManager.GetDeviceLanguage() == "ja_JP")
        {
            _tm.text = "次回起動時に音楽データを再ダウンロードします。";
        }
        else
        {
            _tm.text = "The music files will be \nre-downloaded the next time the app is started.";
        }
        // Set to 51, one above the 50 passed to CreateBlackBG.
        _tm.GetComponent<Renderer>().sortingOrder = 51;
        // Keeps the coroutine alive until the OK callback sets _pressOk.
        while (true)
        {
            if (_pressOk) break;
            yield return null;
        }
    }
}
