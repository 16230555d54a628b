/*
 * Serializable system record holding the first-launch flag, the mute setting, stamina and the time
 * of the last stamina recovery. UseStamina floors stamina at 0 and AddStamina caps it at
 * DEFAULT_STAMINA (50). The recovery time is kept as a private nullable DateTime and mirrored in
 * lastRecoverTimeBinary, from which ConvertLastRecoverTimeFromBinary and GetLastRecoverTime
 * rebuild it.
 */
using UnityEngine;
using jp.co.lanvivia.physics.data;
using jp.co.lanvivia.physics.newui.shop;
using System;

namespace jp.co.lanvivia.bakabonq.save
{
	/// <summary>
	/// 各種問題
	/// </summary>
	[System.Serializable]
	/// 主に問題とかスタミナ、音
	
	public class SystemData
	{
		public bool initialActivation;						//マイナイの使用が本当に初めてかどうか
		public bool mute;									// ミュートの状態
		public int stamina;									// スタミナの残量	
		/// <summary>
		/// Public copy of lastRecoverTime in DateTime.ToBinary form; 0 means no time has been
		/// written yet.
		/// </summary>
		public long	lastRecoverTimeBinary;					//回復時の時間.最後にschインスタンスが実行されたらロード時に進められない　
		private DateTime? lastRecoverTime;					//最後にスタミナが回復した時間
		
		public SystemData()
		{
			initialActivation = true;
			mute = false;
			stamina = GameData.DEFAULT_STAMINA;
			
			lastRecoverTime = DateTime.Now;
			lastRecoverTimeBinary = 0;
			
		}
		
		/// <summary>
		/// 変換します。
		/// 一応独立させておいたけど、セーブデータのInit()関数かConstractorで実行かな。
		/// </summary>
		public void ConvertLastRecoverTimeFromBinary()
		{
			// Nothing is stored yet, so the in-memory time set by the constructor is kept.
			if(lastRecoverTimeBinary == 0)
				return;
			
			lastRecoverTime = DateTime.FromBinary(lastRecoverTimeBinary);
		}
		
		/// <summary>
		/// Mute設定を変更する.
		/// </summary>
		public void SetMute( bool _mute )
		{
			mute = _mute;
		}
		
		/// <summary>
		/// ゲーム内で問題回答数加算の時に+1 下の関数から呼び出されるので2重になっていそう。
		/// 問題のタイプに加算処理を加えるかどうかはこれ下のやつで行われる
		/// </summary>
		public void UseStamina( int _amount = 1 )
		{
			// The recovery time is stamped only when spending starts from full stamina. Example:
			// going from 50 to 49 records the current time, while a later drop from 49 to 48 keeps
			// it, so recovery is timed from the first drop.
			if( stamina == GameData.DEFAULT_STAMINA ){
				lastRecoverTime = DateTime.Now;
				lastRecoverTimeBinary = lastRecoverTime.Value.ToBinary();
			}
			
			stamina -= _amount;

			// Overspending floors at 0: 3 - 5 gives 0.
			if( stamina < 0 ){
				stamina = 0;
			}
		}
		
		/// <summary>
		/// スタミナを加算する.
		/// </summary>
		/// スタミナを回復/問題回答数追加する
		/// 
		public bool AddStamina ( int _add ) {
		
			stamina += _add;
		
			// Capped at DEFAULT_STAMINA: 48 + 5 gives 50 and returns true, while 40 + 5 gives 45
			// and returns false.
			if ( stamina > GameData.DEFAULT_STAMINA ) {
				stamina = GameData.DEFAULT_STAMINA;
			}
		
			return stamina == GameData.DEFAULT_STAMINA;
		}
		
		/// <summary>
		/// 最後にスタミナが回復した時間を更新する。
		/// </summary>
		/// 問題回答数を更新するために必要
		/// 
		public void SetLastRecoverTime (DateTime? _setTime) {
			
			lastRecoverTime = _setTime;
			// _setTime must hold a value, because reading .Value on null throws
			// InvalidOperationException.
			lastRecoverTimeBinary = lastRecoverTime.Value.ToBinary();
		}
		
		/// <summary>
		/// 最後にスタミナが回復した時間を取得する.
		/// スタミナがMAXならnullが返る
		/// 
		/// 問題回答数に必要
		/// </summary>
		public DateTime? GetLastRecoverTime () {
		
			// Full stamina means no recovery is pending; otherwise the time is decoded from the
			// binary field, replacing the cached value.
			if ( stamina >= GameData.DEFAULT_STAMINA ) {
				return null;
			}
		
			lastRecoverTime = DateTime.FromBinary ( lastRecoverTimeBinary );
		
			return lastRecoverTime;
		}
		
		/// <summary>
		/// スタミナをリセットする.
		/// </summary>
		public void ResetStamina() {
			
			// Only refills stamina; the stored recovery time is left unchanged.
			stamina = GameData.DEFAULT_STAMINA;
		}
		
		/// <summary>
		/// スタミナが動作可能な残量あるかどうか.
		/// 要らない関数。
		/// </summary>
		public bool IsRemainStamina() {
		
			return stamina > 0;
		}
		
	}
	
}
