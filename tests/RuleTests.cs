/*
 * These tests check the rules that the screens rely on: lettering rows, scoring a ticket against a
 * drawing, and wording jackpots. Two of them open a scene and call the managers directly.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests {

	[Fact]
	public void NumberToAlphaCountsInBijectiveBase26() {
		// No letter stands for zero: 0 gives A, 25 gives Z, 26 gives AA and 27 gives AB.
		Assert.Equal(new[] { "A", "Z", "AA", "AB" }, new long[] { 0, 25, 26, 27 }.Select(n => LotteryGameSettings.numberToAlpha(n)));
	}

	[Fact]
	public void CheckNumbersScoresTenAWhiteAndOneTheExtraBall() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToPowerball");
		TicketManager tickets = scene.Get<TicketManager>("Powerball/Tickets");
		tickets.CreateTicket(new[] { 1, 2, 3, 4, 5 }, 6);
		LotteryTicket ticket = tickets.tickets[0];
		// Three whites at 10 each plus the extra at 1 give 31.
		Assert.Equal(31, ticket.CheckNumbers(new List<int> { 1, 2, 3, 40, 50 }, 6));
		Assert.Equal(new[] { ticket.colorCorrect, ticket.colorWhiteBallText, ticket.colorCorrect }, new[] { ticket.whiteTexts[2].color, ticket.whiteTexts[3].color, ticket.redText.color });
		// All five whites matched in another order, with a wrong extra, give 50, so order does not
		// count.
		Assert.Equal(50, ticket.CheckNumbers(new List<int> { 5, 4, 3, 2, 1 }, 7));
		Assert.Equal(ticket.colorRedBallText, ticket.redText.color);
		Assert.Equal(0, ticket.CheckNumbers(new List<int> { 10, 11, 12, 13, 14 }, 9));
	}

	[Fact]
	public void JackpotSwitchesToBillionOnlyOverAThousandMillion() {
		// 1000 must stay in millions, while 1001 and 1500 go to billions with one decimal: $1.0
		// Billion and $1.5 BILLION.
		Scene scene = Harness.Open("getJackpotInfo.json", "{\"powerball_jackpot\":\"1000\",\"powerball_drawing_date\":\"2016-01-13\",\"powerball_cash_value\":\"1001\",\"mega_jackpot\":\"1500\",\"mega_drawing_date\":\"2016-01-12\",\"mega_cash_value\":\"999\",\"cash4life_drawing_date\":\"2016-01-14\"}");
		Assert.EndsWith("jackpot $1000 MILLION, cash value $1.0 Billion", scene.Text("Home/PBNext"));
		Assert.EndsWith("jackpot $1.5 BILLION, cash value $999 Million", scene.Text("Home/MMNext"));
	}
}
