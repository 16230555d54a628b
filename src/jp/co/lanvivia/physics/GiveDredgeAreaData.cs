/*
 * GiveDredgeArea settings: the tint colour, the tag to accept, and the Dredge settings passed to
 * each accepted body.
 */
using UnityEngine;
namespace jp.co.lanvivia.physics
{
	[System.Serializable]
	public class GiveDredgeAreaData
	{
		public Color color;
		public string targetTag;

		public DredgeData dredgeData;
	}
}
