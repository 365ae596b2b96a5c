/*
 * Keeps a hit counter for one prize combination, mirrored into hitsText on every change, plus a
 * prize amount and a stop-on-match flag set through SetStop.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchCombination : MonoBehaviour {

	public int id;
	
	private int hits = 0;
	
	public Text hitsText;
	
	public int prizeAmount;

	public bool stopForMatch = false;
	
	public void SetStop (bool b) {
		stopForMatch = b;
	}
	
	public void Reset () {
		hits = 0;
		hitsText.text = hits.ToString();
	}
	
	public void Increment () {
		hits++;
		hitsText.text = hits.ToString();
	}
}
