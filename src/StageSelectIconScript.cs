/*
 * Shows a stage's year image on an Image, loading it once through AssetLoadManager and holding the
 * reference until DisposeIconAsset releases it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using jp.co.zenvelia.resman.res;
using jp.co.lanvivia.physics.data;

public class StageSelectIconScript : MonoBehaviour {

    [SerializeField]
    private Image m_IconImage;

    private GameAsset m_IconAsset = null;

    /// <summary>
    /// ロード完了
    /// </summary>
    public bool IsLoadComplete
    {
        // False until a load has both started and finished.
        get
        {
            if (m_IconAsset == null)
            {
                return false;
            }
            return m_IconAsset.Finished;
        }
    }

    /// <summary>
    /// 画像の設定
    /// </summary>
    /// <param name="_data"></param>
    public void SetIconImage(StageComposition.Data _data)
    {
        // The first call starts the load, unless the stage has no year image; later calls reuse
        // the held asset.
        if (m_IconAsset == null)
        {
            if (_data.stage.yearImage != null)
            {
                StartCoroutine(LoadIconAsset(_data));
            }
        }
        else
        {
            m_IconImage.sprite = m_IconAsset.Asset as Sprite;
        }
    }

    /// <summary>
    /// 参照解除
    /// </summary>
    public void DisposeIconAsset()
    {
        // The field is cleared, so IsLoadComplete turns false and SetIconImage loads it again.
        AssetLoadManager loader = AssetLoadManager.Instance;
        if (m_IconAsset != null)
        {
            loader.ReleaseAssetRef(m_IconAsset);
            m_IconAsset = null;
        }
    }

    /// <summary>
    /// Blocks input while the asset loads, polling once per frame, then assigns the sprite and
    /// unblocks input.
    /// </summary>
    IEnumerator LoadIconAsset(StageComposition.Data _data)
    {
        AssetLoadManager loader = AssetLoadManager.Instance;

        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(true);

        m_IconAsset = loader.GetAsset(_data.stage.yearImage);
        while (!m_IconAsset.Finished)
        {
            yield return null;
        }

        m_IconImage.sprite = m_IconAsset.Asset as Sprite;

        SingletonScript<InputManagerScript>.Instance.ChangeInvalidMode(false);
    }
}
