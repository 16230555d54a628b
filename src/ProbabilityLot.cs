/*
 * Picks a weighted random index from a table of percentages.
 */
using UnityEngine;

public class ProbabilityLot : MonoBehaviour
{
	public float[] percentageTable;

	void Awake()
	{
		if( percentageTable == null )
		{
			percentageTable = new float[] { 100f };
		}
	}

	/// <summary>
	/// 確率テーブルで使う添え字を取得する。
	/// </summary>
	public static int GetIndex( float[] pTable )
	{
		int index = -1;
		// Draws a value from 0 to 100 and returns the slot whose cumulative range holds it; with
		// {30, 50}, 60 gives 1, and 85 gives -1 because the table sums below 100.
		float rand = UnityEngine.Random.Range( 0f, 100f );
		float offset = 0;
		for( int i = 0; i < pTable.Length; i++ )
		{
			float prob = pTable[i];
			if( offset <= rand && rand < offset + prob )
			{
				index = i;
				break;
			}
			offset += prob;
		}
		return index;
	}

	public int Get()
	{
		return ProbabilityLot.GetIndex( percentageTable );
	}
}
