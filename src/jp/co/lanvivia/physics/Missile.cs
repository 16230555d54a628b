/*
 * Moves a projectile along its own up axis at the speed in its emit data, turning each frame to
 * face a target when homing is set. Init must run before any Update, because it supplies the data,
 * the rigidbody and the target. IsDisabled becomes true once the duration has passed or
 * markDisable is set.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class Missile : MonoBehaviour
    {
        public bool markDisable = false;

        public bool IsDisabled
        { get {
            return (time >= data.duration || markDisable);
        }}

        MissileEmitData data;
        Rigidbody2D self;
        Transform target;

        float time;

        void Update()
        {
            if (target != null)
            {
                Vector3 tp = target.position;
                float tr = Mathf.Atan2((tp.y - transform.position.y),(target.position.x - transform.position.x));
                // Subtracting 90 degrees makes the up axis, rather than the right axis, face the
                // target; a target straight to the right gives 0 minus 90, a rotation of -90
                // degrees.
                tr -= 90f * Mathf.Deg2Rad;
                transform.eulerAngles = new Vector3(0,0, tr * Mathf.Rad2Deg);
            }

            Vector2 force = transform.up.normalized;
            // Velocity is overwritten each frame, so gravity or a collision changes the speed for
            // one frame at most.
            self.velocity = force * data.velocity;

            time += Time.deltaTime;
        }

        public void Init(MissileEmitData data)
        {
            this.data = data;
            time = 0;

            markDisable = false;

            InitRigidbody();
            InitTarget();
        }

        void InitRigidbody()
        {
            self = GetComponent<Rigidbody2D>();
            self.mass = data.mass;
            self.gravityScale = data.gravityScale;
        }

        void InitTarget()
        {
            // A target from an earlier Init is not kept.
            target = null;
            if (!data.isHoming)
            {
                return ;
            }

            var obj = GameObject.FindGameObjectWithTag(data.targetTag);
            if (obj != null)
            {
                target = obj.transform;
            }
        }
    }
}
