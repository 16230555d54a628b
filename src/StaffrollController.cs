/*
 * Sets up a falling staff roll: each check_target object gets a QuestionElement with its old
 * collider events removed, a downward velocity of 1 and closures sharing a timer, a counting flag
 * and an end flag. The TextArea is moved to (999, 999) and the field_bottom object is hidden and
 * made non-colliding until this component is disabled. Ordinary targets fade out and leave once
 * counted long enough; the one named end settles at zero and clears the game. Each target's init
 * closure is registered for reset and also run at once.
 */
using System;
using UnityEngine;

public class StaffrollController : MonoBehaviour {

    const string COLLISION = "Question621_Collision";

    GameObject mFieldBottom;

    void Start() {

        GameObject _questionRoot = GameObject.FindGameObjectWithTag("quest_main");
        QuestionJudgeManager _judgeManager = _questionRoot.AddComponent<QuestionJudgeManager>();

        _judgeManager.Init(_questionRoot);

        GameObject _rootObject = GameObject.FindGameObjectWithTag("quest_main");
        QuestionBase _question = _rootObject.GetComponent<QuestionBase>();

        GameObject.Find("TextArea").transform.localPosition = new Vector2(999, 999);

        Collider2D _topCollider = GameObject.Find("TopWall").GetComponent<Collider2D>();

        mFieldBottom = GameObject.FindGameObjectWithTag("field_bottom");

        mFieldBottom.GetComponent<SpriteRenderer>().enabled = false;
        mFieldBottom.GetComponent<Collider2D>().enabled = false;

        GameObject[] _targets = GameObject.FindGameObjectsWithTag("check_target");

        for (int i = 0; i < _targets.Length; i++) {

            QuestionElement _element = QuestionElement.Create(_targets[i]);
            _element.AllDeleteColliderEvents();

            Rigidbody2D _body = _targets[i].GetRigidbody();

            float _tick = 0;
            float _power = 1.0f;
            // With _power 1 this is 10, the seconds of counting before a target fades.
            float _time = (int)Mathf.Abs(10 / _power);
            bool _isCount = false;
            bool _isEnd = false;

            AnimationNode _anim = _targets[i].AddComponent<AnimationNode>();

            // Entering a clear_target starts counting; on leaving it, a target at y -5 or lower is
            // pushed past the limit to fade at the next update, while one above stops counting but
            // keeps its accumulated time.
            _element.AddOnHitAction((Collider2D pCollider) => {

                if (!pCollider.gameObject.tag.Equals("clear_target")) { return; }

                _isCount = true;
            }, 
            (Collider2D pCollider) => {

                if(!pCollider.gameObject.tag.Equals("clear_target")) { return; }

                if(_element.gameObject.transform.position.y <= -5) {

                    _tick = _time + 1.0f;

                } else { _isCount = false; }
            });

            // Touching an Untagged object lower than this one also ends the count at the next
            // update.
            _element.AddOnHitAction((Collision2D pCollision) => {

                GameObject _collideObject = pCollision.gameObject;
                bool _isSiblingObject = _collideObject.transform.position.y < _element.transform.position.y;

                if (_collideObject.tag.Equals("Untagged")) {

                    if (_isSiblingObject) {

                        _isCount = true;
                        _tick = _time + 1.0f;
                    }
                }
            });

            Vector3 _positionLog = _element.gameObject.transform.position;
            Vector3 _eulerAngleLog = _element.gameObject.transform.eulerAngles;

            Action _initAction = () => {

                _tick = 0;
                _isCount = false;
                _isEnd = false;

                _element.gameObject.transform.position = _positionLog;
                _element.gameObject.transform.eulerAngles = _eulerAngleLog;
                _element.gameObject.GetComponent<SpriteRenderer>().color = Color.white;

                _element.gameObject.GetComponent<Collider2D>().enabled = true;
                _topCollider.enabled = false;

                _anim.ClearAnimation();

                _body.isKinematic = false;

                _body.velocity = Vector2.zero;
                _body.angularVelocity = 0.0f;

                // Velocity is zeroed before the downward push so leftover motion from the last
                // round is dropped.
                _body.velocity = new Vector2(0, -_power);
            };

            _element.AddOnUpdateDelegate((int pValue) => {

                // The end object never fades: once it reaches y 0 it turns kinematic and solid,
                // animates rotation and position to zero over 0.3, then calls GameClear; until
                // then the top wall is enabled as it passes y 3.
                if(!_isCount) { return; }

                if(_element.gameObject.name.Equals("end")) {

                    Vector3 _pos = _element.gameObject.transform.position;

                    if(_pos.y <= 0 && !_isEnd) {

                        _isEnd = true;
                        _body.isKinematic = true;

                        AnimationNode _nodeObject = _body.gameObject.GetComponent<AnimationNode>();

                        _element.gameObject.GetComponent<Collider2D>().isTrigger = false;

                        _question.RegisterResetDelegate(() => {

                            _element.gameObject.GetComponent<Collider2D>().isTrigger = true;
                        });

                        _nodeObject.AnimateRotation(Vector3.zero, 0.3f);
                        _nodeObject.AnimatePosition(Vector3.zero, 0.3f, () => { _question.GameClear(); });

                        return;
                    }

                    if(!_topCollider.enabled && _pos.y <= 3) {

                        _topCollider.enabled = true;
                    }

                    return;
                }

                // After fading to alpha 0 over 1 second, the target is parked at (20, 20) and
                // marked clear.
                if(_tick >= _time) {

                    _isCount = false;
                    _element.gameObject.GetComponent<Collider2D>().enabled = false;

                    _anim.AnimateColor(new Color(1, 1, 1, 0.0f), 1.0f, () => {

                        _body.transform.position = new Vector2(20, 20);
                        _body.isKinematic = true;
                        _element.IsClear = true;
                    });
                }

                // The timer advances only while counting, by frame time.
                _tick += Time.deltaTime;
            });

            _question.RegisterResetDelegate(_initAction);
            _initAction();
        }
    }

    /// <summary>
    /// Restores the field bottom hidden in Start.
    /// </summary>
    void OnDisable() {

        if (mFieldBottom == null) { return; }

        mFieldBottom.GetComponent<SpriteRenderer>().enabled = true;
        mFieldBottom.GetComponent<Collider2D>().enabled = true;
    }
}
