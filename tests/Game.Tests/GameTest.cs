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
		Engine.reset();
		drop_listeners();
		PlayerPrefs.reload();
		SaveSystem.load_game_state("GrabToy");
	}

	public virtual void Dispose()
	{
		Engine.reset();
		drop_listeners();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}

	// Many managers subscribe to static events and never unsubscribe: the handlers of the objects a test made go with them.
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
						if (handler.Target is UnityEngine.Object) handlers = Delegate.Remove(handlers, handler);
					field.SetValue(null, handlers);
				}
			}
	}
}
