/*
 * Callback contract for setting up and refreshing the items of an infinite scroll.
 */
using UnityEngine;


public interface IInfiniteScrollSetup {
	void OnPostSetupItems ();
	void OnUpdateItem(int itemCount, RectTransform obj, bool _isFront);
}
