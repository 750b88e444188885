using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine, an empty save folder and an empty save state: the game keeps static state.
public abstract class GameTest : IDisposable
{
	protected readonly string SaveDir;

	protected GameTest()
	{
		SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveDir);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		new_process();
	}

	// The process starts (again) on the save folder: no machine is set up, the loading scene has not been shown.
	protected static void new_process()
	{
		Engine.reset();
		drop_listeners();
		typeof(Main).GetProperty("IsWorldSetup").SetValue(null, false);
		typeof(LoadingSceneLogic).GetProperty("LoadingSceneShown").SetValue(null, false);
		PlayerPrefs.reload();
		SaveSystem.load_game_state("GrabToy");
	}

	public virtual void Dispose()
	{
		Engine.reset();
		drop_listeners();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}

	// Starts the program as the start does: the scenes registered, the first one loaded, then frames until `ready` holds.
	protected static void start_game(string first_scene, Func<bool> ready, int max_frames = 300)
	{
		Scenes.register();
		// The loading scene loads the main one once a process; each test is a new start.
		typeof(LoadingSceneLogic).GetProperty("LoadingSceneShown").SetValue(null, false);
		Engine.load_scene(first_scene);
		for (int i = 0; i < max_frames && !ready(); i++) Engine.frame();
		Assert.True(ready(), "the game did not reach its first screen");
	}

	// The claw game from its loading scene to the lobby.
	protected static void start_claw_game()
	{
		start_game(Scenes.LOADING, () => Main.Instance != null && Main.Instance.gameObject.activeInHierarchy && Time.frameCount > 60);
	}

	// A tap on the button of that name (or path) under the UI object, as the start's `click` sends it; then frames to answer.
	protected static void tap(Component ui, string button, int frames = 30)
	{
		Transform found = ui.transform.Find(button) ?? System.Linq.Enumerable.FirstOrDefault(ui.GetComponentsInChildren<Transform>(true), t => t.name == button);
		Assert.True(found != null, "no " + button + " in " + ui.name);
		UICamera.Tap(found.gameObject);
		Engine.run(frames);
	}

	// The back key, pressed (a second apart) while the condition holds, at most that many times: closes what start-up shows.
	protected static void press_back_while(Func<bool> condition, int times = 5)
	{
		for (int i = 0; i < times && condition(); i++) { Input.press_key(KeyCode.Escape); Engine.run(30); }
	}

	// Many managers and tutorials subscribe to static events and never unsubscribe: the game's events start empty, as in a
	// new run, and the stand-ins' events lose the handlers of the objects a test made.
	protected static void drop_listeners()
	{
		foreach (Assembly assembly in new[] { typeof(Player).Assembly, typeof(Engine).Assembly })
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (field.IsInitOnly || field.IsLiteral || !typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					Delegate handlers = (Delegate)field.GetValue(null);
					if (handlers == null) continue;
					foreach (Delegate handler in handlers.GetInvocationList())
						if (handler.Target is UnityEngine.Object || assembly == typeof(Player).Assembly || (handler.Target != null && handler.Target.GetType().Assembly == typeof(Player).Assembly)) handlers = Delegate.Remove(handlers, handler);
					field.SetValue(null, handlers);
				}
			}
	}
}
