// Stands in for the mobile sharing plug-in, a device service that is not rebuilt: each call prints
// where it shares, the text and the picture's size.
using System;
using UnityEngine;

public static class UM_ShareUtility {
	public static void FacebookShare(string message, Texture2D texture) {
		Print("Facebook", message, texture);
	}

	public static void TwitterShare(string message, Texture2D texture) {
		Print("Twitter", message, texture);
	}

	public static void InstagramShare(string message, Texture2D texture) {
		Print("Instagram", message, texture);
	}

	public static void ShareMedia(string caption, string message, Texture2D texture) {
		Print("the share sheet", caption + " | " + message, texture);
	}

	static void Print(string where, string text, Texture2D texture) {
		Console.WriteLine("Shared to " + where + ": \"" + text + "\" with a " + texture.width + "x" + texture.height + " picture");
	}
}
