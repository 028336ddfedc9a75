/*
 * Routes debug messages by filter name: messages under an allowed filter go to the Unity console,
 * and each other filter name is recorded once so the suppressed names can be printed together
 * later.
 */
using System.Collections.Generic;

public class FilterLog
{
	private static List<string> AllowedFilters = new List<string> {
		"AI"
	};
	private static List<string> DeclinedFilters = new List<string> ();

	public static void Log(string filter, object message){
		if (AllowedFilters.Contains (filter)) {
			UnityEngine.Debug.Log (message.ToString ());
		} else if (!DeclinedFilters.Contains (filter)) {
			DeclinedFilters.Add (filter);
		}
	}

	public static void LogDeclinedFilters(){
		string filterLog = "DeclinedFilters: <";
		foreach (string filter in DeclinedFilters) {
			filterLog += filter + ", ";
		}
		if (DeclinedFilters.Count > 0) {
			// Trims the trailing ", " left by the loop; with no declined filters the output is
			// "DeclinedFilters: <>".
			filterLog = filterLog.Substring (0, filterLog.Length - 2);
		}
		filterLog += ">";
		UnityEngine.Debug.Log (filterLog);
	}
}
