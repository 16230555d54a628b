/*
 * Serialized temperature settings; conduction is limited to 0 through 1 in the inspector, and the
 * bounds default to -273 and 100.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public class TemperatureData
	{
		[Range(0.0f, 1.0f)]
		public float conduction;

		public float temperature;

		public float ratio;

		public float coolVelocity;

		public float maxTemperature = 100.0f;

		public float minTemperature = -273.0f; // アブソリュールゼロ
	}
}
