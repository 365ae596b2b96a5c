/*
 * Each test opens a fresh scene with Harness.Open, which copies the sample feeds into the folder
 * the feed server serves and can overwrite one file with test JSON. The test then drives the app
 * through Scene.Command lines such as "Canvas MainToPowerball" and checks texts, colours, active
 * screens and component fields. Scene.Frames and Scene.Settle move the engine on, so coroutines
 * such as feed loads and simulated drawings make progress between commands. The feed folder, the
 * persistent data path and MobileNativeMessage.open are static and shared, so the tests run one at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, through the scene that the example builds, with the feed
/// replacement running.
/// </summary>
public class JobTests {

	/// <summary>
	/// Uses the current culture's long date pattern, so the expected strings follow the machine's
	/// culture rather than a fixed format.
	/// </summary>
	static string LongDate(string date) {
		return DateTime.Parse(date).ToLongDateString();
	}

	/// <summary>
	/// Gives the names of the canvas's direct children whose own activeSelf is set, which is how a
	/// test tells which screen is showing.
	/// </summary>
	static string[] Screens(Scene scene) {
		return scene.canvas.transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name).ToArray();
	}

	[Fact]
	public void HomeShowsTheLatestDrawsAndTheJackpots() {
		// The dates and jackpots checked below come from the sample data files that Harness.Open
		// copies in.
		Scene scene = Harness.Open();
		Assert.Equal("Last Powerball drawing: " + LongDate("2015-11-11") + ": 09 12 35 59 64, Powerball 16", scene.Text("Home/PBLast"));
		Assert.Equal("Last Mega Millions drawing: " + LongDate("2016-01-09") + ": 04 10 20 27 49, Mega Ball 11", scene.Text("Home/MMLast"));
		Assert.Equal("Last Cash 4 Life drawing: " + LongDate("2016-01-11") + ": 06 07 15 24 31, Cash Ball 02", scene.Text("Home/C4LLast"));
		Assert.Equal("Next Powerball drawing: " + LongDate("2016-01-13") + ", jackpot $1.25 BILLION, cash value $780 Million", scene.Text("Home/PBNext"));
		Assert.Equal("Next Mega Millions drawing: " + LongDate("2016-01-12") + ", jackpot $163 MILLION, cash value $104 Million", scene.Text("Home/MMNext"));
		Assert.Equal("Next Cash 4 Life drawing: " + LongDate("2016-01-14") + ", $1,000 a day for life", scene.Text("Home/C4LNext"));
	}

	[Fact]
	public void DisclaimerShowsUntilItsOkIsPressed() {
		// Removing the stored prefs means the disclaimer starts out not acknowledged; the path
		// lies under the temporary folder that Harness gives as the persistent data path.
		File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
		Harness.Open();
		// Open clears MobileNativeMessage.open before building the scene, so a non-null value here
		// means this opening showed the disclaimer.
		Assert.NotNull(MobileNativeMessage.open);
		Harness.Open();
		Assert.NotNull(MobileNativeMessage.open);
		// The disclaimer is acknowledged only on the third opening, so the fourth opening must
		// show nothing.
		Harness.Open().Command("ok");
		Harness.Open();
		Assert.Null(MobileNativeMessage.open);
	}

	[Fact]
	public void MenuMovesBetweenTheScreens() {
		Scene scene = Harness.Open();
		// Each triple gives a game screen, the suffix of its hand-pick screen, and its analysis
		// screen.
		foreach (string[] g in new[] { new[] { "Powerball", "PB", "PowerballAnalysis" }, new[] { "Mega", "MM", "MegaAnalysis" }, new[] { "Cash4Life", "C4L", "Cash4LifeAnalysis" } }) {
			scene.Run("Canvas MainTo" + g[0]);
			Assert.Equal(new[] { g[0] }, Screens(scene));
			scene.Run("Canvas " + g[0] + "ToUser" + g[1]);
			Assert.Equal(new[] { "User" + g[1] }, Screens(scene));
			scene.Run("Canvas User" + g[1] + "To" + g[0], "Canvas " + g[0] + "To" + g[2]);
			Assert.Equal(new[] { g[2] }, Screens(scene));
			// Close on an analysis screen opened from the game screen goes back to that game
			// screen.
			scene.Run(g[2] + " Close");
			Assert.Equal(new[] { g[0] }, Screens(scene));
			scene.Run("Canvas " + g[0] + "ToMain", "Canvas MainTo" + g[2]);
			Assert.Equal(new[] { g[2] }, Screens(scene));
			// The same analysis screen, opened from the main menu this time, closes to Home.
			scene.Run(g[2] + " Close");
			Assert.Equal(new[] { "Home" }, Screens(scene));
		}
	}

	[Fact]
	public void QuickPickAddsSortedRowsInTheGamesRange() {
		Scene scene = Harness.Open();
		// Each tuple gives a screen and that game's white and extra maxima.
		foreach ((string game, int whiteMax, int extraMax) in new[] { ("Powerball", LotteryGameSettings.pbWhiteMax, LotteryGameSettings.pbRedMax), ("Mega", LotteryGameSettings.mmWhiteMax, LotteryGameSettings.mmRedMax), ("Cash4Life", LotteryGameSettings.c4lWhiteMax, LotteryGameSettings.c4lRedMax) }) {
			scene.Run("Canvas MainTo" + game);
			// Twenty-eight rows push the labels past Z into two letters: index 25 gives Z, 26
			// gives AA and 27 gives AB.
			for (int i = 0; i < 28; i++) {
				scene.Run("Tickets CreateTicket");
			}
			TicketManager tickets = scene.Get<TicketManager>(game + "/Tickets");
			// Each row adds 65 to the content height, so 28 rows give 1820.
			Assert.Equal(28 * 65f, tickets.rt.sizeDelta.y);
			// The star marks a quick-pick row; the hand-pick and edit tests expect plain letters
			// once a row is picked by hand.
			Assert.Equal(new[] { "*A", "*B", "*Z", "*AA", "*AB" }, new[] { 0, 1, 25, 26, 27 }.Select(i => tickets.tickets[i].label.text));
			foreach (LotteryTicket t in tickets.tickets) {
				// The list equals its own distinct, sorted form only when it is ascending and has
				// no repeats.
				Assert.Equal(t.whiteCurrentSelections.Distinct().OrderBy(n => n), t.whiteCurrentSelections);
				Assert.Equal(5, t.whiteCurrentSelections.Count);
				Assert.All(t.whiteCurrentSelections, n => Assert.InRange(n, 1, whiteMax));
				Assert.InRange(t.extraBallCurrentSelection, 1, extraMax);
				// Texts show the numbers unpadded, for example "9" and not "09".
				Assert.Equal(t.whiteCurrentSelections.Select(n => n.ToString()), t.whiteTexts.Select(x => x.text));
			}
			// Going back to the main screen lets the next game's "MainTo" command start from
			// there.
			scene.Run("Canvas " + game + "ToMain");
		}
	}

	[Fact]
	public void HandPickTogglesNumbersAndConfirmAddsTheTicket() {
		Scene scene = Harness.Open();
		// Selecting 9 twice toggles it on and then off again, leaving no selection.
		scene.Run("Canvas MainToPowerball", "Canvas PowerballToUserPB", "UserPB EditNewTicket", "UserPB NumberSelected 9", "UserPB NumberSelected 9");
		UserPickManager pick = scene.Get<UserPickManager>("UserPB");
		GameObject confirm = scene.Find("UserPB/Confirm");
		Assert.Empty(pick.currentWhiteSelections);
		Assert.Equal(Color.white, pick.whiteBalls[9].color);
		// Six whites are tapped, but the sixth (8) is not added, because the list holds five in
		// tap order.
		scene.Run("UserPB NumberSelected 40", "UserPB NumberSelected 3", "UserPB NumberSelected 69", "UserPB NumberSelected 12", "UserPB NumberSelected 7", "UserPB NumberSelected 8");
		Assert.Equal(new[] { 40, 3, 69, 12, 7 }, pick.currentWhiteSelections);
		Assert.Equal(pick.selectedColor, pick.whiteBalls[40].color);
		// Confirm stays hidden until an extra ball is chosen as well.
		Assert.False(confirm.activeSelf);
		scene.Run("UserPB ExtraNumberSelected 26");
		Assert.Equal(pick.selectedExtraColor, pick.extraBalls[26].color);
		Assert.True(confirm.activeSelf);
		scene.Run("UserPB ConfirmSelections", "Canvas UserPBToPowerball");
		LotteryTicket ticket = scene.Get<TicketManager>("Powerball/Tickets").tickets.Single();
		// Confirming sorts the whites, and the hand-picked row gets a label with no star.
		Assert.Equal(new[] { 3, 7, 12, 40, 69 }, ticket.whiteCurrentSelections);
		Assert.Equal(26, ticket.extraBallCurrentSelection);
		Assert.Equal("A", ticket.label.text);

		scene.Run("Canvas PowerballToUserPB", "UserPB EditNewTicket", "UserPB RandomSelection", "UserPB RandomExtraSelection");
		// Five distinct numbers that all lie in 1..69 make a full, valid random pick.
		Assert.Equal(5, pick.currentWhiteSelections.Distinct().Count(n => n >= 1 && n <= 69));
		Assert.InRange(pick.currentExtraSelection, 1, 26);
		Assert.True(confirm.activeSelf);
		scene.Run("UserPB ClearSelections", "UserPB ClearExtraSelection");
		Assert.Empty(pick.currentWhiteSelections);
		// A cleared extra selection reads 0.
		Assert.Equal(0, pick.currentExtraSelection);
		Assert.False(confirm.activeSelf);
	}

	[Fact]
	public void EditChangesTheRowOnConfirmAndCancelLeavesIt() {
		Scene scene = Harness.Open();
		// "0" is the name of the first row's object, which takes the EditTicket and DeleteTicket
		// commands.
		scene.Run("Canvas MainToMega", "Tickets CreateTicket", "0 EditTicket");
		LotteryTicket row = scene.Get<TicketManager>("Mega/Tickets").tickets[0];
		List<int> before = row.whiteCurrentSelections.ToList();
		Assert.Equal(new[] { "UserMM" }, Screens(scene));
		Assert.Equal(before, scene.Get<UserPickManager>("UserMM").currentWhiteSelections);
		Assert.True(scene.Find("UserMM/Confirm").activeSelf);
		// The lowest number in 1..75 that is not on the ticket, so swapping it in keeps five
		// distinct whites.
		int added = Enumerable.Range(1, 75).First(n => !before.Contains(n));
		// Deselecting one number and adding another, then cancelling, must leave the row untouched
		// and still a quick pick.
		scene.Run("UserMM NumberSelected " + before[0], "UserMM NumberSelected " + added, "UserMM CancelEdit", "Canvas UserMMToMega");
		Assert.Equal(before, row.whiteCurrentSelections);
		Assert.True(row.quickPick);

		scene.Run("0 EditTicket", "UserMM NumberSelected " + before[0], "UserMM NumberSelected " + added, "UserMM ConfirmSelections", "Canvas UserMMToMega");
		// Confirming the same swap replaces before[0] with added, and the row is stored sorted.
		Assert.Equal(before.Skip(1).Append(added).OrderBy(n => n), row.whiteCurrentSelections);
		Assert.False(row.quickPick);
		Assert.Equal("A", row.label.text);
	}

	[Fact]
	public void DeleteRemovesTheRowAndMovesTheRestUp() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToCash4Life", "Tickets CreateTicket", "Tickets CreateTicket", "Tickets CreateTicket");
		TicketManager tickets = scene.Get<TicketManager>("Cash4Life/Tickets");
		LotteryTicket second = tickets.tickets[1];
		LotteryTicket third = tickets.tickets[2];
		scene.Run("0 DeleteTicket");
		Assert.Equal(new[] { second, third }, tickets.tickets);
		Assert.Equal(2, tickets.transform.children.Count);
		Assert.Equal(new[] { "*A", "*B" }, new[] { second.label.text, third.label.text });
		// Rows sit 65 apart from y 0 downward, so the two remaining rows move up to 0 and -65, and
		// the height shrinks to 2 × 65 = 130.
		Assert.Equal(new[] { 0f, -65f }, new[] { second.transform.localPosition.y, third.transform.localPosition.y });
		Assert.Equal(130f, tickets.rt.sizeDelta.y);
	}

	[Fact]
	public void SimulationDrawsChecksEveryTicketAndCountsMegaMillionsAtOneDollar() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToMega", "Tickets CreateTicket");
		TicketManager tickets = scene.Get<TicketManager>("Mega/Tickets");
		// A second, hand-made row with fixed numbers, which must survive every drawing unchanged.
		tickets.CreateTicket(new[] { 1, 2, 3, 4, 5 }, 6);
		List<int> quick = tickets.tickets[0].whiteCurrentSelections.ToList();
		// Slower sets the delay to 20; at that speed, 42 frames give the three drawings checked
		// below.
		scene.Run("Tickets Slower", "Tickets StartDrawing");
		scene.Frames(42);
		Assert.Equal("3", scene.Text("Mega/Stats/Drawings"));
		// Three drawings of two tickets are 6 tickets, and $6 spent means $1 a Mega Millions
		// ticket.
		Assert.Equal("6", scene.Text("Mega/Stats/TotalTickets"));
		Assert.Equal("$6", scene.Text("Mega/Stats/Spent"));
		// The quick-pick row gets new numbers for each drawing, while the hand-made row keeps its
		// own.
		Assert.NotEqual(quick, tickets.tickets[0].whiteCurrentSelections);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, tickets.tickets[1].whiteCurrentSelections);
		// The manager's whiteTexts show the last drawn whites: five distinct numbers in 1..75.
		Assert.Equal(5, tickets.whiteTexts.Select(t => int.Parse(t.text)).Distinct().Count(n => n >= 1 && n <= 75));

		scene.Run("Tickets Faster");
		scene.Frames(100);
		StatsManager stats = scene.Get<StatsManager>("Mega/Stats");
		// The expected winnings are each prize amount times the hit count its row displays.
		int won = stats.matches.Sum(m => m.prizeAmount * int.Parse(m.hitsText.text));
		Assert.Equal("104", scene.Text("Mega/Stats/Drawings"));
		// 104 drawings of two tickets are 208 tickets and $208 spent, and 104 drawings count as
		// one year.
		Assert.Equal("1", scene.Text("Mega/Stats/Years"));
		Assert.Equal("$208", scene.Text("Mega/Stats/Spent"));
		Assert.Equal("$" + won, scene.Text("Mega/Stats/Won"));
		Assert.Equal("$" + (won - 208), scene.Text("Mega/Stats/Net"));
		// The slider shows the ratio of won to spent.
		Assert.Equal(won / 208f, stats.slider.value);
	}

	[Fact]
	public void HittingAStopPrizeStopsTheRunAndShowsTheWinner() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToPowerball", "Tickets CreateTicket", "Tickets CreateTicket", "Tickets CreateTicket");
		TicketManager tickets = scene.Get<TicketManager>("Powerball/Tickets");
		foreach (MatchCombination m in tickets.stats.matches) {
			// Every prize is marked as a stop, so the first prize of any size ends the run.
			scene.Run("Match" + m.id + " SetStop true");
		}
		scene.Run("Tickets StartDrawing");
		// The loop runs at most a thousand frames and ends early once the drawing stops.
		for (int i = 0; i < 1000 && tickets.drawingRunning; i++) {
			scene.Frames(1);
		}
		Assert.False(tickets.drawingRunning);
		Assert.True(scene.Find("Powerball/Winner").activeSelf);
		Assert.StartsWith("One of your tickets matched a prize selected to stop the simulation.", scene.Text("Powerball/Winner/Explanation"));
		Assert.Contains(" tickets for " + scene.Text("Powerball/Stats/Drawings") + " simulated drawings", scene.Text("Powerball/Winner/Explanation"));
		// The notice's whites must match one of the tickets.
		Assert.Contains(tickets.tickets, t => t.whiteCurrentSelections.Select(n => n.ToString()).SequenceEqual(tickets.winnerNotice.whiteTexts.Select(x => x.text)));
		Assert.True(tickets.audioSource.isPlaying);
		Assert.True(tickets.winnerNotice.particle.isPlaying);
		Assert.True(tickets.buttonStart.activeSelf);
		Assert.False(tickets.buttonStop.activeSelf);
		scene.Run("Winner DismissWinner");
		Assert.False(scene.Find("Powerball/Winner").activeSelf);
	}

	[Fact]
	public void SpeedStepsBetweenItsEnds() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToPowerball");
		TicketManager tickets = scene.Get<TicketManager>("Powerball/Tickets");
		Assert.False(tickets.buttonDelayFaster.interactable);
		// The delay steps by 20 from 0 up to 60; the last press at 60 leaves it there.
		foreach (int delay in new[] { 20, 40, 60, 60 }) {
			scene.Run("Tickets Slower");
			Assert.Equal(delay, tickets.delayValue);
		}
		Assert.False(tickets.buttonDelaySlower.interactable);
		Assert.True(tickets.buttonDelayFaster.interactable);
		// Faster steps back down by 20 and stays at 0, where its button is disabled again.
		foreach (int delay in new[] { 40, 20, 0, 0 }) {
			scene.Run("Tickets Faster");
			Assert.Equal(delay, tickets.delayValue);
		}
		Assert.False(tickets.buttonDelayFaster.interactable);
		Assert.True(tickets.buttonDelaySlower.interactable);
	}

	[Fact]
	public void ResetZeroesTheStats() {
		Scene scene = Harness.Open();
		scene.Run("Canvas MainToPowerball", "Tickets CreateTicket", "Tickets CreateTicket", "Tickets StartDrawing");
		// Nine frames at the starting delay of 0 spend the $40 checked below.
		scene.Frames(9);
		scene.Run("Tickets StopDrawing");
		Assert.Equal("$40", scene.Text("Powerball/Stats/Spent"));
		scene.Run("Stats ResetStats");
		StatsManager stats = scene.Get<StatsManager>("Powerball/Stats");
		Assert.Equal(new[] { "0", "0", "0", "$0", "$0", "$0" }, new[] { "Drawings", "TotalTickets", "Years", "Spent", "Won", "Net" }.Select(l => scene.Text("Powerball/Stats/" + l)));
		Assert.All(stats.matches, m => Assert.Equal("0", m.hitsText.text));
		Assert.Equal(0f, stats.slider.value);
		// Reset puts the split slider back to its middle, 0.5, rather than to 0.
		Assert.Equal(0.5f, stats.splitSlider.value);
	}

	/// <summary>
	/// White 1 is in every draw and the highest white never; extra 1 is in every other draw and
	/// the highest extra never. A thousand draws, as many as the feed gives.
	/// </summary>
	static string MostAndNeverFeed(int whiteMax, int extraMax, string extraKey) {
		// Whites after 1 are 2 + (4i + j) mod (whiteMax − 2), which lies in 2..whiteMax − 1; the
		// four in one draw are consecutive in that cycle, so they never repeat. Odd draws take
		// extra 2 + (i / 2) mod (extraMax − 2); for Powerball, with extraMax 26 and i = 3, that is
		// 2 + 1 mod 24 = 3.
		return Harness.Feed(1000, extraKey, i => new[] { 1 }.Concat(Enumerable.Range(0, 4).Select(j => 2 + (4 * i + j) % (whiteMax - 2))), i => i % 2 == 0 ? 1 : 2 + i / 2 % (extraMax - 2));
	}

	static void AssertMostAndNever(Scene scene, string screen, int whiteMax, int extraMax) {
		// The expected colours for every screen are read from the Powerball analysis.
		PowerballAnalysis colours = scene.menu.pbAnalysis;
		foreach (string ball in new[] { "White1", "Extra1" }) {
			AnalysisNumber n = scene.Get<AnalysisNumber>(screen + "/" + ball);
			// The most drawn ball, white 1 or extra 1, takes the highest colour on both ball and
			// ring, with a full ring.
			Assert.Equal(new object[] { colours.highest, colours.highest, 1f }, new object[] { n.ball.color, n.outer.color, n.outer.fillAmount });
		}
		foreach (string ball in new[] { "White" + whiteMax, "Extra" + extraMax }) {
			AnalysisNumber n = scene.Get<AnalysisNumber>(screen + "/" + ball);
			// A ball never drawn takes the lowest colour and an empty ring.
			Assert.Equal(new object[] { colours.lowest, colours.lowest, 0f }, new object[] { n.ball.color, n.outer.color, n.outer.fillAmount });
		}
	}

	[Fact]
	public void AnalysisColoursTheMostDrawnBallHighestAndANeverDrawnOneLowest() {
		// Each tuple names a game's feed file, its analysis screen, its maxima and its extra-ball
		// field; Powerball's null means its extra ball ends winning_numbers.
		foreach ((string file, string screen, int whiteMax, int extraMax, string extraKey) in new[] { ("d6yy-54nr.json", "PowerballAnalysis", LotteryGameSettings.pbWhiteMax, LotteryGameSettings.pbRedMax, null), ("5xaw-6ayf.json", "MegaAnalysis", LotteryGameSettings.mmWhiteMax, LotteryGameSettings.mmRedMax, "mega_ball"), ("kwxv-fwze.json", "Cash4LifeAnalysis", LotteryGameSettings.c4lWhiteMax, LotteryGameSettings.c4lRedMax, "cash_ball") }) {
			Scene scene = Harness.Open(file, MostAndNeverFeed(whiteMax, extraMax, extraKey));
			// Seven openings: weights summed across them would pass int's range.
			for (int open = 0; open < 7; open++) {
				scene.Run("Canvas MainTo" + screen);
				// Settle lets the analysis finish loading before the screen is closed.
				scene.Settle();
				scene.Run(screen + " Close");
			}
			AssertMostAndNever(scene, screen, whiteMax, extraMax);
		}
	}

	[Fact]
	public void AnalysisFetchesTheFeedWhenHomeHasNotHandedItOver() {
		// Settle is off, so Home has not loaded any feed when the analysis screen opens.
		Scene scene = Harness.Open("5xaw-6ayf.json", MostAndNeverFeed(75, 15, "mega_ball"), false);
		scene.Run("Canvas MainToMegaAnalysis");
		scene.Settle();
		// Home still shows its placeholder, which proves the analysis fetched the feed for itself.
		Assert.Contains("%draw_date%", scene.Text("Home/MMLast"));
		AssertMostAndNever(scene, "MegaAnalysis", 75, 15);
	}

	[Fact]
	public void PowerballCountMinimumIsTheLowestCountOnALongFeed() {
		// Every extra ball is drawn more than 26 times: ball 1 30 times, ball 26 50 times and the
		// others 37 times, which is in the low band of the range 30..50.
		int[] extras = Enumerable.Repeat(1, 30).Concat(Enumerable.Repeat(26, 50)).Concat(Enumerable.Range(2, 24).SelectMany(b => Enumerable.Repeat(b, 37))).ToArray();
		// Whites cycle through 1..69, five consecutive numbers a draw; extras come from the array,
		// 30 + 50 + 24 × 37 = 968 draws.
		Scene scene = Harness.Open("d6yy-54nr.json", Harness.Feed(extras.Length, null, i => Enumerable.Range(0, 5).Select(j => 1 + (5 * i + j) % 69), i => extras[i]));
		scene.Run("Canvas MainToPowerballAnalysis");
		scene.Settle();
		PowerballAnalysis analysis = scene.menu.pbAnalysis;
		Assert.Equal(analysis.lowest, analysis.extraBalls[1].ball.color);
		Assert.Equal(analysis.highest, analysis.extraBalls[26].ball.color);
		// Balls 2..25, with 37 draws each, fall in the low band.
		Assert.All(analysis.extraBalls.Skip(2).Take(24), b => Assert.Equal(analysis.low, b.ball.color));
	}

	[Fact]
	public void ShareHandsTheScreenshotAndTheTextToTheShareService() {
		Scene scene = Harness.Open();
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Share results are written to the console, so output is captured here and restored in the
		// finally block.
		Console.SetOut(output);
		try {
			// The winner notice is shown by hand, since no simulation has stopped on a prize in
			// this test.
			scene.Find("Powerball/Winner").SetActive(true);
			// With no earlier capture on disk, a share that reads the file before the capture is
			// written finds none.
			foreach (string tap in new[] { "Home Share", "Canvas MainToPowerball", "Winner ShareFB", "Winner ShareTW", "Winner ShareIG", "Winner Share" }) {
				File.Delete(Path.Combine(Application.persistentDataPath, "Screenshot.png"));
				scene.Run(tap);
				// Settle lets the end-of-frame screenshot and the share step complete before the
				// next tap.
				scene.Settle();
			}
		} finally {
			Console.SetOut(console);
		}
		ShareMe share = scene.Get<ShareMe>("Home");
		WinnerNotice notice = scene.Get<WinnerNotice>("Powerball/Winner");
		foreach (string shared in new[] { "the share sheet: \"" + share.myCaption + " | " + share.myPost, "Facebook: \"" + notice.shareMessage, "Twitter: \"" + notice.shareMessage, "Instagram: \"" + notice.shareMessage, "the share sheet: \"" + notice.shareCaption + " | " + notice.shareMessage }) {
			// Each share must log its target, the text in quotes, and the picture's size.
			Assert.Contains("Shared to " + shared + "\" with a 1x1 picture", output.ToString(), System.StringComparison.Ordinal);
		}
	}

	[Fact]
	public void EmptySpriteIsOneWhitePixelMadeOnce() {
		Sprite sprite = EmptySprite.Get();
		// A second call returns the same sprite, so the sprite is made only once.
		Assert.Same(sprite, EmptySprite.Get());
		Assert.Equal(new[] { 1, 1 }, new[] { sprite.texture.width, sprite.texture.height });
		Assert.Equal(Color.white, sprite.texture.GetPixel(0, 0));
	}
}
