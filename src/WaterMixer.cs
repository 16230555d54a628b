/*
 * While this object is over the water area and a downward ray hits target, raises the water
 * surface each frame, tints the sprite by the area's share of added water, and keeps a particle
 * effect at the surface; otherwise the effect is hidden. Reset restores the base colour.
 */
using UnityEngine;

/// <summary>
/// 水混ぜ合わせ
/// </summary>
public class WaterMixer : MonoBehaviour
{
	[SerializeField]
	private float value;

	[SerializeField]
	private MaskedWaterAreaContents waterArea;
	[SerializeField]
	private GameObject target;
	[SerializeField]
	private GameObject effectTarget;
	[SerializeField]
	private LayerMask mask;
	[SerializeField]
	private SpriteRenderer spriteRenderer;
	[SerializeField]
	private Color baseColor;
	[SerializeField]
	private Color waterColor;
	[SerializeField]
	private GameObject effect;
	[SerializeField]
	private Transform surface;

	void Start()
	{
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		GameObject.FindObjectOfType<QuestionBase> ().RegisterResetDelegate (() => {
			spriteRenderer.color = baseColor;
		});
	}

	void Update()
	{
		if (!ExtendUtil.IsInGame ()) {
			return;
		}
		// UpSurface runs only when the x check passes, and it returns true only if the effect was
		// shown, so with effectTarget null the surface still rises while the effect is hidden
		// below.
		if (waterArea.IsXIn(transform.position.x) && UpSurface()) {
			return;
		}
		
		if(effect!=null && effect.activeInHierarchy){
			effect.SetActive(false);
		}
	}

	private bool UpSurface()
	{

		RaycastHit2D hit = Physics2D.Raycast(transform.position, new Vector2(0, -1), 10, mask.value);
		if (hit.collider != null && target.gameObject.GetInstanceID() == hit.collider.gameObject.GetInstanceID())
		{
			waterArea.UpSurface(value * Time.deltaTime);
			SetColor(waterArea);
			if(effectTarget!=null && effect != null){

				if(!effect.activeInHierarchy){
					effect.SetActive(true);
				}
				effect.transform.position = new Vector3(transform.position.x, surface.position.y);
				var particle = effect.GetComponent<ParticleSystem>();
				particle.startColor = CalcColor(waterArea);
				return true;
			}
		}
		return false;
	}

	private void SetColor(MaskedWaterAreaContents area)
	{
		spriteRenderer.color = CalcColor(area);
	}

	private Color CalcColor(MaskedWaterAreaContents area)
	{
		// Color.Lerp clamps the ratio to 0..1; Additional 2 of Contents 8 gives a colour a quarter
		// of the way to waterColor.
		return Color.Lerp(baseColor, waterColor, area.Additional / area.Contents);
	}

}
