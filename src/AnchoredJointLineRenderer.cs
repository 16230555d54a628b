/*
 * Draws a two-point line along one AnchoredJoint2D on the object returned by
 * ExtendUtil.GetRigidbody, and cuts it by disabling both line and joint once the anchors drift
 * beyond MaxDistance. Awake sets up the LineRenderer and resolves the joint by index. Start
 * registers a reset that re-enables both. LateUpdate redraws every frame, then checks the
 * distance. Anchor points are computed from the object's transform position, rotation and world
 * scale.
 */
using UnityEngine;

public class AnchoredJointLineRenderer : MonoBehaviour {
    public int order;

    private LineRenderer line;

    /// <summary>
    /// Read only in Awake, so changing it later needs a call to RefleshJointIndex.
    /// </summary>
    public int JointIndex; 
    private AnchoredJoint2D joint;

    public Transform anchor0;
    public Transform anchor1;

    public bool applyInspectorSetting;
    public Color colorSetting;
    public float widthSetting;

    /// <summary>
    /// With positive infinity no distance exceeds the limit, so the automatic cut never happens.
    /// </summary>
    public float MaxDistance = float.PositiveInfinity;

    public Color Color {
        set { line.SetColors(value, value); }
    }

    public float Width {
        set { line.SetWidth(value, value);}
    }

    /// <summary>切れてるかどうかを判定する</summary>
    public bool IsCutted {
        // Cut state comes from the joint alone, so disabling the joint anywhere else also counts
        // as cut.
        get { return !joint.enabled; }
    }

    /// <summary>アンカー間の距離を返す</summary>
    public float Distance
    {
        get
        {
            // 自身のアンカーポジションの取得
            Vector2 anchor0Pos = GetLinePositionWithAnchor(ExtendUtil.GetRigidbody(this.gameObject).gameObject, joint.anchor);

            // 接続先のアンカーポジションの取得
            Vector2 anchor1Pos = Vector2.zero;
            if (joint.connectedBody != null)
            {
                anchor1Pos = GetLinePositionWithAnchor(joint.connectedBody.gameObject, joint.connectedAnchor);
            }
            else
            {
                // Without a connected body, connectedAnchor is used directly as a world point.
                anchor1Pos = joint.connectedAnchor;
            }

            // その間の距離を返す
            return Vector2.Distance(anchor0Pos, anchor1Pos);
        }
    }


    // 切る
    public void Cut()
    {
        line.enabled = false;
        joint.enabled = false;
    }

    // 切れているのを戻す
    public void Reset()
    {
        line.enabled = true;
        joint.enabled = true;
    }

    void DrawLine()
    {
        if (applyInspectorSetting)
        {
            Width = widthSetting;
            Color = colorSetting;
        }

        Vector3 p0 = Vector3.zero;
        Vector3 p1 = Vector3.zero;

        // endpoint0
        GameObject obj0 = ExtendUtil.GetRigidbody(this.gameObject).gameObject;

        // endpoint1
        GameObject obj1;
        Vector2 anchorPoint1;
        if (joint.connectedBody != null)
        {
            obj1 = ExtendUtil.GetRigidbody(joint.connectedBody.gameObject).gameObject;
            anchorPoint1 = joint.connectedAnchor;
            p1 = GetLinePositionWithAnchor(obj1, anchorPoint1);
        }
        else
        {
            p1 = joint.connectedAnchor;
        }

        // anchorPointをゲームオブジェクトのアンカー相対地点に変更
        Vector2 anchorPoint0 = joint.anchor;
        p0 = GetLinePositionWithAnchor(obj0, anchorPoint0);
        // Explicit anchor transforms override the joint-based endpoints computed just above.
        if (anchor0 != null)
        {
            p0 = anchor0.position;
        }
        if (anchor1 != null)
        {
            p1 = anchor1.position;
        }

        //for z sorting
        p1.z = 1.0f;

        line.SetPosition(0, p0);
        line.SetPosition(1, p1);
    }

    /// <summary>JointIndexを再び参照し直す</summary>
    public void RefleshJointIndex(int pIndex)
    {
        // endpoint0
        GameObject obj0 = ExtendUtil.GetRigidbody(this.gameObject).gameObject;
        // Indexing throws IndexOutOfRangeException when pIndex is not below the number of joints
        // found.
        AnchoredJoint2D[] joints = obj0.GetComponents<AnchoredJoint2D>();

        joint = joints[pIndex];
    }

    void Awake()
    {
        //add lineRenderer
        line = this.gameObject.GetComponent<LineRenderer>();
        if (line == null)
        {
            line = this.gameObject.AddComponent<LineRenderer>();
        }

        // Sorting order is applied only here, so changing order after Awake has no effect.
        line.sortingOrder = order;
        line.material = Resources.GetBuiltinResource<Material>("Sprites-Default.mat");
        Color = Color.white;

        this.Width = 0.05f;

        // ジョイント参照
        this.RefleshJointIndex(JointIndex);
    }


	// Use this for initialization
	void Start () {

        // endpoint0
        GameObject obj0 = ExtendUtil.GetRigidbody(this.gameObject).gameObject;
        GameObject question = GameObject.FindGameObjectWithTag("quest_main");
        // Without a quest_main object no reset is registered, and a cut line stays cut.
        if( question == null )
        	return;
        QuestionBase qBase = question.GetComponent<QuestionBase>();
        if (qBase != null)
        {
            qBase.RegisterResetDelegate(() =>
            {
                Reset();
            });
        }
    }
	
	// Update is called once per frame
	void LateUpdate () {

        DrawLine();
        
        // 自動で切ります
        // 一定の距離だけ離れていたら（くっついてる意味がないから）消します
        if (Distance > MaxDistance && !IsCutted)
        {
            Cut();
        }
    }

    /// <summary>アンカー相対のGameObjectから、実際の座標を抜き出す</summary>
    private Vector3 GetLinePositionWithAnchor(GameObject pObject, Vector2 pAnchor)
    {
        // 自分の位置を反映する
        Vector3 position = new Vector3(
            pObject.transform.position.x,
            pObject.transform.position.y,
            1.0f );

        // The anchor's polar angle, offset by -PI/2, is added to the object's rotation. For anchor
        // (0, 1): Atan2(1, 0) = PI/2, so rad2 = 0 and dist = 1. The point is then (cos r, sin r)
        // scaled, where r is the GetRadian result.
        float rad =
            ExtendUtil.GetRadian(pObject.transform);

        // 自身の回転率をそのまま係数にしちゃだめだからアークタンにかける
        // Zの初期値は90度(PI/2)
        float rad2 =
            Mathf.Atan2(pAnchor.y, pAnchor.x) - (Mathf.PI * 0.5f);

        rad += rad2;

        float dist = Vector2.Distance(Vector2.zero, pAnchor);
        Vector2 scale = ExtendUtil.GetWorldScale(pObject);
        // Scale is applied per axis after rotating, so non-uniform scale stretches along world x
        // and y.
        position.x += Mathf.Cos(rad) * dist * scale.x;
        position.y += Mathf.Sin(rad) * dist * scale.y;

        return position;
    }
}
