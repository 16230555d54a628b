using UnityEngine;

/// <summary>
/// てんぷら現象
/// </summary>
public class TenpuraObject : MonoBehaviour
{
}
