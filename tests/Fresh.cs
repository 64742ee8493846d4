using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs a test body in a fresh load of the game's assemblies, so that every test starts a new process state
// (the scripts keep their state in static fields, as they do in the Unity player), with PlayerPrefs in a new folder.
public static class Fresh
{
	class GameContext : AssemblyLoadContext
	{
		public GameContext() : base(true) {}

		protected override Assembly Load(AssemblyName name)
		{
			string strPath = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			if ((name.Name == "Game" || name.Name == "Example" || name.Name == "Tests") && File.Exists(strPath))
				return LoadFromAssemblyPath(strPath);
			return null;
		}
	}

	public static string NewDataPath()
	{
		string strPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strPath);
		return strPath;
	}

	// A started game on a fresh data folder, at the main menu.
	public static Host Boot()
	{
		Host host = new Host(NewDataPath());
		host.Boot();
		return host;
	}

	// Calls the public static method `strMethod` of `type` inside the fresh load.
	public static void Run(Type type, string strMethod)
	{
		GameContext context = new GameContext();
		try
		{
			Assembly tests = context.LoadFromAssemblyPath(type.Assembly.Location);
			MethodInfo method = tests.GetType(type.FullName).GetMethod(strMethod);
			method.Invoke(null, null);

			// A script exception is caught by the engine and the frame goes on, as in Unity: it fails the test here.
			Assembly game = context.LoadFromAssemblyName(new AssemblyName("Game"));
			System.Collections.IList vErrors = (System.Collections.IList)game.GetType("UnityEngine.EngineHost").GetProperty("Exceptions").GetValue(null);
			Assert.True(vErrors.Count == 0, "script exceptions:\n" + string.Join("\n", System.Linq.Enumerable.Cast<object>(vErrors)));
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
	}
}
