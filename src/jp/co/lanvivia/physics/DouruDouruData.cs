/*
 * Holds the comma-separated tags an element must touch before it boils.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class DouruDouruData
	{
		public string targetTag;
	}
}
