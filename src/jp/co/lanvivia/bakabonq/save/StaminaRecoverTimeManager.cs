/*
 * Tracks the time since the last stamina recovery and grants one stamina for every full 90-second
 * span. UpdateRecoverExec, called every frame, seeds the elapsed seconds from the saved
 * last-recovery time, then adds one second for each second of frame time. When a whole span has
 * passed it adds stamina, moves the saved time forward and saves. GetRemainText and
 * GetFullRemainSec read the same elapsed value for display.
 */
using UnityEngine;

namespace jp.co.lanvivia.bakabonq.save
{
    /// <summary>
    /// スタミナ回復時間を表示する管理クラス
    /// </summary>
    public class StaminaRecoverTimeManager
    {
        private float m_WaitTime = 0.0f;            //待機時間
        /// <summary>
        /// 0 means the value has not been seeded, and the next update reloads it from the saved
        /// time.
        /// </summary>
        private double m_SpanSecond = 0.0;          //経過した秒数が返る

        private const double SPAN_TIME = 90.0;      //回復にいる時間 90秒

        public StaminaRecoverTimeManager()
        {

        }

        /// <summary>
        /// 回復するまでの残り時間
        /// </summary>
        public string GetRemainText
        {
            get
            {
                // Before the first seeded update, and right after a recovery, the text reads
                // 00:00.
                if (m_SpanSecond == 0.0)
                    return "00:00";

                int second = (int)m_SpanSecond;             //秒数

                // For example, 25 elapsed seconds leaves 65, which is shown as 01:05.
                int remainSecond = (int)SPAN_TIME - second;         //関東時間から現在の秒数を減算

                int min = (remainSecond / 60);
                int sec = (remainSecond % 60);


                //時間をテキストに変換
                string result = string.Format("{0:D2}:{1:D2}", min, sec);

                return result;
            }
        }

        /// <summary>
        /// スタミナを50まで戻すまでの残り時間を秒で返す
        /// </summary>
        public int GetFullRemainSec
        {
            get
            {
                if (m_SpanSecond == 0.0)
                    return 0;

                // This is how much stamina is missing from 50; at 47 it is 3.
                int stamina = 50 - SaveDataManaged.systemData.stamina;

                //残りの1回復時間
                int second = (int)m_SpanSecond;             //秒数

                int timeTotal = (int)SPAN_TIME - second;         //関東時間から現在の秒数を減算

                int timeresult = (stamina - 1) * (int)SPAN_TIME;
                // For example, stamina 47 with 25 elapsed seconds gives (3 - 1) * 90 + 65 = 245
                // seconds.
                return timeresult + timeTotal;
            }
        }

        /// <summary>
        /// 回復するまでの時間を取得しスタミナ値を加算処理
        /// </summary>
        public void UpdateRecoverExec()
        {
            if (m_SpanSecond == 0.0)
            {
                System.DateTime? lastTime = SaveDataManaged.systemData.GetLastRecoverTime();
                if (lastTime == null)
                    return;

                // Elapsed time is measured against DateTime.Now, so time spent with the game
                // closed also counts toward recovery.
                System.TimeSpan span = System.DateTime.Now - lastTime.Value;
                m_SpanSecond = span.TotalSeconds;
            }

            m_WaitTime -= Time.deltaTime;

            if (m_WaitTime < 0.0f)
            {
                // The work below runs at most once per second of frame time; the first update
                // already passes, because m_WaitTime starts at 0 and falls below it.
                m_WaitTime = 1.0f;              //1秒の待機時間を設定

                m_SpanSecond += 1;
                //経過した秒数から回復する量を計算
                int add = Mathf.FloorToInt((float)(m_SpanSecond / SPAN_TIME));        //秒数(回復に必要な秒数を割る事で何回回復したか割り出しする)
                // For example, 200 elapsed seconds gives add 2 and remain -20, so stamina rises by
                // 2 and the last recovery time becomes now minus 20 seconds, carrying the partial
                // 20 seconds into the next span.
                int remain = Mathf.FloorToInt((float)(m_SpanSecond % SPAN_TIME)) * -1;  //剰余算の秒数もマイナスにする
                if (add > 0)
                {
                    SaveDataManaged.systemData.AddStamina(add);
                    SaveDataManaged.systemData.SetLastRecoverTime(System.DateTime.Now.AddSeconds(remain));
                    SaveDataManaged.SaveSystemData();
                    // Clearing the cache makes the next update re-seed from the recovery time just
                    // saved.
                    m_SpanSecond = 0;
                }
            }

        }

        /// <summary>
        /// リセットする
        /// </summary>
        public void Reset()
        {
            // The next UpdateRecoverExec then re-reads the saved last recovery time.
            m_SpanSecond = 0.0;
        }

    }
}
