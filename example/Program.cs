using System;

/// <summary>
/// Starts the game and reads one command a line (tap NAME, drag R,C R,C ..., back, wait SECONDS);
/// after each it prints what the screen shows. Ends at end of input or when the game quits.
/// </summary>
public static class Program {

	public static void Main () {
		var host = new Host ();
		host.Frames (Host.SettleSeconds);
		Console.Write (host.Describe ());
		string line;
		while (!host.Quit && (line = Console.ReadLine ()) != null) {
			if (line.Trim () == "") {
				continue;
			}
			Console.WriteLine ("> " + line);
			try {
				host.Run (line);
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("error: " + e.Message);
			}
			Console.Write (host.Quit ? "quit\n" : host.Describe ());
		}
	}
}
