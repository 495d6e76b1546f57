using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game in this process as the example does: its scenes, its commands, the stand-in's frames.
/// Each test starts as a fresh phone with the main menu open.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly string settings = Path.GetTempFileName();

	protected Play()
	{
		Host.Log = log.Add;
		PlayerInfo.Reset();
		GamePlayControl.ShowGameOver = false;
		Open(string.Empty);
	}

	/// <summary>Starts the game anew with these saved settings, one key=value a line.</summary>
	protected void Open(string savedSettings)
	{
		File.WriteAllText(settings, savedSettings);
		Example.Start("Android", settings);
		Do("wait 0.05");
	}

	protected static string Do(params string[] commands)
	{
		string answer = null;
		foreach (var command in commands) answer = Example.Run(command);
		return answer;
	}

	protected static void Level()
	{
		Do("click MainMenu ButtonPlayClicked", "click ButtonSelect#1 ButtonClicked", "wait 0.05");
	}

	protected static void Hang()
	{
		Do("press Jump", "wait 0.05", "leave Player Ground", "touch Player Platform");
	}

	protected static void KillAll()
	{
		Do("enter PlayerTrigger Enemy", "enter PlayerTrigger GunEnemy", "press Attack", "wait 0.05", "click Player AttackEnemy");
	}

	/// <summary>The first object of that name, active or not.</summary>
	protected static GameObject Object(string name)
	{
		return Host.Objects.FirstOrDefault(g => g.name == name);
	}

	protected static T Get<T>(string name)
	{
		return Object(name).GetComponent<T>();
	}

	protected static string Trigger(string name)
	{
		return Host.LastTrigger(Get<Animator>(name));
	}

	public void Dispose()
	{
		File.Delete(settings);
	}
}
