/*
 * Keeps a shared count of open requests to disable drawing, and keeps the PhysicsDrawManagerScript
 * draw mode off while any request is open. Instance finds or creates the one holder of that count.
 */
using UnityEngine;

public class InputValidator : MonoBehaviour
{
    [SerializeField]
    private int refCount;

    public static InputValidator Instance
    {
        get
        {
            // Searches the scene on every access. When none exists, it creates one and places it
            // under the quest_main object if that object is present, otherwise at the scene root.
            var exist = GameObject.FindObjectOfType<InputValidator>();
            if (exist == null)
            {
                GameObject manager = new GameObject("InputValidator");

                var questMain = GameObject.FindGameObjectWithTag("quest_main");
                if (questMain != null)
                {
                    manager.transform.parent = questMain.transform;
                }

                exist = manager.AddComponent<InputValidator>();
            }

            return exist;
        }
    }

    public bool Value
    {
        get
        {
            return SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode;
        }
        set
        {
            // Each false adds a request and each true removes one, never going below zero. Two
            // falses then one true leave 1 with drawing off, and a second true reaches 0 and turns
            // drawing back on.
            if (value == false)
            {
                this.refCount++;
            }
            else
            {
                this.refCount = Mathf.Max(0, this.refCount - 1);
            }

            if (this.refCount == 0)
            {
                SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = true;
            }
            else
            {
                SingletonScript<PhysicsDrawManagerScript>.Instance.IsValidDrawMode = false;
            }
        }
    }
}
