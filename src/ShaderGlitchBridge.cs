/*
 * Copies glitch parameters from public fields into the shader properties of a material every
 * frame. The material comes from the inspector or, if none is set there, from this object's
 * Renderer.
 */
using UnityEngine;

public class ShaderGlitchBridge : MonoBehaviour {
	// シェーダのプロパティをインスペクタから操作するためのpublic変数
	public float distotionPower, separationPower;
	public Vector2 uvOffset;
	public Rect clip;
	
	[SerializeField]
	private Material material;
	
	public float distotion = 0.1f, separation = 0.01f;
	
	private void Awake() {
		// materialが設定されていない場合、GameObjectのマテリアルを設定
        if (this.material == null) {
			// Renderer.material returns an instance owned by this renderer, so these changes do
			// not alter the shared asset.
			this.material = this.gameObject.GetComponent<Renderer>().material;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// materialが設定されていない場合はreturn
		if (this.material == null) {
			return;
		}
		
		// シェーダ側にインスペクタや外部から設定された値をセット
		material.SetFloat("_Distotion", distotion);
		material.SetFloat("_Separation", separation);
		material.SetFloat("_DistotionPower", distotionPower);
		material.SetFloat("_SeparationPower", separationPower);
		material.SetVector("_UVOffset", uvOffset);
		
		// Converts the rect to its min and max corners. For example, center (0.5, 0.5) and size
		// (0.2, 0.4) give _Clip (0.4, 0.3) and _ClipEnd (0.6, 0.7).
		material.SetVector("_Clip", new Vector2(clip.center.x - (clip.size.x / 2), clip.center.y - (clip.size.y / 2)));
		material.SetVector("_ClipEnd", new Vector2(clip.center.x + (clip.size.x / 2), clip.center.y + (clip.size.y / 2)));
	}
}
