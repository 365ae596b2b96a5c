/*
 * Moves between the app's panels by deactivating the current one and activating the next. Each
 * public method, meant as a button target, names its own source and target, and no record is kept
 * of which panel is showing. An analysis panel is reached through an Open method and left through
 * a plain Change. The analysis's Close reads the flag set on opening to pick which of its two back
 * methods to call.
 */
using UnityEngine;

/// <summary>
/// Changes screens by deactivating one panel and activating another. Opening an analysis also
/// tells it where it was opened from and starts showing its results.
/// </summary>
public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Home and the three game screens, then the three pick screens, all assigned by Scene.
	/// </summary>
	public GameObject main;
	public GameObject powerball;
	public GameObject mega;
	public GameObject cash4Life;
	public GameObject userPB;
	public GameObject userMM;
	public GameObject userC4L;
	/// <summary>
	/// Analyses are held as components; the panel that is switched is each one's gameObject.
	/// </summary>
	public PowerballAnalysis pbAnalysis;
	public MegaMillionsAnalysis mmAnalysis;
	public Cash4LifeAnalysis c4lAnalysis;

	public void MainToPowerball () {
		Change (main, powerball);
	}

	public void PowerballToMain () {
		Change (powerball, main);
	}

	public void MainToMega () {
		Change (main, mega);
	}

	public void MegaToMain () {
		Change (mega, main);
	}

	public void MainToCash4Life () {
		Change (main, cash4Life);
	}

	public void Cash4LifeToMain () {
		Change (cash4Life, main);
	}

	public void PowerballToUserPB () {
		Change (powerball, userPB);
	}

	public void UserPBToPowerball () {
		Change (userPB, powerball);
	}

	public void MegaToUserMM () {
		Change (mega, userMM);
	}

	public void UserMMToMega () {
		Change (userMM, mega);
	}

	public void Cash4LifeToUserC4L () {
		Change (cash4Life, userC4L);
	}

	public void UserC4LToCash4Life () {
		Change (userC4L, cash4Life);
	}

	/// <summary>
	/// Only the routes from home pass true; from a game screen, Close returns to that game.
	/// </summary>
	public void MainToPowerballAnalysis () {
		OpenPowerballAnalysis (main, true);
	}

	public void PowerballToPowerballAnalysis () {
		OpenPowerballAnalysis (powerball, false);
	}

	public void PowerballAnalysisToMain () {
		Change (pbAnalysis.gameObject, main);
	}

	public void PowerballAnalysisToPowerball () {
		Change (pbAnalysis.gameObject, powerball);
	}

	public void MainToMegaAnalysis () {
		OpenMegaAnalysis (main, true);
	}

	public void MegaToMegaAnalysis () {
		OpenMegaAnalysis (mega, false);
	}

	public void MegaAnalysisToMain () {
		Change (mmAnalysis.gameObject, main);
	}

	public void MegaAnalysisToMega () {
		Change (mmAnalysis.gameObject, mega);
	}

	public void MainToCash4LifeAnalysis () {
		OpenCash4LifeAnalysis (main, true);
	}

	public void Cash4LifeToCash4LifeAnalysis () {
		OpenCash4LifeAnalysis (cash4Life, false);
	}

	public void Cash4LifeAnalysisToMain () {
		Change (c4lAnalysis.gameObject, main);
	}

	public void Cash4LifeAnalysisToCash4Life () {
		Change (c4lAnalysis.gameObject, cash4Life);
	}

	/// <summary>
	/// Change comes before StartCoroutine because Unity cannot start a coroutine on an inactive
	/// object. Every opening starts a fresh ShowResults; once results are built, it waits one frame
	/// and then only recolours the balls.
	/// </summary>
	private void OpenPowerballAnalysis (GameObject from, bool fromMain) {
		Change (from, pbAnalysis.gameObject);
		pbAnalysis.openedFromMainMenu = fromMain;
		pbAnalysis.StartCoroutine (pbAnalysis.ShowResults ());
	}

	private void OpenMegaAnalysis (GameObject from, bool fromMain) {
		Change (from, mmAnalysis.gameObject);
		mmAnalysis.openedFromMainMenu = fromMain;
		mmAnalysis.StartCoroutine (mmAnalysis.ShowResults ());
	}

	private void OpenCash4LifeAnalysis (GameObject from, bool fromMain) {
		Change (from, c4lAnalysis.gameObject);
		c4lAnalysis.openedFromMainMenu = fromMain;
		c4lAnalysis.StartCoroutine (c4lAnalysis.ShowResults ());
	}

	/// <summary>
	/// from is turned off before to is turned on, so passing the same panel twice leaves it active.
	/// </summary>
	private void Change (GameObject from, GameObject to) {
		from.SetActive (false);
		to.SetActive (true);
	}
}
