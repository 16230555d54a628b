/*
 * Drives a monster's attack cycle. stateList is played in order and wraps around: each Beam or
 * Ring state activates its object until that object reports isDone, and each Interval waits
 * interval seconds. On the first in-game Update it registers a reset that rewinds the cycle and
 * hides the attacks. When the monster's HPObject dies, this manager deactivates itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
    public class MosterManager : MonoBehaviour
    {

        private enum State
        {
            Start,
            Beam,
            Interval,
            Ring,
        }

        [SerializeField]
        private MonsterBeam beam;
        [SerializeField]
        private MonsterRing ring;

        // ビームとビームの時間
        [SerializeField]
        private float interval;

        // ビームが終わってから発射するまでの猶予
        [SerializeField]
        private float rigor;

        /// <summary>
        /// A Start entry has no branch in UpdateState, so the cycle stays on it.
        /// </summary>
        [SerializeField]
        private List<State> stateList;

        [SerializeField]
        private GameObject monster;

        private HPObject vital;
        /// <summary>
        /// Position of the next state to load, not the current one.
        /// </summary>
        private int index;
        private float time;
        private State currentState;
        bool isInitialized;

        bool isDead;
        /// <summary>
        /// Starts true, so the first Update loads stateList[0]; each state sets it when it
        /// finishes.
        /// </summary>
        bool toNext = true;
        // Update is called once per frame
        void Update()
        {
            if (!ExtendUtil.IsInGame())
            {
                return;
            }
            if (!isInitialized)
            {
                isInitialized = true;
                vital = monster.GetComponent<HPObject>();
                // After reset, currentState is Start but toNext is true, so the next Update loads
                // stateList[0] with time 0.
                FindObjectOfType<QuestionBase>().RegisterResetDelegate(()=> {
                    index = 0;
                    toNext = true;
                    // beam.Reset hides the hit effects; the beam's OnEnable shows them again when
                    // a Beam state reactivates it.
                    beam.Reset();
                    beam.gameObject.SetActive(false);
                    ring.gameObject.SetActive(false);
                    time = 0f;
                    currentState = State.Start;
                });
            }
            if (vital.IsDead && !isDead)
            {
                Debug.LogWarning("AAAAAAAAAAAA");
                isDead = true;
                // Deactivating this object stops its Update, halting the cycle.
                gameObject.SetActive(false);
            }
            if (toNext)
            {
                toNext = false;
                // With three entries, index runs 0, 1, 2; the fourth load sees 3, wraps to 0 and
                // takes the first entry again.
                if(index >= stateList.Count)
                {
                    index = 0;
                }
                // time restarts for every state, though only Interval counts it.
                time = 0f;
                currentState = stateList[index];
                index++;
            }
            UpdateState();
        }


        void UpdateState()
        {
            if(currentState == State.Beam)
            {
                // Activation runs the beam's OnEnable, which resets its rotation, flags and
                // animation.
                if(!beam.gameObject.activeInHierarchy)
                {
                    beam.gameObject.SetActive(true);
                }
                // The beam's own OnEnable clears isDone, so a beam that finished earlier is not
                // seen as done when reactivated.
                if (beam.isDone)
                {
                    beam.gameObject.SetActive(false);
                    toNext = true;
                }
            }

            if (currentState == State.Interval)
            {
                time += Time.deltaTime;
                Debug.Log(time);
                // Checked after adding this frame's time: with interval 2, the state ends on the
                // first frame past 2 seconds.
                if(time > interval)
                {
                    toNext = true;
                }
            }
            if(currentState == State.Ring)
            {
                // Activation runs the ring's OnEnable, which moves it back to its local origin and
                // clears isDone.
                if (!ring.gameObject.activeInHierarchy)
                {
                    ring.gameObject.SetActive(true);
                }
                if(ring.isDone)
                {
                    ring.gameObject.SetActive(false);
                    toNext = true;
                }
            }
        }
    }
}
