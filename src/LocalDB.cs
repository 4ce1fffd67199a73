/*
 * Keeps a guide flag in a static field: Init loads it from PlayerPrefs once, and updateGuide
 * changes and saves it.
 */
using UnityEngine;

public class LocalDB : System.Object
{
	static bool hasInit = false;
	public static void Init ()
	{
		if (hasInit) {
			return;
		}

		hasInit = true;

		// A missing key defaults to 1, so the guide starts on.
		forceGuide = PlayerPrefs.GetInt (GUIDE, 1) > 0 ? true:false;
	}
	
	//
	// Guide
	//
	const string GUIDE 	= "forceGuide";	
	public static bool forceGuide = true;
	
	public static void updateGuide (bool hasGuide)
	{
		forceGuide = hasGuide;
		PlayerPrefs.SetInt (GUIDE, hasGuide ? 1 : 0);
		PlayerPrefs.Save ();
	}
}
