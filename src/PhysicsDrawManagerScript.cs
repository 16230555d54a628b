/*
 * Turns mouse-button drags into physics bodies made of pooled circle objects. While the button is
 * held over the draw area, Update passes world positions to DrawLine, which spaces the circles
 * out, ignores points that land on circles already placed, and calls Complement to fill wide gaps.
 * All circles of one press hang under a single root that CreateObject makes. On release, on quest
 * clear or when a gap fill is blocked, AddRigidComponent gives that root a Rigidbody2D, spends
 * stamina and moves its circles onto the ignore layer. m_State, m_IsCreateRoot and m_CreateParent
 * carry the stroke from frame to frame.
 */
using UnityEngine;
using System.Collections.Generic;
using jp.co.lanvivia.bakabonq.save;

public class PhysicsDrawManagerScript : SingletonScript<PhysicsDrawManagerScript>
{

	public const string QUESTION_LAYER = "QuestionLayer";
	public const string DRAW_LAYER     = "DrawAreaLayer";
	public const string VALID_DRAW_OBJECT_NAME = "DrawArea";
	public const string DEFAULT_DRAW_LAYER     = "Default";

	public const float CIRCLE_POS_Z    = -1.0f;

	public event System.Action EventExpireStamian = ()=>{};

	public PhysicsMaterial2D m_BouncinessBall;
	public PhysicsMaterial2D m_DefaultBall;

	[HideInInspector]
	public Camera renderCamera = null;

	[HideInInspector]
	public string ignoreDrawLayer = QUESTION_LAYER;

	[HideInInspector]
	public string defaultDrawLayer = DEFAULT_DRAW_LAYER;

	[HideInInspector]
	public float drawScale = 1;

	public static float massScale = 1.0f;

	enum State
	{
		IDLE,
		DRAW,
		COMPLEMENT,
		UNKNOWN
	}

	State m_State;

	Vector3 m_LastPos;
	GameObject m_CreateParent;
	int m_CheckCnt;
	Transform m_PrevObject;
	/// <summary>
	/// Counts points of the current stroke that landed on circles already placed; it affects only
	/// the mass clamp in AddRigidComponent.
	/// </summary>
	int m_AddMass;

	List<Transform> m_HistroyList;
	int m_DrawCnt;
	bool m_BouncinessMode;
	/// <summary>
	/// Set once a root exists for the current press and cleared only on release, quest clear or
	/// Reset, so a stroke that ended early cannot open a second root until the button is let go.
	/// </summary>
	bool m_IsCreateRoot;
	bool m_SpriteDefaultMode;
	bool m_ComplementFailed;
	public bool IsDrawing {
		get {
			return mIsDrawing;
		}
	}
	bool mIsDrawing = false;
	public int DrawCnt { get { return m_DrawCnt; } }
	public bool IsValidDrawMode { 
		get {
			return m_State == State.IDLE 
				&& mIsValidMode;
		} set {
			mIsValidMode = value;
		}
	}	

	bool mIsValidMode = true;

	public bool BouncinessMode
	{
		get { return m_BouncinessMode; }
		set { m_BouncinessMode = value; }
	}

	public bool SpriteDefaultMode
	{
		get { return m_SpriteDefaultMode; }
		set { m_SpriteDefaultMode = value; }
	}

	public Color drawColor = Color.white;

	void Awake()
	{
		if (this != Instance) {
			GameObject.Destroy(this.gameObject);
			return;
		}
		m_BouncinessMode = false;
		m_SpriteDefaultMode = false;

		DontDestroyOnLoad(this.gameObject);

		m_State = State.IDLE;
		m_CheckCnt = 0;
		m_DrawCnt = 0;
		m_PrevObject = null;

		m_HistroyList = new List<Transform>();
		m_IsCreateRoot = false;
	}

	// Use this for initialization
	void Start()
	{
		renderCamera = Camera.main;
	}

	// Update is called once per frame
	void Update()
	{
		if (!mIsValidMode) {
			return;
		}

		if (LayerManagerScript.Instance.ActiveLayer != LayerManagerScript.MainLayer.GAME) {
			return;
		}

		// A cleared question ends any open stroke at once, and the root latch is reset for the
		// next question.
		if (QuestionManagerScript.Instance.IsQuestClear()) {
			m_IsCreateRoot = false;
			ForceSuspensionDraw();
			return;
		}

		if (renderCamera == null) {
			renderCamera = Camera.main;
		}
		if (Input.GetKeyDown(KeyCode.Mouse0)) {
			if (!IsValidDrawMode) {
				return;
			}

			Vector2 touchPos = renderCamera.ScreenToWorldPoint(Input.mousePosition);
			CreateObject( touchPos );
		}
		else if( Input.GetKey(KeyCode.Mouse0) ){
			// Held frames that are not over a DrawAreaLayer collider place nothing, and stamina is
			// checked again on every frame that would draw.
			int layerMask = 1 << LayerMask.NameToLayer(DRAW_LAYER);
			Vector2 touchPos = renderCamera.ScreenToWorldPoint(Input.mousePosition);
			var colider = Physics2D.OverlapPoint(touchPos, layerMask);
			if( colider == null ){
				return;
			}

			if (!SaveDataManaged.systemData.IsRemainStamina()) {
				EventExpireStamian.Invoke();
				return;
			}

			DrawLine( touchPos );
		}
		else if( Input.GetKeyUp(KeyCode.Mouse0) ){
			AddRigidComponent();
			m_IsCreateRoot = false;
		}

	}

	void CreateObject( Vector3 _touch ){
		if( m_CreateParent == null && !m_IsCreateRoot ){
			int layerMask = 1 << LayerMask.NameToLayer(ignoreDrawLayer);
			var colider = Physics2D.OverlapCircle(_touch, 0.2f * drawScale, layerMask);
			if (colider != null) {
				return;
			}

			m_CreateParent = new GameObject("DRAW_ROOT");
			m_CreateParent.tag = "draw_root";
			if (defaultDrawLayer != DEFAULT_DRAW_LAYER) {
				m_CreateParent.layer = LayerMask.NameToLayer(defaultDrawLayer);
			}
			m_LastPos = Vector2.zero;
			m_AddMass = 0;
			m_HistroyList.Clear();
			m_IsCreateRoot = true;
		}
	}

	void DrawLine(Vector3 _touch){
		// Runs on every held frame, so a press that was refused near an obstacle can still open a
		// root once the pointer reaches a free spot, unless the latch is already set.
		CreateObject(_touch);
		if( m_CreateParent == null ){
			return;
		}

		if( _touch == m_LastPos ){
			return;
		}

		var dist = Vector3.Distance( _touch, m_LastPos );
		if( dist < 0.1f * drawScale){
			return;
		}

		// A point within 0.15 × drawScale of any circle in this stroke adds no circle; that circle
		// becomes the anchor for the next gap fill and m_AddMass grows, so retracing the line does
		// not thicken it.
		for( int i = 0, l = m_HistroyList.Count; i < l; i++ ){
			if( Vector3.Distance( m_HistroyList[i].position, _touch) < 0.15f * drawScale ){
				m_PrevObject = m_HistroyList[i];
				m_AddMass++;
				return;
			}
		}

		m_State = State.DRAW;
		PhysicsMaterial2D ball = m_DefaultBall;
		if( m_BouncinessMode == false ){
			ball = m_DefaultBall;
		}else{
			ball = m_BouncinessBall;
		}

		int layerMask = 1 << LayerMask.NameToLayer(ignoreDrawLayer);
		var colider = Physics2D.OverlapCircle(_touch, 0.22f * drawScale, layerMask);
		if (colider != null) {
			mIsDrawing = false;
			return;
		}
		mIsDrawing = true;


		var obj = ObjectPoolManagerScript.Instance.GetInstance(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, _touch, ball, drawColor, m_SpriteDefaultMode);
		if( obj == null ){
			AddRigidComponent();
			return;
		}
		

		obj.transform.localScale = new Vector2( 0.45f * drawScale, 0.45f * drawScale) ;

		if (defaultDrawLayer != DEFAULT_DRAW_LAYER) {
			obj.layer = LayerMask.NameToLayer(defaultDrawLayer);
		}
		if (m_PrevObject != null) {
			var len = (Vector3.Distance(obj.transform.position, m_PrevObject.position));
			// With drawScale 1, a new circle 0.6 from the previous one is past 0.25, so Complement
			// fills the gap; at 0.2 nothing is added.
			if ( len > 0.25f * drawScale ) {

				m_State = State.COMPLEMENT;
				m_ComplementFailed = Complement(_touch);
			}
		}

		// Complement finalizes the body when its path hits an obstacle, which leaves no root; the
		// new circle then goes back to the pool instead of into a released body.
		if( m_CreateParent == null ){
			ObjectPoolManagerScript.Instance.ReleaseObject(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, obj);
			m_State = State.IDLE;
			return;
		}

		m_HistroyList.Add(obj.transform);
		obj.transform.parent = m_CreateParent.transform;
		m_PrevObject = obj.transform;
		m_LastPos = _touch;
	}

	/// <summary>
	/// Fills the line from the previous circle toward dest, stepping 0.45 × drawScale × 0.75 / 2.
	/// With drawScale 1 the step is 0.16875, so a 0.5 gap gives (int)(0.5 / 0.16875) = 2 circles,
	/// at 0.16875 and 0.3375; DrawLine has already placed the circle at dest. Returns true only
	/// when the pool runs dry.
	/// </summary>
	bool Complement( Vector3 dest ){
		var start = m_PrevObject.position;

		Vector2 dir = dest - start;
		dir.Normalize();


		float baseScaleLen = 0.45f * drawScale;
		float prevScaleLen = baseScaleLen;
		prevScaleLen = prevScaleLen * .75f;
		float halfScaleLen = prevScaleLen / 2;
		var cnt = (int)(Vector2.Distance(start, dest) / halfScaleLen);

		Vector3 pos = start;
		pos.z = CIRCLE_POS_Z;
		int layerMask = 1 << LayerMask.NameToLayer(ignoreDrawLayer);
		for (int i = 0; i < cnt; i++) {
			pos.x += dir.x * halfScaleLen;
			pos.y += dir.y * halfScaleLen;

			// An obstacle within half the circle scale stops the fill and finalizes the body, so a
			// stroke cannot be dragged through other objects.
			var colider = Physics2D.OverlapCircle(pos, baseScaleLen / 2, layerMask);
			if (colider != null) {
				ForceSuspensionDraw();
				break;
			}

			PhysicsMaterial2D ball = m_DefaultBall;
			if (m_BouncinessMode == false) {
				ball = m_DefaultBall;
			}
			else {
				ball = m_BouncinessBall;
			}

			var obj = ObjectPoolManagerScript.Instance.GetInstance(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, pos, ball, drawColor, m_SpriteDefaultMode);
			if( obj == null ){
				return true;
			}
			obj.transform.localScale = new Vector2(baseScaleLen, baseScaleLen);
			if (defaultDrawLayer != DEFAULT_DRAW_LAYER) {
				obj.layer = LayerMask.NameToLayer(defaultDrawLayer);
			}
			obj.transform.parent = m_CreateParent.transform;

			m_HistroyList.Add(obj.transform);
		}

		return false;
	}

	void AddRigidComponent(){
		if (m_CreateParent == null) {
			return;
		}

		mIsDrawing = false;
		m_State = State.IDLE;

		if (m_CreateParent.transform.childCount == 0) {
			GameObject.Destroy(m_CreateParent);
			m_AddMass = 0;
			return;
		}

		m_DrawCnt++;
		if (!GameData.IsTutorial) {
			SaveDataManaged.systemData.UseStamina(1);
			SaveDataManaged.SaveSystemData();
		}
		Rigidbody2D body = m_CreateParent.AddComponent<Rigidbody2D>();
		// Mass is the circle count, set to 99 once circles plus retraced points reach 100: 80
		// circles with 25 retraces give 99, while 80 with 10 keep 80.
		int mass = m_CreateParent.transform.childCount;
		if (mass + m_AddMass >= 100) {
			mass = 99;
		}

		body.mass = mass * PhysicsDrawManagerScript.massScale;

		body.gravityScale = GravityManagerScript.Instance.GravityScale * drawScale;

		// Once on the ignore layer, these circles count as obstacles in every later overlap check.
		int childLayer = LayerMask.NameToLayer(ignoreDrawLayer);
		Transform parent = m_CreateParent.transform;
		for (int i = 0, l = parent.childCount; i < l; i++) {
			Transform child = parent.GetChild(i);
			child.gameObject.layer = childLayer;
		}

		m_CreateParent = null;
		m_PrevObject = null;
		m_ComplementFailed = false;
	}

	void ForceSuspensionDraw(){
		m_State = State.IDLE;
		AddRigidComponent();
	}


	public void Reset(){
		m_DrawCnt = 0;
		m_IsCreateRoot = false;
		ClearDrewObjects();
	}

	public void AddDrawCount(){
		m_DrawCnt++;
	}

	public void ClearDrewObjects(){
		GameObject[] roots = GameObject.FindGameObjectsWithTag("draw_root");
		for( int i = 0, l = roots.Length; i < l; i++ ){
			Transform parent = roots[i].transform;
			// The count is read once and index 0 is passed on every pass, so each release takes
			// the root's current first child.
			for( int j = 0, m = parent.childCount; j < m; j++ ){
				ObjectPoolManagerScript.Instance.ReleaseObject(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, parent.GetChild(0).gameObject);
			}

			GameObject.Destroy( roots[i] );
		}

		m_PrevObject = null;
	}

	public void InvalidTouchPos(){
		ForceSuspensionDraw();
	}

}
