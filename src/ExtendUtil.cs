/*
 * Static helpers shared by the game scripts: Unity null checks, angle and vector math, component
 * lookups through hierarchies, collision ignoring between hierarchies, digit extraction, debug
 * rectangle drawing and a streaming asset path builder. IsInGame is the gate that the play-time
 * components check before doing anything. GetComponentList walks a hierarchy recursively and feeds
 * IgnoreChildlenCollisions.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExtendUtil
{
	/// <summary>
	/// 比較的に安全なnull比較
	/// </summary>
	public static bool IsUnityObjectNull( Object obj )
	{
		bool ret = false;
		try
		{
			// Reading name on a destroyed Unity object throws instead of returning, and the
			// catches turn that, or a plain null, into true.
			ret = ( obj.name == null );
		}
		catch( System.NullReferenceException )
		{
			ret = true;
		}
		catch( MissingReferenceException )
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// 役に立たない不毛な計算
	/// </summary>
	public static float CorrectRotation( float pR )
	{
		// Returns the angle's distance from zero in degrees: 350 gives 10, -30 gives 30, and 90
		// gives 90.
		float r = Mathf.Abs(pR);
		// transform.eulerAngles.z で取れる値は0~360であり-90.0fは返してくれない。
		// 引いた値が-89.9f位になるならそのまま返して、+ 360.0f位なら反転させる。
		if (r >= 180f)
		{
			r = Mathf.Abs(pR-360f);
		}
		return r;
	}

	public static float GetRadian( Transform _transform )
	{
		// The 90 degree shift makes a z rotation of 0 give pi/2 radians, which points straight up.
		float radian = _transform.localEulerAngles.z + 90f;
		return radian * Mathf.Deg2Rad;
	}

	/// <summary>
	/// 指定したGameObjectのSpriteRendererを色変更する
	/// </summary>
	public static SpriteRenderer SetColor( GameObject pObject, Color pColor )
	{
		SpriteRenderer renderer = pObject.GetComponent<SpriteRenderer>();
		if( renderer != null )
		{
			renderer.color = pColor;
		}
		return renderer;
	}

	/// <summary>
	/// GameObject に対してRigidbodyを取得
	/// 見つからなければ親を辿って上位に行く
	/// </summary>
	public static Rigidbody2D GetRigidbody( this GameObject pObject )
	{
		Rigidbody2D target = pObject.GetComponent<Rigidbody2D>();
		// Climbs parent by parent and stops at the first Rigidbody2D, or returns null from the
		// root.
		if( target != null || pObject.transform.parent == null)
		{
			return target;
		}
		else
		{
			return GetRigidbody( pObject.transform.parent.gameObject );
		}
	}

	/// <summary>
	/// 指定したオブジェクトの子以下まで含めたすべてのComponentを配列で返す
	/// </summary>
	public static T[] GetComponentList<T>( GameObject pObject ) where T : Component
	{
		List<T> childlen = new List<T>();
		// The object's own components come first, then each child's subtree in child order, so the
		// result is depth-first pre-order.
		T[] parts = pObject.GetComponents<T>();
		if( parts != null )
		{
			childlen.AddRange( new List<T>( parts ) );
		}

		// 子を走査
		if( pObject.transform.childCount > 0 )
		{
			Transform target_transform = pObject.transform;
			for( int i = 0; i < target_transform.childCount; i++ )
			{
				GameObject child = target_transform.GetChild( i ).gameObject;
				childlen.AddRange( new List<T>( GetComponentList<T>( child ) ) );
			}
		}
		return childlen.ToArray();
	}

	/// <summary>
	/// オブジェクト1と2の衝突の無効/有効を設定する。
	/// </summary>
	public static void IgnoreChildlenCollisions( this GameObject pObj0, GameObject pObj1, bool pFlag )
	{
		Collider2D[] cols0 = GetComponentList<Collider2D>( pObj0 );
		Collider2D[] cols1 = GetComponentList<Collider2D>( pObj1 );
		// Each collider pair across the two hierarchies is toggled, m times n calls; pFlag true
		// disables their collisions and false restores them.
		for( int i = 0; i < cols0.Length; i++ )
		{
			for( int j = 0; j < cols1.Length; j++ )
			{
				Physics2D.IgnoreCollision( cols0[i], cols1[j], pFlag );
			}
		}
	}

	/// <summary>
	/// 衝突を無効に
	/// </summary>
	public static void IgnoreChildlenCollisions( this GameObject pObj0, GameObject pObj1 )
	{
		IgnoreChildlenCollisions( pObj0, pObj1, true );
	}

	/// <summary>
	/// 文字列に含まれる数字のみを取り出して整数にする
	/// </summary>
	public static int GetIntFormString( string pString )
	{
		string ret = string.Empty;
		int num = 0;
		foreach( char c in pString )
		{
			// Each character is parsed as one digit: "stage12b" gives 12, a sign is dropped, and a
			// string with no digits makes int.Parse throw a FormatException.
			if( int.TryParse( string.Empty + c, out num ) )
			{
				ret += c;
			}
		}
		return int.Parse( ret );
	}

	/// <summary>
	/// 二点間の向きベクトルを取得する。
	/// </summary>
	public static Vector2 GetVectorBetweenCoords( Vector2 pCoord0, Vector2 pCoord1 )
	{
		// Unit vector pointing from pCoord1 toward pCoord0; (3,4) and (0,0) give (0.6, 0.8), and
		// equal points give (1, 0).
		float radian = Mathf.Atan2( pCoord0.y - pCoord1.y, pCoord0.x - pCoord1.x );
		return new Vector2( Mathf.Cos( radian ), Mathf.Sin( radian ) );
	}

	/// <summary>
	/// ローカルスケール x 親ローカルスケール の完成を返す
	/// </summary>
	/// <returns>The world scale.</returns>
	/// <param name="pObject">P object.</param>
	public static Vector2 GetWorldScale( GameObject pObject )
	{
		Vector2 scale = pObject.transform.localScale;
		GameObject parent = pObject;
		// Multiplies x and y by every ancestor's local scale and ignores rotation; a child at 2
		// under a parent at 0.5 gives 1.
		while( parent.transform.parent != null )
		{
			parent = parent.transform.parent.gameObject;
			scale.x *= parent.transform.localScale.x;
			scale.y *= parent.transform.localScale.y;
		}
		return scale;
	}

	public static AnimatorStateInfo GetAnimatorInfo( Animator pAnimator )
	{
		return pAnimator.GetCurrentAnimatorStateInfo(0);
	}

	public static bool IsInGame()
	{
		// A scene with no object tagged quest_main makes this throw rather than return false.
		return GameObject.FindGameObjectWithTag("quest_main").GetComponent<QuestionBase>() != null;
	}

	/// <summary>
	/// オブジェクトのレンダラとコライダを無効
	/// </summary>
	/// <param name="pObj">object</param>
	/// <param name="pIsActive">有効フラグ</param>
	public static void SetObjectActive( GameObject pObj, bool pIsActive )
	{
		// Both components must sit on pObj itself; the game object stays active.
		pObj.GetComponent<Collider2D>().enabled = pIsActive;
		pObj.GetComponent<SpriteRenderer>().enabled = pIsActive;
	}

	/// <summary>
	/// Unity に足りない 四角Draw
	/// </summary>
	public static void DrawRect( Vector2 center, Vector2 size, Color color, float duration = 0f )
	{
		Vector2 p1 = new Vector2( center.x - size.x / 2, center.y - size.y / 2 );
		Vector2 p2 = new Vector2( center.x + size.x / 2, center.y - size.y / 2 );
		Vector2 p3 = new Vector2( center.x + size.x / 2, center.y + size.y / 2 );
		Vector2 p4 = new Vector2( center.x - size.x / 2, center.y + size.y / 2 );
		// Edges run bottom-left, bottom-right, top-right, top-left and back, each drawn as one
		// debug line for duration seconds.
		Debug.DrawLine( p1, p2, color, duration );
		Debug.DrawLine( p2, p3, color, duration );
		Debug.DrawLine( p3, p4, color, duration );
		Debug.DrawLine( p4, p1, color, duration );
	}

	public static string GetStreamingAssetPath( string pFileName )
	{
				string path = string.Empty;
				// Builds a jar URL into the assets folder inside the archive at
				// Application.dataPath, the layout Android uses; pFileName is appended as given.
				path = "jar:file://" + Application.dataPath + "!/" + "assets/";
				path += pFileName;
				return path;
	}
}
