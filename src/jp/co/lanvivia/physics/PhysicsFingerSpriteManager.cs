using UnityEngine;

namespace jp.co.lanvivia.physics
{
    /// <summary>
    /// Shows the grab object, the pick object or neither, according to two flags.
    /// </summary>
    public class PhysicsFingerSpriteManager : MonoBehaviour {
        [SerializeField]
        private GameObject grab;

        [SerializeField]
        private GameObject pick;

        private bool isEnable = false;
        private bool isGrab = false;
        private bool isDirty = false;

        /// <summary>
        /// Setters only mark the state dirty; the objects change on the next Update, so several
        /// calls in one frame give one change.
        /// </summary>
        void Update() {
            if(!isDirty){
                return;
            }


            // Disabled hides both objects; otherwise isGrab true shows only grab and false shows
            // only pick.
            if(!isEnable){
                grab.SetActive(false);
                pick.SetActive(false);
            }else if(isGrab){
                grab.SetActive(true);
                pick.SetActive(false);
            }else{
                grab.SetActive(false);
                pick.SetActive(true);
            }

            isDirty =false;
        }
        
        public void SetEnable(bool isEnable){
            this.isEnable = isEnable;
            isDirty = true;
        }

        public void SetState(bool isGrab){
            this.isGrab = isGrab;
            isDirty = true;
        }
    }
}
