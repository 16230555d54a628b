/*
 * Settings for StateChangeManager: which triggers are on, as flags; whether they combine with And
 * or Or; the tags and thresholds each test reads; and the target state and rates that StateChanger
 * moves toward.
 */
using System;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class StateChangeParam
	{
		[EnumFlagsAttribute()]
		public StateChangeTrigger trigger;

		public enum TriggerCondition{
			And,
			Or,
		}
		public TriggerCondition condition;

		public string collisionTag;

		public string areaTag;

		public float requireSpeed;
		public float temperature;

		public bool isAboveTemperature = true;

		public StateChangeParamVelocity velocity;

		public StateChangeStateData data;
	}
}
