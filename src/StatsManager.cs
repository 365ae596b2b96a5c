/*
 * Keeps running totals for the simulation, such as drawings, tickets, money spent and won, and the
 * quick-pick share of winnings, and mirrors them into labels and sliders. TicketManager calls
 * IncrementDrawing once per drawing and CheckHits once per ticket; a stop match makes CheckHits
 * open the winner notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour {

	public LotteryGameType gameType = LotteryGameType.powerball;
	public MatchCombination[] matches;
	private int drawings = 0;
	public Text drawingsLabel;
	private int totalTickets = 0;
	public Text totalTicketsLabel;
	private float timePassed = 0f;
	public Text timePassedLabel;
	private int moneySpent = 0;
	public Text moneySpentLabel;
	private int moneyWon = 0;
	private int moneyWonQP = 0;
	public Text moneyWonLabel;
	private int netMoney = 0;
	public Text netMoneyLabel;
	public Slider slider;
	public Slider splitSlider;
	public WinnerNotice winnerNotice;

	private int ticketPrice = 2;
	
	void Start () {
		SetupGame();
	}
	
	/// <summary>
	/// Only powerball and megamillions set a price; any other game keeps the default of 2.
	/// </summary>
	public void SetupGame() {
		switch (gameType) {
		case LotteryGameType.powerball:
			ticketPrice = LotteryGameSettings.pbTicketPrice;
			break;
		case LotteryGameType.megamillions:
			ticketPrice = LotteryGameSettings.mmTicketPrice;
			break;
		default:
			break;

		}
	}
	
	public void IncrementDrawing() {
		drawings++;
		// Integer division happens before flooring, so 250 drawings give 250 / 104 = 2.
		timePassed = Mathf.FloorToInt (drawings / 104);
		drawingsLabel.text = drawings.ToString ();
		timePassedLabel.text = timePassed.ToString ();
	}
	
	public bool CheckHits(int myHit, bool qp) {
		bool result = false;
		totalTickets++;
		// Spending is recomputed from the ticket count rather than accumulated; for example, 10
		// tickets at 2 gives 20.
		moneySpent = totalTickets * ticketPrice;
		
		// Every match whose id equals the ticket's hit id is counted and paid, and the result
		// becomes true if any such match is flagged to stop.
		for (int i = 0; i < matches.Length; i++) {
			if (matches[i].id == myHit) {
				matches[i].Increment();
				moneyWon += matches[i].prizeAmount;
				if (qp) { moneyWonQP += matches[i].prizeAmount; }
				if (matches[i].stopForMatch) {
					result = true;
				}
			}
		}
		
		netMoney = moneyWon - moneySpent;
		// Return ratio: 4 won over 20 spent gives 0.2. The split slider shows the quick-pick share
		// of winnings and is only updated once something is won, which keeps its denominator
		// nonzero.
		slider.value = (float)moneyWon / moneySpent;
		if (moneyWon > 0) {
			splitSlider.value = (float)moneyWonQP / moneyWon;
		}
		
		totalTicketsLabel.text = totalTickets.ToString ();
		moneySpentLabel.text = "$" + moneySpent.ToString ();
		moneyWonLabel.text = "$" + moneyWon.ToString ();
		netMoneyLabel.text = "$" + netMoney.ToString ();
		
		if (result) {
			winnerNotice.DoWinner(totalTickets,drawings,(int)timePassed,moneySpent,netMoney);
		}
		
		return result;
	}
	
	public void ResetStats() {
		drawings = 0;
		totalTickets = 0;
		timePassed = 0f;
		moneySpent = 0;
		moneyWon = 0;
		moneyWonQP = 0;
		netMoney = 0;
		slider.value = 0f;
		// 0.5 puts the split slider in the middle before any winnings exist.
		splitSlider.value = 0.5f;
		
		for (int i = 0; i < matches.Length; i++) {
			matches[i].Reset();
		}
		
		drawingsLabel.text = drawings.ToString ();
		timePassedLabel.text = timePassed.ToString ();
		totalTicketsLabel.text = totalTickets.ToString ();
		moneySpentLabel.text = "$" + moneySpent.ToString ();
		moneyWonLabel.text = "$" + moneyWon.ToString ();
		netMoneyLabel.text = "$" + netMoney.ToString ();
		
	}
	
}
