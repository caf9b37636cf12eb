using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The typed commands of the example, each doing what the phone or the scene's wiring would do.
/// </summary>
public static class Commands
{
	public const string Help = "commands: frames N | tap X Y | swipe X1 Y1 X2 Y2 STEPS | click OBJECT METHOD [NUMBER] | slider NAME VALUE | key K | pause | quit | show";

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>Finds an object by name, inactive ones too.</summary>
	public static GameObject Find(string name) =>
		Host.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name)
		?? throw new ArgumentException("no object named " + name);

	/// <summary>Runs one command line; false once the game has quit.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return true;
		}
		switch (w[0])
		{
			case "frames":
				Host.Frame(int.Parse(w[1]));
				break;
			case "tap":
				Swipe(new Vector2(Number(w[1]), Number(w[2])), new Vector2(Number(w[1]), Number(w[2])), 0);
				break;
			case "swipe":
				Swipe(new Vector2(Number(w[1]), Number(w[2])), new Vector2(Number(w[3]), Number(w[4])), int.Parse(w[5]));
				break;
			case "click":
				Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
				break;
			case "slider":
				Find(w[1]).GetComponent<Slider>().value = Number(w[2]);
				break;
			case "key":
				Host.PressKey(Enum.Parse<KeyCode>(w[1], true));
				Host.Frame();
				break;
			case "pause":
				Host.SendPause(true);
				break;
			case "quit":
				Host.SendQuit();
				return false;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine(Help);
				break;
		}
		return true;
	}

	/// <summary>Finger down, moving over the given number of frames, then up; with no steps, a tap.</summary>
	static void Swipe(Vector2 from, Vector2 to, int steps)
	{
		Host.Touch(TouchPhase.Began, from);
		Host.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Host.Touch(TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / steps));
			Host.Frame();
		}
		Host.Touch(TouchPhase.Ended, to);
		Host.Frame();
	}

	/// <summary>What a button's wiring does: calls the method on the object's component that has it.</summary>
	static void Click(GameObject target, string method, string argument)
	{
		foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo info = component.GetType().GetMethod(method);
			if (info != null)
			{
				object[] args = info.GetParameters().Select(p => Convert.ChangeType(Number(argument), p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				info.Invoke(component, args);
				return;
			}
		}
		throw new ArgumentException(target.name + " has no method " + method);
	}

	/// <summary>The status, the gems, the played skin, the spin and the text of each active Text on screen.</summary>
	static void Show()
	{
		MyGameManager manager = MyGameManager.Instance;
		MyCube cube = MyCube.Instance;
		Console.WriteLine($"status: {manager.myGameStatus} ({manager.myGameMode}), gems: {manager.myDiamondsCollected}, " +
			$"skin: {cube.myScrollObject.GetComponent<MyPlayerData>().MySelectedPlayer()}, speed: {cube.myRotationSpeed:0.00} deg/frame, time scale: {Time.timeScale}");
		foreach (Text text in Host.Roots.SelectMany(r => r.GetComponentsInChildren<Text>())
			.Where(t => t.enabled && t.color.a > 0 && t.text != "" && Mathf.Abs(t.transform.position.x) < Screen.width / 2f))
		{
			Console.WriteLine($"  {text.name}: {text.text.Replace("\n", " ")}");
		}
	}
}
