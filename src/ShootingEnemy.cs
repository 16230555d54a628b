/*
 * An enemy that splits when its HPObject dies, spawning four smaller copies that are pushed away
 * from its centre, each with one less generation of depth. A body whose depth is 0 dies without
 * splitting. Setup happens lazily on the first Update and registers a question reset. On reset,
 * this enemy's children are hidden and queued for destruction, and the queue from the previous
 * reset is destroyed. Each child runs the same logic on its own children. The reset delegate is
 * unregistered when the enemy is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.lanvivia.physics;

public class ShootingEnemy : MonoBehaviour
{

    public ShootingEnemyFactory factory;
    /// <summary>
    /// Remaining split generations; children get depth - 1.
    /// </summary>
    public int depth = 4;

    /// <summary>
    /// Spawn spacing: half its width and half its height, times this object's scale, offset the
    /// children.
    /// </summary>
    public Rect bouns;

    /// <summary>
    /// Push strength per unit of mass given to each child.
    /// </summary>
    public float power;
    	
	// Update is called once per frame
	void Update ()
    {
        if (isDead)
        {
            return;
        }
        // Setup runs here rather than in Start, so anything spawned by the factory initialises on
        // its first active frame.
        if(!initialized)
        {
            Init();
        }
        // 死んだら増える
        if(hp.IsDead)
        {
            isDead = true;
            // isDead is set first, so the split happens only once per death.
            if (depth > 0)
            {
                Increase();
            }
        }
	}

    bool initialized = false;
    private void Init()
    {
        initialized = true;
        hp = gameObject.GetComponent<HPObject>();
        question = FindObjectOfType<QuestionBase>();
        // The delegate is kept in onReset so OnDestroy can unregister exactly this instance.
        question.RegisterResetDelegate(onReset = ()=> { 
            // Objects hidden by the previous reset are destroyed now, one reset later.
            foreach (var item in disposeList)
            {
                Destroy(item);
            }
            disposeList.Clear();
            foreach(var item in generated)
            {
                // The HPObjectBridge is removed at once, while the object itself is only
                // deactivated and queued.
                Destroy(item.gameObject.GetComponent<HPObjectBridge>());
                item.gameObject.SetActive(false);
                disposeList.Add(item.gameObject);
            }
            generated.Clear();
            // Clearing isDead lets this body split again once its HPObject is no longer dead.
            isDead = false;
        });
    }

    // 登録したリセット処理（破棄時に解除する）
    QuestionBase question;
    System.Action onReset;

    private void OnDestroy()
    {
        if (question != null)
        {
            question.UnRegisterResetDelegate(onReset);
        }
    }

    List<ShootingEnemy> generated = new List<ShootingEnemy>();

    List<GameObject> disposeList = new List<GameObject>();

    private HPObject hp;
    private bool isDead;

    private void Increase()
    {
        var posOffset = bouns.width * transform.localScale.x / 2;
        var heightOffset = bouns.height * transform.localScale.y / 2;
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                var obj = factory.Create();
                obj.gameObject.SetActive(true);
                // The grid is x - o and x, by y - h and y. With o = 1, h = 0.5 and the parent at
                // (0,0), children go to (-1,-0.5), (0,-0.5), (-1,0) and (0,0).
                obj.gameObject.transform.position = new Vector3(transform.position.x - posOffset + posOffset * j, transform.position.y - heightOffset + heightOffset * i, transform.position.z);
                var pos = obj.gameObject.transform.position;
                // The child at the parent's own position gives Atan2(0,0) = 0, so it is pushed
                // along +x.
                var angle = Mathf.Atan2(pos.y - transform.position.y, obj.gameObject.transform.position.x - transform.position.x);
                var rb = obj.gameObject.GetComponent<Rigidbody2D>();
                // Scaling the force by the child's mass gives every child the same acceleration
                // from power.
                var fVec = new Vector2(Mathf.Cos(angle) * power * rb.mass, Mathf.Sin(angle) * power * rb.mass);
                rb.AddForce(fVec);
                obj.depth = depth - 1;
                // The scale halves each generation, with a floor of 0.2: 1, 0.5, 0.25, 0.2.
                var scale = Mathf.Max(0.2f, transform.localScale.x / 2f);
                obj.gameObject.transform.localScale = new Vector3(scale, scale, 1f);
                // Kept so this enemy's reset can remove the children.
                generated.Add(obj);
            }
        }
    }
}
