/*
 * Base question list item holding a number image, a clear-people label and the question button;
 * the thumbnail and view-mode hooks do nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class QuestionItemBaseScript : MonoBehaviour {
	
	[SerializeField]
	private Text m_ClearPeople;

	[SerializeField]
	private Image m_QuestionNo;
	
	[SerializeField]
	private Sprite[] m_NoSprite;
	
	[SerializeField]
	private CustomParamButtonScript m_Button;
	
	public CustomParamButtonScript QuestionButton {
		get { return m_Button; }
	}
	
	public void SetQuestionNo(int _questionNo) {
		// _questionNo is 1-based: 1 uses m_NoSprite[0]; 0 or a value above the array length
		// throws.
		m_QuestionNo.sprite = m_NoSprite[_questionNo - 1];
	}
	
	public void SetClearPeople(string _clearPeople) {
        m_ClearPeople.text = _clearPeople;
	}

	public virtual void SetThumbnail(Sprite _thumb) { }

	public virtual void DisposeThumbnail() { }
	
	public virtual void ChangeViewMode(bool _isView) { }

}
