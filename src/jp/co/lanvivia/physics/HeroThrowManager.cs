/*
 * Runs a throw-distance challenge. The first rigidbody whose collider leaves this object's trigger
 * becomes the tracked body. Each frame, its position feeds the distance meters and the score, and
 * a camera follows it while zooming out with height. A throw ends, depending on MeasureMode, when
 * the body comes to rest below y 0 or starts falling; HeroThrowQuestion then reads IsDone and
 * Score. OnReset, run from Start and on each question reset, finds the camera, rewinds the camera,
 * background and meters, and folds the last score into the high score.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
    public class HeroThrowManager : MonoBehaviour
    {
        public enum MeasureMode
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Chooses which meter sets the score and which end condition UpdateScore applies.
        /// </summary>
        [SerializeField]
        private MeasureMode mode;
        // 物がcameraにかかった時に、cameraのスピード
        [SerializeField]
        private float cameraSpeed;

        /// <summary>
        /// Taken from ScalableQuestionManager in OnReset; while it is null, Update and LateUpdate
        /// do nothing.
        /// </summary>
        private Camera targetCamera;

        // HieghScore
        private int hiScore;
        private int score;

        [SerializeField]
        private Rect rect;

        // 公開されている中で動かす可能性があるもの（使いやすいように置いておいて、autoUpdateTargetがtrueならその限りじゃないよ）
        [SerializeField]
        private Rigidbody2D selected;

        [SerializeField]
        private bool autoUpdateTarget;

        /// <summary>
        /// The body being measured; null after a reset until the next trigger exit, so meters and
        /// score stay frozen in between.
        /// </summary>
        private Rigidbody2D current;

        [SerializeField]
        private TouchEventManager eventManager;

        private bool isDone;
        public bool IsDone
        {
            get { return isDone; }
        }

        private bool isGround;

        [SerializeField]
        private HeroThrowScoreDisplay scoreDisplay;

        [SerializeField]
        private MeterDisplay horizontal;

        [SerializeField]
        private MeterDisplay vertical;

        public float Score
        {
            get { return score; }
        }

        [SerializeField]
        private GameObject floor;

        // Update is called once per frame
        void Update()
        {
            if(targetCamera == null)
            {
                return;
            }
            UpdateCamera();
            // Zoom follows camera height: at y 2.4 the scale is 3.4, giving an orthographic size
            // of floor(17) = 17.
            SetScale(1f + Mathf.Abs(targetCamera.transform.position.y));
            if(current == null)
            {
                return;
            }
            UpdateMeter();
            UpdateScore();
        }

        [SerializeField]
        private bool followX = true;

        [SerializeField]
        private bool followY = true;
        /// <summary>
        /// Camera position on the previous frame, so the background scrolls by the camera's
        /// per-frame movement.
        /// </summary>
        Vector3 lastCameraPos;

        /// <summary>
        /// Caps the zoom: with 6, the orthographic size stops at 30 once the camera is 5 units up.
        /// </summary>
        [SerializeField]
        private float maxScale = 6f;
        [SerializeField]
        private GameObject fireworks;
        [SerializeField]
        private BackgroundScrollManager background;
        private void UpdateCamera()
        {
            // The background container stays centred on the camera; apparent motion comes only
            // from scrolling its textures.
            background.transform.position = targetCamera.transform.position;
            background.Scroll(targetCamera.transform.position - lastCameraPos);
            lastCameraPos = targetCamera.transform.position;
        }

        private void UpdateMeter()
        {
            if(horizontal != null)
            {

                // The meters show raw world coordinates, so distance counts from the origin, where
                // OnReset puts the camera.
                horizontal.Distance = current.transform.position.x;
            }
            if (vertical != null)
            {
                var pos = vertical.transform.position;
                pos.y = current.transform.position.y;
                vertical.Distance = current.transform.position.y;
            }
        }

        private void UpdateScore()
        {
            // Once done, the score stays frozen until OnReset or a newly picked body clears
            // isDone.
            if (isDone)
            {
                return;
            }

            if (mode == MeasureMode.Horizontal)
            {
                // Floored, so 12.9 units scores 12.
                score = Mathf.FloorToInt(horizontal.Distance);

                // 水平のみの場合消えたタイミングで終了
                var velocity = current.velocity;
                // Linear and angular speed must both be under 0.1 and the body must be below y 0,
                // so a body resting above that line never ends the throw.
                if(Mathf.Abs(velocity.magnitude) < 0.1f
                    &&Mathf.Abs(current.angularVelocity) < 0.1f)
                {
                    if(current.transform.position.y < 0f)
                    {
                        isDone = true;
                    }
                }
            }
            else if (mode == MeasureMode.Vertical)
            {
                score = Mathf.FloorToInt(vertical.Distance);

                // 垂直のみの場合落下し始めたら終了
                if (current.velocity.y < 0f)
                {

                    // Ends at the top of the flight, on the first frame with downward velocity;
                    // the score already reflects this frame's height.
                    isDone = true;

                }

            }
            else
            {
                score = Mathf.FloorToInt(
                    Mathf.Sqrt(
                        horizontal.Distance * horizontal.Distance
                        + vertical.Distance
                        + vertical.Distance));
            }
            // The floor follows the body horizontally at y 0.
            floor.transform.position = new Vector3(current.transform.position.x, 0, 1);
            // The frame that ends the throw leaves the display as it was.
            if (!isDone)
            {
                scoreDisplay.SetScore(Mathf.FloorToInt(score));
            }
        }

        /// <summary>
        /// Tags whose colliders leaving the trigger never select a body.
        /// </summary>
        [SerializeField]
        private string[] ignoreTag;
        void OnTriggerExit2D(Collider2D collider)
        {
            // Only the first qualifying exit counts until OnReset clears current.
            if (current != null)
            {
                return;
            }
            if(IsIgnoreTarget(collider.gameObject))
            {
                return;
            }
            // Searches upward from the collider, so a child collider of a thrown body selects that
            // body.
            var rigidBody = collider.gameObject.GetComponentInParent<Rigidbody2D>();
            if (rigidBody == null)
            {
                
                return;
            }
            // Without autoUpdateTarget only the preset selected body counts; with it, any
            // non-ignored rigidbody does.
            if (autoUpdateTarget == false)
            {
                if (rigidBody != selected)
                {
                    return;
                }
            }

            isDone = false;
            current = rigidBody;
        }

        private bool IsIgnoreTarget(GameObject obj)
        {
            foreach (var item in ignoreTag)
            {
                if(item == obj.tag)
                {
                    return true;
                }
            }
            return false;
        }

        void LateUpdate()
        {
            // As in Update, nothing moves until OnReset has found the camera.
            if (current != null && targetCamera != null)
            {
                var vec = current.transform.position - targetCamera.transform.position;
                var moveVector = (Vector2)vec.normalized;
                moveVector *= cameraSpeed * Time.deltaTime;
                var pos = (Vector2)targetCamera.transform.position;
                if (followX)
                {
                    // The camera is placed directly on the body each frame.
                    pos.x = current.transform.position.x;
                }
                if (followY)
                {
                    // Clamped at 0, so the camera never drops below its start height and the zoom
                    // stays at its minimum while the body is below ground level.
                    pos.y = Mathf.Max(0, current.transform.position.y);
                }
                // Assigning the Vector2 sets the camera's z to 0.
                targetCamera.transform.position = pos;
                
            }
        }

        // Use this for initialization
        void Start()
        {
            // The first throw starts from the same state as later ones.
            OnReset();
        }
        private void SetScale(float scale)
        {
            scale = Mathf.Min(maxScale, scale);
            // The base size of 5 is scaled and floored to a whole number: a scale of 1.5 gives 7.
            targetCamera.orthographicSize = Mathf.FloorToInt(5f * scale);
        }

        public void OnClear()
        {
            // hiScore holds the best score of the throws before this one, kept over resets.
            if (score > hiScore)
            {
                if(!fireworks.activeInHierarchy)
                {
                    fireworks.SetActive(true);
                }
            }
        }

        public void OnCollision(Collision2D collision)
        {
            var rigidBody = collision.collider.gameObject.GetComponentInParent<Rigidbody2D>();
            if (rigidBody == null)
            {
                return;
            }
            if (current == null)
            {
                return;
            }
            // Compares by instance ID to tell whether the body that hit the floor is the tracked
            // one.
            if (rigidBody.GetInstanceID() == current.GetInstanceID())
            {
                isGround = true;
            }
        }

        public void OnReset()
        {
            current = null;
            var questionmanager = FindObjectOfType<ScalableQuestionManager>();
            // Without a ScalableQuestionManager the camera is never set, so the component stays
            // idle; current is already cleared.
            if (questionmanager == null)
            {
                return;
            }
            targetCamera = questionmanager.Camera;
            // The camera returns to the origin, matching the zero lastCameraPos set below, so the
            // first frame scrolls by nothing.
            targetCamera.transform.position = Vector3.zero;
            background.Init();
            background.transform.localPosition = new Vector3(0f, 0f, 0f);
            background.ScrollTo(Vector2.zero);
            // The finger manager, if present, is re-initialised and pointed at the same camera as
            // the touch events.
            var fingerManager = FindObjectOfType<PhysicsFingerManager>();
            if (fingerManager != null)
            {
                fingerManager.Init();
                fingerManager.SetCamera(targetCamera);
            }
            eventManager.viewCamera = targetCamera;
            if(horizontal != null)
            {
                horizontal.Distance = 0f;
            }
            if(vertical != null)
            {
                vertical.Distance = 0f;
            }
            // A finished throw's score enters the high score only here, so OnClear during that
            // throw compares against earlier throws only. For example, scores 30 then 25 leave
            // hiScore at 30.
            hiScore = Mathf.Max(hiScore, score);
            score = 0;
            isDone = false;
            isGround = false;
            lastCameraPos = Vector3.zero;
            scoreDisplay.SetScore(score);
            scoreDisplay.SetHiScore(hiScore);
        }
    }
}
