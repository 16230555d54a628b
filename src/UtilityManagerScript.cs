/// <summary>
/// ユーティリティ管理クラス
/// </summary>
using jp.co.zenvelia.resman;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.bakabonq.ad;
using jp.co.lanvivia.bakabonq.notification;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.bakabonq.sns;
using jp.co.lanvivia.icloud;
using jp.co.lanvivia.physics.data;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Object = System.Object;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that loads the shared system sprite atlas, runs startup from splash to
/// title, and owns the common dialog, the black backdrop sprite and assorted screen, time and link
/// helpers.
/// </summary>
public class UtilityManagerScript : SingletonScript<UtilityManagerScript>
{
    /// <summary>
    /// Starts with a slash so it can be appended directly to a directory path, as GetScreenShotPath
    /// and DeleteCaptureScreenshot do; CaptureScreenshot strips the slash instead.
    /// </summary>
    private const string TEMP_SCREEN_SHOT = "/screen_tmp.png";

    private const string SYSTEM_SPRITE_PATH = "Texture/atlas/ui_000015_system";
    private const string FONT_ATLAS_PATH = "Texture/font/font_64";

    /// <summary>
    /// {id} is replaced by one lower-cased character of the string being drawn, so "7" looks up the
    /// sprite font_64_7.
    /// </summary>
    private const string FONT_SPRITE_PATH = "font_64_{id}";

    // 問題成形データのMD5チェック用キー
    private const string STAGE_COMPOSITION_MD5_KEY = "YOUR_MD5_KEY";

    // Mirrativディープリンクテンプレート
    private const string MIRRATIV_DEEP_LINK = "https://www.mirrativ.com/broadcast/live?app_id={APP_ID}&title={TITLE}";
    private const string MIRRATIV_DEFAULT_TITLE = "【深夜！天才バカボンのQ】配信";

    // web参照URLプレフィックス
    private const string STAGE_COMPOSITION_ROOT = "http://cdn.example/static/stagecomposition/";

    // iCloud
    private const string IC_RESTORE_DATA_KEY = "jp.co.lanvivia.bakabon.icloud.restore_data_key";

    [SerializeField]
    private AssetBundleLoaderLayerScript m_AssetbundleLoaderScript;

    [SerializeField]
    private InitLayerScript m_InitLayerScript;

    [SerializeField]
    SplashView splashView;

    [SerializeField]
    TitleView titleView;

    [SerializeField]
    Animator bgmAnimator;

    // 広告系
    [SerializeField]
    private AdInstanceAccessor m_AdAccessor;
    public AdInstanceAccessor adInstanceAccessor { get { return m_AdAccessor; } }

    /// <summary>
    /// Filled once in Awake, together with the sprite array that SystemSprites exposes to other
    /// windows, such as the frame lookup in ExUnlockInfoScript.
    /// </summary>
    private GameAsset m_SystemAtlasAsset;
    private Sprite[] m_SystemAtlasSprites;

    // font
    private Sprite[] m_FontTexture;

    // 言語
    private string m_Language;
    public string GetScreenShotPath { get { return GameData.GetSaveExternalPath() + TEMP_SCREEN_SHOT; } }
    public Sprite[] SystemSprites { get { return m_SystemAtlasSprites; } }
    public Sprite[] FontSprites { get { return m_FontTexture; } }
    public string Language { get { return m_Language; } }
    /// <summary>
    /// m_Language is set to ja in Awake and nowhere else in this class, so this is false unless
    /// that assignment changes.
    /// </summary>
    public bool IsEnglish { get { return m_Language == "en"; } }

    private bool m_FBInitComp = false;

    // 共通ダイアログ
    private GameObject m_CommonDialog = null;
    private GameAsset m_blockAsset = null;
    /// <summary>
    /// Together with m_CommonDialog, these fields mark which kind of common dialog is open: the
    /// canvas dialog sets m_CommonDialogCanvas, the prefab dialog sets m_CommonDialogAsset, and
    /// both set m_CommonDialog.
    /// </summary>
    private GameAsset m_CommonDialogAsset;
    private GameAsset m_CommonDialogCanvas;
    /// <summary>
    /// Callbacks stored by CreateCommonDialogCanvas and run by the button handlers before the
    /// canvas is removed.
    /// </summary>
    private UnityEngine.Events.UnityAction m_CommonDialogActionLeft;
    private UnityEngine.Events.UnityAction m_CommonDialogActionRight;

    AssetLoadManager loadManager = null;

    // iCloud
    private List<jp.co.lanvivia.icloud.iCloudUnityBridge.iCloudData> m_iCloudEventData;
    private Action m_iCloudEventExec;

    //-------------------------------------------------------
    // 初期化処理
    //-------------------------------------------------------
    private void Awake()
    {
        Application.targetFrameRate = 60;

        splashView.gameObject.SetActive(true);

        //　　初期化
        loadManager = AssetLoadManager.Instance;
        // A second instance destroys itself and skips all loading, so the first instance keeps its
        // atlas, dialog state and coroutines.
        if (this != SingletonScript<UtilityManagerScript>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        // システムアトラスのロード
        m_SystemAtlasAsset = loadManager.GetAsset(SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.System));
        // Each atlas entry is copied with as, so an entry that is not a Sprite becomes a null slot
        // at the same index.
        m_SystemAtlasSprites = new Sprite[m_SystemAtlasAsset.AllAssets.Length];
        for (int i = 0; i < m_SystemAtlasAsset.AllAssets.Length; i++)
        {
            m_SystemAtlasSprites[i] = m_SystemAtlasAsset.AllAssets[i] as Sprite;
        }

        m_Language = "ja";

        OtherStringDataFactory.Load();

        SNSManager.Instance.Initialize();
        UtilityPlugin.Initialize();

        // Started by method name; the coroutine continues the startup after this Awake returns.
        StartCoroutine("LoadStageData");

        NotificationManager.Instance.AuthNotification();
    }

    //---------------------------------------------------
    // 外部から呼び出さない
    //---------------------------------------------------
    private void Start()
    {
        Debug.Log("Unity Firebase App started");
    }

    private void Update()
    {
    }

    //-------------------------------------------------------
    // ステージ成形データロード
    //-------------------------------------------------------
    private IEnumerator LoadStageData()
    {

        SaveDataManaged.LoadSystemData();
        // System data must be loaded first because the initial activation flag and the mute flag
        // below are read from it.
        GameData.GameInitialActivation = SaveDataManaged.systemData.initialActivation;

        // The splash stays up for two seconds, then gets 0.1 seconds after Hide before language
        // data loads.
        yield return new WaitForSeconds(2f);

        splashView.Hide();

        yield return new WaitForSeconds(0.1f);

        Debug.Log("!!!!!!!!!!!! LoadStageData");

        // 多言語データの読み込み
        yield return StartCoroutine(SystemLanguageManager.InitData());

        // （仮）SE のミュート
        SoundManagerScript.instance.Mute = SaveDataManaged.systemData.mute;

        titleView.gameObject.SetActive(true);
        // Asset bundle loading starts only when the title screen is pressed; += adds this handler
        // to any already on the title view.
        titleView.onPressScreenAction += () =>
        {
            m_AssetbundleLoaderScript.Initialize();
        };
    }

    //-------------------------------------------------
    // stageCompositionMD5チェック
    //-------------------------------------------------
    private bool CheckStageCompositionMD5(string _filename, byte[] _data, List<object> _jsonList)
    {
        // リストがなければ即時除外
        if (_jsonList == null)
        {
            return false;
        }

        // 拡張子消し
        _filename = _filename.Replace(".xml", string.Empty);

        // Only entries whose file_name equals the name with .xml removed are compared, e.g.
        // stage01.xml matches stage01. Each element must be a Dictionary<string, object> holding
        // string file_name and md5 values. No matching entry, or no equal hash, gives false.
        foreach (var i in _jsonList)
        {
            var jsonItem = i as Dictionary<string, object>;

            // ボツファイルは別のファイル名
            if ((string)jsonItem["file_name"] != _filename)
            {
                continue;
            }

            // md5取得
            string md5 = GameData.GetMD5Hash(STAGE_COMPOSITION_MD5_KEY, _data);

            // 一致したらreturn true
            if ((string)jsonItem["md5"] == md5)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies source and adds four spaces after every newline, or six when number is 10 or more;
    /// for number 3 each line after a break starts with four spaces, and for number 12 with six.
    /// </summary>
    private string CorrectStringData(string source, int number)
    {
        string ret = string.Empty;
        for (int n = 0; n < source.Length; ++n)
        {
            ret += source[n];
            if (source[n] == '\n')
            {
                ret += "    ";
                if (number >= 10)
                {
                    ret += "  ";
                }
            }
        }
        return ret;
    }


    public void GameDataLoad(Action _endcb)
    {
        // The save data and question-open data must be loaded before GameDataLoadExec reads open
        // and clear state; _endcb runs synchronously once that finishes.
        GameData.Load();
        SaveDataManaged.LoadQuestionOpenData();

        GameDataLoadExec();

        _endcb();
    }

    //-------------------------------------------------
    // データロード
    //-------------------------------------------------
    private void GameDataLoadExec()
    {


        // The first question of the first stage decides the mode. If it was never opened, the game
        // enters the tutorial and the question is opened now. If it was opened but not cleared,
        // the tutorial runs again. Only once it is cleared are stage unlocks checked.
        if (!GameData.IsOpenQuestion(GameData.Composition.stageList[0].stage.questions[0].questionUID))
        {
            GameData.IsTutorial = true;
            GameData.SetOpenQuestion(GameData.Composition.stageList[0].stage.questions[0].questionUID);
        }
        else if (!GameData.IsClearQuestion(GameData.Composition.stageList[0].stage.questions[0].questionUID))
        {
            GameData.IsTutorial = true;
        }
        else // どれでも該当しない == ロードするだけ
        {

            var count = GameData.Composition.stageList.Count;

            //　　該当作品新規解禁
           for (int i = 0; i < count; i++)
            {
                // Runs the unlock check for every stage index from 0 to count - 1, then saves
                // once; the tutorial branches above do not save here.
                GameData.CheckMenuUnlock(i);
            }

            GameData.Save();
        }

        List<int> _qidList = new List<int>();
        int _stageListCount = GameData.Composition.stageList.Count;
        for (int i = 0; i < _stageListCount; i++)
        {
            StageComposition.Data _stageList = GameData.Composition.stageList[i];
            for (int j = 0; j < 20; j++)
            {
                QuestionInformation _qi = _stageList.stage.questions[j];
                _qidList.Add((int)_qi.questionUID - 1);
            }
        }
    }

    //-------------------------------------------------
    // 共通ダイアログキャンバス作成
    //-------------------------------------------------
    public void CreateCommonDialogCanvas(string _text, string _okText, UnityEngine.Events.UnityAction _okAction, int _fontSize = 26, bool _isIconActive = false)
    {
        // Returns quietly when any common dialog is already open. The dialog's button calls
        // OnDialogButtonLeft, which runs _okAction and then removes the canvas.
        var component = LoadCommonDialogCanvas();
        if(component == null)
        {
            return;
        }

        component.SetDialogParam(_text, _okText, OnDialogButtonLeft, _fontSize, _isIconActive);
        m_CommonDialogActionLeft = _okAction;
    }

    //-------------------------------------------------
    // 共通ダイアログキャンバス作成
    //-------------------------------------------------
    public void CreateCommonDialogCanvas(string _text, string _leftText, UnityEngine.Events.UnityAction _leftAction, string _rightText, UnityEngine.Events.UnityAction _rightAction, int _fontSize = 26, bool _isIconActive = false)
    {
        var component = LoadCommonDialogCanvas();
        if (component == null)
        {
            return;
        }

        // Both buttons go through the private handlers, so the stored action runs first and the
        // canvas is torn down after it.
        component.SetDialogParam(_text, _leftText, OnDialogButtonLeft, _rightText, OnDialogButtonRight, _fontSize, _isIconActive);
        m_CommonDialogActionLeft = _leftAction;
        m_CommonDialogActionRight = _rightAction;
    }

    private CommonDialogScript LoadCommonDialogCanvas()
    {
        // Gives null when a canvas or a ShowCommonDialog dialog is already open, so only one
        // common dialog exists at a time and later requests are ignored.
        if (m_CommonDialogCanvas != null || m_CommonDialog != null)
        {
            return null;
        }

        // The asset is kept in m_CommonDialogCanvas and the instance in m_CommonDialog.
        // m_CommonDialog is reset to null only by DeleteCommonDialogCanvas or HideCommonDialog,
        // which also hand the asset back to the load manager.
        m_CommonDialogCanvas = loadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.CommonDialogCanvas));
        m_CommonDialog = Instantiate(m_CommonDialogCanvas.Asset as GameObject);
        return m_CommonDialog.GetComponent<CommonDialogScript>();
    }

    //-------------------------------------------------
    // OKボタン押下(ダイアログ.LeftButton)
    //-------------------------------------------------
    private void OnDialogButtonLeft()
    {
        // A null stored action just skips to removing the dialog, so a button press without a
        // callback still closes it.
        if (m_CommonDialogActionLeft != null)
        {
            m_CommonDialogActionLeft();
        }

        DeleteCommonDialogCanvas();
    }

    //-------------------------------------------------
    // ダイアログ.RightButton押下
    //-------------------------------------------------
    private void OnDialogButtonRight()
    {
        if (m_CommonDialogActionRight != null)
        {
            m_CommonDialogActionRight();
        }

        DeleteCommonDialogCanvas();
    }

    private void DeleteCommonDialogCanvas()
    {
        if (m_CommonDialog != null)
        {
            Destroy(m_CommonDialog);
            m_CommonDialog = null;
        }

        // The field takes whatever ReleaseAssetRef returns, and the null check in
        // LoadCommonDialogCanvas uses that value to decide whether a new canvas may open.
        m_CommonDialogCanvas = loadManager.ReleaseAssetRef(m_CommonDialogCanvas);
    }

    public bool IsiPhone5()
    {
        float _aspectRatio = (float)Screen.height / (float)Screen.width;
        if (_aspectRatio - 0.5625f <= float.Epsilon)
        {
            return true;
        }
        return false;
    }

    public void CaptureScreenshot()
    {
        string _path = string.Empty;
        string _capturePath = TEMP_SCREEN_SHOT.Replace("/", string.Empty);
        // The screenshot is requested under the bare file name; DeleteCaptureScreenshot looks for
        // it under GameData.GetSaveExternalPath().
        Application.CaptureScreenshot(_capturePath);
    }

    public void DeleteCaptureScreenshot()
    {
        string _path = string.Empty;
        _path = GameData.GetSaveExternalPath();
        string _deletePath = _path + TEMP_SCREEN_SHOT; ;
        // Any exception from the existence check or the delete is logged and caught here, so file
        // errors do not reach the caller.
        try
        {
            Debug.Log(" *** Delete Screen Shot");

            if (System.IO.File.Exists(_deletePath))
            {
                Debug.Log(" *** Delete Screen Shot Exists");
                System.IO.File.Delete(_deletePath);
            }
        }
        catch (Exception e)
        {
            Debug.Log(" *** File Delete Exception : " + e);
        }
    }

    public Vector3 WorldToUnityScreen(Vector3 _pos)
    {
        Vector3 _rePos = Vector3.zero;

        return _rePos;
    }

    public Transform CreateNumberObject(string _str, Vector3 _pos)
    {
        GameObject _rootGameObject = new GameObject("NumberRoot");
        Transform _rootTransform = _rootGameObject.transform;
        // Lower-casing means letters are looked up in lower case, so "A" and "a" use the same
        // sprite.
        string _checkStr = _str.ToLower();
        {
            int _num = _checkStr.Length;
            Transform _tmpTransform;
            SpriteRenderer _tmpSpriteRenderer;
            Vector3 _tmpPos;

            for (int i = 0; i < _num; i++)
            {
                _tmpTransform = new GameObject("NumberChild").transform;
                _tmpTransform.localPosition = _pos;

                string _path = FONT_SPRITE_PATH.Replace("{id}", _checkStr[i] + string.Empty);

                Sprite _foundSprite = Array.Find(m_FontTexture, (Sprite _sprite) => { return _sprite.name.Equals(_path); });

                // A character without a sprite destroys the root built so far and returns null, so
                // callers must handle a null result.
                if (_foundSprite == null)
                {
                    Destroy(_rootGameObject);
                    return null;
                }

                _tmpSpriteRenderer = _tmpTransform.gameObject.AddComponent<SpriteRenderer>();
                _tmpSpriteRenderer.sprite = _foundSprite;

                _tmpPos = _tmpTransform.position;
                // Each character sits 0.6 units to the right of the previous one, measured from
                // _pos: for "12" the 1 is at _pos.x and the 2 at _pos.x + 0.6. The child is placed
                // before it is parented under the root, which stays at the origin.
                _tmpPos.x += (0.6f * i);
                _tmpTransform.position = _tmpPos;
                _tmpTransform.parent = _rootTransform;

            }
        }
        return _rootTransform;
    }

    // _alpha = デフォ0.9f 
    public Transform CreateBlackBG(int _order = 50, float _alpha = 0.9f)
    {
        Transform _tmpTransform;
        GameObject _tmp = new GameObject("BG");
        _tmpTransform = _tmp.transform;
        SpriteRenderer _tmpSpriteRenderer = _tmp.AddComponent<SpriteRenderer>();

        // The block sprite asset is loaded once and reused by every backdrop; OnDestroy returns it
        // to the load manager.
        if (m_blockAsset == null)
        {
            m_blockAsset = loadManager.GetAsset(SystemAssets.GetSpriteInfo(SystemAssetsEnum.Sprite.Block));
        }

        _tmpSpriteRenderer.sprite = m_blockAsset.Asset as Sprite;
        _tmpSpriteRenderer.color = new Color(1f, 1f, 1f, _alpha);
        _tmpSpriteRenderer.sortingOrder = _order;

        // Scale equals the screen's pixel width and height, e.g. (1080, 1920, 1) on a 1080x1920
        // screen, stretching the block sprite that many times.
        Vector3 _scale = new Vector3((float)Screen.width, (float)Screen.height, 1);
        _tmpTransform.localScale = _scale;
        return _tmpTransform;
    }

    public bool Check2byteString(string _check)
    {
        int _byteCount = System.Text.Encoding.GetEncoding("utf-8").GetByteCount(_check);
        // A full-width character takes three bytes in UTF-8, and none takes more per UTF-16
        // char, so the count is three times the length only when every character is full-width:
        // "あア" is true, "aあ" false. Half-width katakana, three bytes as well, are excluded by
        // their range.
        return _check.Length * 3 == _byteCount && !System.Text.RegularExpressions.Regex.IsMatch(_check, "[\uFF61-\uFF9F]");
    }


    /// <summary>
    /// The target is converted to UTC and returned as whole seconds since the epoch built above;
    /// the long cast drops the fraction, so 90.7 seconds past it gives 90.
    /// </summary>
    public long GetUnixTime(DateTime _target)
    {
        DateTime _dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        _target = _target.ToUniversalTime();
        return (long)(_target - _dt).TotalSeconds;
    }

    private void CreateCommonDialog(string _text, float _ofsX, string _yes, string _no, Action _yesFunc, Action _noFunc, string _layer, int _statusCode)
    {
        m_CommonDialogAsset = loadManager.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.CommonDialog));

        m_CommonDialog = Instantiate(m_CommonDialogAsset.Asset as GameObject);
        // The black backdrop, at sorting order 50 and alpha 0.9, is parented to the dialog, so
        // destroying the dialog removes it too.
        Transform _tmp = CreateBlackBG(50, 0.9f);
        _tmp.parent = m_CommonDialog.transform;

        DialogScript _dialogScript = m_CommonDialog.GetComponent<DialogScript>();
        // An empty no-label or a null no-callback selects the one-button layout.
        if (string.IsNullOrEmpty(_no) || _noFunc == null)
        {
            _dialogScript.SetDialog(_text, _ofsX, _yes, _yesFunc, _layer);
        }
        else
        {
            _dialogScript.SetDialog(_text, _ofsX, _yes, _no, _yesFunc, _noFunc, _layer);
        }
    }

    public void ShowCommonDialog(string _text, float _ofsX, string _yes, string _no, Action _yesFunc, Action _noFunc, string _layer, int _statusCode = -1)
    {
        // Ignored while any common dialog is open, including one from CreateCommonDialogCanvas.
        if (m_CommonDialog != null)
        {
            return;
        }

        CreateCommonDialog(_text, _ofsX, _yes, _no, _yesFunc, _noFunc, _layer, _statusCode);
    }

    public void ShowCommonDialog(string _text, float _ofsX, string _ok, Action _okFunc, string _layer, int _statusCode = -1)
    {
        if (m_CommonDialog != null)
        {
            return;
        }

        CreateCommonDialog(_text, _ofsX, _ok, string.Empty, _okFunc, null, _layer, _statusCode);
    }

    public void HideCommonDialog()
    {
        if (m_CommonDialog == null)
        {
            return;
        }

        // Releases whichever asset the open dialog came from, the CommonDialog or the canvas of
        // CreateCommonDialogCanvas, so a later dialog of either kind can open.
        m_CommonDialogAsset = loadManager.ReleaseAssetRef(m_CommonDialogAsset);
        m_CommonDialogCanvas = loadManager.ReleaseAssetRef(m_CommonDialogCanvas);

        Destroy(m_CommonDialog);
        m_CommonDialog = null;
    }

    public WWW OpenFileFromStreamingAssets(string path)
    {
        //ファイルパスを組み立てます
        string filePath = Application.streamingAssetsPath + "/";
        filePath += path;
        // The returned WWW starts its request at once and must be yielded on or checked for isDone
        // before its data is read.
        WWW returnWWW = new WWW(filePath);

        return returnWWW;
    }

    public WWW OpenFileFromNetworkAssets(string path)
    {
        //ファイルパスを組み立てます
        path = path.Replace(".xml", string.Empty);
        // The .xml extension is removed anywhere in path, and the name is joined to the fixed root
        // and GameData.StageCompositionPath with slashes.
        string filePath = STAGE_COMPOSITION_ROOT + GameData.StageCompositionPath + "/" + path;

        WWW returnWWW = new WWW(filePath);

        return returnWWW;
    }

    //-------------------------------------------------
    // OnApplicationPause
    //-------------------------------------------------
    void OnApplicationPause(bool _pause)
    {
        // On pause, game data is flushed; if stamina is not yet full, a local notification is also
        // scheduled for the seconds until full recovery.
        if (_pause)
        {
            GameData.Flush();

            StaminaRecoverTimeManager recoverMgr = SaveDataManaged.recoverManager;
            if (recoverMgr != null)
            {
                int sec = SaveDataManaged.recoverManager.GetFullRemainSec;
                if (sec > 0)
                {
                    NotificationManager.Instance.RegisterLocalNotification(sec, string.Empty, string.Empty, "描ける回数が回復しました"); 
                }
            }
        }
        else
        {
            // On resume, every pending local notification is cancelled and the recovery manager is
            // reset.
            NotificationManager.Instance.UnregisterAllLocalNotification();

            StaminaRecoverTimeManager recoverMgr = SaveDataManaged.recoverManager;
            if (recoverMgr != null)
            {
                recoverMgr.Reset();
            }
        }
    }

    //-------------------------------------------------
    // URLスキーム呼び出しのログ出力用メソッド
    //-------------------------------------------------
    void TriggerURLScheme(string _param)
    {
        Debug.Log("*** TriggerURLScheme : " + _param);
    }

    /// <summary>
    /// 数学的mod(_numが_minから_maxの範囲に収まるように計算)
    /// </summary>
    public static int WrapAround(int _num, int _min, int _max)
    {
        int ret = 0;

        // For non-negative input the result is _min + (_num - _min) % (_max - _min):
        // WrapAround(12, 2, 7) gives 2 + (10 % 5) = 2. _max must differ from _min, or the modulo
        // divides by zero.
        if (_num >= 0)
        {
            int tmp = (_num - _min) % (_max - _min);
            ret = _num < 0 ? tmp + _max : tmp + _min;
        }
        else
        {
            // Negative input wraps only against _max: -1 with _max 5 gives 5 + (-1) = 4, and an
            // exact multiple such as -5 gives 0.
            int amari = _num % _max;
            ret = amari != 0 ? _max + amari : 0;
        }

        return ret;
    }

    public void WaitFunctionCall(System.Action _call, WaitForSeconds _sec = null, bool _isCallAfterValid = true)
    {
        // Input is disabled before the wait starts and re-enabled after it only when
        // _isCallAfterValid is true; otherwise the caller must re-enable it.
        InputManagerScript.Instance.ChangeInvalidMode(true);
        StartCoroutine(WaitCoroutine(_call, _sec, _isCallAfterValid));
    }

    public bool IsIPhoneX() {
        return false;
    }
    private IEnumerator WaitCoroutine(System.Action _call, WaitForSeconds _sec, bool _isCallAfterValid)
    {
        // Yielding the given WaitForSeconds delays the call; a null _sec waits a single frame.
        yield return _sec;

        if (_isCallAfterValid)
        {
            InputManagerScript.Instance.ChangeInvalidMode(false);
        }

        _call();
    }

    private void OnDestroy()
    {
        // A duplicate instance destroyed in Awake never loaded the sprite, so the null check skips
        // it.
        if (m_blockAsset != null)
        {
            m_blockAsset = loadManager.ReleaseAssetRef(m_blockAsset);
        }
    }

    // Mirrativのディープリンクを開く
    public void CallMirrativDeepLink()
    {
        CallMirrativDeepLink(MIRRATIV_DEFAULT_TITLE);
    }

    // Mirrativのディープリンクを開く
    public void CallMirrativDeepLink(string _title)
    {
        string url = MIRRATIV_DEEP_LINK.Replace("{APP_ID}", "YOUR_MIRRATIV_APP_ID");
        string title = WWW.EscapeURL(_title).ToUpper(); // PlayerSettings.productNameだと大文字処理がされないのでここで処理
        // The escaped, upper-cased title fills the {TITLE} slot: percent escapes such as %2f
        // become %2F, and letters in the title become capitals.
        url = url.Replace("{TITLE}", title);
        Application.OpenURL(url);
    }
}
