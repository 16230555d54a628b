/*
 * Moves target between its starting position and surface according to a fill fraction, contents,
 * which rises while particles hit this object and drains otherwise.
 */
using UnityEngine;

/// <summary>
/// パーティクル水エリア
/// </summary>
public class WaterAreaOnParticleCollision : MonoBehaviour
{
    [SerializeField]
    private Vector3 surface;
    
    /// <summary>は出る量か </summary>
    [SerializeField]
    private float value;
    /// <summary>初期位置</summary>
    private Vector3 position;
	[SerializeField]
	private float contents;

	[SerializeField]
	private float atten;
    /// <summary>対象トランスフォーム </summary>
    [SerializeField]
    private Transform target;

    /// <summary>衝突中か</summary>
    private bool isCollisioned;

    void Start()
    {

		if (!ExtendUtil.IsInGame ()) {
			return;
		}
        position = target.position;
        GameObject.FindObjectOfType<QuestionBase>().RegisterResetDelegate(() =>
        {
            target.position = position;
            contents = 0f;
            isCollisioned = false;
        });
    }

    void Update()
    {
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		// contents stays within 0 to 1, so target never passes surface; at 0.5 it sits halfway.
		target.position = Vector3.Lerp (position, surface, contents);
		if (!isCollisioned) {
			contents = Mathf.Max (0, contents - atten * Time.deltaTime);
		}
		// Cleared every frame, so draining pauses only when a particle collision was reported
		// since the last Update.
		isCollisioned = false;
    }

    /// <summary>
    /// パーティクルが衝突した時の処理
    /// </summary>
    /// <param name="other">パーティクル</param>
    private void OnParticleCollision(GameObject other)
    {
		// With value 0.5 and one collision report per frame, about two seconds of hits fill it
		// from 0 to 1.
		contents = Mathf.Min(1f, contents + value * Time.deltaTime);
		isCollisioned = true;
    }
}
