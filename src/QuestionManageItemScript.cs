/*
 * Keeps one question-select page slot showing either an unlocked or a locked item prefab; both
 * prefabs are loaded in Awake and released in OnDestroy. UpdateItem and SwitchItem choose the
 * prefab from the unlock state and recreate the instance only when that choice changes. For the
 * page in GameData.NewAppearPage, a locked item stays in front while an unlocked one waits hidden
 * behind it as m_BackItem. SetCenterItemExec then plays the unlock animation, destroys the locked
 * item and promotes the back item. The centred page also gets its BGM, thumbnails and background,
 * which are loaded and cached when absent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.resman.res;

public class QuestionManageItemScript : MonoBehaviour
{
    /// <summary>
    /// Which prefab kind the slot counts as showing; OPEN is also set while a locked item is still
    /// in front of a pending unlocked one.
    /// </summary>
    private enum QuestionItem
    {
        IDLE,
        OPEN,
        LOCK,
        UNKNOWN
    }

    /// <summary>
    /// Loaded prefab assets; each reference is released once in OnDestroy.
    /// </summary>
    private GameAsset m_QuestionItem = null;
    public GameAsset m_LockQuestionItem;

    private Transform m_SelfTrans;

    private int m_PageIndex;
    public int PageIndex { get { return m_PageIndex; } }

    private QuestionItem m_ItemStatus;
    private RectTransform m_NowItem;
    /// <summary>
    /// Unlocked item waiting behind the locked one during an unlock; null otherwise.
    /// </summary>
    private RectTransform m_BackItem = null;

    /// <summary>
    /// Callback from GetQuestionInfo, run when thumbnails are set or, for an unlocking page, when
    /// the opening animation ends.
    /// </summary>
    private System.Action m_EndGetInfomationCallback;

    private void Awake()
    {
        AssetLoadManager loader = AssetLoadManager.Instance;
        m_QuestionItem = loader.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_UnlockItem));
        m_LockQuestionItem = loader.GetAsset(SystemAssets.GetUIInfo(SystemAssetsEnum.UI.QuestionSelect_LockItem));
        m_SelfTrans = transform;
        m_ItemStatus = QuestionItem.IDLE;
    }

    private void OnDestroy()
    {
        AssetLoadManager loader = AssetLoadManager.Instance;
        if (m_QuestionItem != null)
        {
            loader.ReleaseAssetRef(m_QuestionItem);
        }
        if (m_LockQuestionItem != null)
        {
            loader.ReleaseAssetRef(m_LockQuestionItem);
        }
    }

    /// <summary>
    /// Locked slots only refresh their lock display; other slots also refresh the unlocked item and
    /// start the resource coroutine, which acts only for the centred page.
    /// </summary>
    public void UpdateItem(StageComposition.Data _sd)
    {
        // stageUID is 1-based, so one is subtracted before comparing it with the 0-based
        // NewAppearPage index.
        if (_sd.stage.stageUID - 1 == GameData.NewAppearPage)
        {
            OpenAnimeItem(_sd);
        }
        else
        {
            SwitchItem(_sd);
        }

        if (m_ItemStatus == QuestionItem.LOCK)
        {
            UpdateLockItem(_sd);
        }
        else
        {
            GetQuestionInfo(_sd);
        }
    }

    /// <summary>
    /// Puts a locked item in front and a hidden unlocked item behind it, whatever was shown before:
    /// an existing locked item is refreshed, and an unlocked one is destroyed and replaced.
    /// </summary>
    private void OpenAnimeItem(StageComposition.Data _sd)
    {
        Debug.Log("!!!! OpenAnimeItem ; " + m_ItemStatus.ToString());
        if (m_ItemStatus == QuestionItem.IDLE)
        {
            CreateLockItem(_sd);
            m_NowItem.SetParent(this.m_SelfTrans, false);
            this.AddItem();
        }
        else if (m_ItemStatus == QuestionItem.LOCK)
        {
            UpdateLockItem(_sd);
            this.AddItem();
        }
        else
        {
            UnityEngine.Object.Destroy(m_NowItem.gameObject);
            m_NowItem = null;
            CreateLockItem(_sd);
            m_NowItem.SetParent(this.m_SelfTrans, false);
            this.AddItem();
        }
        // The status is marked OPEN while m_NowItem is still the locked item, so the unlocked-side
        // code falls back to m_BackItem's component.
        this.m_BackItem.gameObject.SetActive(false);
        m_ItemStatus = QuestionItem.OPEN;
    }

    /// <summary>
    /// ページ位置指定してのアイテム切り替え
    /// </summary>
    /// <param name="_sd"></param>
    /// <param name="_pageIndex"></param>
    public void SwitchItem(StageComposition.Data _sd, int _pageIndex)
    {
        // The page index decides whether this slot is the centred page and which background order
        // it uses.
        m_PageIndex = _pageIndex;
        SwitchItem(_sd);
    }

    private void SwitchItem(StageComposition.Data _sd)
    {
        if (_sd.stage.stageUID - 1 == GameData.NewAppearPage)
        {
            Debug.Log("!!!!!! : " + _sd.stage.displayedStageName);
            OpenAnimeItem(_sd);
        }
        else
        {
            // A page still queued in NewAppearPageList is shown locked until its own unlock
            // animation runs.
            bool checkUnlock = GameData.CheckUnlockQuestion(_sd.stage.displayedStageName);
            bool isNewPage = false;
            foreach(int pageIndex in GameData.NewAppearPageList)
            {
                if (pageIndex == _sd.stage.stageUID - 1)
                {
                    isNewPage = true;
                }
            }

            if (isNewPage)
            {
                checkUnlock = false;
            }
            // With no item yet, one is created; if the wanted kind differs, the old instance is
            // destroyed and rebuilt; otherwise the existing one is refreshed in place.
            if (m_ItemStatus == QuestionItem.IDLE)
            {
                CreateQuestionItem(checkUnlock, _sd);
            }
            else if (NeedChangeItem(checkUnlock))
            {
                Debug.Log("!!!!!! : SwitchItem 1");
                UnityEngine.Object.Destroy(m_NowItem.gameObject);
                CreateQuestionItem(checkUnlock, _sd);
            }
            else if (checkUnlock)
            {
                UpdateOpenItem(_sd);
            }
            else
            {
                UpdateLockItem(_sd);
            }
        }
    }

    private void AddItem()
    {
        // A back panel still pending from an earlier update is replaced, not left behind.
        if (m_BackItem != null)
        {
            UnityEngine.Object.Destroy(m_BackItem.gameObject);
        }
        // The back item is placed first among its siblings, so it renders behind the locked item.
        m_BackItem = CreateMenuItemOpen();
        m_BackItem.SetParent(this.m_SelfTrans, false);
        m_BackItem.SetSiblingIndex(0);
    }

    private void CreateQuestionItem(bool _checkUnlock, StageComposition.Data _sd)
    {
        if (_checkUnlock == true)
        {
            CreateOpenItem(_sd);
        }
        else
        {
            CreateLockItem(_sd);
        }
        m_NowItem.SetParent(this.m_SelfTrans, false);
    }

    /// <summary>
    /// True when the wanted prefab kind differs from the current status, for example when unlocked
    /// is wanted while LOCK is shown.
    /// </summary>
    private bool NeedChangeItem(bool _checkUnlock)
    {
        if (_checkUnlock == true && m_ItemStatus != QuestionItem.OPEN)
        {
            return true;
        }
        if (_checkUnlock == false && m_ItemStatus != QuestionItem.LOCK)
        {
            return true;
        }
        return false;
    }

    private void CreateOpenItem(StageComposition.Data _sd)
    {
        m_NowItem = CreateMenuItemOpen();
        SuccessGameClearInfomation(_sd);
    }

    /// <summary>
    /// Also sets the status to OPEN, including when the instance is only used as the back item.
    /// </summary>
    private RectTransform CreateMenuItemOpen()
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_QuestionItem.Asset as GameObject);
        var item = itemObj.transform as RectTransform;
        m_ItemStatus = QuestionItem.OPEN;
        return item;

    }

    private void UpdateOpenItem(StageComposition.Data _sd)
    {
        try
        {
            // The centred page passes 9999 as the background order, and every other page passes
            // its own index.
            int order = GameData.PlayStageIndex != m_PageIndex ? m_PageIndex : 9999;
            LayerBaseScript _lbs = SingletonScript<LayerManagerScript>.Instance.MainLayerScript;
            // Does nothing unless the main layer is the question-select layer, whose click handler
            // is passed to the item.
            if (_lbs is QuestionSelectLayerScript)
            {
                QuestionSelectLayerScript _qsls = _lbs as QuestionSelectLayerScript;

                bool _backCreate = false;
                List<QuestionInformation> list = _sd.stage.questions;
                QuestionUnlockListScript item = m_NowItem.GetComponent<QuestionUnlockListScript>();
                // During an unlock the front item is the locked prefab, so the unlocked component
                // is taken from the back item and flagged as such.
                if (item == null)
                {
                    _backCreate = true;
                    item = m_BackItem.GetComponent<QuestionUnlockListScript>();
                }

                item.CreateItem(_sd, _qsls.OnClick, m_PageIndex, GameData.PlayStageIndex == m_PageIndex, _backCreate);
                item.DisposeThumbnail();

                // Backgrounds come only from the cache here; a miss clears the background, and
                // SetCenterItemExec loads it for the centred page.
                StageselectResource bgList = GameData.GameAssetCacheList.GetData(_sd.stage.displayedStageName);
                if (bgList == null)
                {
                    item.DisposeBG();
                }
                else
                {
                    Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ " + _sd.stage.displayedStageName);
                    item.SetBG(_sd, bgList, order);
                }
            }
        }
        catch (System.ArgumentOutOfRangeException e)
        {
            // An ArgumentOutOfRangeException from building the item is logged, and the rest of the
            // refresh is skipped.
            Debug.LogError(" *** Exception : " + e);
        }

    }

    /// <summary>
    /// ゲームクリアに応じたインフォメーション取得
    /// </summary>
    /// <param name="_sd"></param>
    /// <param name="_callback"></param>
    public void GetQuestionInfo(StageComposition.Data _sd, System.Action _callback = null)
    {
        // Locked slots return without storing the callback, so it is never called for them.
        if (m_ItemStatus == QuestionItem.LOCK)
        {
            return;
        }
        m_EndGetInfomationCallback = _callback;
        SuccessGameClearInfomation(_sd);
    }

    private void SuccessGameClearInfomation(StageComposition.Data _sd)
    {
        UpdateOpenItem(_sd);
        StartCoroutine(SetCenterItemExec(_sd));
    }

    /// <summary>
    /// Only the centred page does work here; for other pages the coroutine ends at once and the
    /// stored callback is not run.
    /// </summary>
    private IEnumerator SetCenterItemExec(StageComposition.Data _sd)
    {
        int order = GameData.PlayStageIndex != m_PageIndex ? m_PageIndex : 9999;
        var _qsls = SingletonScript<LayerManagerScript>.Instance.MainLayerScript as QuestionSelectLayerScript;
        if (m_PageIndex == GameData.PlayStageIndex)
        {
            Debug.Log("!!!!!!! SetCenterItemExec Center Item");

            QuestionUnlockListScript item = m_NowItem.GetComponent<QuestionUnlockListScript>();
            if (item == null)
            {
                item = m_BackItem.GetComponent<QuestionUnlockListScript>();
            }

            StageselectResource bgList = GameData.GameAssetCacheList.GetData(_sd.stage.displayedStageName);
            if (bgList != null)
            {
                SingletonScript<SoundManagerScript>.Instance.BGMPlay(bgList.menuBgm.Asset as AudioClip,false);
                SetThumbnail(_sd, bgList.thumbnails);
                item.SetBG(_sd, bgList, order);
            }
            else
            {
                // On a cache miss a loading view is shown while StageselectResource loads, polled
                // once per frame; the result is then cached by stage name.
                _qsls.QuestionConnectView(true);
                StageselectResource resource = new StageselectResource();
                resource.Load(_sd.stage);
                while(resource.IsLoadComplete() == false)
                {
                    yield return null;
                }
                _qsls.QuestionConnectView(false);
                SingletonScript<SoundManagerScript>.Instance.BGMPlay(resource.menuBgm.Asset as AudioClip, false);
                SetThumbnail(_sd, resource.thumbnails);
                GameData.GameAssetCacheList.AddCacheList(_sd.stage.displayedStageName, resource);
                item.SetBG(_sd, resource, order);
            }

            // A back item means an unlock is pending, so its animation is awaited before the clear
            // text is updated.
            if (m_BackItem != null)
            {
                yield return StartCoroutine(QuestionOpenAnimation(_sd));
            }

            // クリア状態変更
            item.UpdateClearText(_sd);


        }
    }

    /// <summary>
    /// Sets a thumbnail for each index that falls within both lists and whose question is cleared,
    /// open and has an asset; with 3 assets and 5 questions, only indices 0 to 2 are checked.
    /// </summary>
    private void SetThumbnail(StageComposition.Data _sd, GameAsset[] _data)
    {
        QuestionUnlockListScript item = m_NowItem.GetComponent<QuestionUnlockListScript>();
        int count = _data.Length;

        List<QuestionInformation> list = _sd.stage.questions;
        for (int index = 0; index < count; index++)
        {
            if (index >= list.Count)
            {
                break;
            }
            if (GameData.IsClearQuestion(list[index].questionUID) == false)
            {
                continue;
            }
            if (GameData.IsOpenQuestion(list[index].questionUID) == false)
            {
                continue;
            }
            if (_data[index] == null)
            {
                continue;
            }

            // サムネ表示
            item.SetThumbnail(index, _data[index].Asset as Sprite);
        }
        // On the unlock path QuestionOpenAnimation calls it at its end instead.
        if (m_EndGetInfomationCallback != null && m_BackItem == null)
        {
            m_EndGetInfomationCallback();
        }
    }

    /// <summary>
    /// インフォメーション破棄
    /// </summary>
    public void DisposeGameClearInfomation()
    {
        // Locked slots and items without the unlocked component are skipped; otherwise thumbnails
        // are dropped, the background order is set to -1 and Unity unloads assets nothing
        // references any more.
        if (m_ItemStatus == QuestionItem.LOCK)
        {
            return;
        }
        QuestionUnlockListScript item = m_NowItem.GetComponent<QuestionUnlockListScript>();
        if (item == null)
        {
            return;
        }
        item.DisposeThumbnail();
        item.SetBGOrder(-1);

        Resources.UnloadUnusedAssets();
    }

    private void CreateLockItem(StageComposition.Data _sd)
    {
        GameObject itemObj = UnityEngine.Object.Instantiate(m_LockQuestionItem.Asset as GameObject);
        m_NowItem = itemObj.transform as RectTransform;
        m_ItemStatus = QuestionItem.LOCK;
        UpdateLockItem(_sd);
    }

    private void UpdateLockItem(StageComposition.Data _sd)
    {
        // Refreshes the locked display; the flag tells it whether this is the centred page.
        QuestionLockListScript item = m_NowItem.GetComponent<QuestionLockListScript>();
        item.CreateItem(_sd, GameData.PlayStageIndex == m_PageIndex);
    }

    /// <summary>
    /// Waits for the new-question indicator, reveals the back item with its menu hidden, then runs
    /// either the shop animation or the key-break animation. It then replaces the locked item with
    /// the unlocked one and animates its menu, with input disabled from the reveal until the swap.
    /// </summary>
    private IEnumerator QuestionOpenAnimation(StageComposition.Data _sd)
    {
        QuestionLockListScript _qlls = m_NowItem.GetComponent<QuestionLockListScript>();
        while(_qlls.IsShowNewQuestionAppearObject)
        {
            yield return null;
        }

        QuestionUnlockListScript _quls = m_BackItem.GetComponent<QuestionUnlockListScript>();
        _quls.HideMenuItem();
        m_BackItem.gameObject.SetActive(true);

        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

        // A purchase item or an extra unlock condition selects the shop animation; otherwise the
        // key-break animation runs.
        if (_sd.unlockCondition.purchaseItem != null || _sd.unlockCondition.extUnlockCondition != null)
        {
            // 課金解放
            yield return StartCoroutine(_qlls.StartShopWindowAnimation());
        }
        else
        {
            _qlls.StartKeyBreakAnimation();
            // キー、ゲームクリア解放
            while (_qlls.KeyAnimation)
            {
                Debug.Log("StartKeyBreakAnimation");
                yield return null;
            }

        }

        Debug.Log("!!!!!! Destroy Now Item");
        UnityEngine.Object.Destroy(m_NowItem.gameObject);
        m_NowItem = null;

        _quls.StartMenuItemAnimation(_sd);
        while (_quls.MenuItemAnimation)
        {
            Debug.Log("StartMenuItemAnimation");
            yield return null;
        }

        // The back item becomes the front item and the pending unlock is cleared, ending the
        // fallback in UpdateOpenItem and SetCenterItemExec.
        m_NowItem = m_BackItem;
        m_BackItem = null;
        GameData.NewAppearPage = -1;
        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);

        // Queued pages set NewQuestionAppear to 2, which keeps the scroller's page buttons from
        // acting.
        if (GameData.NewAppearPageList.Count > 0)
        {
            GameData.NewQuestionAppear = 2;
        }

        _quls.CheckNextUnlock();

        if (m_EndGetInfomationCallback != null)
        {
            m_EndGetInfomationCallback();
        }
    }


    /// <summary>
    /// インタラクションビュー変更
    /// </summary>
    /// <param name="_isOn"></param>
    public bool ViewChange(bool _isOn)
    {
        // Locked slots have no view toggle and return false; otherwise the flag is forwarded to
        // the unlocked item.
        if (m_ItemStatus == QuestionItem.LOCK)
        {
            return false;
        }
        QuestionUnlockListScript item = m_NowItem.GetComponent<QuestionUnlockListScript>();
        item.ViewChange(_isOn);
        return true;
    }

}
