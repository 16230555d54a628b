/// <summary>
/// 問題解禁演出の種類（GameData.NewQuestionAppearの値と同じ）
/// </summary>
public enum NEW_QUESTION_APPEAR_STATE
{
	/// <summary>
	/// Values match those stored in GameData.NewQuestionAppear, so they must not be renumbered.
	/// </summary>
	NONE = 0,					//演出なし
	GO_TO_NEW_STAGE = 1,		//後半の問題の解禁
	GO_TO_NEXT_QUESTION = 2,	//次の道の問題の解禁
	GO_TO_NEXT_STAGE = 3,		//前半の問題の解禁
}
