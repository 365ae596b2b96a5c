// The engine's part of the app, which Unity does from its scene: builds the screens from the
// app's real components, wires their fields, runs the frames and sends typed taps to the methods
// that the buttons call. Ranges, counts and prices come from the app's own code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the whole UI tree: the constructor builds and wires every screen once, Settle and Frames
/// drive the frame loop, and Command turns one typed line into frames, a printout, an alert's OK or
/// a reflected method call on an active component.
/// </summary>
public class Scene {
	/// <summary>
	/// Root of every screen; Tap, OnScreen and Show all start their walks here, and TicketManager
	/// is given its Canvas component.
	/// </summary>
	public GameObject canvas;
	public MenuManager menu;
	/// <summary>
	/// Holder of the ticket row templates; it is never under the canvas, so Tap and Show never
	/// reach those rows.
	/// </summary>
	GameObject prefabs;

	/// <summary>
	/// Analysis colours from lowest to highest: blue, cyan, green, yellow, red. Analysis hands them
	/// by index to the fields lowest, low, mid, high and highest.
	/// </summary>
	static Color[] bands = { new Color(0, 0, 1), new Color(0, 1, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 0) };
	/// <summary>
	/// Black and red colour the white-ball and extra-ball text on tickets and the winner notice,
	/// green marks a matched number, and yellow marks a picked white ball.
	/// </summary>
	static Color black = new Color(0, 0, 0);
	static Color red = new Color(0.8f, 0, 0);
	static Color green = new Color(0, 0.8f, 0);
	static Color yellow = new Color(1, 0.8f, 0);

	/// <summary>
	/// Only home is active at the start. The ticket prefabs sit under an inactive holder, as assets
	/// are outside the scene.
	/// </summary>
	public Scene() {
		Engine.Reset();
		canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		// The menu is created before any screen because the screens are stored in its fields and
		// Analysis copies it into each analysis.
		menu = canvas.AddComponent<MenuManager>();
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		// Node's default leaves Home active, and it becomes the menu's main screen; every other
		// screen is created inactive.
		GameObject home = Node(canvas, "Home");
		menu.main = home;
		ExternalCommsManager comms = home.AddComponent<ExternalCommsManager>();
		// Each label starts from a template whose markers sit between % or & signs. The two
		// jackpot games share one Next form; each Last form lists six numbers.
		comms.txtPBNext = Label(home, "PBNext", "Next Powerball drawing: %draw_date%, jackpot $%jackpot% %MILLION%, cash value $%cash_value% &Million&");
		comms.txtPBLast = Label(home, "PBLast", "Last Powerball drawing: %draw_date%: %1% %2% %3% %4% %5%, Powerball %6%");
		comms.txtMMNext = Label(home, "MMNext", "Next Mega Millions drawing: %draw_date%, jackpot $%jackpot% %MILLION%, cash value $%cash_value% &Million&");
		comms.txtMMLast = Label(home, "MMLast", "Last Mega Millions drawing: %draw_date%: %1% %2% %3% %4% %5%, Mega Ball %6%");
		comms.txtC4LNext = Label(home, "C4LNext", "Next Cash 4 Life drawing: %draw_date%, $1,000 a day for life");
		comms.txtC4LLast = Label(home, "C4LLast", "Last Cash 4 Life drawing: %draw_date%: %1% %2% %3% %4% %5%, Cash Ball %6%");
		home.AddComponent<Disclaimer>();
		ShareMe share = home.AddComponent<ShareMe>();
		share.myCaption = "Lottery simulator";
		share.myPost = "See how long it takes to win, without buying a ticket.";

		// Each tier row is {id, prize}, with id = whites × 10 + 1 when the extra ball matches. For
		// example, {51, 20000000} is five whites plus the extra ball, {30, 7} is three whites
		// alone, and {1, 4} is the extra ball alone. Rows run from the top prize down.
		menu.powerball = Simulator("Powerball", LotteryGameType.powerball, LotteryGameSettings.pbWhiteCount, new int[,] { { 51, 20000000 }, { 50, 1000000 }, { 41, 50000 }, { 40, 100 }, { 31, 100 }, { 30, 7 }, { 21, 7 }, { 11, 4 }, { 1, 4 } });
		// Must follow Simulator, because HandPick finds the TicketManager inside that screen and
		// links the pick screen to it both ways.
		menu.userPB = HandPick("UserPB", menu.powerball, LotteryGameSettings.pbWhiteMax, LotteryGameSettings.pbRedMax);
		// A chained assignment: the same analysis component goes to both the comms manager and the
		// menu.
		comms.pbAnalysis = menu.pbAnalysis = Analysis<PowerballAnalysis>("PowerballAnalysis", LotteryGameSettings.pbWhiteMax, LotteryGameSettings.pbRedMax);

		menu.mega = Simulator("Mega", LotteryGameType.megamillions, LotteryGameSettings.mmWhiteCount, new int[,] { { 51, 15000000 }, { 50, 1000000 }, { 41, 5000 }, { 40, 500 }, { 31, 50 }, { 30, 5 }, { 21, 5 }, { 11, 2 }, { 1, 1 } });
		menu.userMM = HandPick("UserMM", menu.mega, LotteryGameSettings.mmWhiteMax, LotteryGameSettings.mmRedMax);
		comms.mmAnalysis = menu.mmAnalysis = Analysis<MegaMillionsAnalysis>("MegaAnalysis", LotteryGameSettings.mmWhiteMax, LotteryGameSettings.mmRedMax);

		// Unlike the other two tables, this one has {20, 4} (two whites with no cash ball) and no
		// extra-ball-only row.
		menu.cash4Life = Simulator("Cash4Life", LotteryGameType.cash4Life, LotteryGameSettings.c4lWhiteCount, new int[,] { { 51, 7000000 }, { 50, 1000000 }, { 41, 2500 }, { 40, 500 }, { 31, 100 }, { 30, 25 }, { 21, 10 }, { 20, 4 }, { 11, 2 } });
		menu.userC4L = HandPick("UserC4L", menu.cash4Life, LotteryGameSettings.c4lWhiteMax, LotteryGameSettings.c4lRedMax);
		comms.c4lAnalysis = menu.c4lAnalysis = Analysis<Cash4LifeAnalysis>("Cash4LifeAnalysis", LotteryGameSettings.c4lWhiteMax, LotteryGameSettings.c4lRedMax);
	}

	/// <summary>
	/// A game's simulator: the tickets list with its ticket prefab, the drawn numbers, the buttons,
	/// the stats with one MatchCombination a prize tier (id: whites times 10, plus 1 for the extra
	/// ball) and the winner notice.
	/// </summary>
	GameObject Simulator(string name, LotteryGameType game, int whiteCount, int[,] tiers) {
		GameObject screen = Node(canvas, name, false);

		// The ticket row is built once under the inactive holder and only given to TicketManager
		// as ticketPrefab; its labels are White1 onward, then Extra and Label.
		GameObject row = Node(prefabs, name + "Ticket");
		LotteryTicket ticket = row.AddComponent<LotteryTicket>();
		ticket.game = game;
		ticket.whiteTexts = Labels(row, "White", whiteCount);
		ticket.redText = Label(row, "Extra", "");
		ticket.label = Label(row, "Label", "");
		ticket.colorWhiteBallText = black;
		ticket.colorRedBallText = red;
		ticket.colorCorrect = green;

		TicketManager tickets = Node(screen, "Tickets").AddComponent<TicketManager>();
		tickets.game = game;
		tickets.canvas = canvas.GetComponent<Canvas>();
		tickets.rt = (RectTransform)tickets.transform;
		tickets.ticketPrefab = row;
		tickets.scrollbar = Node(screen, "Scrollbar").AddComponent<Scrollbar>();
		// The drawn-number labels are named Draw1 to DrawN, apart from the ticket row's White
		// labels.
		tickets.whiteTexts = Labels(screen, "Draw", whiteCount);
		tickets.redText = Label(screen, "DrawExtra", "");
		tickets.buttonDelayFaster = Node(screen, "Faster").AddComponent<Button>();
		// Faster starts disabled and Slower enabled.
		tickets.buttonDelayFaster.interactable = false;
		tickets.buttonDelaySlower = Node(screen, "Slower").AddComponent<Button>();
		// Start and Stop are plain GameObjects, not Buttons: Start is shown and Stop is hidden.
		tickets.buttonStart = Node(screen, "Start");
		tickets.buttonStop = Node(screen, "Stop", false);
		tickets.audioSource = Node(screen, "Audio").AddComponent<AudioSource>();

		GameObject statsPanel = Node(screen, "Stats");
		// One StatsManager serves as both the local and TicketManager's stats.
		StatsManager stats = tickets.stats = statsPanel.AddComponent<StatsManager>();
		stats.gameType = game;
		stats.drawingsLabel = Label(statsPanel, "Drawings", "0");
		stats.totalTicketsLabel = Label(statsPanel, "TotalTickets", "0");
		stats.timePassedLabel = Label(statsPanel, "Years", "0");
		stats.moneySpentLabel = Label(statsPanel, "Spent", "$0");
		stats.moneyWonLabel = Label(statsPanel, "Won", "$0");
		stats.netMoneyLabel = Label(statsPanel, "Net", "$0");
		stats.slider = Node(statsPanel, "WonSlider").AddComponent<Slider>();
		stats.splitSlider = Node(statsPanel, "SplitSlider").AddComponent<Slider>();
		// The split slider starts at the midpoint; the won slider keeps its default.
		stats.splitSlider.value = 0.5f;
		// One MatchCombination per tier row, so all three tables give nine.
		stats.matches = new MatchCombination[tiers.GetLength(0)];
		for (int i = 0; i < stats.matches.Length; i++) {
			// The tier object is named after its id, for example Match51, which is the name a tap
			// uses.
			GameObject tier = Node(statsPanel, "Match" + tiers[i, 0]);
			stats.matches[i] = tier.AddComponent<MatchCombination>();
			stats.matches[i].id = tiers[i, 0];
			stats.matches[i].prizeAmount = tiers[i, 1];
			// The hits Text sits on the same GameObject as its MatchCombination, so Show prints
			// the count on that object's line.
			stats.matches[i].hitsText = tier.AddComponent<Text>();
			stats.matches[i].hitsText.text = "0";
		}

		GameObject winner = Node(screen, "Winner", false);
		// The hidden winner notice is shared by TicketManager and StatsManager.
		WinnerNotice notice = tickets.winnerNotice = stats.winnerNotice = winner.AddComponent<WinnerNotice>();
		notice.particle = Node(winner, "Particles").AddComponent<ParticleSystem>();
		notice.explanationText = Label(winner, "Explanation", "");
		notice.whiteTexts = Labels(winner, "WinWhite", whiteCount);
		notice.extraText = Label(winner, "WinExtra", "");
		notice.colorWhiteBallText = black;
		notice.colorRedBallText = red;
		notice.colorCorrect = green;
		notice.shareCaption = "Simulated win";
		notice.shareMessage = "One of my simulated tickets hit a prize!";
		return screen;
	}

	/// <summary>
	/// A hand-pick screen: one ball Image a number and one an extra ball, index 0 unused.
	/// </summary>
	GameObject HandPick(string name, GameObject simulator, int whiteMax, int extraMax) {
		GameObject screen = Node(canvas, name, false);
		UserPickManager pick = screen.AddComponent<UserPickManager>();
		// Writes both links: the TicketManager's pickManager and the pick screen's ticketManager.
		// The pick screen also copies the game from the TicketManager.
		TicketManager tickets = simulator.GetComponentInChildren<TicketManager>();
		tickets.pickManager = pick;
		pick.game = tickets.game;
		pick.ticketManager = tickets;
		// Balls builds whiteMax + 1 slots so a ball's number is its index. For example, whiteMax 5
		// gives [null, White1 … White5].
		pick.whiteBalls = Balls<Image>(screen, "White", whiteMax);
		pick.extraBalls = Balls<Image>(screen, "Extra", extraMax);
		// Confirm starts hidden and Cancel starts shown.
		pick.goButtonConfirm = Node(screen, "Confirm", false);
		pick.goButtonCancel = Node(screen, "Cancel");
		pick.selectedColor = yellow;
		pick.selectedExtraColor = red;
		return screen;
	}

	/// <summary>
	/// An analysis screen: one AnalysisNumber a ball, index 0 unused, each with its ball Image and
	/// its outer ring, and the five colours. The three analyses share their field names.
	/// </summary>
	T Analysis<T>(string name, int whiteMax, int extraMax) where T : MonoBehaviour, new() {
		GameObject screen = Node(canvas, name, false);
		T analysis = screen.AddComponent<T>();
		// Both arrays keep the null in slot 0, and the loop's filter skips it so only real balls
		// get a ball Image and an Outer child Image.
		AnalysisNumber[] whites = Balls<AnalysisNumber>(screen, "White", whiteMax);
		AnalysisNumber[] extras = Balls<AnalysisNumber>(screen, "Extra", extraMax);
		foreach (AnalysisNumber ball in whites.Concat(extras).Where(b => b != null)) {
			ball.ball = ball.gameObject.AddComponent<Image>();
			ball.outer = Node(ball.gameObject, "Outer").AddComponent<Image>();
		}
		// values and fields are matched by position, so the two arrays must stay in the same order
		// and length.
		object[] values = { menu, whites, extras, bands[0], bands[1], bands[2], bands[3], bands[4] };
		string[] fields = { "menu", "whiteBalls", "extraBalls", "lowest", "low", "mid", "high", "highest" };
		for (int i = 0; i < fields.Length; i++) {
			// Sets public instance fields by name, which is why T need not share a base type. If a
			// name is missing, GetField returns null and SetValue throws.
			typeof(T).GetField(fields[i]).SetValue(analysis, values[i]);
		}
		return analysis;
	}

	/// <summary>
	/// SetParent with false keeps local values rather than world ones. Activation is set after
	/// parenting, so a child's state follows its parent.
	/// </summary>
	static GameObject Node(GameObject parent, string name, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static Text Label(GameObject parent, string name, string text) {
		Text label = Node(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Names are 1-based while the array is 0-based: a count of 5 gives Name1 to Name5 at indexes 0
	/// to 4. This differs from Balls.
	/// </summary>
	static Text[] Labels(GameObject parent, string name, int count) {
		return Enumerable.Range(1, count).Select(i => Label(parent, name + i, "")).ToArray();
	}

	static T[] Balls<T>(GameObject parent, string name, int count) where T : Component, new() {
		// Slot 0 is null and slots 1 to count hold new components, so the array length is count +
		// 1.
		return Enumerable.Range(0, count + 1).Select(i => i == 0 ? null : Node(parent, name + i).AddComponent<T>()).ToArray();
	}

	/// <summary>
	/// Lets frames pass until every coroutine, such as a feed's download, has finished, for ten
	/// seconds at most.
	/// </summary>
	public void Settle() {
		Stopwatch time = Stopwatch.StartNew();
		// do-while runs at least one frame even when nothing is busy. The 1 ms sleep gives
		// background downloads time to finish between frames.
		do {
			Engine.RunFrame();
			Thread.Sleep(1);
		} while (Engine.Busy && time.ElapsedMilliseconds < 10000);
	}

	public void Frames(int n) {
		// A zero or negative n runs no frames.
		for (int i = 0; i < n; i++) {
			Engine.RunFrame();
		}
	}

	/// <summary>
	/// frames N, show, ok, or a tap: an object on screen by name (a ticket row by its index), the
	/// public method that its button calls, and the button's argument where it passes one. Each
	/// tap lets one frame pass.
	/// </summary>
	public void Command(string line) {
		// Empty entries are dropped, so runs of spaces act as one separator and a blank line does
		// nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		} else if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out int n)) {
			Frames(n);
		} else if (words[0] == "show" && words.Length == 1) {
			Show(canvas, 0);
		} else if (words[0] == "ok" && words.Length == 1) {
			if (MobileNativeMessage.open == null) {
				Console.WriteLine("No message is open.");
			} else {
				MobileNativeMessage.open.PressOK();
			}
		} else if (Tap(words)) {
			Frames(1);
		}
	}

	bool Tap(string[] words) {
		// Takes the first active object with that name in depth-first order from the canvas.
		GameObject target = OnScreen(canvas).FirstOrDefault(go => go.name == words[0]);
		// A number overrides the name lookup: it indexes the tickets of the first active
		// TicketManager. For example, "0 X" targets tickets[0], and an index out of range gives no
		// target.
		if (int.TryParse(words[0], out int row)) {
			TicketManager tickets = OnScreen(canvas).Select(go => go.GetComponent<TicketManager>()).FirstOrDefault(t => t != null);
			target = tickets != null && row >= 0 && row < tickets.tickets.Count ? tickets.tickets[row].gameObject : null;
		}
		if (target == null || words.Length < 2) {
			Console.WriteLine("Nothing called " + words[0] + " is on screen; a tap is: object method [argument].");
			return false;
		}
		string[] arguments = words.Skip(2).ToArray();
		foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>()) {
			// Matches public methods by name and parameter count only. When several components or
			// overloads qualify, the first one found is called.
			MethodInfo method = c.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == arguments.Length);
			if (method == null) {
				continue;
			}
			try {
				// Each word is converted to its parameter's type under the invariant culture, so
				// "2.5" reads the same in any locale.
				method.Invoke(c, method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
			} catch (Exception e) when (e is FormatException || e is TargetInvocationException) {
				Console.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
			}
			return true;
		}
		Console.WriteLine(words[0] + " has no method " + words[1] + " that takes " + arguments.Length + " argument(s).");
		return false;
	}

	/// <summary>
	/// An inactive object prunes its whole subtree. The rest come back parent first, in child
	/// order.
	/// </summary>
	static IEnumerable<GameObject> OnScreen(GameObject go) {
		if (!go.activeInHierarchy) {
			return Enumerable.Empty<GameObject>();
		}
		return new[] { go }.Concat(go.transform.children.SelectMany(c => OnScreen(c.gameObject)));
	}

	/// <summary>
	/// Prints the active screens in hierarchy order: each Text, each Image's colour and fill, each
	/// Slider's and Scrollbar's value and each Button's interactable.
	/// </summary>
	static void Show(GameObject go, int depth) {
		if (!go.activeInHierarchy) {
			return;
		}
		List<string> parts = new List<string>();
		foreach (Component c in go.GetComponents<Component>()) {
			// Each component matches at most one case, and components of any other type add
			// nothing to the line.
			switch (c) {
			case Text t:
				// Newlines become " / " so each object stays on a single output line.
				parts.Add("\"" + t.text.Replace("\n", " / ") + "\"");
				break;
			case Image i:
				parts.Add(i.color + " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
				break;
			case Slider s:
				parts.Add("slider " + s.value.ToString("0.000", CultureInfo.InvariantCulture));
				break;
			case Scrollbar s:
				parts.Add("scrollbar " + s.value.ToString("0.000", CultureInfo.InvariantCulture));
				break;
			case Button b:
				parts.Add(b.interactable ? "enabled" : "disabled");
				break;
			}
		}
		// Indents two spaces per depth, and prints the name alone when no component added a part.
		Console.WriteLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? ": " + string.Join(", ", parts) : ""));
		foreach (Transform child in go.transform.children) {
			Show(child.gameObject, depth + 1);
		}
	}
}
