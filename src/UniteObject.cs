/*
 * Attaches this object to the first object with targetTag that it collides with or enters, by
 * reparenting onto it and setting its collider's trigger flag, unless the other side's Rigidbody2D
 * carries a PhysicsObject with a positive attribute. Start records the original parent and local
 * transform and registers OnReset, which puts them back and turns the trigger off. The sprite
 * colour is applied in the following Update through the isReset flag.
 */
using UnityEngine;

/// <summary>
/// 統合オブジェクト
/// </summary>
public class UniteObject : MonoBehaviour
{
    /// <summary>対象タグ</summary>
    public string targetTag;
    /// <summary>トリガー設定</summary>
    public bool isTrigger;
    /// <summary>あたり判定色</summary>
    public Color color;

    /// <summary>親物体</summary>
    private Transform parent;
    /// <summary>あたり判定コンポーネント</summary>
    private Collider2D selfCollider;
    /// <summary>ローカル座標系の位置</summary>
    private Vector3 localPosition;
    /// <summary>ローカル座標系の回転</summary>
    private Vector3 localEulerAngles;
    /// <summary>ローカル座標系のスケール</summary>
    private Vector3 localScale;
    /// <summary>リセット判定</summary>
    private bool isReset;

    void Start()
    {
				if (!ExtendUtil.IsInGame ()) {
						return;
				}
				// Cached so OnReset can undo the reparenting done in Unite.
				parent = transform.parent;
        selfCollider = gameObject.GetComponent<Collider2D>();
        localPosition = transform.localPosition;
        localEulerAngles = transform.localEulerAngles;
        localScale = transform.localScale;

        var execute = GameObject.FindObjectOfType<QuestionBase>();
        execute.RegisterResetDelegate(OnReset);
    }

    void Update()
    {
        if (isReset) {
            // Cleared at once, so the colour is written only on the first Update after a reset.
            isReset = false;
            gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }

    /// <summary>
    /// リセット時
    /// </summary>
    private void OnReset()
    {
        isReset = true;

        //属性を戻す
        transform.parent = parent;
        transform.localPosition = localPosition;
        transform.localEulerAngles = localEulerAngles;
        transform.localScale = localScale;
        // Always off after reset, whatever isTrigger was set to in Unite or in the scene.
        selfCollider.isTrigger = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
        if (collision.collider.gameObject.tag != targetTag) { return; }
        Unite(collision.collider);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
        if (collider.gameObject.tag != targetTag) { return; }
        Unite(collider);
    }

    private void Unite(Collider2D collider)
    {
        var body = collider.gameObject.GetComponentInParent<Rigidbody2D>();
        if(body!=null){
            // The body's z scale is set to 1 even when the body is then skipped below.
            SetZScale(body.gameObject);
        }
        //属性を持っている時は無視
        if(body!=null && body.gameObject.GetComponent<jp.co.lanvivia.physics.PhysicsObject>().attribute>0){
            return;
        }
        SetZScale(collider.gameObject);
        transform.parent = collider.gameObject.transform;
        selfCollider.isTrigger = isTrigger;
    }
    private void SetZScale(GameObject obj){
        var scale = obj.transform.localScale;
        scale.z = 1.0f;
        obj.transform.localScale = scale;
    }
}
