using System;

/// <summary>
/// Starts the loader scene, whose MySceneLoader loads the main scene, then runs typed commands from
/// standard input until it ends or a quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		MainScene.Start();
		Console.WriteLine(Commands.Help);
		string line;
		while ((line = Console.ReadLine()) != null && Commands.Run(line))
		{
		}
	}
}
