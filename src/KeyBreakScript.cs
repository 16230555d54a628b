/*
 * Animates a lock key icon breaking away. KeyBreakRequest optionally reparents this component's
 * RectTransform and starts a coroutine that throws the icon in a random direction with a random
 * spin. The coroutine pulls the icon down a little more each frame until it falls below world y
 * -10, then hides it and invokes the end callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class KeyBreakScript : MonoBehaviour 
{
	[SerializeField] private GameObject m_LockKeyIcon;

	[Header("Animation Random Params")]
	[SerializeField, Header("index 0:min 1:max")] private List<float> m_Speed;
	/// <summary>
	/// Element 0 holds the x range and element 1 the y range, each stored as (min, max) in a
	/// Vector2.
	/// </summary>
	[SerializeField] private List<Vector2> m_Direction;


	private RectTransform m_SelfTrans;
	private float m_Rotation = 0f;

	private void Awake()
	{
		m_SelfTrans = (RectTransform)this.transform;
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        m_Rotation = 0f;
    }

	/// <summary>
	/// キーが壊れるアニメ開始要求
	/// </summary>
	/// <param name="_parent">親</param>
	/// <param name="_end">終了時のコールバック</param>
    public void KeyBreakRequest(Action _end, RectTransform _parent)
	{
		if (_parent != null) 
		{
			// worldPositionStays true keeps the icon where it already appears on screen.
			m_SelfTrans.SetParent(_parent, true);
		}
		StartCoroutine(KeyBreakExec(_end));
	}

    /// <summary>
    /// キーが壊れるアニメ
    /// </summary>
    private IEnumerator KeyBreakExec(Action _end)
    {
		float _rotate = 0f;
		float _speed = UnityEngine.Random.Range(m_Speed[0], m_Speed[1]);
		Vector3 _direction = new Vector3(UnityEngine.Random.Range(m_Direction[0].x, m_Direction[0].y), UnityEngine.Random.Range(m_Direction[1].x, m_Direction[1].y), 0f);
        RectTransform _rect = (RectTransform)m_LockKeyIcon.transform;

		while (true)
		{
			// Speed is added per frame without deltaTime, so the spin rate follows the frame rate.
			_rotate += _speed;
			if (_rotate >= 360f) 
			{
				_rotate = 0f;
			}

			Vector3 _pos = _direction;
			// This is gravity: the y velocity drops by deltaTime each frame, about 0.0167 at 60
			// fps, so the key arcs and then falls.
			_pos.y += -1f * Time.deltaTime;
            _direction = _pos;

			_rect.position += _direction;
			_rect.rotation = Quaternion.Euler(0f, 0f, _rotate);

			// The loop exits only once the icon has dropped below world y -10.
			if (_rect.position.y < -10f) {
				break;
			}
			yield return 0;
		}

        m_LockKeyIcon.SetActive(false);

		_end();
    }
}
