/*
 * Shows a native disclaimer dialog at start only while the stored SeenDisclaimer flag is 0, which
 * is also the default when unset, and stores 1 once the dialog completes so later starts skip it.
 */
using UnityEngine;

public class Disclaimer : MonoBehaviour {
	private MobileNativeMessage msg;
	
	void Start () {
		if (PlayerPrefs.GetInt("SeenDisclaimer") == 0)
		{
			msg = new MobileNativeMessage ("Disclaimer", "This app is for entertainment purposes only. Any references to tickets, prizes, or drawing results in the simulator do not represent actual tickets or prizes. This app does not sell tickets. Powerball and Cash 4 Life are trademarks of the Multi-State Lottery Association. Mega Millions is a trademark of the Illinois Department of the Lottery.");
			msg.OnComplete += OnDisclaimerClose;
		}
	}
	
	private void OnDisclaimerClose()
	{
		PlayerPrefs.SetInt("SeenDisclaimer", 1);
		msg.OnComplete -= OnDisclaimerClose;
	}
}
