/*
 * On Awake, instantiates the prefab at a fixed Resources path and parents the copy under this
 * object.
 */
using UnityEngine;

// 管理器根节点脚本
public class ManagerRootScript : MonoBehaviour
{
    Transform m_SelfTrans;
    // Use this for initialization
    void Awake()
    {
        m_SelfTrans = transform;
        string sPrefab = "UI/ui_000037_SoundManager_server";
        GameObject obj = Resources.Load<GameObject>(sPrefab);
        GameObject iobj = GameObject.Instantiate(obj) as GameObject;
        // Setting parent directly keeps the copy's world position.
        iobj.transform.parent = m_SelfTrans;
    }

    void Start()
    {

    }
}
