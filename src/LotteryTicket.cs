/*
 * Holds one ticket's white numbers and extra ball, shows them in UI texts under a letter label,
 * and scores them against a draw. Initialize must run first: it reads the game's limits from
 * LotteryGameSettings and builds the lists that QuickPick and SetNumbers use. Delete and edit
 * requests go back to the TicketManager by index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LotteryTicket : MonoBehaviour {
	
	public Text[] whiteTexts;
	public Text redText;
	
	public Text label;
	
	public LotteryGameType game;
	
	public int index;
	
	private int whiteCount;
	private int whiteMax;
	private int extraBallMax;
	
	private int[] whiteNumbers;
	private List<int> whiteSelectionPool;
	public List<int> whiteCurrentSelections;
	public int extraBallCurrentSelection;
	
	public bool quickPick = false;
	
	public TicketManager manager;
	
	public Color colorWhiteBallText;
	public Color colorRedBallText;
	
	public Color colorCorrect;
		
	bool useExtraBall = true;
	
	Canvas myCanvas;
		
	void Start () {

	}
	
	public void Initialize (TicketManager man, int i) {
		
		manager = man;
		index = i;
		
		// numberToAlpha turns the index into letters: 0 is A, 25 is Z, 26 is AA.
		label.text = LotteryGameSettings.numberToAlpha (index);
		
		switch (game) {
			case LotteryGameType.powerball:
				whiteCount = LotteryGameSettings.pbWhiteCount;
				whiteMax = LotteryGameSettings.pbWhiteMax;
				extraBallMax = LotteryGameSettings.pbRedMax;
				useExtraBall = LotteryGameSettings.pbUseExtraBall;
				break;
			case LotteryGameType.megamillions:
				whiteCount = LotteryGameSettings.mmWhiteCount;
				whiteMax = LotteryGameSettings.mmWhiteMax;
				extraBallMax = LotteryGameSettings.mmRedMax;
				useExtraBall = LotteryGameSettings.mmUseExtraBall;
				break;
			case LotteryGameType.cash4Life:
				whiteCount = LotteryGameSettings.c4lWhiteCount;
				whiteMax = LotteryGameSettings.c4lWhiteMax;
				extraBallMax = LotteryGameSettings.c4lRedMax;
				useExtraBall = LotteryGameSettings.c4lUseExtraBall;
				break;
		} 
		
		// whiteNumbers holds 1..whiteMax and refills the draw pool on each quick pick.
		whiteNumbers = new int[whiteMax];
		for (int i1 = 0; i1 < whiteMax; i1++) {
			whiteNumbers[i1] = i1 + 1;
		}

		whiteSelectionPool = new List<int>();
		whiteCurrentSelections = new List<int>();
		
	}
	
	/// <summary>
	/// Whites fill whiteTexts by position, so there must be at least as many texts as numbers.
	/// Setting numbers by hand drops the quick-pick star from the label.
	/// </summary>
	public void SetNumbers (int[] whites, int red) {
		
		quickPick = false;
		label.text = LotteryGameSettings.numberToAlpha (index);		
		
		whiteCurrentSelections.Clear ();
		whiteCurrentSelections.AddRange (whites);
		
		for (int i = 0; i < whiteCurrentSelections.Count; i++) {
			whiteTexts[i].text = whiteCurrentSelections[i].ToString ();
		}
		
		extraBallCurrentSelection = red;
		redText.text = extraBallCurrentSelection.ToString();
	}
	
	/// <summary>
	/// Replaces only the whites; the extra ball and the quick-pick flag stay as they were.
	/// </summary>
	public void SetNumbers (int[] whites) {
		
		whiteCurrentSelections.Clear ();
		whiteCurrentSelections.AddRange (whites);
		
		for (int i = 0; i < whiteCurrentSelections.Count; i++) {
			whiteTexts[i].text = whiteCurrentSelections[i].ToString ();
		}
		
	}
	
	public void UpdateIndex (int i) {
		index = i;
		label.text = (quickPick) ? "*" + LotteryGameSettings.numberToAlpha (index) : LotteryGameSettings.numberToAlpha (index);
	}
	
	/// <summary>
	/// White matches count in tens and the extra ball in ones, so three white matches plus the
	/// extra ball return 31. Matched numbers are recoloured, and the others are restored to their
	/// normal colours.
	/// </summary>
	public int CheckNumbers (List<int> whites, int red) {
		
		int hits = 0;
		
		for (int i = 0; i < whiteCurrentSelections.Count; i++) {
			if (whites.Contains(whiteCurrentSelections[i])) {
				hits+=10;
				whiteTexts[i].color = colorCorrect;
			} else {
				whiteTexts[i].color = colorWhiteBallText;
			}
		}

		if (extraBallCurrentSelection == red) {
			hits++;
			redText.color = colorCorrect;
		} else {
			redText.color = colorRedBallText;
		}
		
		return hits;
		
	}
	
	public void QuickPick () {
		
		quickPick = true;
		label.text = "*" + LotteryGameSettings.numberToAlpha(index);
		
		whiteSelectionPool.Clear();
		whiteSelectionPool.AddRange(whiteNumbers);
		
		whiteCurrentSelections.Clear();
		// Samples without replacement: the pool shrinks by one each pass, and Random.Range with
		// int arguments excludes its upper bound, so s always indexes one of the whiteMax-i
		// numbers left.
		for (int i = 0; i < whiteCount; i++) {
			int s = Random.Range(0, whiteMax-i);
			whiteCurrentSelections.Add (whiteSelectionPool[s]);
			whiteSelectionPool.RemoveAt(s);
			
		}
		whiteCurrentSelections.Sort();
		
		for (int i = 0; i < whiteCurrentSelections.Count; i++) {
			whiteTexts[i].text = whiteCurrentSelections[i].ToString ();
		}
		
		if (useExtraBall) {
			// The upper bound is exclusive, so the result lies in 1..extraBallMax.
			extraBallCurrentSelection = Random.Range(1, extraBallMax+1);
			redText.text = extraBallCurrentSelection.ToString();
		}
		
	}
	
	public void DeleteTicket () {
		
		manager.DeleteTicket(index);
		
	}
	
	public void EditTicket () {
		
		manager.EditTicket(index);
		
	}
	
}
