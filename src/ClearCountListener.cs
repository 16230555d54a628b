/*
 * Keeps one static flag shared by every instance. It is false between OnClearCountStart and
 * OnClearCountFinish, and Reset forces it back to true.
 */
using UnityEngine;

/// <summary>
/// クリアカウンターの有効・無効を切り替えるコンポーネント
/// </summary>
/// <remarks>
/// チュートリアルのキー入力に対応して組んだため、チュートリアルの途中からプレイしようとしたらバグるかも
/// </remarks>
public class ClearCountListener : MonoBehaviour {
    private static bool m_IsEnableReset = true;
    public  static bool IsEnableReset { get { return m_IsEnableReset; } }

    public static void Reset() { m_IsEnableReset = true; }

    public void OnClearCountStart() { m_IsEnableReset = false; }

    public void OnClearCountFinish() { m_IsEnableReset = true; }
}
