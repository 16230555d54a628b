using System;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// How the missiles of an emitter fly; each missile reads it in Missile.Init.
	/// </summary>
	[Serializable]
	public class MissileEmitData
	{
		public float duration = 3f;		// seconds before a missile expires
		public float velocity = 5f;		// speed along the missile's up axis
		public float mass = 1f;
		public float gravityScale = 0f;
		public bool isHoming;			// turns toward the first object with targetTag
		public string targetTag;
	}
}
