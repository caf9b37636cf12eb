using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset world and empty prefs, kept in a folder of this run's own.</summary>
public abstract class SceneTest
{
	static readonly string myPrefsFolder = Path.Combine(Path.GetTempPath(), "spinner-tests-" + Environment.ProcessId);

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", myPrefsFolder);
		Host.Reset();
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	/// <summary>The example's loader and main scene, run until the Intro shows.</summary>
	protected static void StartGame()
	{
		MainScene.Start();
		Host.Frame(3);
	}

	/// <summary>Quits as the phone would, then starts the game again on the saved prefs.</summary>
	protected static void Restart()
	{
		Host.SendQuit();
		Host.Reset();
		StartGame();
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Run(line);
		}
	}

	protected static MyGameManager Manager => MyGameManager.Instance;
	protected static MyCube Cube => MyCube.Instance;
	protected static MyPlayerManager Players => Cube.myScrollObject.GetComponent<MyPlayerManager>();
	protected static T Find<T>(string name) => Commands.Find(name).GetComponent<T>();
	protected static int Printed(string start) => Host.Output.Count(line => line.StartsWith(start));
}
