/*
 * Remembers the last loaded scene name so the failed screen's retry can reload it.
 */
using UnityEngine;

public static class levelManager {

	private static string lastLevel;
	public static void setLastLevel(string level){
		lastLevel = level;
	}

	public static string getLastLevel(){
		return lastLevel;
	}

	public static void changeToPreviousLvl(){
		Application.LoadLevel (lastLevel);
	}
}
