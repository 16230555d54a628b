/*
 * Splits drawn shapes into separate pieces: with isTrigger set, each frame every piece overlapping
 * the box is moved into its own new "Divided" body, and a collision with an unsplit shape splits
 * all its pieces at once. Moved pieces get a DrawObjectBreakTarget remembering their original
 * body. OnReset returns them and destroys the created bodies, while ReleaseDrawObjects sends the
 * pieces to the object pool instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.lanvivia.physics
{
	public class DrawObjectBreakArea : MonoBehaviour
	{
		public bool isTrigger = true;

		/// <summary>
		/// Markers for every moved piece, and the bodies created to hold them; all three lists are
		/// emptied by OnReset.
		/// </summary>
		private List<DrawObjectBreakTarget> targetList = new List<DrawObjectBreakTarget>();
		private List<Rigidbody2D> breaked = new List<Rigidbody2D>();
		private List<GameObject> generated = new List<GameObject>();

		private void Update()
		{
			if (!isTrigger)
			{
				return;
			}
			Rect rect = GetRect();

			// A zero direction makes the cast an overlap test of the box, centered on the collider
			// and rotated by this object's z angle.
			RaycastHit2D[] draws = Physics2D.BoxCastAll(new Vector2(rect.x, rect.y), new Vector2(rect.width, rect.height), this.transform.eulerAngles.z, Vector2.zero);
			int count = 0;
            GameObject obj;
            Rigidbody2D body;
            foreach (RaycastHit2D ray in draws)
			{
                if (ray.collider.transform.parent == null)
                {
                    continue;
                }
                obj = ray.collider.transform.parent.gameObject; 
                // Moved pieces hang under a quest_item Divided body, so this test skips them on
                // later frames.
                if (ray.collider.isTrigger || obj.tag != "draw_root")
                {
                    // note:除外フラグの立っているものは無視
                    continue;
                }
                if (ray.collider.transform.parent.childCount <= 1)
                {// note:除外フラグの立っているものは無視
                    continue;
				}
				count++;

                if (BreakDrawObject(ray.collider))
                {
                    body = obj.GetComponent<Rigidbody2D>();
                    if (!breaked.Contains(body))
                    {
                        breaked.Add(body);
                    }

                }
			}
            // With nothing left in the box, the record of split bodies is dropped.
            if (count == 0)
            {
                if (breaked.Count > 0)
                {
                    breaked.Clear();
                }
            }
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
            Rigidbody2D body = collision.collider.gameObject.GetComponentInParent<Rigidbody2D>();
			if (body == null)
			{
				return;
			}
			if (body.gameObject.tag != "draw_root" && body.gameObject.tag != "quest_item")
			{
				return;
			}
            if(body.gameObject.transform.childCount <= 1)
            {// note:除外フラグの立っているものは無視
                return;
            }
            // Created bodies are named Divided, so only original shapes split here.
            if(body.gameObject.name != "DRAW_ROOT")
            {// note:変形後は無視
                return;
            }

            var colliders = body.gameObject.GetComponentsInChildren<Collider2D>();

            foreach(var col in colliders)
            {
                Create(body, col);
            }
		}

		/// <summary>
		/// Example: position (2, 1), offset (0.5, 0), size (2, 1) and scale (3, 1) give center
		/// (2.5, 1) and size 6 by 1; the offset is not scaled.
		/// </summary>
		private Rect GetRect()
		{
			Rect rect = new Rect();
			BoxCollider2D col = this.gameObject.GetComponent<BoxCollider2D>();
			rect.x = this.transform.position.x + col.offset.x;
			rect.y = this.transform.position.y + col.offset.y;
			rect.width = col.size.x * this.transform.localScale.x;
			rect.height = col.size.y * this.transform.localScale.y;
			return rect;
		}

		private bool BreakDrawObject(Collider2D collider)
		{
            Rigidbody2D root = collider.gameObject.GetComponentInParent<Rigidbody2D>();
            if (root == null)
            {
                return false;
            }
            if (root.gameObject.tag != "draw_root")
            {
                return false;
            }

            Create(root, collider);

            return true;
		}

		private void DevideDrawObject(Rigidbody2D root)
		{
			// Collects the pieces linked to the first child and moves them together into one new
			// body.
			List<GameObject> group = new List<GameObject>();
			DetectGroup(root.transform.GetChild(0).gameObject, group);
            List<Collider2D> cols = new List<Collider2D>();

            foreach (GameObject obj in group)
            {
                Collider2D col = obj.GetComponent<Collider2D>();
                cols.Add(col);
            }

			{
                Create(root, cols);
			}
		}

		private void Create(Rigidbody2D body, Collider2D collider)
        {
            Create(body, new List<Collider2D>( new Collider2D[]{ collider } ));
        }

		// 分割folderを作成しそこに対象を移動。
		private void Create(Rigidbody2D body, List<Collider2D> colliders)
		{
            // A piece that already has a marker keeps it, yet is still moved into the new body
            // below.
            foreach (Collider2D collider in colliders)
            {
                // 既に設定されているならスキップする
                if (collider.gameObject.GetComponent<DrawObjectBreakTarget>() != null)
                {
                    continue;
                }

                DrawObjectBreakTarget breaker = collider.gameObject.AddComponent<DrawObjectBreakTarget>();
                breaker.Init(body);
                targetList.Add(breaker);
            }

            GameObject obj = new GameObject("Divided");
            obj.tag = "quest_item";
            Rigidbody2D body2d = obj.AddComponent<Rigidbody2D>();
            // Mass is the piece count capped at 99: three pieces weigh 3, two hundred weigh 99.
            body2d.mass = Mathf.Min(99, colliders.Count);

            foreach (var c in colliders)
            {
                c.gameObject.transform.parent = obj.transform;
            }

            // Once every piece has left the original body, that body is made kinematic.
            if(body.transform.childCount <= 0)
            {
                body.isKinematic = true;
            }
            generated.Add(obj);
		}

		// 対象と連鎖しているオブジェクトを走査
		private void DetectGroup(GameObject obj, List<GameObject> group)
		{
			// Recursive flood fill: each piece overlapping a circle of this piece's radius, scaled
			// by the area's x scale, and sharing its parent joins the group and is searched from
			// in turn.
			float radius = obj.GetComponent<CircleCollider2D>().radius;
			radius = radius * this.transform.localScale.x;
			Collider2D[] detects = Physics2D.OverlapCircleAll(obj.transform.position, radius);
			foreach (Collider2D col in detects)
			{
				if (col.transform.parent.GetInstanceID() != obj.transform.parent.GetInstanceID())
				{
					continue;
				}
				if (group.Contains(col.gameObject))
				{
					continue;
				}

				group.Add(col.gameObject);
				DetectGroup(col.gameObject, group);
			}
		}

		public void OnReset()
        {
            // Pieces are reparented to their original bodies before the created bodies are
            // destroyed, so they are not destroyed along with them.
            foreach (var obj in targetList)
            {
                obj.OnReset();
            }
            foreach (var obj in generated)
            {
                GameObject.Destroy(obj);
            }
            targetList.Clear();
            breaked.Clear();
            generated.Clear();
        }

        public void ReleaseDrawObjects()
        {
            // Each piece is detached and its marker removed before going back to the pool.
            foreach (var obj in targetList)
            {
                var g = obj.gameObject;
                obj.transform.parent = null;
                GameObject.Destroy(obj);
                SingletonScript<ObjectPoolManagerScript>.Instance.ReleaseObject(ObjectPoolManagerScript.ObjKind.DRAW_OBJ, g);
            }
            foreach(var obj in generated)
            {
                GameObject.Destroy(obj);
            }
        }
	}
}
