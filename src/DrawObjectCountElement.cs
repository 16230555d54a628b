/*
 * Registers a question element that is clear when the number of distinct drawn shapes touching
 * this object equals requireCount, or reaches it when isAboveCount is set. Hit callbacks keep a
 * per-shape tally of touching pieces, Update turns the tally into the clear state each frame, and
 * a reset empties the tally.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawObjectCountElement : MonoBehaviour
{
    public int requireCount = 1;

    public bool isAboveCount;

    private QuestionElement element;

    /// <summary>
    /// Keyed by the instance ID of a shape's draw root, so many touching pieces of one shape count
    /// as a single shape.
    /// </summary>
    private Dictionary<int, int> hittedList = new Dictionary<int, int>();

    void Start ()
    {
        if(!ExtendUtil.IsInGame())
        {
            return;
        }
        QuestionJudgeManager qjudge = GameObject.FindObjectOfType<QuestionJudgeManager>();

        element = QuestionElement.Create(this.gameObject);
        element.AllDeleteOnClearEvents();
        qjudge.AddElement(element);
        element.AddOnHitAction(OnEnter, OnExit);

        element.AddOnResetAction(OnReset);
    }
	
	void Update ()
    {
        if(element == null)
        {
            return;
        }

        if(isAboveCount)
        {
            // Example: requireCount 2 with three shapes touching is clear here, but not in the
            // exact-count branch below.
            element.IsClear = hittedList.Count >= requireCount;
        }
        else
        {
            element.IsClear = hittedList.Count == requireCount;
        }

    }

    // オブジェクトに触れたことがある。
    void OnEnter(Collider2D collider)
    {
        GameObject hitObj = GetDrawObject(collider);

        if (hitObj == null)
        {
            return;
        }

        int id = hitObj.GetInstanceID();
        if (!hittedList.ContainsKey(id))
        {
            hittedList.Add(id, 0);
        }
        // The value counts the shape's pieces that touch.
        hittedList[id] += 1;
    }

    // オブジェクトから離れた。
    void OnExit(Collider2D collider)
    {
        GameObject hitObj = GetDrawObject(collider);

        if (hitObj == null)
        {
            return;
        }

        int id = hitObj.GetInstanceID();
        // An exit for a shape that never entered is ignored, so no tally goes below zero.
        if (!hittedList.ContainsKey(id))
        {
            return;
        }
        // The shape is removed once its last touching piece leaves.
        hittedList[id] -= 1;

        if (hittedList[id] == 0)
        {
            hittedList.Remove(id);
        }


    }

    private GameObject GetDrawObject(Collider2D collider)
    {
        GameObject targetObj = collider.gameObject;
        // Only untagged pieces whose direct parent is tagged draw_root qualify; the parent is
        // returned so all pieces of one shape share a key.
        if(targetObj.tag != "Untagged")
        {
            return null;
        }
        if(targetObj.transform.parent == null)
        {
            return null;
        }
        GameObject parentObj = targetObj.transform.parent.gameObject;
        if(parentObj.tag != "draw_root")
        {
            return null;
        }
        return parentObj;
    }

    private void OnReset(int n)
    {
        hittedList.Clear();
    }
}
