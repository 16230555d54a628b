using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics
{
	/// <summary>
	/// While enabled, fires a copy of the missile prefab every interval from its own position and
	/// rotation; expired missiles are destroyed, and disabling the emitter drops them all.
	/// </summary>
	public class MissileEmitter : MonoBehaviour
	{
		[SerializeField]
		private Missile prefab;

		[SerializeField]
		private float interval = 1f;

		[SerializeField]
		private MissileEmitData data = new MissileEmitData();

		private List<Missile> missiles = new List<Missile>();
		private float time;

		void Update()
		{
			for (int i = missiles.Count - 1; i >= 0; i--)
			{
				if (missiles[i] == null || missiles[i].IsDisabled)
				{
					if (missiles[i] != null)
					{
						Destroy(missiles[i].gameObject);
					}
					missiles.RemoveAt(i);
				}
			}

			time += Time.deltaTime;
			if (time >= interval)
			{
				time = 0;
				Emit();
			}
		}

		void Emit()
		{
			Missile missile = Instantiate(prefab, transform.position, transform.rotation);
			missile.gameObject.SetActive(true);
			missile.Init(data);
			missiles.Add(missile);
		}

		void OnDisable()
		{
			foreach (var missile in missiles)
			{
				if (missile != null)
				{
					Destroy(missile.gameObject);
				}
			}
			missiles.Clear();
			time = 0;
		}
	}
}
