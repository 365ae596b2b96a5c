/*
 * Counts how often each white number and each cash ball has been drawn across the draw history. It
 * keeps both plain counts and weighted counts, where later draws count more, then colours ball
 * widgets by where each count falls between the lowest and highest. Raw draws either arrive
 * through LoadResults or are downloaded as JSON by StartAnalysis when nothing was loaded.
 * StartAnalysis fills the count tables and their min, max and range fields, and ShowResults reads
 * those fields, so it runs the analysis first when resultsBuilt is false. Cash4LifeResult turns
 * each raw string record into parsed numbers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class Cash4LifeAnalysis : MonoBehaviour {

	public MenuManager menu;

	/// <summary>
	/// Parsed draws in the order of resultsRaw; each entry's position sets its weight.
	/// </summary>
	public List<Cash4LifeResult> results;
	private Cash4LifeResultRaw[] resultsRaw;

	/// <summary>
	/// Sum of i*i over every draw index i, the largest weighted total any single number could
	/// reach, so it seeds the weighted minimums.
	/// </summary>
	private int totalWeight;
	
	/// <summary>
	/// Keyed by ball number 1..whiteMax and holding plain occurrence counts; the weighted twin
	/// below adds i*i per draw instead of 1.
	/// </summary>
	private Dictionary<int, int> whiteResults;
	private Dictionary<int, float> weightedWhiteResults;
	
	private Dictionary<int, int> extraResults;
	private Dictionary<int, float> weightedExtraResults;
		
	public AnalysisNumber[] whiteBalls;
	public AnalysisNumber[] extraBalls;

	/// <summary>
	/// Five band colours, from the top fifth of a table's range down to the bottom fifth.
	/// </summary>
	public Color lowest;
	public Color low;
	public Color mid;
	public Color high;
	public Color highest;

	/// <summary>
	/// Highest weighted total seen for any white number, truncated to int; the fields below hold
	/// the matching minimums and the cash-ball equivalents.
	/// </summary>
	private int normalizedWeight;
	private int normalizedWeightMinimum;
	private int normalizedResultCount;
	private int normalizedResultCountMinimum;

	private int normalizedExtraWeight;
	private int normalizedExtraWeightMinimum;
	private int normalizedExtraResultCount;
	private int normalizedExtraResultCountMinimum;

	public bool openedFromMainMenu = false;

	/// <summary>
	/// Max minus min for each of the four tables; ShowResults scales every colour band and fill
	/// fraction by these.
	/// </summary>
	private int resultRange;
	private int resultRangeWeighted;
	private int resultRangeExtra;
	private int resultRangeExtraWeighted;

	private bool loaded = false;
	private bool resultsBuilt = false;

	private string url = "https://data.ny.gov/resource/kwxv-fwze.json?$order=draw_date%20ASC";

	private int whiteMax = LotteryGameSettings.c4lWhiteMax;
	private int extraMax = LotteryGameSettings.c4lRedMax;

		
	private void Start () {
			
	}

	/// <summary>
	/// Stores only a non-empty array; an empty one leaves loaded unchanged, so StartAnalysis will
	/// download the data itself.
	/// </summary>
	public void LoadResults (Cash4LifeResultRaw[] rawdata) {
		if (rawdata.Length > 0) {
			resultsRaw = rawdata;
			loaded = true;
		}
	}

	/// <summary>
	/// Returns to whichever menu opened this view, as recorded in openedFromMainMenu.
	/// </summary>
	public void Close () {
		if (openedFromMainMenu) {
			menu.Cash4LifeAnalysisToMain();
		} else {
			menu.Cash4LifeAnalysisToCash4Life();
		}
	}

	/// <summary>
	/// The first yield defers work by one frame. Every call rebuilds all tables and totalWeight from
	/// zero.
	/// </summary>
	public IEnumerator StartAnalysis () {
		yield return null;

		totalWeight = 0;

		normalizedWeight = 0;
		normalizedResultCount = 0;

		normalizedExtraWeight = 0;
		normalizedExtraResultCount = 0;

		normalizedResultCountMinimum = whiteMax;

		normalizedExtraResultCountMinimum = extraMax;

		results = new List<Cash4LifeResult>();
		whiteResults = new Dictionary<int, int>();
		weightedWhiteResults = new Dictionary<int, float>();

		extraResults = new Dictionary<int, int>();
		weightedExtraResults = new Dictionary<int, float>();

		// Every possible ball number gets a zero entry before counting, so numbers never drawn
		// still appear with count 0 and can become the minimum.
		for (int i = 1; i <= whiteMax; i++) {
			whiteResults[i] = 0;
			weightedWhiteResults[i] = 0;
		}
		for (int i = 1; i <= extraMax; i++) {
			extraResults[i] = 0;
			weightedExtraResults[i] = 0;
		}

		// Downloads the draw history as JSON and maps it onto Cash4LifeResultRaw by field name
		// through LitJson; the coroutine resumes once the request finishes.
		if (!loaded) {
			Dictionary<string,string> headers = new Dictionary<string, string>();
			headers.Add("Host","data.ny.gov");
			headers.Add("Accept","application/json");
			headers.Add("X-App-Token","YOUR_APP_TOKEN");
			
			WWW www = new WWW(url, null, headers);
			yield return www;
			
			resultsRaw = JsonMapper.ToObject<Cash4LifeResultRaw[]>(www.text);
			
			loaded = true;

		}

		// The draw count is the starting minimum for plain counts; the scan after counting
		// replaces it with any smaller real count.
		normalizedExtraResultCountMinimum = normalizedResultCountMinimum = resultsRaw.Length;

		for (int i = 0; i < resultsRaw.Length; i++) {
			
			Cash4LifeResult result = new Cash4LifeResult (resultsRaw[i], i);
			results.Add (result);

			// Weights grow with the square of the draw index, so the first draw adds 0 and later
			// draws dominate. With three draws, totalWeight is 0+1+4 = 5, and a number drawn in
			// draws 1 and 2 gets a weighted total of 5.
			totalWeight+=i*i;
			
			for (int j = 0; j < result.winning_numbers.Count; j++) {
				
				// Every drawn number must be a key in 1..whiteMax; any other value makes the
				// dictionary lookup throw KeyNotFoundException.
				whiteResults[result.winning_numbers[j]]++;
				weightedWhiteResults[result.winning_numbers[j]]+=i*i;
				
				//save the range as separate vars to prevent running through the dictionary more times than necessary
				if (whiteResults[result.winning_numbers[j]] > normalizedResultCount) {
					normalizedResultCount = whiteResults[result.winning_numbers[j]];
				}
				if (weightedWhiteResults[result.winning_numbers[j]] > normalizedWeight) {
					normalizedWeight = (int)weightedWhiteResults[result.winning_numbers[j]];
				}
				
			}
			
			// Same accumulation for the single cash ball, which must lie in 1..extraMax.
			extraResults[result.cash_ball]++;
			weightedExtraResults[result.cash_ball]+=i*i;
			//save the range as separate vars to prevent running through the dictionary more times than necessary
			if (extraResults[result.cash_ball] > normalizedExtraResultCount) {
				normalizedExtraResultCount = extraResults[result.cash_ball];
			}
			if (weightedExtraResults[result.cash_ball] > normalizedExtraWeight) {
				normalizedExtraWeight = (int)weightedExtraResults[result.cash_ball];
			}

		}

		// totalWeight bounds every weighted total from above, so the scan below can only lower
		// these minimums.
		normalizedExtraWeightMinimum = normalizedWeightMinimum = totalWeight;

		//save the range as separate vars to prevent running through the dictionary more times than necessary		
		for (int i = 1; i <= whiteMax; i++) {
			if (whiteResults[i] < normalizedResultCountMinimum) {
				normalizedResultCountMinimum = whiteResults[i];
			}
			if (weightedWhiteResults[i] < normalizedWeightMinimum) {
				normalizedWeightMinimum = (int)weightedWhiteResults[i];
			}
		}

		for (int i = 1; i <= extraMax; i++) {
			if (extraResults[i] < normalizedExtraResultCountMinimum) {
				normalizedExtraResultCountMinimum = extraResults[i];
			}
			if (weightedExtraResults[i] < normalizedExtraWeightMinimum) {
				normalizedExtraWeightMinimum = (int)weightedExtraResults[i];
			}
		}

		// Example: if plain white counts run from 40 to 90, resultRange is 50.
		resultRange = normalizedResultCount - normalizedResultCountMinimum;
		resultRangeWeighted = normalizedWeight - normalizedWeightMinimum;
		resultRangeExtra = normalizedExtraResultCount - normalizedExtraResultCountMinimum;
		resultRangeExtraWeighted = normalizedExtraWeight - normalizedExtraWeightMinimum;
		
		loaded = true;

	}

	/// <summary>
	/// When resultsBuilt is false the analysis runs nested inside this coroutine before any table
	/// is read; otherwise it just waits one frame.
	/// </summary>
	public IEnumerator ShowResults () {

		if (!resultsBuilt) {
			yield return StartAnalysis();
		} else {
			yield return null;
		}

		for (int i = 1; i <= whiteMax; i++) {
			
			Color outerColor = Color.white;
			// Bands are strict greater-than tests against the max minus 20, 40, 60 and 80 percent
			// of the range. With max 100 and range 50 the cut-offs are 90, 80, 70 and 60, so 85 is
			// high and exactly 90 is also high.
			if (weightedWhiteResults[i] > normalizedWeight - resultRangeWeighted * .2f) {
				outerColor = highest;
			} else if (weightedWhiteResults[i] > normalizedWeight - resultRangeWeighted * .4f) {
				outerColor = high;
			} else if (weightedWhiteResults[i] > normalizedWeight - resultRangeWeighted * .6f) {
				outerColor = mid;
			} else if (weightedWhiteResults[i] > normalizedWeight - resultRangeWeighted * .8f) {
				outerColor = low;
			} else {
				outerColor = lowest;
			}
			
			// The fill fraction is the position between min and max: with min 50 and range 50, a
			// weighted total of 85 gives 0.7. whiteBalls is indexed by ball number, so element 0
			// is not set here.
			whiteBalls[i].SetOuter((weightedWhiteResults[i] - normalizedWeightMinimum)/(resultRangeWeighted), outerColor);
			
			// The inner colour uses the plain counts with the same five bands.
			if (whiteResults[i] > normalizedResultCount - resultRange * .2f) {
				whiteBalls[i].SetColor(highest);
			} else if (whiteResults[i] > normalizedResultCount - resultRange * .4f) {
				whiteBalls[i].SetColor(high);
			} else if (whiteResults[i] > normalizedResultCount - resultRange * .6f) {
				whiteBalls[i].SetColor(mid);
			} else if (whiteResults[i] > normalizedResultCount - resultRange * .8f) {
				whiteBalls[i].SetColor(low);
			} else {
				whiteBalls[i].SetColor(lowest);
			}
			
		}

		// Same banding for the cash ball, using the extra tables and their ranges.
		for (int i = 1; i <= extraMax; i++) {
			
			Color outerColor = Color.white;
			if (weightedExtraResults[i] > normalizedExtraWeight - resultRangeExtraWeighted * .2f) {
				outerColor = highest;
			} else if (weightedExtraResults[i] > normalizedExtraWeight - resultRangeExtraWeighted *.4f) {
				outerColor = high;
			} else if (weightedExtraResults[i] > normalizedExtraWeight - resultRangeExtraWeighted * .6f) {
				outerColor = mid;
			} else if (weightedExtraResults[i] > normalizedExtraWeight - resultRangeExtraWeighted * .8f) {
				outerColor = low;
			} else {
				outerColor = lowest;
			}
			
			extraBalls[i].SetOuter((weightedExtraResults[i] - normalizedExtraWeightMinimum)/(resultRangeExtraWeighted), outerColor);
			
			if (extraResults[i] > normalizedExtraResultCount - resultRangeExtra * .2f) {
				extraBalls[i].SetColor(highest);
			} else if (extraResults[i] > normalizedExtraResultCount - resultRangeExtra * .4f) {
				extraBalls[i].SetColor(high);
			} else if (extraResults[i] > normalizedExtraResultCount - resultRangeExtra * .6f) {
				extraBalls[i].SetColor(mid);
			} else if (extraResults[i] > normalizedExtraResultCount - resultRangeExtra * .8f) {
				extraBalls[i].SetColor(low);
			} else {
				extraBalls[i].SetColor(lowest);
			}
			
		}

	}

}

[Serializable]
public class Cash4LifeResult {
	public DateTime draw_date;
	public List<int> winning_numbers;
	public int cash_ball;
	public int weight;
	
	/// <summary>
	/// w is the draw's index, and weight is its square, matching the i*i added in StartAnalysis.
	/// </summary>
	public Cash4LifeResult (Cash4LifeResultRaw raw, int w) {
		draw_date = DateTime.Parse(raw.draw_date);
		weight = w*w;
		winning_numbers = new List<int>();
		// Split with no arguments splits on whitespace, so the space-separated numbers become
		// separate entries; a non-numeric piece makes int.Parse throw.
		string[] parse = raw.winning_numbers.Split();
		for (int i = 0; i < parse.Length; i++) {
			winning_numbers.Add(int.Parse(parse[i]));
		}
		cash_ball = int.Parse(raw.cash_ball);
	}
	
}

[Serializable]
public class Cash4LifeResultRaw {
	public string draw_date;
	public string winning_numbers;
	public string cash_ball;
}
