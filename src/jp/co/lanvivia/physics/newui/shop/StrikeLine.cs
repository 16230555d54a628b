/*
 * Redraws a two-point line across a text's width, recalculating only when the text's sizeDelta
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jp.co.lanvivia.physics.newui.shop
{
	public class StrikeLine : MonoBehaviour {
		// ストライクライン開始地点
		private readonly Vector3 LINE_POS_BASE = new Vector3(0f, 12f, -1f);

		[SerializeField]
		private LineRenderer m_LineRenderer;
		[SerializeField]
		private RectTransform m_TextRT;

		private Vector2 m_PrevDeltaSize = Vector2.zero;

		void Update () {
			if (m_PrevDeltaSize == m_TextRT.sizeDelta) return;

			float _textWidth = m_TextRT.sizeDelta.x;
			Vector3 _pos = LINE_POS_BASE;

			// A width of 100 puts the line from x = -105 to x = 5.
			_pos.x = -(_textWidth + 5f);

			m_LineRenderer.SetPosition(0, _pos);

			_pos.x = 5f;

			m_LineRenderer.SetPosition(1, _pos);

			m_PrevDeltaSize = m_TextRT.sizeDelta;
		}
	}
}
