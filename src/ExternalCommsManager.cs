/*
 * Downloads draw histories for three games and a jackpot summary, then fills placeholder tokens in
 * UI Text templates with dates, amounts and winning numbers. Start builds the shared request
 * headers and launches four independent coroutines, so they may finish in any order. Each history
 * is also handed to its analysis component through LoadResults, which lets that component skip its
 * own download later. Replacement consumes the tokens, so each template is filled only once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class ExternalCommsManager : MonoBehaviour {

	public Text txtPBNext;
	public Text txtPBLast;
	
	public Text txtMMNext;
	public Text txtMMLast;
	
	public Text txtC4LNext;
	public Text txtC4LLast;

	public PowerballAnalysis pbAnalysis;
	public MegaMillionsAnalysis mmAnalysis;
	public Cash4LifeAnalysis c4lAnalysis;

	private PowerballResultRaw[] resultsRawPB;
	private MegaResultRaw[] resultsRawMM;
	private Cash4LifeResultRaw[] resultsRawC4L;

	private Dictionary<string, string> headers;
	private JackpotInfoRaw jackpotInfo;

	//Jackpot API URLs
	private string urlPB = "https://data.ny.gov/resource/d6yy-54nr.json?$where=draw_date%20%3E%20%272015-10-06T12:00:00%27";
	private string urlMM = "https://data.ny.gov/resource/5xaw-6ayf.json?$where=draw_date%20%3E%20%272013-10-21T12:00:00%27";
	private string urlC4L = "https://data.ny.gov/resource/kwxv-fwze.json?$order=draw_date%20ASC";
	private string url = "http://lottosim.example/dev/LottoSimDB/getJackpotInfo.php";

	/// <summary>
	/// Headers are built before the coroutines start because each history coroutine reads them when
	/// it creates its request.
	/// </summary>
	void Start () {
		
		headers = new Dictionary<string, string>();
		headers.Add("Host","data.ny.gov");
		headers.Add("Accept","application/json");
		headers.Add("X-App-Token","YOUR_APP_TOKEN");
		
		StartCoroutine (HandlePowerballResults());
		StartCoroutine (HandleMegaMillionsResults());
		StartCoroutine (HandleCash4LifeResults());
		StartCoroutine (HandleJackpotInfo());
		
	}

	/// <summary>
	/// Amounts are whole numbers parsed with int.Parse and shown in millions. Above 1000 they are
	/// divided by 1000 and labelled as billions with one or two decimals: 1234 becomes 1.23
	/// BILLION, 1500 becomes 1.5 BILLION, and exactly 1000 stays 1000 MILLION.
	/// </summary>
	public IEnumerator HandleJackpotInfo () {
		
		WWW www = new WWW(url);
		yield return www;
		
		jackpotInfo = JsonMapper.ToObject<JackpotInfoRaw>(www.text);
		
		DateTime draw_date = DateTime.Parse(jackpotInfo.powerball_drawing_date);
		txtPBNext.text = txtPBNext.text.Replace("%draw_date%", draw_date.ToLongDateString());
		int jp = int.Parse(jackpotInfo.powerball_jackpot);
		if (jp > 1000) {
			txtPBNext.text = txtPBNext.text.Replace("%jackpot%", (jp/1000f).ToString ("0.0#"));
			txtPBNext.text = txtPBNext.text.Replace("%MILLION%", "BILLION");
		} else {
			txtPBNext.text = txtPBNext.text.Replace("%jackpot%", jackpotInfo.powerball_jackpot);
			txtPBNext.text = txtPBNext.text.Replace("%MILLION%", "MILLION");
		}
		int cv = int.Parse(jackpotInfo.powerball_cash_value);
		if (cv > 1000) {
			txtPBNext.text = txtPBNext.text.Replace("%cash_value%", (cv/1000f).ToString ("0.0#"));
			// The cash value uses its own &Million& token, separate from the %MILLION% token used
			// for the jackpot.
			txtPBNext.text = txtPBNext.text.Replace("&Million&", "Billion");
		} else {
			txtPBNext.text = txtPBNext.text.Replace("%cash_value%", jackpotInfo.powerball_cash_value);
			txtPBNext.text = txtPBNext.text.Replace("&Million&", "Million");
		}
		
		
		DateTime draw_dateMM = DateTime.Parse(jackpotInfo.mega_drawing_date);
		txtMMNext.text = txtMMNext.text.Replace("%draw_date%", draw_dateMM.ToLongDateString());
		int jpMM = int.Parse(jackpotInfo.mega_jackpot);
		if (jpMM > 1000) {
			txtMMNext.text = txtMMNext.text.Replace("%jackpot%", (jpMM/1000f).ToString ("0.0#"));
			txtMMNext.text = txtMMNext.text.Replace("%MILLION%", "BILLION");
		} else {
			txtMMNext.text = txtMMNext.text.Replace("%jackpot%", jackpotInfo.mega_jackpot);
			txtMMNext.text = txtMMNext.text.Replace("%MILLION%", "MILLION");
		}
		int cvMM = int.Parse(jackpotInfo.mega_cash_value);
		if (cvMM > 1000) {
			txtMMNext.text = txtMMNext.text.Replace("%cash_value%", (cvMM/1000f).ToString ("0.0#"));
			txtMMNext.text = txtMMNext.text.Replace("&Million&", "Billion");
		} else {
			txtMMNext.text = txtMMNext.text.Replace("%cash_value%", jackpotInfo.mega_cash_value);
			txtMMNext.text = txtMMNext.text.Replace("&Million&", "Million");
		}
		
		// Only the draw date is filled for this game, since the summary holds no jackpot fields
		// for it.
		DateTime draw_dateC4L = DateTime.Parse(jackpotInfo.cash4life_drawing_date);
		txtC4LNext.text = txtC4LNext.text.Replace("%draw_date%", draw_dateC4L.ToLongDateString());
		
	}

	public IEnumerator HandlePowerballResults () {
		
		WWW www = new WWW(urlPB,null,headers);
		yield return www;

		resultsRawPB = JsonMapper.ToObject<PowerballResultRaw[]>(www.text);
		// Passes the raw draws on before the UI update, so the analysis already has them even if a
		// later line throws.
		pbAnalysis.LoadResults(resultsRawPB);

		// The last array element is treated as the most recent draw.
		DateTime draw_date = DateTime.Parse(resultsRawPB[resultsRawPB.Length - 1].draw_date);
		txtPBLast.text = txtPBLast.text.Replace("%draw_date%", draw_date.ToLongDateString());
		
		string[] str_results = resultsRawPB[resultsRawPB.Length - 1].winning_numbers.Split();
		// Tokens %1%, %2% and so on are numbered by position in the space-separated winning
		// numbers string.
		for (int i = 1; i <= str_results.Length; i++) {
			txtPBLast.text = txtPBLast.text.Replace("%" + i.ToString () + "%", str_results[i-1]);
		}
		
	}
		
	public IEnumerator HandleMegaMillionsResults () {
		
		WWW www = new WWW(urlMM,null,headers);
		yield return www;

		resultsRawMM = JsonMapper.ToObject<MegaResultRaw[]>(www.text);
		mmAnalysis.LoadResults(resultsRawMM);
	
		DateTime draw_date = DateTime.Parse(resultsRawMM[resultsRawMM.Length - 1].draw_date);
		txtMMLast.text = txtMMLast.text.Replace("%draw_date%", draw_date.ToLongDateString());
		
		string[] str_results = resultsRawMM[resultsRawMM.Length - 1].winning_numbers.Split();
		for (int i = 1; i <= str_results.Length; i++) {
			txtMMLast.text = txtMMLast.text.Replace("%" + i.ToString () + "%", str_results[i-1]);
		}
		// With five white numbers the loop never touches %6%, which then receives the separate
		// mega ball.
		txtMMLast.text = txtMMLast.text.Replace("%6%", resultsRawMM[resultsRawMM.Length - 1].mega_ball);
		
	}
	
	public IEnumerator HandleCash4LifeResults () {
		
		WWW www = new WWW(urlC4L,null,headers);
		yield return www;

		resultsRawC4L = JsonMapper.ToObject<Cash4LifeResultRaw[]>(www.text);
		c4lAnalysis.LoadResults(resultsRawC4L);
	
		DateTime draw_date = DateTime.Parse(resultsRawC4L[resultsRawC4L.Length - 1].draw_date);
		txtC4LLast.text = txtC4LLast.text.Replace("%draw_date%", draw_date.ToLongDateString());
		
		string[] str_results = resultsRawC4L[resultsRawC4L.Length - 1].winning_numbers.Split();
		for (int i = 1; i <= str_results.Length; i++) {
			txtC4LLast.text = txtC4LLast.text.Replace("%" + i.ToString () + "%", str_results[i-1]);
		}
		// Same as above, with the cash ball filling %6%.
		txtC4LLast.text = txtC4LLast.text.Replace("%6%", resultsRawC4L[resultsRawC4L.Length - 1].cash_ball);

	}

}

[Serializable] 
public class JackpotInfoRaw {
	public string id;
	public string powerball_jackpot;
	public string powerball_drawing_date;
	public string powerball_cash_value;
	public string mega_jackpot;
	public string mega_drawing_date;
	public string mega_cash_value;
	public string cash4life_drawing_date;
}
