/*
 * Runs a physics match-three question. Each frame in game it keeps a judged question element
 * updated, releases one ball from a shuffled pool at each interval, flood-fills touching balls of
 * the same attribute, and breaks any group of three or more. Broken balls move from elementList
 * through disposeList into brokenList. A reset destroys all of them, refills the pool and restarts
 * the timer. The question counts as clear once the pool and the live list are both empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
    public class Match3PuzzleManager : MonoBehaviour
    {
        [SerializeField]
        GameObject prefab;

        [SerializeField]
        Transform emissionRoot;

        [SerializeField]
        List<Match3Attribute> emissionPool;

        [SerializeField]
        List<Match3ColorInfo> colorTable;

        /// <summary>
        /// Attributes still to emit; Emit takes them from the end.
        /// </summary>
        List<Match3Attribute> pool = new List<Match3Attribute>();
        List<Match3PuzzleElement> elementList = new List<Match3PuzzleElement>();
        List<Match3PuzzleElement> disposeList = new List<Match3PuzzleElement>();
        List<Match3PuzzleElement> brokenList = new List<Match3PuzzleElement>();

        [SerializeField]
        float interval;

        [SerializeField]
        Vector2 emitPower;
        float time;

        QuestionElement element;

        void Start()
        {
            if (!ExtendUtil.IsInGame())
            {
                return;
            } 

            FindObjectOfType<QuestionBase>().RegisterResetDelegate(OnReset);
            InitPool();
        }

        void Update()
        {
            if (!ExtendUtil.IsInGame())
            {
                return;
            }

            UpdateQuestionElement();
            Emit();
            // Matches are found and broken in the same frame, so no ball is still waiting to break
            // when the next frame starts.
            CheckThreeMatch();
            DisposeElements();
            time += Time.deltaTime;
        }

        void UpdateQuestionElement()
        {
            if (element == null)
            {
                // The element is created on the first frame, with its collider events removed, and
                // is handed once to the judge manager.
                element = QuestionElement.Create(this.gameObject);
                element.AllDeleteColliderEvents();

                FindObjectOfType<QuestionJudgeManager>().AddElement(element);
            }

            element.IsClear = (pool.Count == 0 && elementList.Count == 0);
        }

        void Emit()
        {
            if (pool.Count <= 0)
            {
                return;
            }

            // time counts up from zero after each emission; with an interval of 0.5, a ball leaves
            // about every half second, and at most one leaves per frame.
            if (time >= interval)
            {
                time = 0;
                Match3Attribute attribute = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                CreateElement(attribute);
            }
        }

        void DisposeElements()
        {
            if (disposeList.Count <= 0)
            {
                return;
            }

            foreach (var element in disposeList)
            {
                element.OnBreak();
            }

            // Broken balls stay in the scene until the reset destroys them.
            brokenList.AddRange(disposeList);
            disposeList.Clear();
        }

        void CheckThreeMatch()
        {
            List<Match3PuzzleElement> connectElements = new List<Match3PuzzleElement>();
            foreach (var element1 in elementList)
            {
                // Balls already taken into a group earlier in this pass are not used as new roots,
                // so each group is added once.
                if (disposeList.Contains(element1))
                {
                    continue;
                }

                GetConnectElements(element1, connectElements);
                // Only groups of three or more break, so a pair stays in play.
                if (connectElements.Count >= 3)
                {
                    disposeList.AddRange(connectElements);
                }

                connectElements.Clear();
            }

            // Iterating backwards keeps the indexes valid while items are removed.
            for (int i = elementList.Count - 1; i >= 0; i--)
            {
                if (disposeList.Contains(elementList[i]))
                {
                    elementList.RemoveAt(i);
                }
            }
        }

        void GetConnectElements(Match3PuzzleElement root, List<Match3PuzzleElement> results)
        {
            results.Add(root);

            // 周囲の円コライダー収集.
            var rootPos = root.transform.position;
            // The search radius is the scaled collider radius plus 5 percent, so balls that are
            // just touching are found; the overlap also returns the root's own collider, which the
            // Contains check skips.
            var colliders = Physics2D.OverlapCircleAll(rootPos, root.Radius * root.transform.localScale.x * 1.05f);

            // 検索し, 繋がってて, 属性が同じだったらその子で更に判定.
            foreach (var collider in colliders)
            {
                var element = collider.gameObject.GetComponentInParent<Match3PuzzleElement>();
                if (element != null)
                {   
                    if (results.Contains(element))
                    {
                        continue;
                    }

                    // Only neighbours with the same attribute recurse, so the result is the
                    // connected group of one attribute, root included.
                    if (element.Attribute == root.Attribute)
                    {
                        GetConnectElements(element, results);
                    }
                }
            }
        }

        void InitPool()
        {
            // リストのコピー.
            pool = new List<Match3Attribute>(emissionPool);

            // シャッフル.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < emissionPool.Count; j++)
                {
                    int s = j;
                    // The swap target depends only on i and j; for three items and i = 0, it swaps
                    // positions 1 and 2 and then 2 and 1.
                    int t = (j + (i + j)) % emissionPool.Count;

                    var temp = pool[s];
                    pool[s] = pool[t];
                    pool[t] = temp;
                }
            }
        }

        void CreateElement(Match3Attribute attribute)
        {
            var obj = Instantiate(prefab);
            var element = obj.GetComponentInChildren<Match3PuzzleElement>();
            element.Init(attribute, colorTable.Find(x => x.attribute == attribute).color);
            obj.transform.parent = emissionRoot;
            obj.transform.localPosition = Vector3.zero;
            obj.SetActive(true);

            var r2d = obj.GetComponent<Rigidbody2D>();
            // Scaling the force by mass gives every ball the same acceleration, whatever its mass.
            r2d.AddForce(emitPower * r2d.mass);

            elementList.Add(element);
        }

        void OnReset()
        {
            // Broken balls are already out of elementList and kept in brokenList; they join
            // disposeList so both lists are destroyed for a full reset.
            disposeList.AddRange(brokenList);
            brokenList.Clear();
            foreach (var element in disposeList)
            {
                Destroy(element.gameObject);
            }

            foreach (var element in elementList)
            {
                Destroy(element.gameObject);
            }
            disposeList.Clear();
            elementList.Clear();

            pool.Clear();
            InitPool();
            // Resetting time makes the first ball wait a full interval again.
            time = 0;
        }
    }
}
