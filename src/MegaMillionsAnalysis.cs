using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Builds per-ball draw counts and recency-weighted totals for the Mega Millions game and colours
/// the analysis balls by where each falls between the lowest and highest values.
/// </summary>
public class MegaMillionsAnalysis : MonoBehaviour {

	public MenuManager menu;

	public List<MegaResult> results;
	private MegaResultRaw[] resultsRaw;

	private int totalWeight;

	private Dictionary<int, int> whiteResults;
	private Dictionary<int, float> weightedWhiteResults;

	private Dictionary<int, int> extraResults;
	private Dictionary<int, float> weightedExtraResults;

	public AnalysisNumber[] whiteBalls;
	public AnalysisNumber[] extraBalls;

	public Color lowest;
	public Color low;
	public Color mid;
	public Color high;
	public Color highest;

	public bool openedFromMainMenu = false;

	private bool loaded = false;
	private bool resultsBuilt = false;

	private string url = "https://data.ny.gov/resource/5xaw-6ayf.json?$where=draw_date%20%3E%20%272013-10-21T12:00:00%27";

	private int whiteMax = LotteryGameSettings.mmWhiteMax;
	private int extraMax = LotteryGameSettings.mmRedMax;

	/// <summary>
	/// An empty array is ignored, so StartAnalysis fetches the feed itself.
	/// </summary>
	public void LoadResults (MegaResultRaw[] rawdata) {
		if (rawdata.Length > 0) {
			resultsRaw = rawdata;
			loaded = true;
		}
	}

	public void Close () {
		if (openedFromMainMenu) {
			menu.MegaAnalysisToMain();
		} else {
			menu.MegaAnalysisToMega();
		}
	}

	/// <summary>
	/// Counts each ball's draws and its weighted total, where draw i weighs i*i, so later draws
	/// count more.
	/// </summary>
	public IEnumerator StartAnalysis () {
		yield return null;

		totalWeight = 0;
		results = new List<MegaResult>();
		whiteResults = new Dictionary<int, int>();
		weightedWhiteResults = new Dictionary<int, float>();
		extraResults = new Dictionary<int, int>();
		weightedExtraResults = new Dictionary<int, float>();

		for (int i = 1; i <= whiteMax; i++) {
			whiteResults[i] = 0;
			weightedWhiteResults[i] = 0;
		}
		for (int i = 1; i <= extraMax; i++) {
			extraResults[i] = 0;
			weightedExtraResults[i] = 0;
		}

		if (!loaded) {
			Dictionary<string,string> headers = new Dictionary<string, string>();
			headers.Add("Host","data.ny.gov");
			headers.Add("Accept","application/json");
			headers.Add("X-App-Token","YOUR_APP_TOKEN");

			WWW www = new WWW(url, null, headers);
			yield return www;

			resultsRaw = JsonMapper.ToObject<MegaResultRaw[]>(www.text);
			loaded = true;
		}

		for (int i = 0; i < resultsRaw.Length; i++) {
			MegaResult result = new MegaResult (resultsRaw[i]);
			results.Add (result);
			totalWeight += i*i;

			for (int j = 0; j < result.winning_numbers.Count; j++) {
				whiteResults[result.winning_numbers[j]]++;
				weightedWhiteResults[result.winning_numbers[j]] += i*i;
			}
			extraResults[result.mega_ball]++;
			weightedExtraResults[result.mega_ball] += i*i;
		}

		resultsBuilt = true;
	}

	public IEnumerator ShowResults () {
		if (!resultsBuilt) {
			yield return StartAnalysis();
		} else {
			yield return null;
		}

		ColorBalls (whiteBalls, whiteResults, weightedWhiteResults, whiteMax);
		ColorBalls (extraBalls, extraResults, weightedExtraResults, extraMax);
	}

	/// <summary>
	/// The count minimum starts at the draw count and the weighted minimum at the total weight,
	/// which no ball can exceed. The ball is coloured by its count and its outer ring is filled
	/// from 0 at the weighted minimum to 1 at the weighted maximum. balls is indexed by ball number,
	/// with index 0 unused.
	/// </summary>
	private void ColorBalls (AnalysisNumber[] balls, Dictionary<int, int> counts, Dictionary<int, float> weights, int max) {
		int countMinimum = resultsRaw.Length;
		int countMaximum = 0;
		int weightMinimum = totalWeight;
		int weightMaximum = 0;
		for (int i = 1; i <= max; i++) {
			countMinimum = Math.Min(countMinimum, counts[i]);
			countMaximum = Math.Max(countMaximum, counts[i]);
			weightMinimum = Math.Min(weightMinimum, (int)weights[i]);
			weightMaximum = Math.Max(weightMaximum, (int)weights[i]);
		}

		int weightRange = weightMaximum - weightMinimum;
		for (int i = 1; i <= max; i++) {
			balls[i].SetOuter((weights[i] - weightMinimum)/weightRange, Band(weights[i], weightMaximum, weightRange));
			balls[i].SetColor(Band(counts[i], countMaximum, countMaximum - countMinimum));
		}
	}

	/// <summary>
	/// Five colour bands, each 20% of the range down from the maximum.
	/// </summary>
	private Color Band (float value, int maximum, int range) {
		if (value > maximum - range * .2f) {
			return highest;
		} else if (value > maximum - range * .4f) {
			return high;
		} else if (value > maximum - range * .6f) {
			return mid;
		} else if (value > maximum - range * .8f) {
			return low;
		}
		return lowest;
	}

}

[Serializable]
public class MegaResult {
	public List<int> winning_numbers;
	public int mega_ball;

	/// <summary>
	/// winning_numbers holds the five white numbers; the Mega Ball comes separately.
	/// </summary>
	public MegaResult (MegaResultRaw raw) {
		winning_numbers = new List<int>();
		string[] parse = raw.winning_numbers.Split();
		for (int i = 0; i < parse.Length; i++) {
			winning_numbers.Add(int.Parse(parse[i]));
		}
		mega_ball = int.Parse(raw.mega_ball);
	}
}

/// <summary>
/// Field names match the feed's JSON keys, because JsonMapper maps values by name.
/// </summary>
[Serializable]
public class MegaResultRaw {
	public string draw_date;
	public string winning_numbers;
	public string mega_ball;
}
