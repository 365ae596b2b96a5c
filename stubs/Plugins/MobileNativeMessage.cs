// Stands in for the mobile native message plug-in: a native alert with an OK button, a device
// service that is not rebuilt. It prints the title and message and stays open until the host
// presses OK.
using System;

public class MobileNativeMessage {
	/// <summary>
	/// The alert on screen, if any.
	/// </summary>
	public static MobileNativeMessage open;

	public event Action OnComplete;

	public MobileNativeMessage(string title, string message) {
		Console.WriteLine("[" + title + "] " + message + " [OK]");
		open = this;
	}

	public void PressOK() {
		open = null;
		OnComplete?.Invoke();
	}
}
