/*
 * When a drawn shape's rigidbody enters the trigger, hands each of its pieces back to the object
 * pool and destroys the shape root.
 */
using UnityEngine;

public class DrawObjectReleaseArea : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Rigidbody2D rigid = ExtendUtil.GetRigidbody(collider.gameObject);
        if (rigid == null)
        {
            return;
        }
        if (!rigid.gameObject.tag.Equals("draw_root"))
        {
            return;
        }

        var childTransform = rigid.gameObject.transform;


        // The count is read once before the loop, and every pass takes the first child.
        int childCount = childTransform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            SingletonScript<ObjectPoolManagerScript>.Instance.ReleaseObject(
                ObjectPoolManagerScript.ObjKind.DRAW_OBJ, 
                childTransform.GetChild(0).gameObject);
        }
        Destroy(rigid.gameObject);
        
    }
}
