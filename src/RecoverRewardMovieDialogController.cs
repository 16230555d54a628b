/*
 * Reward dialog for stamina recovery. Init shows the empty text or the normal text depending on
 * isEmptyFlag, and a finished movie resets stamina and the recover manager before saving system
 * data.
 */
using jp.co.lanvivia.bakabonq.save;
using UnityEngine;

public class RecoverRewardMovieDialogController : RewardMovieDialogController
{
        [SerializeField] private GameObject textDisplay;
        [SerializeField] private GameObject textEmpty;

        /// <summary>
        /// Init reads this flag, so it must be set before Init runs.
        /// </summary>
        public bool isEmptyFlag;

        public override void Init()
        {
                base.Init();

                Debug.Log(textDisplay);
                textDisplay.SetActive(!isEmptyFlag);
                textEmpty.SetActive(isEmptyFlag);
        }

        public override void OnSuccessMovieReward()
        {
                SaveDataManaged.systemData.ResetStamina();
                SaveDataManaged.recoverManager.Reset();
                SaveDataManaged.SaveSystemData();
        }

        public override void OnFailedMovieReward()
        {
        }
}
