// Stand-in for the game's native utility plugin (UtilityPlugin). Nothing native is there; the
// call is written to the log (Debug.Log), since the device log of the engine stand-in is not open
// to this assembly.
using UnityEngine;

public static class UtilityPlugin
{
	public static void Initialize()
	{
		Debug.Log("UtilityPlugin.Initialize()");
	}
}
