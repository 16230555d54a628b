/*
 * Moves the target Transform on a circle or ellipse around this object. The angle starts at
 * initial degrees in Awake and advances by speed degrees per second each Update.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonnoq
{
    public class CircleAnimation : MonoBehaviour
    {
        [SerializeField] private float      speed;
        [SerializeField] private float      distance;
        [SerializeField] private Vector2    distaneScale;
        [SerializeField] private Transform  target;
        [SerializeField] private float      initial;

        private float angle;

        private void Awake()
        {
            angle = initial;
            UpdatePosition();
        }

        private void Update()
        {
            angle += speed * Time.deltaTime;

            UpdatePosition();
        }

        private void UpdatePosition()
        {
            var angle = this.angle * Mathf.Deg2Rad;

            // distance is the radius and distaneScale stretches it per axis. For example, distance
            // 2 with scale (1, 0.5) traces an ellipse 4 wide and 2 tall; z is copied from this
            // object.
            target.position = new Vector3(
                transform.position.x + (Mathf.Cos(angle) * distance * distaneScale.x),
                transform.position.y + (Mathf.Sin(angle) * distance * distaneScale.y),
                transform.position.z);
        }
    }
}
