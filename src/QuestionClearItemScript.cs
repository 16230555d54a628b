/*
 * Cleared-question item that adds a thumbnail and a clear count. A view-mode button takes over the
 * question button's arguments and click handler while view mode is on.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class QuestionClearItemScript : QuestionItemBaseScript {
	
	[SerializeField]
	private CustomParamButtonScript m_ViewMode;
	
	[SerializeField]
	private Text m_ClearNum;
	
	[SerializeField]
	private Image m_Thumbnail;
	
	public override void SetThumbnail(Sprite _thumb) {
		m_Thumbnail.sprite = _thumb;
		// White shows the sprite untinted; DisposeThumbnail uses clear so the empty Image draws
		// nothing.
		m_Thumbnail.color = Color.white;
	}
	
	public override void DisposeThumbnail() {
		m_Thumbnail.sprite = null;
		m_Thumbnail.color = Color.clear;
	}
	
	public void SetClearNum(string _clearNum) {
        m_ClearNum.text = _clearNum;
	}
	
	public override void ChangeViewMode(bool _isView) {
		base.ChangeViewMode(_isView);	
		if(_isView) {
			// Copying args and handler makes the view-mode button act exactly like the question
			// button it replaces.
			m_ViewMode.ButtonArgs = base.QuestionButton.ButtonArgs;
			m_ViewMode.ClickEvent = base.QuestionButton.ClickEvent;
		}
		else {
			m_ViewMode.ButtonArgs = string.Empty;
			m_ViewMode.ClickEvent = null;
		}
		
		// Exactly one of the two buttons is active at a time.
		base.QuestionButton.gameObject.SetActive((!_isView));
		m_ViewMode.gameObject.SetActive(_isView);
	}
}
