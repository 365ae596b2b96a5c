using UnityEngine;

/// <summary>
/// Per-game rules that tickets use for drawing and limits. They are static fields, so changing one
/// affects every ticket initialised afterwards.
/// </summary>
public static class LotteryGameSettings
{
	//basic constant values
	public static int pbWhiteCount = 5;
	public static int pbWhiteMax = 69;
	public static int pbRedMax = 26;	
	public static bool pbUseExtraBall = true;
	public static int pbTicketPrice = 2;
	
	public static int mmWhiteCount = 5;
	public static int mmWhiteMax = 75;
	public static int mmRedMax = 15;	
	public static bool mmUseExtraBall = true;
	public static int mmTicketPrice = 1;
	
	public static int c4lWhiteCount = 5;
	public static int c4lWhiteMax = 60;
	public static int c4lRedMax = 4;	
	public static bool c4lUseExtraBall = true;
	public static int c4lTicketPrice = 2;
	
	//Convert a number to its corresponding alphabetic character
	//0 = A
	//25 = Z
	//26 = AA
	public static string numberToAlpha (long number, bool isLower = false)
	{
		string characters = string.Empty;
		char offset = (isLower == true) ? 'a' : 'A';
		// This is bijective base 26: subtracting 1 after each division makes 26 become AA rather
		// than BA. For example, 27 gives B, then 0 gives A, so the result is AB.
		while (number >= 0)
		{
			// divide by 26 and use the modulo (%) operator to get remainder
			characters = (char)(offset + (number % 26)) + characters;
			number = number / 26 - 1;
		}
		return characters;
	}
}
