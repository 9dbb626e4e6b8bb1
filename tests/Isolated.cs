using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs a test body as a fresh start of the program: the game, the engine stand-in and the start are loaded anew into
// their own load context, so no static state of an earlier test is left. The save folder (GAME_SAVE_DIR) is the one
// given, so that two runs with the same folder are two starts on one device.
public static class Isolated
{
	class Context : AssemblyLoadContext
	{
		public Context() : base(isCollectible: true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}

	public static string NewSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static void Run(Action body, string saveFolder = null)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveFolder ?? NewSaveFolder());
		Context context = new Context();
		try
		{
			Assembly assembly = context.LoadFromAssemblyPath(body.Method.DeclaringType.Assembly.Location);
			MethodInfo method = assembly.GetType(body.Method.DeclaringType.FullName)
				.GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			using (context.EnterContextualReflection())
				method.Invoke(null, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
	}
}
