/*
 * Builds a SpriteRenderer for this object in Awake. It picks a sprite by name from the system or
 * text sprite arrays, with an optional language suffix, review-mode image and posi/nega button
 * pair. It then applies sorting order, material, an English-only offset and the text of an
 * optional child "text" TextMesh. After Awake, callers can change the button text, invert its
 * color or swap button textures.
 */
using UnityEngine;
using System;

/// <summary>
/// 窓オブジェクトクラス
/// </summary>
public class WindowObjectScript : MonoBehaviour
{
    /// <summary>
    /// PNGファイル名
    /// </summary>
    public string   m_PngFilePath;
    
    /// <summary>
    /// テクスチャアトラス名(アトラス使ってなかったら書かなくてOK)
    /// </summary>
    public string m_AtlasTextureName;

    /// <summary>
    /// スプライトの表示順
    /// </summary>
    public int m_SpriteOrder;

    /// <summary>
    /// スプライトにマテリアルを設定する
    /// </summary>
    public Material m_SpriteMaterial;

    /// <summary>
    /// スプライトの色
    /// </summary>
    public Color m_SpriteColor;

	/// <summary>
	/// 英語のときにずらすスプライトのオフセット
	/// </summary>
	public Vector2 m_EnglishSpriteOffset;

    /// <summary>
    /// ボタンのスプライトかどうか
    /// </summary>
    public bool m_ButtonSprite;

    /// <summary>
    /// 課金アイテム画像ファイル名に言語ID入るかどうか
    /// </summary>
    public bool m_AddLanguagePath = true;

    /// <summary>
    /// ボタンに文字を入れる処理
    /// </summary>
    public SystemLanguageManager.TextIndex m_ButtonText = SystemLanguageManager.TextIndex.ERR;

	/// <summary>
	/// ビルドデータを消すモードが入ったとき、なにもしないようにするかどうか
	/// </summary>
	public bool m_ApplyModeInvisible;

	/// <summary>
	/// スプライトではなく単なるテキストボタンかどうか
	/// </summary>
	public bool m_TextButton;

    /// <summary>
    /// レビュー画像ファイル名
    /// </summary>
    public string m_ReviewImagePath;

    /// <summary>
    /// スプライトレンダラ
    /// </summary>
    private SpriteRenderer m_SpriteRenderer;

    /// <summary>
    /// Null unless this is a button sprite and a matching "nega" sprite was found.
    /// </summary>
    public Sprite DownSprite { get { return m_DownSprite; } }

    /// <summary>
    /// SpriteRendererプロパティ
    /// </summary>
    public SpriteRenderer SR { get { return m_SpriteRenderer; } }

    /// <summary>
    /// ボタンが押された時のSprite
    /// </summary>
    private Sprite m_DownSprite;

	/// <summary>
	/// テキストメッシュ
	/// </summary>
	private TextMesh m_TextMesh;

    /// <summary>
    /// スプライトを貼り付けます
    /// </summary>
    void Awake()
    {
		// ビルドデータを消すモードでこのフラグが立っているテクスチャを表示しようとしたとき
		// 画像がなかったらロードしない
		if(m_ApplyModeInvisible && GameData.IsReviewMode && string.IsNullOrEmpty( m_ReviewImagePath) ){
			// With no review image in review mode, only the collider is disabled. No
			// SpriteRenderer is added and m_TextMesh stays unset.
			BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
			if(box != null){
				box.enabled = false;
			}
			return;
		}

        // スプライトレンダラを設定
        m_SpriteRenderer = gameObject.AddComponent<SpriteRenderer>();

        string _path = m_PngFilePath;
        // The review image replaces the normal path only when it is set.
        if( GameData.IsReviewMode && !string.IsNullOrEmpty(m_ReviewImagePath)){
            _path = m_ReviewImagePath;
        }

        // 言語IDを入れます
        _path = m_AddLanguagePath ? _path + SingletonScript<UtilityManagerScript>.Instance.Language + ".png" : _path + ".png";

        // システム画像なら
        if (string.IsNullOrEmpty(m_AtlasTextureName))
        {
            // Only whether m_AtlasTextureName is empty matters here. Its value picks system
            // sprites over text sprites and is not used otherwise.
            Sprite[] _SystemSprite = SingletonScript<UtilityManagerScript>.Instance.SystemSprites;

            // スプライトを設定します
            if (!m_ButtonSprite)
            {
                // Array.Find returns null when no sprite name matches, which leaves the renderer
                // without a sprite.
                Sprite _sprite = Array.Find<Sprite>(_SystemSprite, (Sprite _spr) => { return _spr.name.Equals(_path); });
                m_SpriteRenderer.sprite = _sprite;
            }
            else
            {
                // The "{type}" placeholder picks the pair. For example, "btn_{type}.png" gives
                // "btn_posi.png" as the normal sprite and "btn_nega.png" as the pressed sprite.
                string _tmp = _path.Replace("{type}", "posi");
                Sprite _sprite = Array.Find<Sprite>(_SystemSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });
                m_SpriteRenderer.sprite = _sprite;

                _tmp = _path.Replace("{type}", "nega");
                m_DownSprite = Array.Find<Sprite>(_SystemSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });
            }
        }
        // テキストなら
        else
        {
            // The same lookups as the system branch, against the text sprite array.
            Sprite[] m_WordSprite = SingletonScript<QuestionManagerScript>.Instance.TextSprites;

            // スプライトを設定します
            if (!m_ButtonSprite)
            {
                Sprite _sprite = Array.Find<Sprite>(m_WordSprite, (Sprite _spr) => { return _spr.name.Equals(_path); });

                m_SpriteRenderer.sprite = _sprite;
            }
            else
            {
                string _tmp = _path.Replace("{type}", "posi");
                Sprite _sprite = Array.Find<Sprite>(m_WordSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });
                m_SpriteRenderer.sprite = _sprite;

                _tmp = _path.Replace("{type}", "nega");
                m_DownSprite = Array.Find<Sprite>(m_WordSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });
            }
        }

        m_SpriteRenderer.sortingOrder = m_SpriteOrder;

        // マテリアルが存在するなら色、マテリアル設定
        if (m_SpriteMaterial != null)
        {
            m_SpriteRenderer.material = m_SpriteMaterial;
            // The color is applied only together with a custom material.
            m_SpriteRenderer.color = m_SpriteColor;
        }

		//言語が英語なら位置をずらす
		if(SingletonScript<UtilityManagerScript>.Instance.IsEnglish){
			// Converting Vector2 to Vector3 gives z 0, so only x and y shift, in world space.
			Vector3 offset = m_EnglishSpriteOffset;
			this.transform.position += offset;
		}
		//文字ボタンなら
		if( m_ButtonText != SystemLanguageManager.TextIndex.ERR){
			Transform trans = transform.FindChild("text");
			if(trans != null){
				m_TextMesh = trans.gameObject.GetComponent< TextMesh >();
				if( m_TextMesh!=null){
					//もしテキストが設定されていなければ、言語データから取る
					if( string.IsNullOrEmpty(m_TextMesh.text) ){
						// Text already set on the TextMesh is kept. Only an empty one is filled
						// from the language table.
						m_TextMesh.text = SystemLanguageManager.GetText( (int)m_ButtonText );
					}
					
					//Z情報：レイヤーでしか指定できない
					//テキストのオーダーをボタンのオーダーよりも手前にする
					m_TextMesh.GetComponent<Renderer>().sortingOrder = m_SpriteOrder + 1;
				}
			}
		}else
		if(m_TextButton){
		//テキストボタンなら
			Transform trans = transform.FindChild("text");
			if(trans!=null){
				m_TextMesh = trans.gameObject.GetComponent< TextMesh >();
				if( m_TextMesh!=null){
					//Z情報：レイヤーでしか指定できない
					//テキストのオーダーをボタンのオーダーよりも手前にする
					m_TextMesh.GetComponent<Renderer>().sortingOrder = m_SpriteOrder + 1;
				}
			}
		}
    }

    void Update()
    {
    }

	/// <summary>
	/// Finds the child "text" lazily when Awake did not, and silently does nothing when there is no
	/// such child.
	/// </summary>
	public void SetButtonText(string _text){
		if( m_TextMesh == null){
			Transform trans = transform.FindChild("text");
			if(trans == null){
				return;
			}
			m_TextMesh = trans.gameObject.GetComponent< TextMesh >();
		}
		
		m_TextMesh.text = _text;
		//テキストのオーダーをボタンのオーダーよりも手前にする
		m_TextMesh.GetComponent<Renderer>().sortingOrder = m_SpriteOrder + 1;
	}


    /// <summary>
    /// テキストの色を反転する
    /// </summary>
    public void ReverseTextColor(){
        // Inverts RGB and keeps alpha. For example, (0.2,0.5,1.0) becomes (0.8,0.5,0.0), and a
        // second call restores the original.
        if( m_TextMesh == null ){
            return;
        }
        Color col = m_TextMesh.color;
        col.r = 1.0f - col.r;
        col.g = 1.0f - col.g;
        col.b = 1.0f - col.b;
        m_TextMesh.color = col;
    }


    /// <summary>
    /// ボタンのテクスチャを変更する
    /// </summary>
    /// <param name="_path">ファイルパス</param>
    public void ChangeButtonTexture(string _path)
    {
        // Only button sprites can be swapped. Other objects ignore the call.
        if (!m_ButtonSprite)
        {
            return;
        }

        // Unlike Awake, no language ID is added, and only the system sprite array is searched,
        // whatever the atlas name.
        _path = _path + ".png";
        m_PngFilePath = _path;

        // 対象となるシステム画像を取得します
        Sprite[] _SystemSprite = SingletonScript<UtilityManagerScript>.Instance.SystemSprites;

        // 変更
        string _tmp = _path.Replace("{type}", "posi");
        Sprite _sprite = Array.Find<Sprite>(_SystemSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });
        m_SpriteRenderer.sprite = _sprite;

        _tmp = _path.Replace("{type}", "nega");
        m_DownSprite = Array.Find<Sprite>(_SystemSprite, (Sprite _spr) => { return _spr.name.Equals(_tmp); });

        // ボタンスクリプトなら変更
        ButtonScript _script = gameObject.GetComponent<ButtonScript>();

        // Keeps an attached ButtonScript in step with the new normal and pressed sprites.
        if (_script != null)
        {
            _script.ChangeDefaultSprite(_sprite, m_DownSprite);
        }
    }

}
