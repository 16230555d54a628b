/*
 * Editor-time placement helper. At start it lays out a grid of copies of the first prefab. The
 * other methods place prefab copies along a line or a circle, or move numbered vertex objects
 * around three named centers.
 */
using UnityEngine;

/// <summary>
/// このスクリプトは編集時用スクリプトです。
/// </summary>

public class EditUtil : MonoBehaviour
{
	public GameObject[] prefab;
	public Vector3[] vector3;

	void Start()
	{
		// pRow counts columns along x and pCol counts rows along y, so this creates 11 by 9, 99
		// copies.
		SetBlock( 11, 9 );
	}

	void OnGUI()
	{
	}

	/// <summary>
	/// 指定した半径で3つの円を結ぶ頂点に座標をセットします
	/// </summary>
	private void SetTriangle( float radius )
	{
		Vector2[] index = {
			GameObject.Find("center0").transform.position,
			GameObject.Find("center1").transform.position,
			GameObject.Find("center2").transform.position
		};

		// Row i lists the vertex numbers placed around center i, found by the name "v" plus the
		// number; vertices 1, 2 and 4 appear in two rows, so the later center sets their final
		// position.
		int[,] points = {
			{ 0, 1, 2 },
			{ 1, 5, 4 },
			{ 2, 4, 3 }
		};

		float[] correct_array = {
			-90f * Mathf.Deg2Rad,
			Mathf.PI/6f,
			150f * Mathf.Deg2Rad
		};

		// Offsets at -90, 30 and 150 degrees on a circle of the given radius; for radius 1 the
		// first is (0, -1).
		Vector2[] points_array = {
				new Vector2( Mathf.Cos( correct_array[0] ) * radius, Mathf.Sin( correct_array[0] ) * radius ),
				new Vector2( Mathf.Cos( correct_array[1] ) * radius, Mathf.Sin( correct_array[1] ) * radius ),
				new Vector2( Mathf.Cos( correct_array[2] ) * radius, Mathf.Sin( correct_array[2] ) * radius )
			};

		for( int i = 0; i < index.Length; i++ )
		{
			Vector2 c = index[i];
			for( int j = 0; j < points.GetLength(1); j++ )
			{
				GameObject target = GameObject.Find( "v" + points[i,j] );
				Debug.Log( "index = " + points[i,j]
						+ " count = " + j
						+ "pos = " + points_array[j]
						+ " _c = " + c );
				// The offset's x and y are swapped when added to the center, so (0, -radius) lands
				// at (c.x - radius, c.y); z is fixed at 1.
				target.transform.position = new Vector3( c.x + points_array[j].y, c.y + points_array[j].x, 1f );
			}
		}
	}

	private void SetBlock( int pRow , int pCol )
	{
		SpriteRenderer renderObj = prefab[0].GetComponentInChildren<SpriteRenderer>();
		// The sprite's world bounds size is the grid pitch, so neighbours touch; correct adds a
		// gap between cells and is zero here.
		Vector2 o_scale = renderObj.bounds.size;
		float correct = 0.0f;
		Debug.Log( o_scale );

		for( int y = 0; y < pCol; y++ )
		{
		for( int x = 0; x < pRow; x++ )
		{
			GameObject obj = Instantiate( prefab[0] );
			obj.transform.position = new Vector2( (o_scale.x + correct) * x, (o_scale.y + correct) * y);
		}
		}
	}

	void SetLinearBalls()
	{
		int pCount = 10;
		// Ten copies go up the y axis to vector3[0].y; for y = 5 they sit at 0.5, 1.0 and so on up
		// to 5.0.
		float pLength = vector3[0].y / pCount;
		for( int i = 0; i < pCount; i++ )
		{
			Vector2 size = new Vector2( 0, (i + 1) * pLength );
			GameObject obj = Instantiate( prefab[0] );
			obj.transform.position = size;
		}
	}

	void SetCircle()
	{
		float x_scale = 1.2f;
		int count = 8;
		int stop = 0;
		float angle = 45.0f;
		Vector3 center = GameObject.Find( "Center" ).transform.position;
		while( stop < count)
		{
			stop++;
			// The angle advances before use, so the eight copies go from 90 to 405 degrees in 45
			// degree steps, at radius 1.2 from the Center object, each rotated to its angle.
			angle = angle + (360f / count);
			float rad = angle * Mathf.Deg2Rad;
			GameObject obj = Instantiate( prefab[0] );
			obj.transform.position = new Vector2( center.x + (Mathf.Cos( rad ) * x_scale), center.y + (Mathf.Sin( rad ) * x_scale) );
			obj.transform.eulerAngles = new Vector3(0f,0f, angle);
		}
	}
}
