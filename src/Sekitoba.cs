/*
 * Drives a kicking gimmick from closures set up in Start that share local state: a kicked flag, a
 * frame counter and a list of already pushed instance IDs. A hit handler on the check_area object
 * starts a kick when a quest_item touches it, swapping frame0 for frame1, and then pushes each
 * rigidbody it touches once. A per-update handler on the quest_item counts frames to end the kick,
 * restores frame0 and toggles collision ignoring. A reset delegate, if a QuestionBase exists,
 * clears it all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sekitoba : MonoBehaviour {

    void Start() {

        bool _isKicked = false;
        int _frameCounter = 0;
        List<int> _kickedList = new List<int>();
        Vector2 _power = new Vector2(-1000, 1000);

        GameObject _target = GameObject.FindGameObjectWithTag("check_area");
        GameObject _ryohu = GameObject.FindGameObjectWithTag("quest_item");
        GameObject _root = GameObject.Find("Sekitoba");
        GameObject[] _frame = new GameObject[] {

            _root.transform.FindChild("frame0").gameObject,
            _root.transform.FindChild("frame1").gameObject };

        EventTarget _eventTarget = _target.AddComponent<EventTarget>();

        Debug.Log(_target + " " + _eventTarget);

        _eventTarget.AddOnHitAction((Collider2D pCollider) => {

            GameObject _obj = pCollider.gameObject;
            int _instanceId = _obj.GetInstanceID();

            // A kick starts only while the counter is 0, which after a first kick holds again only
            // after reset, since the counter stops at 30.
            if (_obj.tag.Equals("quest_item") && !_isKicked && _frameCounter == 0) {

                _isKicked = true;

                _frame[0].GetComponent<SpriteRenderer>().enabled = false;
                _frame[1].GetComponent<SpriteRenderer>().enabled = true;
                _frame[0].GetComponent<Collider2D>().enabled = false;
                _frame[1].GetComponent<Collider2D>().enabled = true;
            }

            if (_isKicked) {

                Rigidbody2D _body = _obj.GetRigidbody();

                // Each instance ID is pushed at most once until reset; the force scales with mass,
                // so a body of mass 2 gets (-2000, 2000), giving every body the same velocity
                // change up and to the left.
                if (_body != null && _kickedList.IndexOf(_instanceId) == -1) {

                    Debug.Log("obj = " + _obj);

                    _kickedList.Add(_instanceId);
                    _body.AddForce(_power * _body.mass);
                }
            }
        });

        bool _isDetectCollision = false;

        EventTarget _eventTargetItem = _ryohu.AddComponent<EventTarget>();

        _eventTargetItem.AddOnUpdateDelegate((int pValue) => {

            if (_isKicked) {

                // Trace: the counter runs 1 to 9 while kicked; on reaching 10 the kick ends, the
                // block below bumps it to 11 in the same call, and later updates carry it to 30,
                // where frame0 is restored on every update.
                _frameCounter++;
                if (_frameCounter == 10) {

                    _isKicked = false;
                }
            }

            if (_frameCounter >= 10 && _frameCounter < 30) {

                _frameCounter++;
            } else if(_frameCounter == 30) {

                //ã«òÕéæÇÁÇœÇÁÜÂÇÂÇÂÇÜÇÜÇÜÇÜÇ…Ç∏…Ç∏Åœ
                _frame[0].GetComponent<SpriteRenderer>().enabled = true;
                _frame[1].GetComponent<SpriteRenderer>().enabled = false;
                _frame[0].GetComponent<Collider2D>().enabled = true;
                _frame[1].GetComponent<Collider2D>().enabled = false;
            }

            // Collision ignoring is switched on once per kick and off once when the kick ends; the
            // flag keeps either call from repeating every update.
            if (_isKicked && !_isDetectCollision) {

                SetCollisionToDrawObject(_ryohu, true);
                _ryohu.IgnoreChildlenCollisions(_root.transform.FindChild("collision").gameObject, true);

                _isDetectCollision = true;

            } else if (!_isKicked) {

                if (_isDetectCollision) {

                    SetCollisionToDrawObject(_ryohu, false);
                    _ryohu.IgnoreChildlenCollisions(_root.transform.FindChild("collision").gameObject, false);

                    _isDetectCollision = false;
                }
            }

        });

        QuestionBase _question = UnityEngine.Object.FindObjectOfType<QuestionBase>();

        if (_question != null) {

            _question.RegisterResetDelegate(() => {

                _isKicked = false;
                _frameCounter = 0;
                _kickedList.Clear();

                _frame[0].GetComponent<SpriteRenderer>().enabled = true;
                _frame[1].GetComponent<SpriteRenderer>().enabled = false;
                _frame[0].GetComponent<Collider2D>().enabled = true;
                _frame[1].GetComponent<Collider2D>().enabled = false;
            });
        }
    }

    /// <summary>
    /// ï`âÊÉIÉuÉWÉFÉNÉgÇìØè’ìÀî€èúÇ∑ÇÈçHïv
    /// </summary>
    /// <param name="pObject">ÉvÉåÉCÉÑÅ[é©êgÇÃÉIÉuÉWÉFÉNÉg</param>
    /// <param name="pIsIgnore">â¡éZ / å∏éZÉÇÅ[Éh</param>
    private void SetCollisionToDrawObject(GameObject pObject, bool pIsIgnore) {

        GameObject[] _drawObjects = GameObject.FindGameObjectsWithTag("draw_root");

        for (int i = 0; i < _drawObjects.Length; i++) {

            pObject.IgnoreChildlenCollisions(_drawObjects[i], pIsIgnore);
        }
    }
}
