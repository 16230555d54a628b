/*
 * A Button that, after normal press handling, moves itself to the last sibling so it draws in
 * front of its siblings.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class uGUIOnPressFrontButton : Button
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // 自身を親オブジェクトの最後に設定して描画が一番手前になるようにします
        transform.SetAsLastSibling();
    }
}
