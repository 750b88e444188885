using System;
using System.IO;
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
		PlayerPrefs.reload();
		SaveSystem.load_game_state("GrabToy");
	}

	public virtual void Dispose()
	{
		Engine.reset();
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
