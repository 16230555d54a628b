/*
 * Turns an object into a bomb that expands to maxSize and changes colour over lifeTime once
 * ignited. It ignites when it touches a child of a "draw_root" object, or an object tagged
 * targetTag when useTag is set. While it expands, its own collision colliders are off and the area
 * collider is on, and each rigidbody the area reports gets one radial push scaled by its mass.
 * When the scale animation ends, the scaled object is hidden and disabled. Start must run in game
 * to record the original state and add the animation nodes, and ResetAction, registered with the
 * quest, restores that state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombObject : MonoBehaviour {

	[System.Serializable]
	public class ExplodeColorSettings {
		public SpriteRenderer targetRenderer;
		public Color explodeColor;
	}

	/// <summary>
	/// Holds the scale and colour captured in Start so ResetAction can put them back.
	/// </summary>
	private class LogInfo {
		public Vector3 scale;
		public Color color;
		public LogInfo(Vector3 scale, Color color) {
			this.scale = scale;
			this.color = color;
		}
	}

	public float power;
	public float lifeTime;
	public Vector2 maxSize;
	public GameObject centerOffset;
	public Collider2D areaCollider;
	public Collider2D[] bombCollision;
	public GameObject[] ignoreObjects;
	public string[] ignoreTags;
	public ExplodeColorSettings colorSettings;

	public bool useTag = false;
	public string targetTag;

	/// <summary>
	/// hasEffect is true only from Ignite until the scale animation finishes, but isExploded stays
	/// true until ResetAction.
	/// </summary>
	private bool hasEffect = false;
	private bool isExploded = false;

	private LogInfo log;
	/// <summary>
	/// Instance IDs of bodies already pushed, so each body is pushed at most once per ignition.
	/// </summary>
	private List<int> areadyHitted;
	private Rigidbody2D selfRigidbody;
	private AnimationNode scaleAnim;
	private AnimationNode colorAnim;
	/// <summary>
	/// The rigidbody's isKinematic value from Start, restored on reset because Ignite forces it
	/// kinematic.
	/// </summary>
	private bool isKinematicLog;

	public bool HasEffect {
		get { return hasEffect; }
	}
	public bool IsExploded {
		get { return isExploded; }
	}

	void Start () {
		// Outside the game only the colour defaults are filled in, so none of the runtime fields
		// that Ignite and ResetAction use are created.
		if (!ExtendUtil.IsInGame ()) {
			SetDefaulrColorSetting ();
			return;
		}

		SpriteRenderer renderer = colorSettings.targetRenderer;
		log = new LogInfo (
			gameObject.transform.localScale, 
			(renderer != null) ? renderer.color : Color.white);

		selfRigidbody = ExtendUtil.GetRigidbody(gameObject);
		areadyHitted = new List<int> ();

		// When a rigidbody is found, its object is the one that gets scaled and whose scale is
		// recorded; otherwise this object is scaled.
		if (selfRigidbody != null) {
			log.scale = selfRigidbody.gameObject.transform.localScale;
			scaleAnim = selfRigidbody.gameObject.AddComponent<AnimationNode> ();
			isKinematicLog = selfRigidbody.isKinematic;
		} else {
			scaleAnim = gameObject.AddComponent<AnimationNode> ();
		}

		if (renderer != null) {
			colorAnim = renderer.gameObject.AddComponent<AnimationNode> ();
		}

		EventTarget colliderEvent = areaCollider.gameObject.AddComponent<EventTarget> ();
		SetExplosionColliderEvent (colliderEvent);	
		// Starts disabled so the hit action cannot push anything before Ignite enables it.
		areaCollider.enabled = false;

		GameObject questObject = GameObject.FindGameObjectWithTag ("quest_main");
		QuestionBase question = questObject.GetComponent<QuestionBase> ();
		question.RegisterResetDelegate (ResetAction);
	}

    void OnCollisionEnter2D(Collision2D collision) {
		bool isRoot = false;

		// Both checks can pass on one contact, and the second Ignite then returns early because
		// hasEffect is already set.
		Transform parent = collision.collider.gameObject.transform.parent;
		if (parent != null) {
			isRoot = parent.gameObject.tag.Equals ("draw_root");
		}
			
		if (useTag && collision.collider.gameObject.tag.Equals (targetTag)) {
			Ignite ();	
		}

		if (isRoot) {
			Ignite ();	
		}
    }

	public void Ignite () {
		// A second call while the blast animation runs does nothing.
		if (hasEffect)
			return;

		hasEffect = true;
		isExploded = true;

		if (selfRigidbody != null) {
			// Holds the body still while it expands.
			selfRigidbody.isKinematic = true;
		}
			
		// On completion hasEffect clears, so later area hits push nothing, and SetStatus(false)
		// hides and disables the scaled object.
		scaleAnim.AnimateScale (maxSize, lifeTime, () => {
			hasEffect = false;
			SetStatus(false);
		});

		if (colorAnim != null) {
			colorAnim.AnimateColor (colorSettings.explodeColor, lifeTime);
		}

		// The solid colliders are swapped for the area collider, so bodies are pushed through the
		// hit action rather than by contact.
		foreach (Collider2D col in bombCollision) {
			col.enabled = false;
		}
		areaCollider.enabled = true;	
	}

	public void ResetAction() {
		// Undoes Ignite and the completion callback: clears the flags and hit list, stops the
		// animations, restores scale, colour and kinematic state, and switches from the area
		// collider back to the solid colliders.
		hasEffect = false;
		isExploded = false;
		SetStatus (true);
		areadyHitted.Clear ();

		scaleAnim.ClearAnimation ();
		if (colorAnim != null) {
			colorAnim.ClearAnimation ();
		}

		scaleAnim.gameObject.transform.localScale = log.scale;
		if (colorSettings.targetRenderer != null) {
			colorSettings.targetRenderer.color = log.color;
		}
			
		if (selfRigidbody != null) {
			selfRigidbody.isKinematic = isKinematicLog;
		}

		areaCollider.enabled = false;	

		foreach (Collider2D col in bombCollision) {
			col.enabled = true;
		}
	}

	public void SetStatus (bool isActive) {
		// Acts on the scaled object, while the line renderer is looked up on this object and reset
		// or cut to match.
		GameObject target = scaleAnim.gameObject;

		Collider2D[] colliders = ExtendUtil.GetComponentList<Collider2D>(target);
		SpriteRenderer[] renderers = ExtendUtil.GetComponentList<SpriteRenderer>(target);

		foreach(Collider2D collide in colliders) {
			collide.enabled = isActive;
		}
		foreach(SpriteRenderer render in renderers) {
			render.enabled = isActive;
		}

		AnchoredJointLineRenderer line = gameObject.GetComponent<AnchoredJointLineRenderer> ();
		if (line != null) {
			if (isActive)
				line.Reset ();
			else
				line.Cut ();
		}
	}
		
	private void SetExplosionColliderEvent(EventTarget colliderEvent) {		
		colliderEvent.AddOnHitAction((Collider2D collider) => {
			Rigidbody2D rigidbody = ExtendUtil.GetRigidbody(collider.gameObject);

			if (!IsTarget(rigidbody)) 
				return;
			
			// Hits that arrive after the scale animation ended are ignored.
			if (!HasEffect)
				return;
			
			Vector2 targetVector = CalcVector(rigidbody.gameObject);
			// Scaling by mass makes the acceleration equal power along the direction for any body;
			// for example, power 10, mass 2 and a target straight to the right give a force of
			// (20, 0).
			Vector2 force = targetVector * power * rigidbody.mass;
			rigidbody.AddForce(force);
			areadyHitted.Add (rigidbody.gameObject.GetInstanceID());
		});
	}

	private bool IsTarget(Rigidbody2D rigidbody) {
		if (rigidbody == null) {
			return false;
		}

		GameObject targetObject = rigidbody.gameObject;
		if (areadyHitted.IndexOf (targetObject.GetInstanceID ()) > -1) {
			return false;
		}
			
		// Ignore objects and tags are matched against the body's object and its direct children
		// only, not deeper descendants.
		foreach (GameObject ignoreObject in ignoreObjects) {
			if (ignoreObject.GetInstanceID () == targetObject.GetInstanceID ()) {
				return false;
			}
			for (int i = 0; i < targetObject.transform.childCount; i++) {
				GameObject c = targetObject.transform.GetChild (i).gameObject;
				if (ignoreObject.GetInstanceID () == c.GetInstanceID ()) {
					return false;
				}
			}
		}

		foreach (string ignoreTag in ignoreTags) {
			if (ignoreTag.Equals (targetObject.tag)) {
				return false;
			}
			for (int i = 0; i < targetObject.transform.childCount; i++) {
				GameObject c = targetObject.transform.GetChild (i).gameObject;
				if (ignoreTag.Equals (c.tag)) {
					return false;
				}
			}

		}
		return true;
	}

	private Vector2 CalcVector(GameObject obj){
		var position1 = (Vector2)gameObject.transform.position;

		if (centerOffset != null) {
			// The offset object's world position is the blast centre.
			position1.x = centerOffset.gameObject.transform.position.x;
			position1.y = centerOffset.gameObject.transform.position.y;
		}

		var position2 = (Vector2)obj.transform.position;
		// Atan2 followed by Cos and Sin gives the unit vector from the centre to the target:
		// centre (0,0) and target (3,4) give about (0.6, 0.8), and equal positions give (1, 0).
		var rad = Mathf.Atan2 (position2.y - position1.y, position2.x - position1.x);

		Vector2 vector = new Vector2 (Mathf.Cos (rad), Mathf.Sin (rad));
		return vector;
	}

	private void SetDefaulrColorSetting() {
		var renderer = gameObject.GetComponent<SpriteRenderer> ();

		if (colorSettings == null) {
			colorSettings = new ExplodeColorSettings ();	
		}

		// A default is set only when no renderer was assigned, and the default explode colour is
		// the sprite's own colour with alpha 0, so the bomb fades out.
		if (renderer != null && colorSettings.targetRenderer == null) {
			colorSettings.targetRenderer = renderer;
			colorSettings.explodeColor = new Color (renderer.color.r, renderer.color.g, renderer.color.b, 0f);
		}
	}
}
