/*
 * Lowers a water surface as the container tilts past overflow degrees. current is the deepest drop
 * reached, kept within 0..1; tilt only raises it, UpSurface lowers it, and OnReset zeroes it. Each
 * frame, area sits at surface minus height * current above the pivot, and buoyancy density is
 * multiplied by 1 - current.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class MaskedWaterArea : MonoBehaviour
	{
		[SerializeField]
		private GameObject area;
		[SerializeField]
		private float height;
		[SerializeField]
		private float surface;
		[SerializeField]
		private float overflow;
		[SerializeField]
		private BuoyancyEffector2D effector;
		[SerializeField]
		private float effectDensity;

		private float current;

		private float original;

		public float OriginalRatio
		{
			get
			{
				return 1 - original;
			}
		}

		public float CurrentRatio
		{
			get
			{
				return 1 - current;
			}
		}

		void Update()
		{
			area.transform.eulerAngles = Vector3.zero;
			Vector3 position = area.transform.position;

			//傾きが0 - 180
			var rotate = Mathf.Abs(transform.eulerAngles.z);

			// The tilt is folded into 0..180. For example, 300 becomes 60; with overflow 30 that
			// leaves 30, so ratio is 1/3. Tilts over 120 with that overflow give more than 1 and
			// are capped.
			if (rotate > 180)
			{
				rotate = Mathf.Abs(rotate - 360);
			}

			//制限値以上ならそれを引いた値を用いる
			rotate = Mathf.Max(0, rotate - overflow);

			//0 - 1に変更
			float ratio = Mathf.Abs(rotate) / 90;
			//OrginalRatioに登録
			if (ratio > original)
			{
				original = ratio;
			}
			//最大値で計算して、既存値と比較して初期化
			current = Mathf.Max(current, ratio);
			//１以上は不可
			current = Mathf.Min(1, current);
			//０以下は不可
			current = Mathf.Max(0, current);

			//位置を求める
			position = new Vector3(transform.position.x, transform.position.y + surface - height * current, transform.position.z);

			area.transform.position = position;

			if (effector != null)
			{
				effector.density = effectDensity * (1 - current);
			}
		}

		public void OnReset()
		{
			current = 0;
		}


		public void UpSurface(float value)
		{
			current = Mathf.Max(0, current - value);
		}
	}
}
