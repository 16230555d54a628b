/*
 * At start, tints every SpriteRenderer on this object and its active children with one fixed dark
 * green.
 */
using UnityEngine;

public class AreaEffectorArea : MonoBehaviour {
    // 色指定用の定数
    public static readonly Color32 areaColor = new Color32(0, 79, 40, 255);

    void Start () {
        // 子の描画オブジェクトを全部取得して，色を変更する
        SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer spriteRenderer in spriteRenderers) {
            spriteRenderer.color = areaColor;
        }
	}
}
