/*
 * Holds a global gravity mode. GravityScale turns it into 1 for DEFAULT or -1 for REVERSE, and
 * IsAbnormalGravity is true for any mode other than DEFAULT.
 */
using UnityEngine;

/// <summary>
/// 重力の状態。書いた線の重力スケールと問題文の色に反映される。
/// </summary>
public class GravityManagerScript : SingletonScript<GravityManagerScript>
{
	public enum Gravity
	{
		DEFAULT,		//通常
		REVERSE,		//逆さま
	}

	private Gravity m_Gravity = Gravity.DEFAULT;

	/// <summary>書いた線の剛体に掛ける重力スケール</summary>
	public float GravityScale
	{
		get { return m_Gravity == Gravity.REVERSE ? -1f : 1f; }
	}

	/// <summary>重力異常（通常以外）かどうか</summary>
	public bool IsAbnormalGravity
	{
		get { return m_Gravity != Gravity.DEFAULT; }
	}

	public void SetGravity( Gravity _gravity )
	{
		m_Gravity = _gravity;
	}
}
