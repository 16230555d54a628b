/*
 * Tracks which tags are touching an element and marks it boiled once every target tag has entered,
 * then tells the parent DouruDouru to update its connection. Init records the start position that
 * OnReset restores, along with clearing the boiled flag and tags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class DouruDouruElement : MonoBehaviour
	{
		private DouruDouruData data;
		[SerializeField]
		private bool isBoiled;

		public bool IsBoiled
		{
			get { return isBoiled; }
		}

		private List<string> enterTag = new List<string>();

		private Vector2 position;

		public void Init(DouruDouruData data)
		{
			this.data = data;
			position = transform.position;
			InitCollision();
		}

		public void OnTriggerStayAction(Collider2D collider)
		{
			// No reaction while a finger-connect target sits above this element.
			if (this.gameObject.GetComponentInParent<PhysicsFingerConnectTarget>() != null)
			{
				return;
			}

			if (enterTag.Contains(collider.gameObject.tag)) {}//既に同じタグに反応していれば終了
			else
			{
				enterTag.Add(collider.gameObject.tag);
				//データのタグに反応しているかチェック
				List<string> targetTagList = new List<string>(data.targetTag.Split(','));
				// Example: targetTag "hot,wet" boils only after both tags are in enterTag; any
				// missing tag returns early.
				foreach (var targetTag in targetTagList)
				{
					if (enterTag.Contains(targetTag)) {}
					else
					{
						return;
					}
				}

				if (IsBoiled) {}//既にONならなにもしない
				else
				{
					isBoiled = true;
					//親のコネクションをONにする。
					this.gameObject.GetComponentsInParent<DouruDouru>()[0].OnUpdateConnection();
				}
			}

		}
		public void OnTriggerExitAction(Collider2D collider)
		{
			//離れた時のみリストからはずす
			enterTag.Remove(collider.gameObject.tag);
		}

		public void OnReset()
		{
			transform.position = position;
			isBoiled = false;
			enterTag.Clear();
		}

		private void InitCollision()
		{
			var hitObjs = this.gameObject.GetComponentsInChildren<Collider2D>();
			foreach(var obj in hitObjs)
			{
				obj.gameObject.AddComponent<DouruDouruElementCollision>();
			}
		}


	}
}
