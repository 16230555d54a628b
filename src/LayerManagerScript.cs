/*
 * Shows one screen ("layer") at a time out of m_Layers and m_LayersScript. Both arrays are indexed
 * by the MainLayer value, so their order must match the enum. SetNextLayer records the current
 * layer on a history stack before switching, and ChangePrevLayer pops it. Every switch disposes
 * and hides the old layer and shows and initializes the new one. It then resets input state,
 * requests an unload of unused assets and flushes GameData. Two coroutines move directly between
 * QUESTION_SELECT and STAGE_SELECT while holding an input block. Both wait for the stage select's
 * scroll setup before going on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LayerManagerScript : SingletonScript<LayerManagerScript>
{
    /*----------------------------------------------------------------------
     *
	 *  Static
	 *  
	----------------------------------------------------------------------*/
    public enum MainLayer
    {
        TITLE,
        MENU,
        GAME,
        OPTION,
        ITEM,
        INVITE,
        BALANCE,
        FRIEND,
        INIT,
        ASSETBUNDLE_LOADER,
        COLLABO,
        STAGE_SELECT,
        QUESTION_SELECT,
        SHOP,
        UNKNOWN
    }

    private Stack<MainLayer> m_PrevStackLayer;

    public GameObject[] m_Layers;

    public LayerBaseScript[] m_LayersScript;

    private MainLayer m_ActiveLayer;

    public bool IsActive
    {
        get
        {
            return this.gameObject.activeInHierarchy;
        }
    }

    public LayerBaseScript MainLayerScript
    {
        get
        {
            // Casts the enum to an array index, so each MainLayer used needs a matching slot in
            // m_LayersScript.
            return m_LayersScript[(int)m_ActiveLayer];
        }
    }

    public MainLayer ActiveLayer
    {
        get
        {
            return m_ActiveLayer;
        }
    }

    void Awake()
    {
        if (this != LayerManagerScript.Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        //シーン切り替えしても、このオブジェクトが消されないように設定
        GameObject.DontDestroyOnLoad(this.gameObject);

        m_PrevStackLayer = new Stack<MainLayer>();

        // レイヤー初期化時はタイトル固定
        m_ActiveLayer = MainLayer.TITLE;
        // The previous layer passed is TITLE itself, so on start TITLE's Dispose runs and it is
        // hidden before it is shown and initialized again.
        ChangeActiveLayer(m_ActiveLayer);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetNextLayer(MainLayer _layer, bool _stack = true)
    {
        MainLayer _prevLayer = m_ActiveLayer;
        if (_stack)
        {
            // Passing false switches without history, so ChangePrevLayer later skips this layer
            // and returns to the one before it.
            m_PrevStackLayer.Push(_prevLayer);
        }
        m_ActiveLayer = _layer;
        // m_ActiveLayer is set before the call because ChangeActiveLayer reads it to find the
        // layer to show.
        ChangeActiveLayer(_prevLayer);
        SingletonScript<InputManagerScript>.Instance.ButtonStateClear();
        Debug.Log("!!! SetNextLayer Stack : " + m_PrevStackLayer.Count);
    }

    public void ChangePrevLayer()
    {
        // With no history, the call only logs, and the current layer stays.
        if (m_PrevStackLayer.Count <= 0)
        {
            Debug.LogError("Not Stack ...");
            return;
        }

        MainLayer _prevLayer = m_ActiveLayer;
        MainLayer _curLayer = m_PrevStackLayer.Pop();
        m_ActiveLayer = _curLayer;
        ChangeActiveLayer(_prevLayer);
        SingletonScript<InputManagerScript>.Instance.ButtonStateClear();
    }

    private void ChangeActiveLayer(MainLayer _prevLayer)
    {
        int _prevIndex;

        // Passing UNKNOWN as the previous layer skips the dispose-and-hide step and only brings up
        // the new layer.
        if (_prevLayer != MainLayer.UNKNOWN)
        {
            _prevIndex = (int)_prevLayer;
            m_LayersScript[_prevIndex].Dispose();
            m_Layers[_prevIndex].SetActive(false);
        }

        int _curIndex = (int)m_ActiveLayer;
        // The new layer's object is activated before Initialize, so its script runs on an active
        // GameObject.
        m_Layers[_curIndex].SetActive(true);
        m_LayersScript[_curIndex].Initialize();

        SingletonScript<InputManagerScript>.Instance.Reset();

        // The unload is started without waiting for it to finish.
        Resources.UnloadUnusedAssets();

        GameData.Flush();
    }

    public void ChangeStageSelectFromQuestionSelect()
    {
        StartCoroutine("ExecChangeStageSelectFromQuestionSelect");
    }

    IEnumerator ExecChangeStageSelectFromQuestionSelect()
    {
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

        // These are the enum positions: QUESTION_SELECT is 12 and STAGE_SELECT is 11.
        int _prevIndex = 12;
        int _targetIndex = 11;

        // Execute
        m_Layers[_targetIndex].SetActive(true);
        m_LayersScript[_prevIndex].Dispose();
        m_Layers[_prevIndex].SetActive(false);

        StageSelectLayerScript _ssls = m_LayersScript[_targetIndex] as StageSelectLayerScript;
        yield return StartCoroutine(_ssls.SetScrollIndex());

        // Initialize runs only after SetScrollIndex has finished.
        m_LayersScript[_targetIndex].Initialize();

        // Removes the history entry pushed when question select was opened, so the stack matches
        // what a ChangePrevLayer would leave.
        m_PrevStackLayer.Pop();
        // Updated only at the end, so during the wait ActiveLayer and MainLayerScript still report
        // QUESTION_SELECT.
        m_ActiveLayer = MainLayer.STAGE_SELECT;

        SingletonScript<InputManagerScript>.Instance.Reset();
        Resources.UnloadUnusedAssets();
        GameData.Flush();

        // Releases the one input-block entry added at the start of this coroutine.
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
    }

    public void ChangeStageSelectEndTutorial()
    {
        StartCoroutine("ExecChangeStageSelectEndTutorial");
    }

    IEnumerator ExecChangeStageSelectEndTutorial()
    {
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

        int _prevIndex = 12;
        int _targetIndex = 11;

        m_Layers[_targetIndex].SetActive(true);
        m_LayersScript[_prevIndex].Dispose();
        m_Layers[_prevIndex].SetActive(false);

        StageSelectLayerScript _ssls = m_LayersScript[_targetIndex] as StageSelectLayerScript;
        yield return StartCoroutine(_ssls.SetScrollIndex());

        // Gives the stage select a short pause after its scroll setup before the fade begins.
        yield return new WaitForSeconds(0.1f);

        SingletonScript<jp.co.lanvivia.physics.newui.system.FadeManagerScript>.Instance.RequestFadeIn(() =>
        {
            // These assignments change the coroutine's own captured variables, so the switch
            // reverses: stage select (11) is disposed and question select (12) is shown again.
            _prevIndex = 11;
            _targetIndex = 12;

            m_Layers[_targetIndex].SetActive(true);
            m_LayersScript[_prevIndex].Dispose();
            m_Layers[_prevIndex].SetActive(false);
            // Only question select is initialized here. Neither the history stack nor
            // m_ActiveLayer is changed, so ActiveLayer still reports QUESTION_SELECT.
            m_LayersScript[_targetIndex].Initialize();

            SingletonScript<InputManagerScript>.Instance.Reset();
            Resources.UnloadUnusedAssets();

            SingletonScript<jp.co.lanvivia.physics.newui.system.FadeManagerScript>.Instance.RequestFadeOut(() =>
            {
                GameData.Flush();
                // The input block added at the start is held through both fades and lifted only
                // when the fade-out finishes.
                SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
            });
        });
    }

    /*----------------------------------------------------------------------
     *
	 *  Methods
	 *  
	----------------------------------------------------------------------*/
    public void EnableLayerManager()
    {
        // Enabling or disabling this object also changes IsActive, which reads activeInHierarchy.
        this.gameObject.SetActive(true);
    }

    public void DisableLayerManager()
    {
        this.gameObject.SetActive(false);
    }
}
