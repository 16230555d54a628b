/*
 * Tweens the transform's scale, position or Euler rotation, or the SpriteRenderer's color, over
 * time, with at most one running tween per kind. Each Animate method takes the current value as
 * the start, wraps a lerp in a closure and stores it by kind. This replaces any tween of that kind
 * without calling its end callback. Update advances every tween by frame time, applies the clamped
 * progress, then removes and reports each tween that reaches 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 拡大・色・位置・回転を時間をかけて変化させるアニメーション
/// 同じ種類のアニメーションは後から指定したものに置き換わる
/// </summary>
public class AnimationNode : MonoBehaviour
{
	private enum Kind
	{
		SCALE,
		COLOR,
		POSITION,
		ROTATION,
	}

	private class Animation
	{
		public float duration;
		public float elapsed;
		public Action<float> apply;		// 進行度(0～1)を反映する
		public Action onEnd;
	}

	private Dictionary<Kind, Animation> m_Animations = new Dictionary<Kind, Animation>();

	public void AnimateScale( Vector2 _scale, float _time, Action _onEnd = null )
	{
		Vector3 from = transform.localScale;
		// Z is kept from the current scale because only a 2D target is given.
		Vector3 to = new Vector3(_scale.x, _scale.y, from.z);
		Add(Kind.SCALE, _time, _t => transform.localScale = Vector3.Lerp(from, to, _t), _onEnd);
	}

	/// <summary>SpriteRendererの色を変化させる</summary>
	public void AnimateColor( Color _color, float _time, Action _onEnd = null )
	{
		SpriteRenderer _renderer = GetComponent<SpriteRenderer>();
		Color from = _renderer.color;
		Add(Kind.COLOR, _time, _t => _renderer.color = Color.Lerp(from, _color, _t), _onEnd);
	}

	public void AnimatePosition( Vector3 _position, float _time, Action _onEnd = null )
	{
		Vector3 from = transform.position;
		Add(Kind.POSITION, _time, _t => transform.position = Vector3.Lerp(from, _position, _t), _onEnd);
	}

	public void AnimateRotation( Vector3 _euler, float _time, Action _onEnd = null )
	{
		Vector3 from = transform.eulerAngles;
		// DeltaAngle takes the short way round: going from 350 to 10 degrees adds +20, not -340,
		// so at t = 1 the angle is set to 370, which is the same rotation as 10.
		Add(Kind.ROTATION, _time, _t => transform.eulerAngles = new Vector3(
			from.x + Mathf.DeltaAngle(from.x, _euler.x) * _t,
			from.y + Mathf.DeltaAngle(from.y, _euler.y) * _t,
			from.z + Mathf.DeltaAngle(from.z, _euler.z) * _t), _onEnd);
	}

	/// <summary>実行中のアニメーションを全て止める（終了時の処理は呼ばない）</summary>
	public void ClearAnimation()
	{
		m_Animations.Clear();
	}

	private void Add( Kind _kind, float _time, Action<float> _apply, Action _onEnd )
	{
		m_Animations[_kind] = new Animation { duration = _time, elapsed = 0f, apply = _apply, onEnd = _onEnd };
	}

	private void Update()
	{
		// Iterates a copy because apply or onEnd may call Add or ClearAnimation, which change the
		// dictionary.
		foreach (KeyValuePair<Kind, Animation> pair in new List<KeyValuePair<Kind, Animation>>(m_Animations))
		{
			Animation anim = pair.Value;
			anim.elapsed += Time.deltaTime;
			// A zero or negative duration finishes on the first frame with t = 1.
			float t = anim.duration > 0f ? Mathf.Clamp01(anim.elapsed / anim.duration) : 1f;
			anim.apply(t);
			// The identity check skips removal when a callback replaced this kind during the loop,
			// so the new tween is not dropped.
			if (t >= 1f && m_Animations.TryGetValue(pair.Key, out Animation current) && current == anim)
			{
				m_Animations.Remove(pair.Key);
				if (anim.onEnd != null)
				{
					anim.onEnd();
				}
			}
		}
	}
}
