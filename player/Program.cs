// The host: plays the engine's part. Starts the game at level GameStart (or the level named on the command line)
// and runs the commands read from standard input, one a line (the list is in README.md); end of input quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Assembly.Load("Assembly-CSharp");
		Scenes.Hook();
		Engine.LoadLevel(args.Length > 0 ? args[0] : "GameStart");
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			line = Regex.Replace(line, @"(^|\s)#.*$", string.Empty).Trim();
			if (line.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Engine.Report(e);
			}
		}
		if (!Engine.HasQuit)
			Application.Quit();
	}

	static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		float[] n = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(s => { float f; return float.TryParse(s, out f) ? f : 0f; }).ToArray();
		switch (words[0])
		{
			case "wait":
				Wait(n[0]);
				break;
			case "press":
				Press(rest);
				Frame();
				break;
			case "gui":
				GUI.Press(rest);
				Frame();
				break;
			case "click":
				Mouse(n[0], n[1], true);
				Frame();
				Mouse(n[0], n[1], false);
				Frame();
				break;
			case "hold":
				Mouse(n[0], n[1], true);
				Wait(n[2]);
				Mouse(n[0], n[1], false);
				Frame();
				break;
			case "drag":
				Mouse(n[0], n[1], true);
				Frame();
				for (int i = 1; i <= 10; i++)
				{
					Mouse(n[0] + (n[2] - n[0]) * i / 10f, n[1] + (n[3] - n[1]) * i / 10f, true);
					Frame();
				}
				Mouse(n[2], n[3], false);
				Frame();
				break;
			case "key":
				Input.SetKeys(rest.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.Trim(), true)).ToArray());
				Frame();
				Input.SetKeys();
				Frame();
				break;
			case "type":
				Input.Type(rest);
				Frame();
				break;
			case "pinch":
				FingerGestures.SimulatePinch(n[0]);
				Frame();
				break;
			case "focus":
				bool on = rest == "on";
				Engine.SendAll("OnApplicationFocus", on);
				if (!Application.runInBackground)
					Engine.SendAll("OnApplicationPause", !on);
				Frame();
				break;
			case "dump":
				Dump.Print();
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	// press TYPE.METHOD: the method (private too) of the active script of that type, as an EZGUI button calls it;
	// press NAME [VALUE]: the EZGUI control on the active object of that name as a click leaves it (a radio button
	// set, a check box in its next state, a slider at VALUE), before its handler is pressed as above
	static void Press(string name)
	{
		string[] words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		name = words[0];
		int dot = name.LastIndexOf('.');
		if (dot < 0)
		{
			Component control = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<Component>()
				.FirstOrDefault(c => c.name == name && (c is UIRadioBtn || c is UIStateToggleBtn || c is UISlider));
			if (control is UIRadioBtn)
				((UIRadioBtn)control).Value = true;
			else if (control is UIStateToggleBtn)
			{
				UIStateToggleBtn toggle = (UIStateToggleBtn)control;
				toggle.SetToggleState(toggle.states[(toggle.StateNum + 1) % toggle.states.Length]);
			}
			else if (control is UISlider)
				((UISlider)control).Value = float.Parse(words[1]);
			else
				Console.WriteLine("press: no active control " + name);
			return;
		}
		Type type = dot > 0 ? Engine.TypeByName(name.Substring(0, dot)) : null;
		UnityEngine.Object script = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		if (script == null)
			Console.WriteLine("press: no active " + (dot > 0 ? name.Substring(0, dot) : name));
		else if (!Engine.Call(script, name.Substring(dot + 1)))
			Console.WriteLine("press: no method " + name);
	}

	static void Mouse(float x, float y, bool down)
	{
		Input.SetMouse(new Vector3(x, y, 0f));
		Input.SetMouseButton(0, down);
	}

	static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 30f); i++)
			Frame();
	}

	static void Frame()
	{
		if (!Engine.HasQuit)
			Engine.Frame();
	}
}
