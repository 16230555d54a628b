/*
 * Marks a piece moved into a split body and remembers its original body; OnReset returns it there
 * and removes the marker.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class DrawObjectBreakTarget : MonoBehaviour
	{
		[SerializeField]
		private Rigidbody2D src;

		public Rigidbody2D Src { get { return src; } }

		public void Init(Rigidbody2D src)
		{
			this.src = src;
		}
		
		public void OnReset()
		{
			transform.parent = src.transform;
			Destroy(this);
		}
	}
}
