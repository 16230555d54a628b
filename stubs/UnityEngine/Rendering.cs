// Stand-in for the Unity engine (UnityEngine): renderers, materials, text meshes, particles and
// cameras keep their fields and state; nothing is drawn. The camera converts screen and world
// points orthographically.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Find never gives null in this stub, unlike Unity, where an unknown shader name gives null.
	/// </summary>
	public sealed class Shader : Object
	{
		/// <summary>Any shader name is found (the shaders are the engine's).</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; m_Properties = new Dictionary<string, object>(source.m_Properties); }
		internal Material() { }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;

		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public float GetFloat(string name) { return m_Properties.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
		public void SetTextureOffset(string name, Vector2 value) { m_Properties[name + "_ST"] = value; }
	}

	public class RenderTexture : Texture { }

	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public static class Graphics
	{
		/// <summary>
		/// The body is empty, so dest is left unchanged; Unity renders source into dest through the
		/// material's shader.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Here this is true whenever the renderer is enabled and its object is active, unlike
		/// Unity, where it is true only when some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		/// <summary>Unity gives the renderer its own copy of the shared material on first use.</summary>
		public Material material
		{
			// Unlike Unity, nothing is copied: a set material is returned itself, so material and
			// sharedMaterial are one object. Only when none is set is a new Sprites/Default one
			// made.
			get { return m_Material ?? (m_Material = new Material(Shader.Find("Sprites/Default"))); }
			set { m_Material = value; }
		}
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, LocalSize)); }
		}

		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Color m_Color = Color.white;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get; set; }
		public bool flipY { get; set; }

		internal override Vector3 LocalSize
		{
			get { return m_Sprite == null ? Vector3.zero : new Vector3(m_Sprite.rect.width / m_Sprite.pixelsPerUnit, m_Sprite.rect.height / m_Sprite.pixelsPerUnit, 0f); }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		[SerializeField] private Vector3[] m_Positions = new Vector3[2];

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set { Array.Resize(ref m_Positions, value); }
		}

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { positionCount = count; }
	}

	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public sealed class TextMesh : Component
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public int fontSize { get; set; }
	}

	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// The time is ignored and the result is always white, unlike Unity, which blends the
		/// gradient's color and alpha keys at that time.
		/// </summary>
		public Color Evaluate(float time) { return Color.white; }
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constantMin;
			public float constantMax;
			public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
			public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
		}

		public struct MinMaxGradient
		{
			public Gradient gradient;
			public Color color;
			public MinMaxGradient(Gradient gradient) { this.gradient = gradient; color = Color.white; }
			public MinMaxGradient(Color color) { gradient = null; this.color = color; }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rate { get { return m_System.m_Rate; } set { m_System.m_Rate = value; } }
		}

		public struct ColorOverLifetimeModule
		{
			private readonly ParticleSystem m_System;
			internal ColorOverLifetimeModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get { return m_System.m_ColorOverLifetimeEnabled; } set { m_System.m_ColorOverLifetimeEnabled = value; } }
			public MinMaxGradient color { get { return m_System.m_ColorOverLifetime; } set { m_System.m_ColorOverLifetime = value; } }
		}

		[SerializeField] private bool m_PlayOnAwake = true;
		private bool m_EmissionEnabled = true;
		private MinMaxCurve m_Rate = new MinMaxCurve(10f);
		private bool m_ColorOverLifetimeEnabled;
		private MinMaxGradient m_ColorOverLifetime;
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private bool m_PlayDecided;

		public bool isPlaying { get { return PlayingNow; } }
		public bool isStopped { get { return !PlayingNow; } }
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float duration { get; set; } = 5f;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

		/// <summary>Plays on awake unless told otherwise, as Unity's does.</summary>
		private bool PlayingNow
		{
			get
			{
				if (!m_PlayDecided) { m_PlayDecided = true; m_Playing = m_PlayOnAwake; }
				return m_Playing && gameObject.activeInHierarchy;
			}
		}

		public void Play() { m_PlayDecided = true; m_Playing = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_PlayDecided = true; m_Playing = false; }
		public void Stop(bool withChildren) { Stop(); }
	}

	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public bool orthographic { get; set; } = true;
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public int cullingMask { get; set; } = -1;
		public DepthTextureMode depthTextureMode { get; set; }
		public Color backgroundColor { get; set; }

		private Rect PixelRect
		{
			get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
		}

		/// <summary>Orthographic: the view is 2 * orthographicSize world units high.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// The projection is orthographic even when orthographic is false, unlike Unity, which
			// projects with perspective then.
			Rect r = PixelRect;
			float unit = 2f * m_OrthographicSize / r.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - r.center.x) * unit, p.y + (position.y - r.center.y) * unit, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect r = PixelRect;
			float unit = 2f * m_OrthographicSize / r.height;
			Vector3 p = transform.position;
			return new Vector3(r.center.x + (position.x - p.x) / unit, r.center.y + (position.y - p.y) / unit, position.z - p.z);
		}
	}
}
