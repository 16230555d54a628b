/*
 * Serializable sticking settings: adhesion time, prefabs, the area collider and the tags to
 * ignore.
 */
using System;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	[Serializable]
	public struct AdhesiveData
	{
		// くっ付くまでにかかる時間
		public float adhereTime;

		// くっ付き機能を無視するゲームオブジェクト
		public string[] ignoreTagList;

		// 変形時に生成するプレハブ
		public GameObject adherePrefab;

		public GameObject areaPrefab;

		// くっ付きエリアコリジョン
		public AdhesiveAreaCollision areaCollider;

		/// <summary>
		/// Returns false when the object or its direct parent has any ignored tag; an empty list
		/// makes every object a target.
		/// </summary>
		public bool IsTarget(GameObject obj)
		{
			foreach (string tag in ignoreTagList)
			{
				if ((obj.tag == tag) ||
					(obj.transform.parent != null && obj.transform.parent.gameObject.tag == tag))
				{
					return false;
				}
			}
			return true;
		}
	}
}
