/*
 * Runs the drawing loop for one lottery game and manages the player tickets shown in a scrolling
 * panel. Start reads the game's ball counts and limits. While drawingRunning is set, Update then
 * fires RunDrawing every delayValue + 1 frames. Each drawing picks its own winning numbers with
 * QuickPick, re-picks quick-pick tickets, and has StatsManager score each ticket. Tickets are laid
 * out 65 units apart and keep an index matching their list position, which the edit and delete
 * calls rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class TicketManager : MonoBehaviour {

	public LotteryGameType game = LotteryGameType.powerball;
	public List<LotteryTicket> tickets;
	
	public Canvas canvas;
	public RectTransform rt;
	public Button buttonQP;
	public Button buttonUP;
	public Text textQP;
	public Text textUP;
	public GameObject ticketPrefab;
	public Scrollbar scrollbar;
	public bool drawingRunning = false;
	public Text[] whiteTexts;
	public Text redText;
	/// <summary>
	/// Set from LotteryGameSettings in Start; an unlisted game type leaves them at zero.
	/// </summary>
	private int whiteCount;
	private int whiteMax;
	private int extraBallMax;
	private int[] whiteNumbers;
	private List<int> whiteSelectionPool;
	public List<int> whiteCurrentSelections;
	public int extraBallCurrentSelection;
	public StatsManager stats;
	public MenuManager menuManager;
	public UserPickManager pickManager;
	/// <summary>
	/// Frames to wait between drawings, stepped by delayInterval between delayMin and delayMax.
	/// </summary>
	public int delayValue = 0;
	private int delayMin = 0;
	private int delayMax = 60;
	private int delayInterval = 20;
	private int delayProgress = 0;
	public Button buttonDelayFaster;
	public Button buttonDelaySlower;
	public GameObject buttonStart;
	public GameObject buttonStop;
	public WinnerNotice winnerNotice;
	public AudioSource audioSource;

	private bool useExtraBall = true;
	
	// Use this for initialization
	void Start () {
		tickets = new List<LotteryTicket>();
		UpdateTicketHeight();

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
		default:
			break;
		}
		
		whiteNumbers = new int[whiteMax];
		for (int i = 0; i < whiteMax; i++) {
			whiteNumbers[i] = i+1;
		}
		
		whiteSelectionPool = new List<int>();
		whiteCurrentSelections = new List<int>();
		menuManager = canvas.GetComponent<MenuManager>();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if (drawingRunning) {
			// Countdown example: with delayValue 20, the drawing frame resets progress to 20, the
			// next 20 frames count it down to 0, and the 21st frame draws again. With 0, a drawing
			// runs every frame.
			if (delayProgress > 0) {
				delayProgress--;
			} else {
				delayProgress = delayValue;
				RunDrawing();
			}
		}
	}
	
	public void Slower() {
		buttonDelayFaster.interactable = true;
		// Steps up by 20 to at most 60. Reaching the limit clamps both the value and the countdown
		// and disables this button, while the opposite button is always re-enabled; Faster mirrors
		// this toward delayMin.
		if (delayValue < delayMax) {
			delayValue+=delayInterval;
			if (delayValue >= delayMax) {
				delayProgress = delayValue = delayMax;
				buttonDelaySlower.interactable = false;
			}
		}
	}
	
	public void Faster() {
		buttonDelaySlower.interactable = true;
		if (delayValue > delayMin) {
			delayValue-=delayInterval;
			if (delayValue <= delayMin) {
				delayProgress = delayValue = delayMin;
				buttonDelayFaster.interactable = false;
			}
		}
	}
	
	public void StartDrawing() {
		drawingRunning = true;
	}
	
	public void StopDrawing() {
		drawingRunning = false;
	}
	
	public void RunDrawing() {
		QuickPick();
		stats.IncrementDrawing();
		
		for (int i = 0; i < tickets.Count; i++) {
			bool qp = false;
			// Quick-pick tickets draw fresh numbers each drawing, while hand-picked ones keep
			// theirs.
			if (tickets[i].quickPick) {
				tickets[i].QuickPick();
				qp = true;
			}
			// A stop match clears drawingRunning and swaps the start and stop buttons, but the
			// loop still checks the remaining tickets of this drawing.
			if (stats.CheckHits(tickets[i].CheckNumbers(whiteCurrentSelections, extraBallCurrentSelection),qp)) {
				StopDrawing();
				buttonStop.SetActive (false);
				buttonStart.SetActive (true);
				winnerNotice.DoWinnerNumbers(tickets[i].whiteCurrentSelections,tickets[i].extraBallCurrentSelection,whiteCurrentSelections, extraBallCurrentSelection);
				audioSource.Play();
			}
		}
	}
	
	public void CreateTicket() {
		// Placed one row below the last ticket, for example the third ticket at y = -130, anchored
		// top-center. Its index is the count before adding, which matches its list slot.
		GameObject go = Instantiate (ticketPrefab, new Vector3(-3,tickets.Count * -65f,0), Quaternion.identity) as GameObject;
		LotteryTicket ticket = go.GetComponentInChildren<LotteryTicket>();
		
		RectTransform rect = ticket.gameObject.GetComponent<RectTransform> ();
		rect.anchorMin = new Vector2 (0.5f,1f);
		rect.anchorMax = new Vector2 (0.5f,1f);
		rect.pivot = new Vector2 (0.5f,1f);
		rect.sizeDelta = new Vector2 (559,57);
		
		go.transform.SetParent (this.transform, false);
		ticket.Initialize (this, tickets.Count);
		ticket.QuickPick ();
		tickets.Add (ticket);
		
		UpdateTicketHeight ();
	}
	
	public void CreateTicket(int[] whites, int extra) {
		GameObject go = Instantiate (ticketPrefab, new Vector3(-3,tickets.Count * -65f,0), Quaternion.identity) as GameObject;
		LotteryTicket ticket = go.GetComponentInChildren<LotteryTicket>();
		
		RectTransform rect = ticket.gameObject.GetComponent<RectTransform> ();
		rect.anchorMin = new Vector2 (0.5f,1f);
		rect.anchorMax = new Vector2 (0.5f,1f);
		rect.pivot = new Vector2 (0.5f,1f);
		rect.sizeDelta = new Vector2 (559,57);
		
		go.transform.SetParent (this.transform, false);
		ticket.Initialize (this, tickets.Count);
		ticket.SetNumbers (whites, extra);
		tickets.Add (ticket);
		
		UpdateTicketHeight ();
	}
	
	public void DeleteTicket(int i) {
		Destroy (tickets [i].gameObject);
		tickets.RemoveAt (i);
		
		// Deleting shifts later tickets up, so each remaining ticket is moved to its new row and
		// told its new index.
		for (int t = 0; t < tickets.Count; t++) {
			RectTransform tr = tickets[t].gameObject.GetComponent<RectTransform>();
			tr.localPosition = new Vector3(-3,t * -65f,0);
			tickets[t].UpdateIndex(t);
		}
		
		UpdateTicketHeight ();
	}
	
	public void EditTicket(int i) {
		
		switch (game) {
		case LotteryGameType.powerball:
			menuManager.PowerballToUserPB();
			break;
		case LotteryGameType.megamillions:
			menuManager.MegaToUserMM();
			break;
		case LotteryGameType.cash4Life:
			menuManager.Cash4LifeToUserC4L();
			break;
		default:
			break;
		}
		
		// Passes an array copy of the ticket's numbers, so the ticket only changes once the pick
		// screen confirms through UpdateEditedTicket.
		pickManager.EditTicket (i,tickets[i].whiteCurrentSelections.ToArray(),tickets[i].extraBallCurrentSelection);
	}
	
	
	public void UpdateEditedTicket(int i, int[] whites, int extra) {
		// An edited ticket stops being a quick pick, so RunDrawing keeps its chosen numbers.
		tickets [i].quickPick = false;
		tickets [i].SetNumbers (whites, extra);
	}
	
	private void UpdateTicketHeight() {
		// Content height grows by 65 per ticket, and the scrollbar is reset to 0.
		rt.sizeDelta = new Vector2 (578, tickets.Count * 65f);
		scrollbar.value = 0f;
	}
	
	public void QuickPick () {
		whiteSelectionPool.Clear ();
		whiteSelectionPool.AddRange (whiteNumbers);
		whiteCurrentSelections.Clear ();
		
		for (int i = 0; i < whiteCount; i++) {
			// Draws without replacement: Range's upper bound is exclusive and the pool shrinks by
			// one per pick, so with whiteMax 69 the first index is 0..68 and the fifth is 0..64.
			int selection = UnityEngine.Random.Range(0,whiteMax - i);
			whiteCurrentSelections.Add(whiteSelectionPool[selection]);
			whiteSelectionPool.RemoveAt(selection);
		}
		whiteCurrentSelections.Sort ();
		for (int i = 0; i < whiteCurrentSelections.Count; i++) {
			whiteTexts[i].text = whiteCurrentSelections[i].ToString ();
		}
		
		if (useExtraBall) {
			// Range(1, max + 1) gives 1..max inclusive. With useExtraBall off, the extra selection
			// keeps its previous value.
			extraBallCurrentSelection = UnityEngine.Random.Range(1,extraBallMax+1);
			redText.text = extraBallCurrentSelection.ToString ();
		}
		
	}
	
}
