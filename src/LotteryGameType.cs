/// <summary>
/// Identifies one of three games; tickets, stats and pick screens each store it.
/// </summary>
public enum LotteryGameType {
	powerball,
	megamillions,
	cash4Life
}
