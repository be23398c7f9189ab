/*
 * Opens store pages: either a search for the publisher matched from this app's bundle identifier,
 * or this app's own details page.
 */
using UnityEngine;

public class URLButton : MonoBehaviour {

	
	string bundle;
	string companyName;
	void Awake() {
		bundle = Application.bundleIdentifier;
	}
	
	private void SetCompanyName() {
		// Matches on the first two parts of the bundle identifier; with no matching case,
		// companyName keeps its previous value.
		switch (bundle.Substring(0, (bundle + ".").IndexOf('.', bundle.IndexOf('.') + 1))) {
		case "com.evrotro": companyName = "Publisher+One"; break;
		case "com.sellatia": companyName = "Publisher+Two"; break;
		case "com.zalteza": companyName = "Publisher+Three"; break;
		case "com.renvezo": companyName = "Publisher+Four"; break;
		case "com.bridavan": companyName = "Publisher+Five"; break;
		}
	}
	public void FreeGamesBtn () {
			SetCompanyName ();
		if (Debug.isDebugBuild) {
			Debug.Log(companyName);
		}
		Application.OpenURL("market://search?q=pub:"+companyName);
		}
		
	public void RateUs () {
		if (Debug.isDebugBuild) {
			Debug.Log(bundle);
		}
		Application.OpenURL("market://details?id="+bundle);
		}
}
