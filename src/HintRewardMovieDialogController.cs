/// <summary>
/// When the reward movie succeeds, it broadcasts StartHintMovieExec through the main layer's
/// hierarchy, with no error if nothing receives it; failure does nothing.
/// </summary>
public class HintRewardMovieDialogController : RewardMovieDialogController
{
        public override void OnSuccessMovieReward()
        {
                LayerBaseScript script = LayerManagerScript.Instance.MainLayerScript;
                script.BroadcastMessage("StartHintMovieExec", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }

        public override void OnFailedMovieReward()
        {
        }
}
