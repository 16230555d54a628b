using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// Owns the boiling elements of a question: inits and resets them, and is told by each element
	/// when it boils.
	/// </summary>
	public class DouruDouru : MonoBehaviour
	{
		public DouruDouruData data;

		public List<DouruDouruElement> element;

		private bool isConnected;

		/// <summary>
		/// True once every element has boiled.
		/// </summary>
		public bool IsConnected
		{
			get { return isConnected; }
		}

		void Start()
		{
			foreach (var e in element)
			{
				e.Init(data);
			}
		}

		public void OnReset()
		{
			foreach (var e in element)
			{
				e.OnReset();
			}
			isConnected = false;
		}

		public void OnUpdateConnection()
		{
			isConnected = element.TrueForAll(e => e.IsBoiled);
		}
	}
}
