/*
 * A static holder for persisted game state. System data and question-unlock data are each stored
 * as a JSON string under a fixed PlayerPrefsUtility key, and a stamina recovery timer is kept
 * alongside them. The fields start null, so Load, LoadSystemData or LoadQuestionOpenData must run
 * before the matching accessors are read. Save writes both blobs back. UpdateRecoverStamina
 * advances the timer, which counts down with Time.deltaTime and saves system data itself whenever
 * stamina is gained, so it has to be called every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jp.co.lanvivia.bakabonq.save
{
    /// <summary>
    /// ほぞんするデータのマネージクラス
    /// </summary>
    public static class SaveDataManaged
    {
        /// <summary>
        /// These are the storage keys for each JSON blob, and renaming one leaves data saved under
        /// the old key unread.
        /// </summary>
        private const string SAVE_SYSTEM_DATA = "SYSTEM_DATA";
        private const string SAVE_QUESTION_OPEN_DATA = "QUESTION_OPEN_DATA";

        private static SystemData m_SystemData = null;
        private static QuestionOpenManaged m_QuestionOpenData = null;
        /// <summary>
        /// The timer is recreated on every Load and LoadSystemData, which drops its cached elapsed
        /// time.
        /// </summary>
        private static StaminaRecoverTimeManager m_RecoverManager = null;

        public static SystemData systemData { get { return m_SystemData; } }
        /// <summary>
        /// This reads through m_QuestionOpenData, so question-unlock data must be loaded first.
        /// </summary>
        public static List<QuestionOpenData> questionOpenData { get { return m_QuestionOpenData.questions; } }
        public static StaminaRecoverTimeManager recoverManager {  get { return m_RecoverManager; } }

        /// <summary>
        /// 各セーブデータのロード
        /// </summary>
        public static void Load()
        {
            //リカバリー管理
            m_RecoverManager = new StaminaRecoverTimeManager();

            //システムセーブ
            string data = PlayerPrefsUtility.LoadString(SAVE_SYSTEM_DATA);
            Debug.Log("LOAD SYSTEM : " + data);
            // A missing or empty save gives a new SystemData with its defaults instead of a parse
            // attempt.
            m_SystemData = !string.IsNullOrEmpty(data) ? JsonUtility.FromJson<SystemData>(data) : new SystemData();

            // This runs after both a parsed and a fresh SystemData, so the last recovery time is
            // rebuilt from its stored form before the timer reads it.
            m_SystemData.ConvertLastRecoverTimeFromBinary();

            //問題開放セーブ
            data = PlayerPrefsUtility.LoadString(SAVE_QUESTION_OPEN_DATA);
            // Same pattern as the system data: an empty stored string gives a new
            // QuestionOpenManaged.
            m_QuestionOpenData = !string.IsNullOrEmpty(data) ? JsonUtility.FromJson<QuestionOpenManaged>(data) : new QuestionOpenManaged();
        }

        /// <summary>
        /// システムデータのみ
        /// </summary>
        public static void LoadSystemData()
        {
            //リカバリー管理
            m_RecoverManager = new StaminaRecoverTimeManager();

            //システムセーブ
            string data = PlayerPrefsUtility.LoadString(SAVE_SYSTEM_DATA);
            Debug.Log("LOAD SYSTEM : " + data);
            m_SystemData = !string.IsNullOrEmpty(data) ? JsonUtility.FromJson<SystemData>(data) : new SystemData();

            m_SystemData.ConvertLastRecoverTimeFromBinary();
        }

        /// <summary>
        /// 問題開放データのみ
        /// </summary>
        public static void LoadQuestionOpenData()
        {
            //問題開放セーブ
            string data = PlayerPrefsUtility.LoadString(SAVE_QUESTION_OPEN_DATA);
            // Reloads only the unlock data, leaving the system data and the timer as they are.
            m_QuestionOpenData = !string.IsNullOrEmpty(data) ? JsonUtility.FromJson<QuestionOpenManaged>(data) : new QuestionOpenManaged();
        }

        /// <summary>
        /// 各マネージのデータ保存
        /// </summary>
        public static void Save()
        {
            // Each call writes its own key, so the two saves do not depend on each other.
            SaveSystemData();
            SaveQuestionOpenData();
        }

        /// <summary>
        /// システムセーブ
        /// </summary>
        public static void SaveSystemData()
        {
            // Nothing is written when nothing has been loaded, so a Save before Load never
            // overwrites stored data with an empty object.
            if (m_SystemData == null)
                return;

            //セーブ
            string data = JsonUtility.ToJson(m_SystemData);
            Debug.Log("JSON : " + data);
            PlayerPrefsUtility.SaveString(SAVE_SYSTEM_DATA, data);
        }

        /// <summary>
        /// 問題開放データのセーブ
        /// </summary>
        public static void SaveQuestionOpenData()
        {
            if (m_QuestionOpenData == null)
                return;

            //セーブ
            string data = JsonUtility.ToJson(m_QuestionOpenData);
            Debug.Log("JSON : " + data);
            PlayerPrefsUtility.SaveString(SAVE_QUESTION_OPEN_DATA, data);
        }

        /// <summary>
        /// スタミナ回復更新の実行
        /// </summary>
        public static void UpdateRecoverStamina()
        {
            // Nothing happens until a load has created the timer.
            if (m_RecoverManager == null)
                return;

            m_RecoverManager.UpdateRecoverExec();
        }

    }
}
