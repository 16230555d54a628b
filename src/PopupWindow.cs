/*
 * Lays out a nine-part window frame in Awake, sized either to the screen or to the given width and
 * height. The parts are ordered by row: indices 0-2 are the top, 3-5 the middle and 6-8 the
 * bottom.
 */
using UnityEngine;

public class PopupWindow : MonoBehaviour
{

	private const float PART_UNIT = 0.5f;

	public Transform[] m_Parts;
	public bool m_FullWindow;
	public float m_WindowWidth;
	public float m_WindowHeight;

	private void Awake()
    {
		float _width;
		float _height;
		
		if (m_FullWindow == true) {
			Debug.Log ("*** Full");
			// Gives the half-size in 64-unit tiles, minus one border tile. For example, a width of
			// 640 gives (320 - 64) / 64 = 4, so the center spans 8 units and the corners sit at
			// ±4.5.
			_width = (Screen.width / 2f - 64f) / 64f;
			_height = (Screen.height / 2f - 64f) / 64f;
		} else {
			_width = (m_WindowWidth / 2f - 64f) / 64f;
			_height = (m_WindowHeight / 2f - 64f) / 64f;
		}
		
		// PART_UNIT, which is half a tile, puts each border piece's center just outside the
		// stretched center area.
		m_Parts [0].localPosition = new Vector3 (-_width - PART_UNIT, _height + PART_UNIT, 0f);
		m_Parts [1].localPosition = new Vector3 (0f, _height + PART_UNIT, 0f);
		m_Parts [1].localScale = new Vector3 (_width * 2f, 1f, 1f);
		m_Parts [2].localPosition = new Vector3 (_width + PART_UNIT, _height + PART_UNIT, 0f);
		
		m_Parts [3].localPosition = new Vector3 (-_width - PART_UNIT, 0f, 0f);
		m_Parts [3].localScale = new Vector3 (1f, _height * 2f, 1f);
		// The center piece keeps its authored position and is only scaled.
		m_Parts [4].localScale = new Vector3 (_width * 2f, _height * 2f, 1f);
		m_Parts [5].localPosition = new Vector3 (_width + PART_UNIT, 0f, 0f);
		m_Parts [5].localScale = new Vector3 (1f, _height * 2f, 1f);
		
		m_Parts [6].localPosition = new Vector3 (-_width - PART_UNIT, -(_height + PART_UNIT), 0f);
		m_Parts [7].localPosition = new Vector3 (0f, -(_height + PART_UNIT), 0f);
		m_Parts [7].localScale = new Vector3 (_width * 2f, 1f, 1f);
		m_Parts [8].localPosition = new Vector3 (_width + PART_UNIT, -(_height + PART_UNIT), 0f);
    }
}
