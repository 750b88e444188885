// The start: plays the engine's host part. It registers the scenes, loads the first one, runs the frame loop and reads
// the device's input lines from standard input: `frames N`, `click PATH`, `hold PATH SECONDS`, `slide PATH VALUE`,
// `key NAME`, `quit`.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.register();
		DataPortal.start(); // serves at GAME_DATA_PORTAL_URL when it is set
		Debug.isDebugBuild = Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1"; // a development build
		string first = args.Length > 0 ? args[0] : Scenes.LOADING;
		if (!Engine.has_scene(first)) { Console.Error.WriteLine("No scene named " + first); return 2; }
		Engine.load_scene(first);

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "": break;
				case "frames": Engine.run(int.Parse(arg)); break;
				case "click": Device.click(arg); break;
				case "hold":
					// "PATH SECONDS": the path may hold spaces, the seconds are the last word.
					int cut = arg.LastIndexOf(' ');
					float seconds;
					if (cut > 0 && float.TryParse(arg.Substring(cut + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) Device.hold(arg.Substring(0, cut), seconds);
					else Debug.LogWarning("hold: no seconds in " + arg);
					break;
				case "slide": Device.slide(arg); break;
				case "key": Device.key(arg); break;
				case "quit": Application.Quit(); break;
				default: Console.Error.WriteLine("Unknown input: " + line); break;
			}
		}
		Application.Quit();
		return 0;
	}
}

// The device: a tap on the object at that path goes through the UI camera (press, release, OnClick); a held press keeps it
// pressed while the frames of that many seconds run, then releases it as a tap does; a slider is dragged to a value (0 to
// 1); a key is pressed for one frame.
public static class Device
{
	public static bool click(string path)
	{
		GameObject target = GameObject.Find(path);
		if (target == null) { Debug.LogWarning("click: nothing at " + path); return false; }
		UICamera.Tap(target);
		return true;
	}

	public static bool hold(string path, float seconds)
	{
		GameObject target = GameObject.Find(path);
		if (target == null) { Debug.LogWarning("hold: nothing at " + path); return false; }
		UICamera.hoveredObject = target;
		UICamera.Notify(target, "OnPress", true);
		Engine.run(Mathf.RoundToInt(seconds / Engine.FRAME_STEP));
		UICamera.Notify(target, "OnPress", false);
		UICamera.Notify(target, "OnClick", null);
		return true;
	}

	// "PATH VALUE": the path may hold spaces, the value is the last word.
	public static void slide(string arg)
	{
		int space = arg.LastIndexOf(' ');
		GameObject target = space > 0 ? GameObject.Find(arg.Substring(0, space)) : null;
		float value;
		if (target == null || target.GetComponent<UIProgressBar>() == null) Debug.LogWarning("slide: no slider at " + arg);
		else if (!float.TryParse(arg.Substring(space + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) Debug.LogWarning("slide: no value in " + arg);
		else target.GetComponent<UIProgressBar>().value = value;
	}

	public static void key(string name)
	{
		KeyCode code;
		if (Enum.TryParse(name, true, out code)) { Input.press_key(code); Engine.run(2); }
		else Debug.LogWarning("key: no key named " + name);
	}
}
