/*
 * Collects a hand-picked set of white numbers and one extra number for a ticket, highlighting the
 * chosen balls and showing the confirm button only when the set is complete. EditNewTicket or
 * EditTicket decides whether ConfirmSelections creates a new ticket in TicketManager or overwrites
 * the one at indexEditTicket. Both confirm and cancel clear the picks afterward.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

public class UserPickManager : MonoBehaviour {
	public LotteryGameType game;
	public TicketManager ticketManager;
	/// <summary>
	/// Indexed by ball number with slot 0 unused, so the numbers offered run from 1 to Length-1.
	/// </summary>
	public Image[] whiteBalls;
	public Image[] extraBalls;
	public int maxSelections = 5;
	public GameObject goButtonCancel;
	public GameObject goButtonConfirm;
	public int indexEditTicket;
	
	public List<int> currentWhiteSelections;
	/// <summary>
	/// Zero means no extra number is chosen.
	/// </summary>
	public int currentExtraSelection;
	
	public Color selectedColor;
	public Color selectedExtraColor;
	
	public bool creatingNewTicket = false;
	
	// Use this for initialization
	void Start () {
	}
	
	public void ConfirmSelections() {
		// Sorted so the ticket receives its numbers in ascending order, as quick picks do.
		currentWhiteSelections.Sort();
		if (creatingNewTicket) {
			ticketManager.CreateTicket (currentWhiteSelections.ToArray(),currentExtraSelection);
		} else {
			ticketManager.UpdateEditedTicket(indexEditTicket,currentWhiteSelections.ToArray(),currentExtraSelection);
		}
		ClearSelections();
		ClearExtraSelection();
	}
	
	public void CancelEdit() {
		ClearSelections();
		ClearExtraSelection();
	}
	
	public void EditNewTicket() {
		creatingNewTicket = true;
		
		currentWhiteSelections.Clear();
		currentExtraSelection = 0;
		
	}
	
	public void EditTicket(int i, int[] whites, int extra) {
		creatingNewTicket = false;
		indexEditTicket = i;
		currentWhiteSelections.Clear();
		currentWhiteSelections.AddRange(whites);
		currentExtraSelection = extra;
		UpdateNumbers ();
	}
	
	public void NumberSelected (int n) {
		// Toggles: a chosen number is removed, and a new one is ignored once maxSelections are
		// held.
		if (currentWhiteSelections.Contains(n)) {
			currentWhiteSelections.Remove(n);
		} else {
			if (currentWhiteSelections.Count < maxSelections) {
				currentWhiteSelections.Add(n);
			}
		}
		UpdateNumbers();
	}
	
	public void RandomSelection () {
		int[] whites = new int[whiteBalls.Length-1];
		for (int i = 0; i<whites.Length;i++) {
			whites[i]=i+1;
		}
		List<int> whiteSelectionPool = new List<int>();
		whiteSelectionPool.Clear ();
		whiteSelectionPool.AddRange (whites);
		
		currentWhiteSelections.Clear ();
		
		// Draws maxSelections distinct numbers from 1..whiteBalls.Length-1 by removing each pick
		// from the pool.
		for (int i = 0; i < maxSelections; i++) {
			int selection = UnityEngine.Random.Range(0,whites.Length - i);
			currentWhiteSelections.Add(whiteSelectionPool[selection]);
			whiteSelectionPool.RemoveAt(selection);
		}
		
		UpdateNumbers();
	}
	
	public void ClearSelections() {
		currentWhiteSelections.Clear ();
		UpdateNumbers();
	}
	
	public void ExtraNumberSelected (int n) {
		if (currentExtraSelection == n) {
			currentExtraSelection = 0;
		} else {
			currentExtraSelection = n;
		}
		UpdateNumbers();
	}
	
	public void RandomExtraSelection() {
		// The upper bound is exclusive, giving 1..extraBalls.Length-1.
		currentExtraSelection = UnityEngine.Random.Range (1,extraBalls.Length);
		UpdateNumbers();
	}
	
	public void ClearExtraSelection() {
		currentExtraSelection = 0;
		UpdateNumbers ();
	}
	
	private void UpdateNumbers() {
		for (int i = 1; i < whiteBalls.Length; i++) {
			whiteBalls[i].color = currentWhiteSelections.Contains(i) ? selectedColor : Color.white;
		}
		for (int j = 1; j< extraBalls.Length; j++) {
			extraBalls[j].color = currentExtraSelection == j ? selectedExtraColor : Color.white;
		}
		
		// Confirm replaces cancel only when exactly maxSelections whites and a nonzero extra are
		// held.
		if ((currentWhiteSelections.Count == maxSelections) && (currentExtraSelection != 0)) {
			goButtonConfirm.SetActive(true);
			goButtonCancel.SetActive(false);
		} else {
			goButtonConfirm.SetActive(false);
			goButtonCancel.SetActive(true);
		}
	}
}
