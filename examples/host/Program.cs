// The start: does the engine's part for the game. It registers the scenes and prefabs that Unity
// would load from its files, starts at scene 0 and takes typed commands from standard input.
using System;
using System.IO;

public static class Program {

	public static int Main(string[] args) {
		string saves = Path.Combine(AppContext.BaseDirectory, "saves");
		double away = 0;
		for (int i = 0; i < args.Length - 1; i++) {
			if (args[i] == "--saves") {
				saves = args[i + 1];
			} else if (args[i] == "--away") {
				away = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		GameHost.start(saves, away);
		Commands commands = new Commands();
		commands.paced = true;
		// The logos and the preloader play before the first command is read.
		UnityEngine.Engine.Run(5f, true);
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			try {
				if (!commands.run(line)) {
					break;
				}
			} catch (ArgumentException e) {
				Console.WriteLine(e.Message);
			}
		}
		GameHost.stop();
		return 0;
	}
}
