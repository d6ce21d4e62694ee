// Each test starts the program afresh from 1_Intro, with its own save file, and plays it through
// the host's commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
		Launch();
	}

	// A new process starts with no store connection: IAPManager keeps it in static fields.
	static void Launch()
	{
		foreach (FieldInfo f in typeof(IAPManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue(null, null);
		Host.Game.Boot();
	}

	// Runs host commands; returns what they printed.
	protected string Play(params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Game.Command).Where(s => s.Length > 0));
	}

	protected static GameObject Find(string path) { return Engine.Find(path); }

	// A new launch of the program on the same save file.
	protected void Relaunch()
	{
		Application.Quit();
		Launch();
	}

	public void Dispose()
	{
		// WeaponUnite asks for a receiver of its explosion tint that this code has none of (gaps.md):
		// Unity logs that and plays on.
		Assert.DoesNotContain(Engine.errors, e => !e.StartsWith("SendMessage SetColor has no receiver"));
		Engine.Reset();
		File.Delete(prefs);
	}
}
