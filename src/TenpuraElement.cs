/*
 * Makes a circle stick to an object tagged with target once it has spent adhereTime seconds in
 * total in trigger contact with such objects, then reparents it onto that object and swaps its
 * look and collider. Start caches the parent Rigidbody2D and the starting collider radius, and
 * registers a reset callback that reparents the circle, restores its look and collider, and clears
 * the timer. OnTriggerStay2D accumulates the timer and calls OnAdhere, which may return early on
 * overlap and try again on later frames.
 */
using UnityEngine;

/// <summary>
/// てんぷら（空気貼り付き）現象用スクリプト。
/// 対象に対して空気などを貼り付かせたりする。
/// </summary>
public class TenpuraElement : MonoBehaviour
{
    /// <summary>通常時マテリアル</summary>
    [SerializeField]
    private Material normalMaterial;
    /// <summary>貼りついた時のマテリアル</summary>
    [SerializeField]
    private Material adheredMaterial;
    //通常のサイズ
    [SerializeField]
    private Vector3 normalSize;
    //貼りついた時のサイズ
    [SerializeField]
    private Vector3 adheredSize;
    //通常の色
    [SerializeField]
    private Color normalColor;
    //貼りついた時の色
    [SerializeField]
    private Color adheredColor;
    //貼り付けたいタグ
    [SerializeField]
    private string target;
    //貼りつけるまでにかかる時間
    [SerializeField]
    private float adhereTime;
    //通常の描画順
    [SerializeField]
    private int normalOrder;
    //貼り付いたあとの描画順
    [SerializeField]
    private int adhesiveOrder;
    //円が重なっていてもOKにする
    [SerializeField]
    private bool ignoreOverlap;
    //トリでを使って、親物体と衝突させないようにする
    [SerializeField]
    private bool changeToTrigger;
    //衝突無視対象
    [SerializeField]
    private GameObject ignoreTarget;

    /// <summary>親物体（水など）</summary>
    private Rigidbody2D parent;
    /// <summary>貼り付きそうなある毎秒ごとに調べたりするためのカウンタ</summary>
    private float time;
    /// <summary>本当に貼り付いたか</summary>
    private bool isAdhered;
    //初期半径
    private float baseRadius;


    /// <summary>
    /// True once OnAdhere has passed its overlap check; the reset callback clears it.
    /// </summary>
    public bool IsAdhered
    {
        get { return isAdhered;}
    }

    void Start()
    {
        
				if (!ExtendUtil.IsInGame ()) {
						return;
				}
        parent = gameObject.GetComponentInParent<Rigidbody2D>();
        baseRadius = gameObject.GetComponent<CircleCollider2D>().radius;

        //リセット時
        GameObject.FindObjectOfType<QuestionBase>().RegisterResetDelegate(() =>
        {
            // Reset puts the circle back at the origin of the cached Rigidbody2D's transform,
            // undoing the reparenting done in OnAdhere.
            transform.parent = parent.transform;
            transform.localScale = normalSize;
            transform.localPosition = Vector3.zero;

            //見た目を戻す
            var image = gameObject.GetComponent<SpriteRenderer>();
            image.material = normalMaterial;
            image.color = normalColor;
            image.sortingOrder = normalOrder;

            //あたり判定を戻す
            var col = gameObject.GetComponent<CircleCollider2D>();
            col.isTrigger = false;
            // Restores the radius cached in Start, undoing the enlargement OnAdhere applies.
            col.radius = baseRadius;

            //カウンタもりせっと
            time = 0;
            isAdhered = false;

            if (ignoreTarget != null)
            {
                ExtendUtil.IgnoreChildlenCollisions(gameObject, ignoreTarget, false);
            }
        });


    }

    /// <summary>
    /// 衝突してる時
    /// </summary>
    /// <param name="collider">相手コリジョン</param>
    void OnTriggerStay2D(Collider2D collider)
    {
        if (isAdhered) {
            return;
        }

	if (!ExtendUtil.IsInGame ()) {
	return;
	}

        if (collider.gameObject.tag != target)
        {
            return;
        }
        // The timer is not cleared when contact ends, so time spent touching separate target
        // objects adds up; with adhereTime 1, two half-second contacts trigger adhesion at the end
        // of the second.
        time += Time.deltaTime;
        if (time>=adhereTime)
        {
            OnAdhere(collider);

        }

    }

    /// <summary>
    /// ある一定時間以上
    /// </summary>
    /// <param name="collider">にて衝突した時の処理。貼り付き</param>
    private void OnAdhere(Collider2D collider)
    {

        var col = gameObject.GetComponent<CircleCollider2D>();
        //貼りつく前に重なった状態だったらリセット。
        if (ignoreOverlap && col!= null)
        {
            // Searches half the circle's scaled radius for another collider with this same tag;
            // finding one returns before isAdhered is set, and because time stays at or above
            // adhereTime, the next stay frame tries again.
            var contacts = Physics2D.OverlapCircleAll(transform.position, col.radius*transform.localScale.x*0.5f);
            foreach (var contact in contacts) {
                if (contact.tag == gameObject.tag &&
                    contact.gameObject.GetInstanceID()!=gameObject.GetInstanceID()) {
                        return;
                }
            }
        }

        isAdhered = true;

        var image = gameObject.GetComponent<SpriteRenderer>();
        image.material = adheredMaterial;
        image.color = adheredColor;
        image.sortingOrder = adhesiveOrder;
        // The collider radius is later scaled by normalSize.x / adheredSize.x: with baseRadius
        // 0.5, normalSize.x 1 and adheredSize.x 0.5 it becomes 1, which keeps the world radius at
        // 0.5.
        transform.localScale = adheredSize;
        transform.parent = collider.transform;


        //トリガーにして、親物体と触れないように。
        if (changeToTrigger) {
            col.isTrigger = true;
        }



        //サイズが小さくなった分、コリジョンは大きくしてやる。
        col.radius = baseRadius * (normalSize.x / adheredSize.x);

        if (ignoreTarget != null)
        {
            ExtendUtil.IgnoreChildlenCollisions(gameObject, ignoreTarget, true);
        }
    }
}
