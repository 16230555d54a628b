/*
 * Serializable progress record for one question, holding a byte state (closed, open or cleared), a
 * hint-movie flag and a clear number. GameData reads and writes one of these per question.
 */
using UnityEngine;
using System;

namespace jp.co.lanvivia.bakabonq.save
{
    [Serializable]
    public class QuestionOpenData
    {
        public enum OpenInfo : byte
        {
            CLOSE = 0,      //閉じられた
            OPEN = 1,       //開放
            CLEAR = 2,      //クリア
        }

        /// <summary>
        /// Holds an OpenInfo value; the setters only move it to OPEN or CLEAR, never back to CLOSE.
        /// </summary>
        public byte questionOpenInfo;
        public bool isHintMovieWatch;
        public int clearNum;
        public QuestionOpenData()
        {
            questionOpenInfo = (byte)OpenInfo.CLOSE;
            isHintMovieWatch = false;
            // clearNum starts at 999, and SetClearNum accepts only values not larger than the
            // stored one, so clearNum can only stay the same or decrease.
            clearNum = 999;
        }

        public int ClearNum()
        {
            return clearNum;
        }

        /// <summary>
        /// Any state other than CLOSE counts as open, so a cleared question also reports open.
        /// </summary>
        public bool QuestionOpen()
        {
            if (this.questionOpenInfo == (byte)OpenInfo.CLOSE)
                return false;

            return true;
        }

        public bool QuestionClear()
        {
            return (this.questionOpenInfo == (byte)OpenInfo.CLEAR);
        }

        public bool HintMovieWatch()
        {
            return this.isHintMovieWatch;
        }

        public void SetQuestionOpen()
        {
            this.questionOpenInfo = (byte)OpenInfo.OPEN;
        }

        public void SetQuestionClear()
        {
            this.questionOpenInfo = (byte)OpenInfo.CLEAR;
        }

        public void SetClearNum(int _num)
        {
            if (_num > clearNum)
                return;

            clearNum = _num;
        }

        public void SetWatchHintMovie()
        {
            this.isHintMovieWatch = true;
        }
    }
}
