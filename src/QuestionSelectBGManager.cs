/*
 * Rotates through three background slots for stage selection: each SetStageselectResource call
 * destroys any object in the current slot, starts a coroutine that requests the asset from
 * AssetLoadManager and waits a frame at a time until it reports Finished, then advances to the
 * next slot.
 */
using UnityEngine;
using System.Collections;
using jp.co.zenvelia.resman.res;


/// <summary>
/// ステージ背景のマネージャー
/// </summary>
public class QuestionSelectBGManager : SingletonScript<QuestionSelectBGManager> {

	private int index = 0;
	GameObject[] bgObjects = new GameObject[3];

	/// <summary>
	/// ステージ選択画面での背景情報.
	/// </summary>
	public void SetStageselectResource( AssetInformation info ) {
		if ( this.bgObjects[this.index] != null ) {
			GameObject.Destroy( this.bgObjects[this.index] );
			this.bgObjects[this.index] = null;
		}
		this.StartCoroutine( this.CreateItem( this.index, info ) );
		// Slots go 0, 1, 2, 0, so the fourth call reuses slot 0.
		this.index = ( this.index + 1 ) % this.bgObjects.Length;
	}
	
	private IEnumerator CreateItem( int i, AssetInformation info ) {
		var _asset = AssetLoadManager.Instance.GetAsset( info );

		while ( !_asset.Finished ) {
			yield return null;
		}
		
		float _pos = ( 1 + i ) * 1000;
	}
}
