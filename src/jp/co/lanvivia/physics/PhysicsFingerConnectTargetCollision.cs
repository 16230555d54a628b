/*
 * Added by PhysicsFingerConnectTarget to each collider of a connected target, which polls IsBuried
 * every frame.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class PhysicsFingerConnectTargetCollision : MonoBehaviour {
        private bool isBuried = false;
        public bool IsBuried{
            get{
                return isBuried;
            }
        }

        public void Init(PhysicsFingerParam param){
        }
    }
}
