using UnityEngine;
using jp.co.lanvivia.physics.data;

namespace jp.co.lanvivia.bakabonq.save
{
	/// <summary>
	/// 問題の解放判定を行うデータクラス
	/// </summary>
	[System.Serializable]
	public class QuestionOpenData
	{
		public bool		open;	// 解放済みかどうか
		public bool		clear;	// クリアしたかどうか
		public int		clearNum;
		public bool		hintMovieWatch;
		
		public QuestionOpenData()
		{
			open	= false;
			clear	= false;
			clearNum = 0;
			hintMovieWatch = false;
		}
		
		public void SetQuestionOpen()
		{
			open = true;
		}
		
		public void SetQuestionClear()
		{
			clear = true;
			// Stays at 0 for a new question. It goes up on every call, even when the question was
			// already cleared.
			clearNum++;
		}
		
		public void SetClearNum( int _clearNum )
		{
			clearNum = _clearNum;
		}
		
		public void SetWatchHintMovie()
		{
			hintMovieWatch = true;
		}
		
		public bool HintMovieWatch()
		{
			return (hintMovieWatch);
		}
		
		public bool QuestionOpen()
		{
			return open;
		}
		
		public bool QuestionClear()
		{
			return clear;
		}
		
		public int ClearNum()
		{
			return clearNum;
		}
	}

}
