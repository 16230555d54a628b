/*
 * Shows a black square over each question whose hint movie has not been watched, keeping the stage
 * it was given, and sets one shared alpha on all squares.
 */
using UnityEngine;
using UnityEngine.UI;
using jp.co.lanvivia.physics.data;

public class QuestionBigBGControllerScript : MonoBehaviour {
	
	[SerializeField]
	private Image[] m_BlackSquares;
	
	private StageComposition.Data m_StageData;
	public StageComposition.Data StageData {
		get { return m_StageData; }
	}
	
	public void SetBlackSquares(StageComposition.Data _sd) {
        m_StageData = _sd;

        // Square i maps to question i, so questions needs at least as many entries as there are
        // squares.
        for(int length = (m_BlackSquares.Length), i = 0; i<length; ++i) 
		{
			if(!GameData.IsWatchHintMovie(_sd.stage.questions[i].questionUID)){
				m_BlackSquares[i].gameObject.SetActive(true);
			}else{
				m_BlackSquares[i].gameObject.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// Zero or negative input gives fully transparent; otherwise 0.5 is added and clamped, so 0.3
	/// becomes 0.8 and 0.7 becomes 1.
	/// </summary>
	public void SetSquaresColor(float _alpha) {
		float alpha = 0f;
		if(_alpha > 0f) {
			alpha = Mathf.Clamp(_alpha + 0.5f, 0f, 1f);
		}

		int i = 0;
		foreach(var bs in m_BlackSquares) {
			bs.color = new Color(0f, 0f, 0f, alpha);
		}
	}
}
