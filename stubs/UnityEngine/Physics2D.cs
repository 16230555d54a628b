// Stand-in for the Unity engine (UnityEngine): the 2D physics types the scripts use. Bodies,
// colliders, joints and effectors keep their fields; Physics2DWorld moves the bodies, raises the
// contact messages and answers the queries of Physics2D (no collision response, no joint or
// effector simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public sealed class PhysicsMaterial2D : Object
	{
	}

	#region Bodies

	public sealed class Rigidbody2D : Component
	{
		private float m_Mass = 1f;
		private float m_GravityScale = 1f;
		private bool m_IsKinematic;
		private CollisionDetectionMode2D m_CollisionDetectionMode = CollisionDetectionMode2D.Discrete;
		[NonSerialized] private Vector2 m_Velocity;
		[NonSerialized] private float m_AngularVelocity;
		[NonSerialized] private Vector2 m_Force;
		[NonSerialized] private float m_Torque;
		[NonSerialized] private bool m_Sleeping;

		public Vector2 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; if (value != Vector2.zero) m_Sleeping = false; }
		}

		/// <summary>Degrees per second, as Unity.</summary>
		public float angularVelocity
		{
			get { return m_AngularVelocity; }
			set { m_AngularVelocity = value; if (value != 0f) m_Sleeping = false; }
		}

		public float mass
		{
			get { return m_Mass; }
			set { m_Mass = Mathf.Max(value, 0.0001f); }
		}

		public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }
		/// <summary>A change of body type wakes the body, as in Box2D.</summary>
		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set
			{
				if (m_IsKinematic != value) m_Sleeping = false;
				m_IsKinematic = value;
			}
		}
		public CollisionDetectionMode2D collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		/// <summary>A force acts over the next step; an impulse changes the velocity at once.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_IsKinematic) return;
			m_Sleeping = false;
			if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
			else m_Force += force;
		}

		/// <summary>Acts over the next step.</summary>
		public void AddTorque(float torque)
		{
			if (m_IsKinematic) return;
			m_Sleeping = false;
			m_Torque += torque;
		}

		/// <summary>As Box2D: a sleeping body stops and is not moved until it is woken (WakeUp, a force or a velocity).</summary>
		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector2.zero;
			m_AngularVelocity = 0f;
			m_Force = Vector2.zero;
			m_Torque = 0f;
		}

		public void WakeUp() { m_Sleeping = false; }

		public bool IsSleeping() { return m_Sleeping; }

		/// <summary>Plain rotational inertia: the mass (a body of unit radius, no collider shapes considered).</summary>
		private float Inertia { get { return m_Mass; } }

		/// <summary>One fixed step: gravity, forces and velocity move the transform (and so its children).</summary>
		internal void Integrate(float dt)
		{
			if (!m_IsKinematic && !m_Sleeping)
			{
				m_Velocity += (Physics2D.gravity * m_GravityScale + m_Force / m_Mass) * dt;
				m_AngularVelocity += m_Torque / Inertia * Mathf.Rad2Deg * dt;
				Transform t = transform;
				if (m_Velocity != Vector2.zero) t.position += new Vector3(m_Velocity.x * dt, m_Velocity.y * dt, 0f);
				if (m_AngularVelocity != 0f) t.rotation = Quaternion.AngleAxis(m_AngularVelocity * dt, Vector3.forward) * t.rotation;
			}
			m_Force = Vector2.zero;
			m_Torque = 0f;
		}
	}

	#endregion

	#region Colliders

	public class Collider2D : Behaviour
	{
		private bool m_IsTrigger;
		private Vector2 m_Offset;
		private PhysicsMaterial2D m_SharedMaterial;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public PhysicsMaterial2D sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

		/// <summary>The nearest Rigidbody2D on this GameObject or up its parents.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					if (t.m_GameObject.FindComponent(typeof(Rigidbody2D)) is Rigidbody2D body) return body;
				}
				return null;
			}
		}

		/// <summary>The world box around the shape; empty while the collider is off, as in Unity.</summary>
		public Bounds bounds
		{
			get
			{
				if (!isActiveAndEnabled) return new Bounds();
				Shape2D s = Shape2D.Of(this);
				Vector2 c = (s.m_Min + s.m_Max) * 0.5f, size = s.m_Max - s.m_Min;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(size.x, size.y, 0f));
			}
		}

		/// <summary>The collider's points in world space before the hull is taken, and its rounding radius.</summary>
		internal virtual Vector2[] WorldPoints(out float radius)
		{
			radius = 0f;
			return new Vector2[] { transform.TransformPoint(m_Offset) };
		}

		/// <summary>The corners of a local box around the offset, carried to world space by the transform.</summary>
		internal Vector2[] BoxCorners(Vector2 center, Vector2 size)
		{
			Transform t = transform;
			Vector2 h = size * 0.5f;
			center += m_Offset;
			return new Vector2[]
			{
				t.TransformPoint(new Vector3(center.x - h.x, center.y - h.y, 0f)),
				t.TransformPoint(new Vector3(center.x + h.x, center.y - h.y, 0f)),
				t.TransformPoint(new Vector3(center.x + h.x, center.y + h.y, 0f)),
				t.TransformPoint(new Vector3(center.x - h.x, center.y + h.y, 0f)),
			};
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		private Vector2 m_Size = Vector2.one;

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector2[] WorldPoints(out float radius)
		{
			radius = 0f;
			return BoxCorners(Vector2.zero, m_Size);
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		private float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Vector2[] WorldPoints(out float radius)
		{
			Vector3 scale = transform.lossyScale;
			radius = m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			return new Vector2[] { transform.TransformPoint(offset) };
		}
	}

	/// <summary>Tested by the box around its points.</summary>
	public sealed class PolygonCollider2D : Collider2D
	{
		private Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		public Vector2[] points
		{
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		internal override Vector2[] WorldPoints(out float radius)
		{
			if (m_Points.Length == 0) return base.WorldPoints(out radius);
			radius = 0f;
			Vector2 min = m_Points[0], max = m_Points[0];
			foreach (Vector2 p in m_Points)
			{
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
			return BoxCorners((min + max) * 0.5f, max - min);
		}
	}

	#endregion

	#region Contacts and hits

	public struct ContactPoint2D
	{
		internal Vector2 m_Point;
		internal Vector2 m_Normal;

		public Vector2 point { get { return m_Point; } }
		/// <summary>Points from the other collider toward the one receiving the message.</summary>
		public Vector2 normal { get { return m_Normal; } }
	}

	/// <summary>What a collision message tells one side about the other.</summary>
	public class Collision2D
	{
		internal Collider2D m_Collider;
		internal Rigidbody2D m_Rigidbody;
		internal ContactPoint2D[] m_Contacts;
		internal Vector2 m_RelativeVelocity;

		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Rigidbody; } }
		/// <summary>As Unity: the other body's GameObject, or the other collider's when it has no body.</summary>
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		public ContactPoint2D[] contacts { get { return m_Contacts; } }
		/// <summary>The other body's velocity less this one's.</summary>
		public Vector2 relativeVelocity { get { return m_RelativeVelocity; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		internal Vector2 m_Point;
		internal float m_Distance;

		public Collider2D collider { get { return m_Collider; } }
		/// <summary>As Unity: the hit body's Transform, or the collider's when it has no body.</summary>
		public Transform transform
		{
			get
			{
				if (m_Collider == null) return null;
				Rigidbody2D body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}
		public Vector2 point { get { return m_Point; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	#endregion

	#region Joints and effectors

	public struct JointMotor2D
	{
		private float m_MaxMotorTorque;

		public float maxMotorTorque { get { return m_MaxMotorTorque; } set { m_MaxMotorTorque = value; } }
	}

	/// <summary>Joints keep their fields; they are not simulated, but two bodies they join do not touch unless enableCollision.</summary>
	[RequireComponent(typeof(Rigidbody2D))]
	public class Joint2D : Behaviour
	{
		private Rigidbody2D m_ConnectedBody;
		private bool m_EnableCollision;

		public Rigidbody2D connectedBody { get { return m_ConnectedBody; } set { m_ConnectedBody = value; } }
		public bool enableCollision { get { return m_EnableCollision; } set { m_EnableCollision = value; } }
	}

	public class AnchoredJoint2D : Joint2D
	{
		private Vector2 m_Anchor;
		private Vector2 m_ConnectedAnchor;
		private bool m_AutoConfigureConnectedAnchor = true;

		public Vector2 anchor { get { return m_Anchor; } set { m_Anchor = value; } }
		public Vector2 connectedAnchor { get { return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; } }
		public bool autoConfigureConnectedAnchor { get { return m_AutoConfigureConnectedAnchor; } set { m_AutoConfigureConnectedAnchor = value; } }
	}

	public sealed class HingeJoint2D : AnchoredJoint2D
	{
		private bool m_UseMotor;
		private JointMotor2D m_Motor;

		public bool useMotor { get { return m_UseMotor; } set { m_UseMotor = value; } }
		public JointMotor2D motor { get { return m_Motor; } set { m_Motor = value; } }
	}

	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		private float m_DampingRatio;
		private float m_Frequency = 10f;

		public float dampingRatio { get { return m_DampingRatio; } set { m_DampingRatio = value; } }
		public float frequency { get { return m_Frequency; } set { m_Frequency = value; } }
	}

	public class Effector2D : Behaviour
	{
	}

	public sealed class BuoyancyEffector2D : Effector2D
	{
		private float m_Density = 2f;

		public float density { get { return m_Density; } set { m_Density = value; } }
	}

	public sealed class PointEffector2D : Effector2D
	{
		private float m_ForceMagnitude;

		public float forceMagnitude { get { return m_ForceMagnitude; } set { m_ForceMagnitude = value; } }
	}

	#endregion

	#region Layers and queries

	public struct LayerMask
	{
		private static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();

		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		/// <summary>
		/// Unity's built-in layers, and for any other name a user layer from 8 upward given on first use
		/// (the project's layer table is in project settings, which this repository does not hold); -1 when full.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int builtIn = Array.IndexOf(s_BuiltIn, layerName);
			if (builtIn >= 0) return builtIn;
			if (s_Layers.TryGetValue(layerName, out int layer)) return layer;
			layer = 8 + s_Layers.Count;
			if (layer > 31) return -1;
			return s_Layers[layerName] = layer;
		}

		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < s_BuiltIn.Length) return s_BuiltIn[layer] ?? string.Empty;
			return s_Layers.FirstOrDefault(p => p.Value == layer).Key ?? string.Empty;
		}

		internal static void ClearUserLayers() { s_Layers.Clear(); }
	}

	/// <summary>Queries test the collider shapes (triggers included) of enabled colliders on active objects.</summary>
	public static class Physics2D
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		/// <summary>The pair stops (or starts again) touching from the next step; a touching pair gets its exit then.</summary>
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
			Physics2DWorld.SetIgnore(collider1, collider2, ignore);
		}

		/// <summary>The nearest hit along the ray; a zero direction tests the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Point(origin), origin, direction, distance, layerMask).FirstOrDefault();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Point(origin), origin, direction, distance, layerMask);
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Point(point), point, Vector2.zero, 0f, layerMask).FirstOrDefault().collider;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Circle(point, radius), point, Vector2.zero, 0f, layerMask).Select(h => h.collider).ToArray();
		}

		/// <summary>Sweeps a box turned by angle (degrees) from origin; a zero direction tests the box where it is.</summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Box(origin, size, angle), origin, direction, distance, layerMask);
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Physics2DWorld.Cast(Shape2D.Circle(origin, radius), origin, direction, distance, layerMask);
		}
	}

	#endregion
}
