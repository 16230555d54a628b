/*
 * At animation end, sends OnHouseAnimationEnd to the object tagged quest_main, requiring no
 * receiver; animation start does nothing.
 */
using UnityEngine;

public class HouseAnimationListener : MonoBehaviour {

    public void OnAnimationStart() { }

    public void OnAnimationEnd() {

        GameObject _target = GameObject.FindGameObjectWithTag("quest_main");

        _target.SendMessage("OnHouseAnimationEnd", SendMessageOptions.DontRequireReceiver);
    }
}
