/*
 * Counts how often each white and extra ball number appears across past draws, both plainly and
 * weighted by the square of each draw's position, and colors a grid of number views by those
 * counts. Draw data comes from LoadResults, or, when none was given, from a JSON web request
 * inside StartAnalysis. StartAnalysis builds the tallies and their minimum, maximum and range
 * values. ShowResults runs StartAnalysis on first use and then sorts each number into one of five
 * color bands. Close returns to whichever menu opened the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class PowerballAnalysis : MonoBehaviour
{
	public MenuManager menu;
	/// <summary>
	/// Parsed draws in the order of the raw array; the list is rebuilt on every StartAnalysis run.
	/// </summary>
	public List<PowerballResult> results;
	private PowerballResultRaw[] resultsRaw;
	public string url = "https://data.ny.gov/resource/d6yy-54nr.json?$where=draw_date%20%3E%20%272015-10-06T12:00:00%27";
	//assumptions of game start
	private int whiteMax = LotteryGameSettings.pbWhiteMax;
	/// <summary>
	/// Numbers run from 1 to these maxima, and every dictionary gets one key per number before any
	/// draw is counted, so a drawn number above the maximum throws KeyNotFoundException.
	/// </summary>
	private int extraMax = LotteryGameSettings.pbRedMax;

	//starting values for calculations
	private int totalWeight = 0;
	/// <summary>
	/// Plain appearance count per number. The weighted dictionary beside it sums i*i for each draw
	/// at index i that contains the number.
	/// </summary>
	private Dictionary<int, int> whiteResults;
	private Dictionary<int, float> weightedWhiteResults;
	private Dictionary<int, int> extraResults;
	private Dictionary<int, float> weightedExtraResults;

	/// <summary>
	/// Indexed by ball number from 1 to the matching maximum, so each array needs maximum+1
	/// entries, and ShowResults never touches slot 0.
	/// </summary>
	public AnalysisNumber[] whiteBalls;
	public AnalysisNumber[] extraBalls;

	//display colors for calculated visualization
	public Color lowest;
	public Color low;
	public Color mid;
	public Color high;
	public Color highest;

	//calculation values
	private int normalizedWeight = 0;
	/// <summary>
	/// Minimum and maximum of the plain and weighted tallies; the ranges below are their
	/// differences and set the color band widths.
	/// </summary>
	private int normalizedWeightMinimum = 0;
	private int normalizedResultCount = 0;
	private int normalizedResultCountMinimum = 0;
	private int normalizedExtraWeight = 0;
	private int normalizedExtraWeightMinimum = 0;
	private int normalizedExtraResultCount = 0;
	private int normalizedExtraResultCountMinimum = 0;

	//if we were called from main menu instead of powerball
	public bool openedFromMainMenu = false;

	/// <summary>
	/// Maximum minus minimum for each of the four tallies; ShowResults divides by the weighted ones
	/// when scaling the outer fill.
	/// </summary>
	private int resultRange = 0;
	private int resultRangeWeighted = 0;
	private int resultRangeExtra = 0;
	private int resultRangeExtraWeighted = 0;

	//did we load lottery results yet?
	private bool loaded = false;

	//did we build our results?
	private bool resultsBuilt = false;

	void Start ()
	{

	}

	/// <summary>
	/// Accepts preloaded draws only when the array has at least one entry, so an empty array leaves
	/// StartAnalysis to fetch from url instead.
	/// </summary>
	public void LoadResults(PowerballResultRaw[] rawdata) {
		if (rawdata.Length > 0) {
			resultsRaw = rawdata;
			loaded = true;
		}
	}

	//called from close button
	public void Close() {
		if (openedFromMainMenu) {
			menu.PowerballAnalysisToMain();
		} else {
			menu.PowerballAnalysisToPowerball();
		}
	}

	/// <summary>
	/// Rebuilds every dictionary on each call; the maximums start at zero and the count minimums
	/// start at the draw count, ready for the min and max searches below.
	/// </summary>
	public IEnumerator StartAnalysis() {
		yield return null;

		//zero all the lists
		normalizedWeight = 0;
		normalizedResultCount = 0;
		normalizedExtraWeight = 0;
		normalizedExtraResultCount = 0;

		results = new List<PowerballResult>();
		whiteResults = new Dictionary<int, int>();
		weightedWhiteResults = new Dictionary<int, float>();
		extraResults = new Dictionary<int, int>();
		weightedExtraResults = new Dictionary<int, float>();

		// Seeds a zero for every number, so counts can use ++ directly and numbers that were never
		// drawn still take part in the minimum search.
		for (int wr = 1; wr <= whiteMax; wr++) {
			whiteResults [wr] = 0;
			weightedWhiteResults [wr] = 0;
		}
		for (int er = 1; er <= extraMax; er++) {
			extraResults [er] = 0;
			weightedExtraResults [er] = 0;
		}

		//if we havent loaded the results yet, do that
		if (!loaded) {
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Host", "data.ny.gov");
			headers.Add("Accept", "application/json");
			headers.Add("X-App-Token", "YOUR_APP_TOKEN");

			// The coroutine waits on the request, then parses the response text as an array of raw
			// draws whose fields are matched to PowerballResultRaw by name.
			WWW www = new WWW (url, null, headers);
			yield return www;

			resultsRaw = JsonMapper.ToObject<PowerballResultRaw[]>(www.text);
			loaded = true;
		}

		// No ball can be drawn more often than there are draws, so the scan below can only lower
		// the count minimums.
		normalizedExtraResultCountMinimum = normalizedResultCountMinimum = resultsRaw.Length;

		//start building the lists	
		for (int i = 0; i < resultsRaw.Length; i++) {
			// The draw's index i sets its weight: a draw at index 10 adds 100 to each of its
			// numbers' weighted sums and to totalWeight, while index 0 adds nothing.
			PowerballResult result = new PowerballResult(resultsRaw[i], i);
			results.Add (result);
			totalWeight += i * i;

			for (int x = 0; x < result.winning_numbers.Count; x++) {
				whiteResults [result.winning_numbers [x]]++;
				weightedWhiteResults [result.winning_numbers [x]] += i * i;

				// Maximums are tracked during the tally, and the weighted maximum is truncated to
				// int when stored.
				if (whiteResults [result.winning_numbers [x]] > normalizedResultCount) {
					normalizedResultCount = whiteResults [result.winning_numbers [x]];
				}

				if (weightedWhiteResults [result.winning_numbers [x]] > normalizedWeight) {
					normalizedWeight = (int)weightedWhiteResults [result.winning_numbers [x]];
				}
			}

			extraResults [result.extraBall]++;
			weightedExtraResults [result.extraBall] += i * i;

			if (extraResults [result.extraBall] > normalizedExtraResultCount) {
				normalizedExtraResultCount = extraResults [result.extraBall];
			}

			if (weightedExtraResults [result.extraBall] > normalizedExtraWeight) {
				normalizedExtraWeight = (int)weightedExtraResults [result.extraBall];
			}
		}


		// Minimum weights start at totalWeight and are lowered by the per-number scans below,
		// which cover every number, including undrawn ones.
		normalizedWeightMinimum = normalizedExtraWeightMinimum = totalWeight;

		for (int wr = 1; wr <= whiteMax; wr++) {
			if (whiteResults [wr] < normalizedResultCountMinimum) {
				normalizedResultCountMinimum = whiteResults [wr];
			}

			if (weightedWhiteResults [wr] < normalizedWeightMinimum) {
				normalizedWeightMinimum = (int)weightedWhiteResults [wr];
			}
		}

		for (int er = 1; er <= extraMax; er++) {
			if (extraResults [er] < normalizedExtraResultCountMinimum) {
				normalizedExtraResultCountMinimum = extraResults [er];
			}

			if (weightedExtraResults [er] < normalizedExtraWeightMinimum) {
				normalizedExtraWeightMinimum = (int)weightedExtraResults [er];
			}
		}

		// Example: counts running from 3 to 13 give resultRange 10, which ShowResults uses as the
		// width it splits into five bands.
		resultRange = normalizedResultCount - normalizedResultCountMinimum;
		resultRangeWeighted = normalizedWeight - normalizedWeightMinimum;
		resultRangeExtra = normalizedExtraResultCount - normalizedExtraResultCountMinimum;
		resultRangeExtraWeighted = normalizedExtraWeight - normalizedExtraWeightMinimum;
		// ShowResults checks this flag so that later calls skip the rebuild.
		resultsBuilt = true;
	}

	/// <summary>
	/// Runs StartAnalysis within this coroutine on first use, and otherwise waits one frame, then
	/// colors every white and extra number.
	/// </summary>
	public IEnumerator ShowResults() {
		if (!resultsBuilt) {
			yield return StartAnalysis();
		} else {
			yield return null;
		}

		for (int c = 1; c <= whiteMax; c++) {
			Color outerColor = new Color();
			// Five bands measured down from the maximum in steps of 20% of the range. With a
			// maximum of 100 and a range of 100, weights above 80 get highest, above 60 high,
			// above 40 mid, above 20 low, and the rest lowest.
			if (weightedWhiteResults[c] > normalizedWeight - (resultRangeWeighted*0.2f)) {
				outerColor = highest;
			} else if (weightedWhiteResults[c] > normalizedWeight - (resultRangeWeighted*0.4f)) {
				outerColor = high;
			} else if (weightedWhiteResults[c] > normalizedWeight - (resultRangeWeighted*0.6f)) {
				outerColor = mid;
			} else if (weightedWhiteResults[c] > normalizedWeight - (resultRangeWeighted*0.8f)) {
				outerColor = low;
			} else {
				outerColor = lowest;
			}
			// The outer fill is the weight's position between minimum and maximum, for example (50
			// - 0) / 100 = 0.5; the inner color applies the same banding to plain counts.
			whiteBalls [c].SetOuter((weightedWhiteResults[c] - normalizedWeightMinimum)/resultRangeWeighted, outerColor);

			if (whiteResults[c] > normalizedResultCount - (resultRange * 0.2f)) {
				whiteBalls[c].SetColor (highest);
			} else if (whiteResults[c] > normalizedResultCount - (resultRange * 0.4f)) {
				whiteBalls[c].SetColor (high);
			} else if (whiteResults[c] > normalizedResultCount - (resultRange * 0.6f)) {
				whiteBalls[c].SetColor (mid);
			} else if (whiteResults[c] > normalizedResultCount - (resultRange * 0.8f)) {
				whiteBalls[c].SetColor (low);
			} else {
				whiteBalls[c].SetColor (lowest);
			}
		}
		for (int c = 1; c <= extraMax; c++) {
			Color outerColor = new Color();
			// Same banding and scaling as the white loop, using the extra-ball tallies.
			if (weightedExtraResults[c] > normalizedExtraWeight - (resultRangeExtraWeighted*0.2f)) {
				outerColor = highest;
			} else if (weightedExtraResults[c] > normalizedExtraWeight - (resultRangeExtraWeighted*0.4f)) {
				outerColor = high;
			} else if (weightedExtraResults[c] > normalizedExtraWeight - (resultRangeExtraWeighted*0.6f)) {
				outerColor = mid;
			} else if (weightedExtraResults[c] > normalizedExtraWeight - (resultRangeExtraWeighted*0.8f)) {
				outerColor = low;
			} else {
				outerColor = lowest;
			}
			extraBalls [c].SetOuter((weightedExtraResults[c] - normalizedExtraWeightMinimum)/resultRangeExtraWeighted, outerColor);

			if (extraResults[c] > normalizedExtraResultCount - (resultRangeExtra * 0.2f)) {
				extraBalls[c].SetColor (highest);
			} else if (extraResults[c] > normalizedExtraResultCount - (resultRangeExtra * 0.4f)) {
				extraBalls[c].SetColor (high);
			} else if (extraResults[c] > normalizedExtraResultCount - (resultRangeExtra * 0.6f)) {
				extraBalls[c].SetColor (mid);
			} else if (extraResults[c] > normalizedExtraResultCount - (resultRangeExtra * 0.8f)) {
				extraBalls[c].SetColor (low);
			} else {
				extraBalls[c].SetColor (lowest);
			}
		}

	}

}

// processed results from the lottery api
[Serializable]
public class PowerballResult {
	public DateTime draw_date;
	public List<int> winning_numbers;
	public int extraBall;
	public int weight;

	public PowerballResult(PowerballResultRaw raw, int w) {
		// Converted with DateTime.Parse, which throws FormatException on a string it cannot parse.
		draw_date = DateTime.Parse (raw.draw_date);
		weight = w;
		winning_numbers = new List<int> ();

		// Split() with no arguments splits on whitespace. The sixth number is moved out as the
		// extra ball, so "1 2 3 4 5 6" yields whites 1 to 5 and extraBall 6.
		string[] split = raw.winning_numbers.Split ();
		for (int i = 0; i < split.Length; i++) {
			winning_numbers.Add (int.Parse (split [i]));
		}

		extraBall = winning_numbers [5];
		winning_numbers.RemoveAt (5);
	}
}

//raw results from the lottery api 
[Serializable]
public class PowerballResultRaw {
	public string draw_date;
	public string winning_numbers;
	public string multiplier;
}
