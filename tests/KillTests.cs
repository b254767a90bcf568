namespace Galsalia.KillTask.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using Xunit;

	public class KillTests
	{
		static Process Start(string fileName, string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
			info.UseShellExecute = false;
			return Process.Start(info);
		}

		// Runs the built KillTask.exe under Mono, as its users run it.
		static int RunKillTask(string arguments)
		{
			Process killTask = Start("mono", "\"" + typeof(ErrorReporter).Assembly.Location + "\" " + arguments);
			Assert.True(killTask.WaitForExit(60000));
			return killTask.ExitCode;
		}

		// A copy of sleep under a name of its own, so that only processes started here are killed.
		static string SleeperCopy()
		{
			string path = Path.Combine(Path.GetTempPath(), "kt" + Guid.NewGuid().ToString("N").Substring(0, 10));
			File.Copy("/bin/sleep", path);
			return path;
		}

		[Fact]
		public void KillsEveryProcessOfTheName()
		{
			string sleeper = SleeperCopy();
			Process first = Start(sleeper, "60");
			Process second = Start(sleeper, "60");

			Assert.Equal(0, RunKillTask(Path.GetFileName(sleeper)));
			Assert.True(first.WaitForExit(10000));
			Assert.True(second.WaitForExit(10000));
			File.Delete(sleeper);
		}

		[Fact]
		public void NoArgumentKillsNothing()
		{
			string sleeper = SleeperCopy();
			Process running = Start(sleeper, "60");

			Assert.Equal(0, RunKillTask(""));
			Assert.False(running.HasExited);
			running.Kill();
			File.Delete(sleeper);
		}
	}
}
