/*
 * Keeps its Rigidbody2D kinematic and still until ReleaseRigidbody is called, and locks it again
 * whenever the main question object resets. The body is looked up on first use and cached, and
 * every method does nothing when no body is found. Subclasses add reset behaviour by overriding
 * OnResetAction, which runs after relocking.
 */
using UnityEngine;

/// <summary>
/// 解放されるまで剛体を止めておくオブジェクト。問題のリセットで再び止まる。
/// </summary>
public class LockedObject : MonoBehaviour
{
	private Rigidbody2D m_Body;

	private Rigidbody2D Body
	{
		get
		{
			if (m_Body == null)
			{
				m_Body = gameObject.GetRigidbody();
			}
			return m_Body;
		}
	}

	public bool IsKinematic
	{
		get { return Body != null && Body.isKinematic; }
	}

	public void SetColor( Color _color )
	{
		ExtendUtil.SetColor(gameObject, _color);
	}

	public virtual void ReleaseRigidbody()
	{
		if (Body != null)
		{
			Body.isKinematic = false;
		}
	}

	public virtual void LockRigidbody()
	{
		if (Body != null)
		{
			Body.isKinematic = true;
			Body.velocity = Vector2.zero;
			Body.angularVelocity = 0f;
		}
	}

	protected virtual void Start()
	{
		LockRigidbody();

		QuestionBase question = GameObject.FindGameObjectWithTag(GameData.QUEST_MAIN_TAG).GetComponent<QuestionBase>();
		question.RegisterResetDelegate(() =>
		{
			LockRigidbody();
			OnResetAction();
		});
	}

	public virtual void OnResetAction()
	{
	}
}
