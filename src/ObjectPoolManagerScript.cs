/*
 * Creates, in Awake, max inactive copies of each PoolInfo prefab under one parent object per kind.
 * GetInstance hands out the first inactive copy that is not waiting for release. ReleaseObject
 * returns a copy at once. It gives the sprite a new "Sprites/Custom" material, moves the copy back
 * under its kind's parent, sets the Default layer and deactivates it. ReleaseObjectEnqueue delays
 * that return until the next Update, and GetInstance skips queued copies until then. The surviving
 * instance also sets the target frame rate to 60.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPoolManagerScript : SingletonScript<ObjectPoolManagerScript>
{
    /*--------------------------------------------------
     * 
     * 	Static
     * 
    --------------------------------------------------*/

    //! オブジェクトの種類
    public enum ObjKind
    {
        DRAW_OBJ,		//! 描画する物体

        UNKNOWN
    }

    [System.Serializable]
    public class PoolInfo
    {
        public GameObject obj;
        /// <summary>
        /// The fixed pool size for this kind, since the pool never grows.
        /// </summary>
        public int max;
        public ObjKind kind;
    }

    public PoolInfo[] m_PoolInfo;

    /// <summary>
    /// An inactive array element is free and an active one is in use.
    /// </summary>
    private Dictionary<ObjKind, GameObject[]> m_ObjectPool;
    private Dictionary<ObjKind, GameObject> m_ObjectPoolParent;

    // A value type, so GetInstance's Contains matches a queued entry by its kind and object.
    private struct ReleaseQueue
    {
        public ObjKind kind;
        public GameObject obj;

        public ReleaseQueue(ObjKind _kind, GameObject _obj)
        {
            kind = _kind;
            obj = _obj;
        }
    }

    private Queue<ReleaseQueue> m_ReleaseQueue;

    /*--------------------------------------------------
     * 
     * 	Methods
     * 
    --------------------------------------------------*/
    void Awake()
    {
        if (this != ObjectPoolManagerScript.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        // Set once here by the surviving instance.
        Application.targetFrameRate = 60;

        //シーン切り替えしても、このオブジェクトが消されないように設定
        GameObject.DontDestroyOnLoad(this.gameObject);

        // 開放キュー
        m_ReleaseQueue = new Queue<ReleaseQueue>();

        m_ObjectPool = new Dictionary<ObjKind, GameObject[]>();
        m_ObjectPoolParent = new Dictionary<ObjKind, GameObject>();

        int l_Cnt = m_PoolInfo.Length;

        for (int i = 0; i < l_Cnt; i++)
        {
            // 親変更
            GameObject _parent = new GameObject(m_PoolInfo[i].kind.ToString());
            // Dictionary.Add throws for a kind that is already present, so each kind may appear in
            // m_PoolInfo only once.
            m_ObjectPoolParent.Add(m_PoolInfo[i].kind, _parent);
            _parent.transform.parent = this.transform;

            int l_PoolCnt = m_PoolInfo[i].max;
            GameObject[] l_Obj = new GameObject[l_PoolCnt];

            for (int j = 0; j < l_PoolCnt; j++)
            {
                l_Obj[j] = Object.Instantiate(m_PoolInfo[i].obj) as GameObject;
                l_Obj[j].transform.parent = _parent.transform;
                // Copies start inactive, which is what GetInstance treats as free.
                l_Obj[j].SetActive(false);
            }

            m_ObjectPool.Add(m_PoolInfo[i].kind, l_Obj);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        if (m_ReleaseQueue.Count <= 0)
        {
            return;
        }

        // Drains the whole queue in one frame, in the order the releases were queued.
        while (m_ReleaseQueue.Count > 0)
        {
            ReleaseQueue _q = m_ReleaseQueue.Dequeue();

            ReleaseObject(_q.kind, _q.obj);
        }
    }

    public int GetObjectMax(ObjKind _kind)
    {
        int l_Cnt = m_PoolInfo.Length;
        for (int i = 0; i < l_Cnt; i++)
        {
            if (m_PoolInfo[i].kind == _kind)
            {
                // Returns the max of the first entry with this kind, or 0 below when the kind has
                // no entry.
                return m_PoolInfo[i].max;
            }
        }
        return 0;
    }

    //! _kind : 物体の種類
    //! _pos : 生成位置
    //! _material : 設定したいマテリアル
    //! _color : 色
    //! _isSpriteDefault : SpriteのShader指定
    public GameObject GetInstance(ObjKind _kind, Vector3 _pos, PhysicsMaterial2D _material, Color _color, bool _isSpriteDefault)
    {
        if (_kind == ObjKind.UNKNOWN)
        {
            return null;
        }

        // The indexer throws KeyNotFoundException for a kind that has no PoolInfo entry.
        GameObject[] _arObj = m_ObjectPool[_kind];
        int l_Cnt = _arObj.Length;

        for (int j = 0; j < l_Cnt; j++)
        {
            ReleaseQueue _q = new ReleaseQueue(_kind, _arObj[j]);
            // Contains scans the whole release queue for every free-looking copy, so a pool of 50
            // with 10 queued entries can take up to 500 comparisons.
            if (_arObj[j].activeInHierarchy == false && m_ReleaseQueue.Contains(_q) == false)
            {
                // ステージオブジェクトは色設定変更
                if (_kind == ObjKind.DRAW_OBJ)
                {
                    SpriteRenderer _Sr = _arObj[j].GetComponent<SpriteRenderer>();

                    // Without this flag the sprite keeps the "Sprites/Custom" material that
                    // ReleaseObject gave it. With it, each call creates a new Material.
                    if (_isSpriteDefault == true)
                    {
                        Material _drawMat = new Material(Shader.Find("Sprites/Default"));
                        _Sr.material = _drawMat;
                    }

                    _Sr.color = _color;
                    CircleCollider2D _Cc = _arObj[j].GetComponent<CircleCollider2D>();

                    // DRAW_OBJ copies must have both a SpriteRenderer and a CircleCollider2D,
                    // since both GetComponent results are used without a null check.
                    _Cc.sharedMaterial = _material;
                }

                Transform _tormObj = _arObj[j].transform;
                _tormObj.position = _pos;
                // Only position and rotation are reset. Scale and the parent set at release are
                // left as they are.
                _tormObj.rotation = Quaternion.identity;
                _arObj[j].gameObject.SetActive(true);
                return _arObj[j];
            }
        }
        // Null when every copy is active or waiting in the release queue.
        return null;
    }

    public void ReleaseObject(ObjKind _kind, GameObject _obj)
    {
        if (_obj == null)
        {
            return;
        }
        SpriteRenderer _Sr = _obj.GetComponent<SpriteRenderer>();
        if (_Sr == null)
        {
            // An object without a SpriteRenderer returns here and stays active, still under its
            // current parent.
            return;
        }
        // Each release creates a new Material for the sprite.
        Material _drawMat = new Material(Shader.Find("Sprites/Custom"));
        _Sr.material = _drawMat;

        GameObject _parent = m_ObjectPoolParent[_kind];
        // Moves the copy back under its kind's parent, in case the user reparented it.
        _obj.transform.parent = _parent.transform;

        int l_Layer = LayerMask.NameToLayer("Default");
        // Resets the layer, since users of the object may have moved it to another layer.
        _obj.gameObject.layer = l_Layer;

        _obj.gameObject.SetActive(false);
    }

    public void ReleaseObjectEnqueue(ObjKind _kind, GameObject _obj)
    {
        // The object stays active until the next Update releases it, while GetInstance skips it
        // because it is queued.
        m_ReleaseQueue.Enqueue(new ReleaseQueue(_kind, _obj));
    }
}
