/*
 * Dredge settings: the seconds of contact before a pickup, and the tag a body must carry.
 */
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[System.Serializable]
	public class DredgeData
	{
		public float requireTime;

		public string targetTag;
	}
}
