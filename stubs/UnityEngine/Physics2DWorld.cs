// Stand-in for the Unity engine (UnityEngine): the plain 2D physics step. Each frame after
// FixedUpdate, dynamic Rigidbody2Ds move by gravity, forces and velocity (no collision response);
// then the colliders of active objects are tested for overlap and the pairs raise
// OnCollisionEnter2D/Stay2D/Exit2D or OnTriggerEnter2D/Stay2D/Exit2D on both sides. The same
// shapes answer the Physics2D queries. Every shape is a convex hull with a rounding radius
// (a circle is a point with a radius; a box, or a polygon's bounds, four corners).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>A convex hull (counter-clockwise) grown by a radius, in world space.</summary>
	internal struct Shape2D
	{
		internal Vector2[] m_Hull;
		internal float m_Radius;
		internal Vector2 m_Min;
		internal Vector2 m_Max;

		internal Shape2D(IEnumerable<Vector2> points, float radius)
		{
			m_Hull = Hull(points);
			m_Radius = radius;
			m_Min = m_Max = m_Hull[0];
			foreach (Vector2 p in m_Hull)
			{
				m_Min = new Vector2(Mathf.Min(m_Min.x, p.x), Mathf.Min(m_Min.y, p.y));
				m_Max = new Vector2(Mathf.Max(m_Max.x, p.x), Mathf.Max(m_Max.y, p.y));
			}
			m_Min -= new Vector2(radius, radius);
			m_Max += new Vector2(radius, radius);
		}

		internal static Shape2D Of(Collider2D c)
		{
			Vector2[] points = c.WorldPoints(out float radius);
			return new Shape2D(points, radius);
		}

		internal static Shape2D Point(Vector2 p) { return new Shape2D(new[] { p }, 0f); }

		internal static Shape2D Circle(Vector2 center, float radius) { return new Shape2D(new[] { center }, Mathf.Abs(radius)); }

		internal static Shape2D Box(Vector2 center, Vector2 size, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
			Vector2 h = size * 0.5f;
			return new Shape2D(new Vector2[]
			{
				center + (Vector2)(q * new Vector3(-h.x, -h.y, 0f)),
				center + (Vector2)(q * new Vector3(h.x, -h.y, 0f)),
				center + (Vector2)(q * new Vector3(h.x, h.y, 0f)),
				center + (Vector2)(q * new Vector3(-h.x, h.y, 0f)),
			}, 0f);
		}

		internal bool BoxesMeet(Shape2D other)
		{
			return m_Min.x <= other.m_Max.x && m_Max.x >= other.m_Min.x && m_Min.y <= other.m_Max.y && m_Max.y >= other.m_Min.y;
		}

		/// <summary>Where the point 'origin' of shape a may be for a to meet b: b grown by a mirrored about origin.</summary>
		internal static Shape2D Difference(Shape2D b, Shape2D a, Vector2 origin)
		{
			List<Vector2> points = new List<Vector2>();
			foreach (Vector2 pb in b.m_Hull)
			{
				foreach (Vector2 pa in a.m_Hull) points.Add(pb - (pa - origin));
			}
			return new Shape2D(points, a.m_Radius + b.m_Radius);
		}

		internal bool Overlaps(Shape2D other)
		{
			if (m_Hull.Length == 1) return other.Distance(m_Hull[0]) <= m_Radius + 1e-5f;
			if (other.m_Hull.Length == 1) return Distance(other.m_Hull[0]) <= other.m_Radius + 1e-5f;
			Vector2 origin = other.m_Hull[0];
			return Difference(this, other, origin).Distance(origin) <= 1e-5f;
		}

		/// <summary>Distance from a point to the shape (zero inside).</summary>
		internal float Distance(Vector2 p)
		{
			return Mathf.Max(0f, (p - ClosestOnHull(p)).magnitude - m_Radius);
		}

		/// <summary>The point of the shape nearest to p (p itself when inside).</summary>
		internal Vector2 Closest(Vector2 p)
		{
			Vector2 q = ClosestOnHull(p);
			Vector2 d = p - q;
			return d.magnitude <= m_Radius ? p : q + d.normalized * m_Radius;
		}

		private Vector2 ClosestOnHull(Vector2 p)
		{
			int n = m_Hull.Length;
			if (n == 1) return m_Hull[0];
			bool inside = n >= 3;
			Vector2 best = m_Hull[0];
			float bestDist = float.PositiveInfinity;
			for (int i = 0; i < n; i++)
			{
				Vector2 a = m_Hull[i], e = m_Hull[(i + 1) % n] - a;
				if (Cross(e, p - a) < 0f) inside = false;
				float s = e.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, e) / e.sqrMagnitude) : 0f;
				Vector2 q = a + e * s;
				float dist = (p - q).sqrMagnitude;
				if (dist < bestDist)
				{
					bestDist = dist;
					best = q;
				}
			}
			return inside ? p : best;
		}

		/// <summary>
		/// How far a ray from o along the unit direction d goes before it meets the shape (zero when o
		/// is inside); false if that is beyond max. The rounded outline is covered by the hull's edges
		/// pushed out by the radius and a circle at each corner, so the nearest of those is the entry.
		/// </summary>
		internal bool Ray(Vector2 o, Vector2 d, float max, out float hit)
		{
			hit = 0f;
			if (Distance(o) <= 1e-5f) return true;
			hit = float.PositiveInfinity;
			if (d == Vector2.zero) return false;
			int n = m_Hull.Length;
			for (int i = 0; n >= 2 && i < n; i++)
			{
				Vector2 a = m_Hull[i], e = m_Hull[(i + 1) % n] - a;
				a += new Vector2(e.y, -e.x).normalized * m_Radius;
				float denom = Cross(d, e);
				if (Mathf.Abs(denom) < 1e-9f) continue;
				float t = Cross(a - o, e) / denom, s = Cross(a - o, d) / denom;
				if (t >= 0f && s >= 0f && s <= 1f) hit = Mathf.Min(hit, t);
			}
			for (int i = 0; m_Radius > 0f && i < n; i++)
			{
				Vector2 m = o - m_Hull[i];
				float b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - m_Radius * m_Radius);
				float t = -b - Mathf.Sqrt(Mathf.Max(disc, 0f));
				if (disc >= 0f && t >= 0f) hit = Mathf.Min(hit, t);
			}
			return hit <= max && !float.IsPositiveInfinity(hit);
		}

		private static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		/// <summary>Monotone chain: the convex hull, counter-clockwise, without repeated or collinear points.</summary>
		private static Vector2[] Hull(IEnumerable<Vector2> points)
		{
			Vector2[] p = points as Vector2[] ?? points.ToArray();
			if (p.Length == 1) return p;
			p = p.OrderBy(v => v.x).ThenBy(v => v.y).ToArray();
			if (p.Length < 3) return p.Length == 2 && p[0].Equals(p[1]) ? new[] { p[0] } : p;
			Vector2[] h = new Vector2[p.Length * 2];
			int k = 0;
			for (int i = 0; i < p.Length; i++)
			{
				while (k >= 2 && Cross(h[k - 1] - h[k - 2], p[i] - h[k - 2]) <= 0f) k--;
				h[k++] = p[i];
			}
			for (int i = p.Length - 2, lower = k + 1; i >= 0; i--)
			{
				while (k >= lower && Cross(h[k - 1] - h[k - 2], p[i] - h[k - 2]) <= 0f) k--;
				h[k++] = p[i];
			}
			if (k > 1) k--;
			return h.Take(Mathf.Max(k, 1)).ToArray();
		}
	}

	internal static class Physics2DWorld
	{
		private sealed class Contact
		{
			internal Collider2D m_A;
			internal Collider2D m_B;
			internal bool m_Trigger;
			internal Vector2 m_Point;
			/// <summary>Points from B toward A.</summary>
			internal Vector2 m_Normal;
		}

		private struct Live
		{
			internal Collider2D m_Collider;
			internal Rigidbody2D m_Body;
			internal Shape2D m_Shape;
		}

		private static readonly List<Contact> s_Contacts = new List<Contact>();
		/// <summary>Contacts of a collider that stopped since the last step: they end (and may begin anew) at the next one.</summary>
		private static readonly List<Contact> s_Broken = new List<Contact>();
		/// <summary>Pairs by instance ids, lower first.</summary>
		private static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();

		// The engine stand-in hooks its physics into the frame loop as the assembly loads.
#pragma warning disable CA2255
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Register()
		{
			World.s_PhysicsStep = Step;
			World.s_Cleared += Clear;
			World.s_Stopped += Stopped;
		}

		private static void Clear()
		{
			s_Contacts.Clear();
			s_Broken.Clear();
			s_Ignored.Clear();
			LayerMask.ClearUserLayers();
			Physics2D.gravity = new Vector2(0f, -9.81f);
		}

		private static (int, int) Key(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x, y) : (y, x);
		}

		/// <summary>A collider turned off (even if turned on again before the next step) breaks its contacts, as in Unity.</summary>
		private static void Stopped(Component c)
		{
			if (!(c is Collider2D col)) return;
			foreach (Contact contact in s_Contacts.Where(x => x.m_A == col || x.m_B == col).ToArray())
			{
				s_Contacts.Remove(contact);
				s_Broken.Add(contact);
			}
		}

		internal static void SetIgnore(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) s_Ignored.Add(Key(a, b));
			else s_Ignored.Remove(Key(a, b));
		}

		private static IEnumerable<GameObject> ActiveObjects()
		{
			return World.s_Objects.Where(go => !go.m_Destroyed && go.activeInHierarchy).ToArray();
		}

		private static List<Live> LiveColliders(int layerMask)
		{
			List<Live> live = new List<Live>();
			foreach (GameObject go in ActiveObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components)
				{
					if (c is Collider2D col && !col.m_Destroyed && col.enabled)
					{
						live.Add(new Live { m_Collider = col, m_Body = col.attachedRigidbody, m_Shape = Shape2D.Of(col) });
					}
				}
			}
			return live;
		}

		#region Step

		private static void Step()
		{
			// As in Unity, no physics step runs while time stands still.
			float dt = Time.fixedDeltaTime * Time.timeScale;
			if (dt <= 0f) return;
			foreach (GameObject go in ActiveObjects())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is Rigidbody2D body && !body.m_Destroyed) body.Integrate(dt);
				}
			}
			UpdateContacts();
		}

		private static void UpdateContacts()
		{
			List<Live> live = LiveColliders(~0);
			HashSet<(Rigidbody2D, Rigidbody2D)> joined = JoinedBodies();
			List<Contact> now = new List<Contact>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Contact contact = Touch(live[i], live[j], joined);
					if (contact != null) now.Add(contact);
				}
			}
			Dictionary<(int, int), Contact> before = s_Contacts.ToDictionary(c => Key(c.m_A, c.m_B));
			Dictionary<(int, int), Contact> after = now.ToDictionary(c => Key(c.m_A, c.m_B));
			Contact[] broken = s_Broken.ToArray();
			s_Broken.Clear();
			s_Contacts.Clear();
			s_Contacts.AddRange(now);
			foreach (Contact old in broken) Send(old, "Exit2D");
			foreach (Contact old in before.Values)
			{
				if (!after.TryGetValue(Key(old.m_A, old.m_B), out Contact c) || c.m_Trigger != old.m_Trigger) Send(old, "Exit2D");
			}
			foreach (Contact c in now)
			{
				bool stays = before.TryGetValue(Key(c.m_A, c.m_B), out Contact old) && old.m_Trigger == c.m_Trigger;
				Send(c, stays ? "Stay2D" : "Enter2D");
			}
		}

		/// <summary>The bodies that an enabled joint joins without enableCollision: they do not touch.</summary>
		private static HashSet<(Rigidbody2D, Rigidbody2D)> JoinedBodies()
		{
			HashSet<(Rigidbody2D, Rigidbody2D)> joined = new HashSet<(Rigidbody2D, Rigidbody2D)>();
			foreach (GameObject go in ActiveObjects())
			{
				foreach (Component c in go.m_Components)
				{
					if (!(c is Joint2D joint) || joint.m_Destroyed || !joint.enabled || joint.enableCollision) continue;
					Rigidbody2D a = go.FindComponent(typeof(Rigidbody2D)) as Rigidbody2D, b = joint.connectedBody;
					if (a == null || b == null) continue;
					joined.Add((a, b));
					joined.Add((b, a));
				}
			}
			return joined;
		}

		/// <summary>A pair touches when a body is involved (a dynamic one for a collision), nothing keeps them apart, and the shapes overlap.</summary>
		private static Contact Touch(Live a, Live b, HashSet<(Rigidbody2D, Rigidbody2D)> joined)
		{
			if (!a.m_Shape.BoxesMeet(b.m_Shape)) return null;
			Rigidbody2D ba = a.m_Body, bb = b.m_Body;
			if (ba is null && bb is null || ReferenceEquals(ba, bb)) return null;
			bool trigger = a.m_Collider.isTrigger || b.m_Collider.isTrigger;
			if (!trigger && (ba == null || ba.isKinematic) && (bb == null || bb.isKinematic)) return null;
			if (ba != null && bb != null && joined.Contains((ba, bb))) return null;
			if (s_Ignored.Contains(Key(a.m_Collider, b.m_Collider))) return null;
			if (!a.m_Shape.Overlaps(b.m_Shape)) return null;
			Vector2 ca = Center(a.m_Shape), cb = Center(b.m_Shape);
			Vector2 point = b.m_Shape.Closest(ca);
			Vector2 normal = (ca - point).normalized;
			if (normal == Vector2.zero) normal = (ca - cb).normalized;
			if (normal == Vector2.zero) normal = Vector2.up;
			return new Contact { m_A = a.m_Collider, m_B = b.m_Collider, m_Trigger = trigger, m_Point = point, m_Normal = normal };
		}

		private static Vector2 Center(Shape2D s) { return (s.m_Min + s.m_Max) * 0.5f; }

		private static void Send(Contact c, string phase)
		{
			if (c.m_Trigger)
			{
				SendTo(c.m_A, "OnTrigger" + phase, c.m_B);
				SendTo(c.m_B, "OnTrigger" + phase, c.m_A);
			}
			else
			{
				SendTo(c.m_A, "OnCollision" + phase, Collision(c.m_B, c.m_A, c.m_Point, c.m_Normal));
				SendTo(c.m_B, "OnCollision" + phase, Collision(c.m_A, c.m_B, c.m_Point, -c.m_Normal));
			}
		}

		private static Collision2D Collision(Collider2D other, Collider2D self, Vector2 point, Vector2 normal)
		{
			Rigidbody2D otherBody = other.attachedRigidbody, selfBody = self.attachedRigidbody;
			Vector2 otherVelocity = otherBody != null ? otherBody.velocity : Vector2.zero;
			Vector2 selfVelocity = selfBody != null ? selfBody.velocity : Vector2.zero;
			return new Collision2D
			{
				m_Collider = other,
				m_Rigidbody = otherBody,
				m_Contacts = new[] { new ContactPoint2D { m_Point = point, m_Normal = normal } },
				m_RelativeVelocity = otherVelocity - selfVelocity,
			};
		}

		/// <summary>To the collider's GameObject and, if elsewhere, its body's; only to a side still alive and active.</summary>
		private static void SendTo(Collider2D self, string message, object arg)
		{
			GameObject go = self.m_GameObject;
			if (go == null || go.m_Destroyed || !go.activeInHierarchy) return;
			World.SendMessageTo(go, message, arg);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.m_GameObject != go && !body.m_GameObject.m_Destroyed && body.m_GameObject.activeInHierarchy)
			{
				World.SendMessageTo(body.m_GameObject, message, arg);
			}
		}

		#endregion

		#region Queries

		/// <summary>
		/// Sweeps a shape whose reference point is origin along direction up to distance, and returns
		/// a hit per collider met, nearest first; a zero direction tests the shape where it is.
		/// </summary>
		internal static RaycastHit2D[] Cast(Shape2D shape, Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction.normalized;
			if (d == Vector2.zero) distance = 0f;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Live live in LiveColliders(layerMask))
			{
				if (d == Vector2.zero && !shape.BoxesMeet(live.m_Shape)) continue;
				Shape2D reach = Shape2D.Difference(live.m_Shape, shape, origin);
				if (!reach.Ray(origin, d, distance, out float t)) continue;
				// The point of the collider nearest to where the swept shape's origin stops.
				Vector2 point = live.m_Shape.Closest(origin + d * t);
				hits.Add(new RaycastHit2D { m_Collider = live.m_Collider, m_Point = point, m_Distance = t });
			}
			return hits.OrderBy(h => h.m_Distance).ToArray();
		}

		#endregion
	}
}
