/// <summary>
/// Only when running in game, adds a TouchOnScale at runtime, hands it the serialized data, and
/// ties its reset to the scene's QuestionBase, which must then exist.
/// </summary>
public class TouchOnScaleBridge : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private jp.co.lanvivia.physics.TouchOnScaleData data;
    private jp.co.lanvivia.physics.TouchOnScale touch;
    private void Start() {
        if (!ExtendUtil.IsInGame()) {
            return;
        }
        this.touch = this.gameObject.AddComponent<jp.co.lanvivia.physics.TouchOnScale>();
        this.touch.data = this.data;
        QuestionBase question = UnityEngine.Object.FindObjectOfType<QuestionBase>();
        question.RegisterResetDelegate(new System.Action(this.OnReset));
    }
    public void OnReset() {
        this.touch.OnReset();
    }
}
