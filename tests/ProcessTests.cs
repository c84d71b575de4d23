/*
 * Runs the example program as a separate dotnet process, writing command lines to its standard
 * input and capturing its console output. Each test points UNITY_PERSISTENT_DATA_PATH at its own
 * new temp folder, so saved data is shared only between runs inside one test. One test checks that
 * confirming exit ends the process early and that a second run sees what the first saved. The
 * other test seeds an older save file and checks the hero labels.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Dart.GameApp.Tests
{
	/// <summary>The example started as its own process: quitting, and a second start finding what the first saved.</summary>
	public class ProcessTests
	{
		static (int exit, string output) Start(string folder, params string[] lines)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false
			};
			info.Environment["UNITY_PERSISTENT_DATA_PATH"] = folder;
			using Process process = Process.Start(info);
			// Every line is written before any output is read, and closing input then marks the
			// end of the commands.
			foreach (string line in lines) process.StandardInput.WriteLine(line);
			process.StandardInput.Close();
			// Output is read to the end before waiting for exit, so a full output pipe cannot
			// stall the child. The assert fails if the process is still running after 60 seconds.
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(60000));
			return (process.ExitCode, output);
		}

		[Fact]
		public void ExitConfirmQuitsAndTheNextStartFindsWhatWasSaved()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dart-gameapp-process-" + Guid.NewGuid().ToString("N"));
			var first = Start(folder, "click GameStartButton", "click ButtonSetting", "toggle BackgroundMusic off", "click ButtonExit",
				"click ButtonGameStart", "click PauseButton", "click ButtonGameOver", "wait 2", "key escape", "click ButtonConfirm", "show");
			Assert.Equal(0, first.exit);
			Assert.Contains("> click ButtonConfirm", first.output);
			// "show" follows the confirm, so its missing echo shows the process quit at the
			// confirm.
			Assert.DoesNotContain("> show", first.output);

			var second = Start(folder, "click GameStartButton", "click ButtonSetting", "show", "quit");
			Assert.Contains("<BackgroundMusic off>", second.output);
			Assert.Contains("ButtonPlusHeart/Text: 4", second.output);
		}

		[Fact]
		public void DataSavedBeforeMoreHeroesAndItemsStartsWithDefaultsForTheNewOnes()
		{
			string folder = Path.Combine(Path.GetTempPath(), "dart-gameapp-process-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// The lists hold entries for only two heroes. The second level entry, 3, shows as
			// "Lv-3. Uto", while the third hero has no entry and shows level 1.
			File.WriteAllText(Path.Combine(folder, "PlayerPrefs.json"), "{\"Items\":\"s:1,2\",\"ActorLevels\":\"s:2,3\",\"ActorExperiences\":\"s:0,0\",\"ActorCapacities\":\"s:0,0\"}");
			var run = Start(folder, "click GameStartButton", "show", "quit");
			Assert.Equal(0, run.exit);
			Assert.Contains("ImageHeroFace2/Text: Lv-3. Uto", run.output);
			Assert.Contains("ImageHeroFace3/Text: Lv-1. Nora", run.output);
		}
	}
}
