/*
 * Shrinks an object once it is hit by a child of a draw_root object or by an object whose tag is
 * in validTags. The hit only arms a frame countdown; Update then starts a scale animation on an
 * AnimationNode added in Start, to the rigidbody's object when one is found, otherwise to this
 * one. The question's reset delegate clears the animation and restores the scale recorded in
 * Start.
 */
using UnityEngine;

public class ShrivelObject : MonoBehaviour {

    public static readonly Color32 DefaultColor = new Color32(0, 229, 255, 255);

    public string[] validTags;

    public Vector2 shriveledScale = new Vector2(0.2f, 0.2f);

    bool mIsShriveled;
    Vector2 mInitialScale;

    public bool IsShriveled { get { return mIsShriveled; } }

    public float lifeTime = 0.1f;

    int counter = -1;

    QuestionBase mQuestionObject;
    AnimationNode mAnimation;

    public static ShrivelObject[] InitAll(string pTag) {

        GameObject[] _objects = GameObject.FindGameObjectsWithTag(pTag);
        ShrivelObject[] _array = new ShrivelObject[_objects.Length];

        for (int i = 0; i < _objects.Length; i++) {

            ShrivelObject _component = _objects[i].AddComponent<ShrivelObject>();
            _array[i] = _component;
        }

        return _array;
    }

    void Shrivel() {

        mIsShriveled = true;
        counter = 1;
    }

    void Reset() {

        mIsShriveled = false;
        counter = -1;

        mAnimation.ClearAnimation();
        mAnimation.gameObject.transform.localScale = mInitialScale;
    }

    void Awake() {

        gameObject.GetComponent<SpriteRenderer>().color = DefaultColor;
    }

	void Start() {

        if (!ExtendUtil.IsInGame()) { return; }

        mQuestionObject = GameObject.FindGameObjectWithTag("quest_main").GetComponent<QuestionBase>();

        if (mQuestionObject != null) { mQuestionObject.RegisterResetDelegate(Reset); }

        Rigidbody2D _rigidbody = gameObject.GetRigidbody();

        if (_rigidbody != null) { mAnimation = _rigidbody.gameObject.AddComponent<AnimationNode>(); }
        else { mAnimation = gameObject.AddComponent<AnimationNode>(); }

        mInitialScale = mAnimation.gameObject.transform.localScale;
	}

	void OnCollisionEnter2D(Collision2D pCollision) {

        // mIsShriveled stays true until Reset, so each object shrinks at most once per round.
        if (mIsShriveled || !ExtendUtil.IsInGame()) { return; }

        GameObject _collideObject = pCollision.collider.gameObject;

        Rigidbody2D _rigidbody = _collideObject.GetRigidbody();

        bool _isHeadItem = false;
        if (_collideObject.transform.parent) { _isHeadItem = _collideObject.transform.parent.gameObject.tag.Equals("draw_root"); }

        if (_isHeadItem) { 

            Shrivel();

            return; 
        }

        if (IsValidObject(pCollision.collider.gameObject) && !mIsShriveled) { 

            Shrivel();
        }
	}

    bool IsValidObject(GameObject pObject) {

        if (validTags == null) { return false; }

        foreach (string tags in validTags) {

            if (tags.Equals(pObject.tag)) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Trace: Shrivel sets the counter to 1, the next Update lowers it to 0, and the one after
    /// starts the animation and leaves -1, which idles until the next Shrivel. With scale (1, 1),
    /// shriveledScale (0.2, 0.2) and lifeTime 0.1 the target scale is (0.2, 0.2), reached over 0.1.
    /// </summary>
    void Update() {

        if (counter == -1) { return; }

        if (counter == 0) {

            mAnimation.AnimateScale(new Vector2(mAnimation.gameObject.transform.localScale.x * shriveledScale.x, mAnimation.gameObject.transform.localScale.y * shriveledScale.y), lifeTime);
        }

        counter--;
    }
}
