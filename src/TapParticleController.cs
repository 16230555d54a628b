/*
 * Spawns a copy of prefab under this object at the screen point where each touch begins, reusing a
 * pooled copy that is inactive before instantiating a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.lanvivia.ui.touch;

public class TapParticleController : MonoBehaviour , ITouchEventListener {

  [SerializeField]GameObject prefab;
  [SerializeField] Camera viewCamera;
  private List<GameObject> instancePool = new List<GameObject>();

  private void Awake() {
    gameObject.GetComponent<TouchHandler>().RegisterListener(this);
  }

  public  void OnTouchBegan(TouchData data) {
      CreateInstance(data.position);
  }

  public  void OnTouchMoved(TouchData data) {}

  public  void OnTouchStaytionary(TouchData data) {}

  public  void OnTouchEnded(TouchData data) {}


  GameObject CreateInstance(Vector3 position) { 
    GameObject obj = null;

    // キャッシュを検索し、非アクティブなものがあればそれを使う。
    for(int i = 0; i < instancePool.Count; i++) {
      if(!instancePool[i].activeInHierarchy) {
        obj = instancePool[i];
        break;
      }
    }

    // 仕方ないのでインスタンスを生成。
    if(obj == null) {
      obj = Instantiate(prefab) as GameObject;
      instancePool.Add(obj);
    }
    Debug.Log(obj);
    obj.SetActive(true);

    obj.transform.parent = this.transform;
    // ScreenToWorldPoint reads the position's z as the distance in front of viewCamera.
    obj.transform.position = viewCamera.ScreenToWorldPoint(position);

    return obj;
  }
}
