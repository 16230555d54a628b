/*
 * Models liquid in a tilting container. Each frame it places area from the tilt and the fill
 * fraction contents, keeps it below the lower mouth point, and drains contents while the surface
 * is at the mouth and the tilt exceeds 10 degrees. UpSurface pours liquid in and tracks the poured
 * part in additional, which drains in proportion. Buoyancy density scales with contents. A reset
 * restores the fill from Start and the density.
 */
using UnityEngine;

public class MaskedWaterAreaContents : MonoBehaviour
{
	[SerializeField]
	private BuoyancyEffector2D effector;

	/// <summary>
	/// 水面のエリア
	/// </summary>
	[SerializeField]
	private GameObject area;

	/// <summary>
	/// 左
	/// </summary>
	[SerializeField]
	private GameObject left;
	/// <summary>
	/// 右
	/// </summary>
	[SerializeField]
	private GameObject right;

	[SerializeField]
	private Vector2 size;

	[SerializeField]
	private float value;

	[SerializeField]
	private float overflow;

	[SerializeField]
	private Transform surface;

	[Range(0, 1)]
	[SerializeField]
	private float contents = 1f;

	/// <summary>
	/// 注ぎ足された分を持っている
	/// </summary>
	private float additional;

	private float density;

	/// <summary>
	/// Never returns zero or less, so dividing by it stays finite; a fill of 0 reads as 0.01.
	/// </summary>
	public float Contents
	{
		get
		{
			if (contents <= 0)
			{
				return 0.01f;
			}
			return contents;
		}
	}

	public float Additional
	{
		get
		{
			return additional;
		}
	}

	private void Start()
	{
		if (!ExtendUtil.IsInGame())
		{
			return;
		}
		density = effector.density;

		// This local copy is captured by the reset delegate, so a reset restores the fill as it
		// was at Start.
		var contents = this.contents;
		var q = FindObjectOfType<QuestionBase>();
		q.RegisterResetDelegate(delegate
		{
			this.contents = contents;
			additional = 0;

			effector.density = density;
		});
	}

	void Update()
	{
		area.transform.localPosition = Vector3.zero;
		area.transform.eulerAngles = Vector3.zero;

		Vector3 point = DetectMouthPosition();


		//コップの傾きを求める。
		float rad = transform.eulerAngles.z * Mathf.Deg2Rad;
		float value = Mathf.Cos(rad);
		//sizeとの差異を求める。
		float ratio = 1 - Mathf.Abs(value);

		// The surface span blends from size.y when upright to size.x when tilted 90 degrees; for
		// example, size (2,4) at 90 degrees gives 4 * Lerp(1, 0.5, 1) = 2.
		float surface = size.y * Mathf.Lerp(1, size.x / size.y, ratio);
		//求めた差異を用いて高さを求める
		Vector3 position = area.transform.position;
		// A full container puts the centre surface/2 above the pivot; at half fill, +surface/2 -
		// surface/2 leaves it at the pivot.
		position = new Vector3(position.x, transform.position.y + surface / 2.0f - surface * (1 - contents), area.transform.position.z);
		area.transform.position = position;

		//反映する高さを計算

		{
			//現在値から補正
			Vector3 rotate = transform.eulerAngles;
			var angleZ = rotate.z;
			// Maps 0..360 onto -180..180, so a tilt of 350 reads as -10.
			if (angleZ >= 180)
			{
				angleZ -= 360;
			}

			if (area.transform.position.y > point.y)
			{
				//強制停止させる。
				area.transform.position = new Vector3(area.transform.position.x, point.y, area.transform.position.z);
			}



			if (Mathf.Abs(this.surface.position.y - point.y) < 0.01f && Mathf.Abs(angleZ) > 10)
			{
				// The drain rate is multiplied by 4 when the cosine of the tilt is ±1 and by 2 at
				// 90 degrees.
				float ratedValue = (Mathf.Abs(value) + 1) * 2;
				//口から減らしていく
				var beforeContents = contents;
				// amount is the poured share per unit of fill, taken before draining. For example,
				// contents 0.5 and additional 0.25 give 0.5; a drain of 0.1 then leaves additional
				// 0.2.
				var amount = Additional / Contents;
				contents = Mathf.Max(0, contents - this.value * Time.deltaTime * ratedValue);

				if (additional > 0)
				{
					additional -= (beforeContents - contents) * amount;
				}
			}


			effector.density = density * contents;

		}
	}

	private Vector3 DetectMouthPosition()
	{
		/*

		下記の条件からマージンを作って、飲むのか飲まないかを判定する
		これは高さにしか対応しない。
		１　→　口の位置の低いほうのY座標がAreaのY座標より大きい
		
		*/


		var leftPosition = left.transform.position;
		var rightPosition = right.transform.position;

		var point = leftPosition;

		//どのブロックが低いか？
		if (rightPosition.y < left.transform.position.y)
		{
			point = rightPosition;
		}


		return point;
	}

	/// <summary>
	/// 水面を上げる
	/// </summary>
	/// <param name="value">Value.</param>
	public void UpSurface(float value)
	{
		//additionalの算出方法
		var before = contents;
		// The fill is capped at 1, so additional counts only what fitted: 0.9 plus 0.3 adds 0.1.
		contents = Mathf.Min(1, contents + value);
		additional += contents - before;
	}

	public bool IsXIn(float x)
	{
		return x > left.transform.position.x && x < right.transform.position.x;
	}
}
