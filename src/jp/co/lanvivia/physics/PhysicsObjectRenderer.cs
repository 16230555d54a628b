/*
 * Tints every SpriteRenderer and LineRenderer under this object with one colour. Each SetColor
 * call first resyncs both lists with the current children, adding new renderers and dropping ones
 * no longer found. It then writes the colour, using fully transparent black for renderers whose
 * GameObject is tagged ignoreTag. Start stores the serialized colour as startColor, and OnReset
 * paints with it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace jp.co.lanvivia.physics
{
	public class PhysicsObjectRenderer : MonoBehaviour
	{
		[SerializeField]
		private List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer> ();

		private List<LineRenderer> lineRendererList = new List<LineRenderer> ();

		public Color color;

		/// <summary>
		/// Writing repaints all renderers; assigning the public color field alone repaints nothing
		/// until the next SetColor.
		/// </summary>
		public Color Color
		{
			get {
				return color;
			}
			set {
				SetColor (value);
			}
		}

		private Color startColor;

		/// <summary>
		/// Keyed by GameObject, so only the first colour seen for each object is kept.
		/// </summary>
		private Dictionary<GameObject, Color> initialColorPool = new Dictionary<GameObject, Color>();

		public string ignoreTag;

		private void Start()
		{
			startColor = color;
			SetColor (color);
		}

		public void OnReset()
		{
			SetColor (startColor);
		}

		private void SetColor(Color color)
		{
			InitSpriteRendererList ();
			InitLineRendererList ();
			this.color = color;
			SetSpriteRendererColor (color);
			SetLineRendererColor (color);
		}

		private void InitSpriteRendererList()
		{
			List<SpriteRenderer> renderers = new List<SpriteRenderer>(gameObject.GetComponentsInChildren<SpriteRenderer> ());
			foreach (var r in renderers) {
				if (spriteRendererList.Contains (r)) {
					continue;
				}

				if (!initialColorPool.ContainsKey (r.gameObject)) {
					initialColorPool.Add (r.gameObject, r.color);
				}
				spriteRendererList.Add (r);
			}

			// Walks backward so that RemoveAt does not shift entries that are still to be checked.
			for (int i = spriteRendererList.Count - 1; i >= 0; --i) {
				if (!renderers.Contains (spriteRendererList [i])) {
					spriteRendererList.RemoveAt (i);
				}
			}
		}

		private void InitLineRendererList()
		{
			List<LineRenderer> renderers = new List<LineRenderer>(gameObject.GetComponentsInChildren<LineRenderer> ());
			foreach (var r in renderers) {
				if (lineRendererList.Contains (r)) {
					continue;
				}
				lineRendererList.Add (r);
			}

			for (int i = lineRendererList.Count - 1; i >= 0; --i) {
				if (!renderers.Contains (lineRendererList [i])) {
					lineRendererList.RemoveAt (i);
				}
			}
		}

		private void SetSpriteRendererColor(Color color)
		{
			foreach (var r in spriteRendererList) {
				if (r.gameObject.tag == ignoreTag) {
					r.color = new Color (0f, 0f, 0f, 0f);
				} else {
					r.color = color;
				}
			}
		}

		private void SetLineRendererColor(Color color)
		{
			foreach (var r in lineRendererList) {
				if (r.gameObject.tag == ignoreTag) {
					r.SetColors (new Color (0f, 0f, 0f, 0f), new Color (0f, 0f, 0f, 0f));
				} else {
					r.SetColors (color, color);
				}
			}
		}
	}
}
