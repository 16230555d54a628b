/*
 * Tints the top and bottom arrow images with a stage's arrow color, blending between two stages'
 * colors by a 0–1 factor while the list scrolls, and shows or hides both arrows together.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class ArrowColorController : MonoBehaviour
{
    [SerializeField]
    private Image m_ArrowTop, m_ArrowBottom;

    public void ArrowColorExec(StageComposition.Data _self, StageComposition.Data _target, float _value)
    {
        // With no current stage, both arrows take the target color directly; otherwise Color.Lerp
        // clamps _value to 0..1, so 0 gives the current stage's color and 1 the target's.
        if (_self == null)
        {
            m_ArrowTop.color = _target.stage.arrowColor;
            m_ArrowBottom.color = _target.stage.arrowColor;
        }
        else {
            Color start = _self.stage.arrowColor;
            Color target = _target.stage.arrowColor;
            m_ArrowTop.color = Color.Lerp(start, target, _value);
            m_ArrowBottom.color = Color.Lerp(start, target, _value);
        }
    }

    public void ShowArrowObject()
    {
        m_ArrowTop.gameObject.SetActive(true);
        m_ArrowBottom.gameObject.SetActive(true);
    }

    public void HideArrowObject()
    {
        m_ArrowTop.gameObject.SetActive(false);
        m_ArrowBottom.gameObject.SetActive(false);
    }
}
