/*
 * Attaches a target's Rigidbody2D to a finger's body through a HingeJoint2D placed on the finger's
 * object, with the joint motor torque serving as hold strength. Connect also switches the target
 * to continuous collision detection and adds a collision component to each child collider; Update
 * then marks the target disabled once any of them reports being buried. Release reverses these
 * steps and destroys this component. Connect must run before SetMoterStrength or
 * ClearMoterStrength, which both use the joint it creates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
    public class PhysicsFingerConnectTarget : MonoBehaviour
    {
        private bool isDisabled = false;
        public bool IsDisabled{
            get{
                return isDisabled;
            }
        }

        private HingeJoint2D joint = null;

        private Rigidbody2D selfBody = null;
        public Rigidbody2D Rigidbody{
            get{
                return selfBody;
            }
        }

        /// <summary>
        /// Saved by Connect so Release can put back the detection mode the body had before
        /// connecting.
        /// </summary>
        private CollisionDetectionMode2D baseMode;
        private float gravityScale;
        private float inertia;

        private List<PhysicsFingerConnectTargetCollision> collisionList = new List<PhysicsFingerConnectTargetCollision>();

        void Update(){
            foreach (var collision in collisionList)
            {
                if(collision.IsBuried){
                    // Nothing here clears the flag again, so a target stays disabled once any
                    // collider is buried.
                    isDisabled = true;
                    return;
                }
            }
        }

        public void Connect(Rigidbody2D rigidbody, PhysicsFingerParam param, bool isHold){
            selfBody =  gameObject.GetComponent<Rigidbody2D>();

            joint = rigidbody.gameObject.AddComponent<HingeJoint2D>();
            joint.connectedBody = selfBody;

            // Without hold the motor is still switched on but with a maximum torque of 0.
            SetMoterStrength(isHold ? param.holdPower : 0);

            baseMode = selfBody.collisionDetectionMode;
            selfBody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

            InitCollision(param);
        }

        /// <summary>
        /// Casts a circle the size of the finger's collider, scaled by its x lossy scale, straight
        /// down, and returns the first hit whose collider's parent is this object, falling back to
        /// this object's position.
        /// </summary>
        Vector2 GetConnectedPosition(Rigidbody2D rigidbody){
            var collider = rigidbody.gameObject.GetComponentInChildren<CircleCollider2D>();
            var hits = Physics2D.CircleCastAll(rigidbody.transform.position, collider.radius * collider.transform.lossyScale.x, -Vector2.up);
            foreach (var hit in hits)
            {
                if( hit.collider.transform.parent.gameObject == gameObject){
                    return hit.point;
                }
            }
            return transform.position;
        }

        public void SetMoterStrength(float power){
            joint.useMotor = true;
            // JointMotor2D is a struct, so it is copied, changed and assigned back for the new
            // torque to reach the joint.
            var motor = joint.motor;
            motor.maxMotorTorque = power;
            joint.motor = motor;
        }

        public void ClearMoterStrength(){
            joint.useMotor = false;
        }

        public void Release(){
            // A null joint means Connect never ran, so there is nothing to undo.
            if( joint == null ){
                return;
            }

            for (var i = collisionList.Count - 1; i >= 0; i--)
            {
                Destroy(collisionList[i]);
            }

            if( selfBody != null ){
                selfBody.collisionDetectionMode = baseMode;
            }

            // Destroy takes effect at the end of the frame, so the connection is cleared first to
            // detach the body at once.
            joint.connectedBody = null;
            Destroy(joint);
            Destroy(this);
        }
        
        void InitCollision(PhysicsFingerParam param){
            var colliders = gameObject.GetComponentsInChildren<Collider2D>();
            foreach (var collider in colliders)
            {
                var collision = collider.gameObject.AddComponent<PhysicsFingerConnectTargetCollision>();
                collision.Init(param);
                collisionList.Add(collision);
            }
        }
    }
}
