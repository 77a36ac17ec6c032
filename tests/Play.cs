using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it, on a save folder of its own, driven with the host's
/// commands and frames run unpaced.
/// </summary>
public sealed class Play : IDisposable {

	public readonly string saves;
	public readonly Commands commands = new Commands();

	/// <summary>Starts at scene 0 and plays on until the pet's home is ready.</summary>
	public Play(double awayMinutes = 0, string saves = null, int scene = 0, float startSeconds = 6f) {
		this.saves = saves ?? Path.Combine(Path.GetTempPath(), "pet-tests", Guid.NewGuid().ToString("N"));
		Engine.LogToConsole = false;
		Engine.Reset();
		GameHost.start(this.saves, awayMinutes, scene);
		wait(startSeconds);
	}

	public static UserVO user { get { return UserProxy.GetInstance().userVO; } }
	public static CharacterVO pet { get { return CharacterProxy.GetInstance().characterVO; } }
	public static TempController home { get { return UnityEngine.Object.FindObjectOfType<TempController>(); } }

	public void run(params string[] lines) {
		foreach (string line in lines) {
			commands.run(line);
		}
	}

	public void wait(float seconds) {
		Engine.Run(seconds, false);
	}

	/// <summary>Taps right until the room at pos (0 happy, 1 music, 2 hungry, 3 shower, 4 sleep) is on show and ready.</summary>
	public void goTo(int pos) {
		for (int i = 0; i < 5 && Play.home.activeRoom != Play.home.arrayRooms[pos]; i++) {
			run("tap right");
			wait(3f);
		}
		Assert.Equal(Play.home.arrayRooms[pos], Play.home.activeRoom);
	}

	public static GameObject find(string path) {
		return Commands.find(path);
	}

	public static bool shown(string path) {
		try {
			Commands.find(path);
			return true;
		} catch (ArgumentException) {
			return false;
		}
	}

	public static string text(string path) {
		return find(path).GetComponent<UILabel>().text;
	}

	/// <summary>The name of the pet's animation on show.</summary>
	public static string animation { get { return home.bipController.prevAnimationPrefabName; } }

	/// <summary>Quits as the host does (last saves, every object destroyed) and keeps the saves.</summary>
	public void quit() {
		GameHost.stop();
	}

	public void Dispose() {
		Engine.Reset();
		if (Directory.Exists(saves)) {
			Directory.Delete(saves, true);
		}
	}
}
