/*
 * Shows the winner panel when a ticket hits a stop match. StatsManager's CheckHits calls DoWinner
 * with the run totals, and TicketManager then calls DoWinnerNumbers with the ticket and the draw.
 * The panel fills its explanation text, marks matching numbers in colorCorrect and plays a
 * particle effect. The share buttons capture the screen and pass the image to a share utility.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WinnerNotice : MonoBehaviour {

	public ParticleSystem particle;
	private string ticketNumber;
	private string drawingNumber;
	private string years;
	private string moneySpent;
	private string moneyNet;
	/// <summary>
	/// Set to gain only for a positive net; zero or negative reads as loss.
	/// </summary>
	private string netParity = "loss";

	public Text explanationText;
	public Text[] whiteTexts;
	public Text extraText;
	public Color colorWhiteBallText;
	public Color colorRedBallText;
	public Color colorCorrect;
	public string shareMessage = string.Empty;
	public string shareCaption = string.Empty;

	public void DismissWinner() {
		gameObject.SetActive(false);
	}
	
	public void ShareFB() {
		StartCoroutine(LoadImageFB());
	}
	
	public void ShareTW() {
		StartCoroutine(LoadImageTW());
	}
	
	public void ShareIG() {
		StartCoroutine(LoadImageIG());
	}
	
	public void Share() {
		StartCoroutine(LoadImage());
	}
	
	/// <summary>
	/// Each share captures the screen, waits a frame for the capture to be written at the end of
	/// this one, loads the file from persistentDataPath and passes the texture to the share call.
	/// </summary>
	IEnumerator LoadImageFB() {
		Application.CaptureScreenshot("Screenshot.png");
		yield return null;
		WWW www = new WWW("File://" + Application.persistentDataPath + "/Screenshot.png");
		yield return www;
		
		Texture2D img = www.texture;
		UM_ShareUtility.FacebookShare(shareMessage, img);
	}
	
	IEnumerator LoadImageTW() {
		Application.CaptureScreenshot("Screenshot.png");
		yield return null;
		WWW www = new WWW("File://" + Application.persistentDataPath + "/Screenshot.png");
		yield return www;
		
		Texture2D img = www.texture;
		UM_ShareUtility.TwitterShare(shareMessage, img);
	}
	
	IEnumerator LoadImageIG() {
		Application.CaptureScreenshot("Screenshot.png");
		yield return null;
		WWW www = new WWW("File://" + Application.persistentDataPath + "/Screenshot.png");
		yield return www;
		
		Texture2D img = www.texture;
		UM_ShareUtility.InstagramShare(shareMessage, img);
	}
	
	/// <summary>
	/// General share, which passes the caption as well as the message.
	/// </summary>
	IEnumerator LoadImage() {
		Application.CaptureScreenshot("Screenshot.png");
		yield return null;
		
		WWW www = new WWW("File://" + Application.persistentDataPath + "/Screenshot.png");
		yield return www;
		
		Texture2D img = www.texture;
		UM_ShareUtility.ShareMedia(shareCaption, shareMessage, img);
	}
	
	public void DoWinnerNumbers(List<int> whites, int red, List<int> drawWhites, int drawRed) {
		gameObject.SetActive(true);
		
		// Loops over the text slots, so whites needs at least whiteTexts.Length entries. Each
		// number is colored correct when the draw contains it, in any position.
		for (int i = 0; i < whiteTexts.Length; i++) {
			whiteTexts[i].text = whites[i].ToString ();
			whiteTexts[i].color = drawWhites.Contains(whites[i]) ? colorCorrect : colorWhiteBallText;
		}
		
		extraText.text = red.ToString ();
		// The extra number counts as correct only on an exact match with the drawn extra.
		extraText.color = red == drawRed ? colorCorrect : colorRedBallText;
	}
	
	public void DoWinner(int tn, int dn, int y, int ms, int mn) {
		gameObject.SetActive(true);

		// Stored as strings and joined into the explanation; for example, a net of -500 reads
		// "total loss of $-500".
		ticketNumber = tn.ToString ();
		drawingNumber = dn.ToString();
		years = y.ToString();
		moneySpent = ms.ToString();
		moneyNet = mn.ToString();
		netParity = mn > 0 ? "gain" : "loss";

		UpdateExplanation();
		PlayParticle();
	}
	
	private void UpdateExplanation () {
		string explanation = "One of your tickets matched a prize selected to stop the simulation. It took a total of " + ticketNumber + " tickets for " + 
			drawingNumber + " simulated drawings spanning " + years + " years.\n\nTo win this simulated prize it would have cost $" + 
				moneySpent + " for a total " + netParity + " of $" + moneyNet + ".";
		explanationText.text = explanation;
	}
	
	private void PlayParticle() {
		particle.Play();
	}
	
}
