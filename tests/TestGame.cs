using System;
using System.IO;
using System.Linq;
using Dart.GameApp;
using Dart.GameApp.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dart.GameApp.Tests
{
	/// <summary>
	/// The game is started once per test process (its state is static, as in Unity), through the example's scene,
	/// with a fresh PlayerPrefs folder; each test brings it back to the lobby first.
	/// </summary>
	public static class TestGame
	{
		public static readonly Player cPlayer = new Player(false);

		static TestGame()
		{
			// A new folder for each test process, so saved state from earlier runs is never read.
			string folder = Path.Combine(Path.GetTempPath(), "dart-gameapp-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
			// A fixed seed, so every run draws the same random sequence.
			UnityEngine.Random.InitState(7);
			MainScene.Build();
			cPlayer.Frames(2);
		}

		public static void Run(params string[] lines)
		{
			foreach (string line in lines) cPlayer.Run(line);
		}

		/// <summary>
		/// Rounds up, so any positive time runs at least one frame.
		/// </summary>
		public static void Wait(float seconds) => cPlayer.Frames((int)Math.Ceiling(seconds * FrameDriver.cFrameRate));

		/// <summary>Closes the popups, leaves a stage if one is played, and shows the lobby.</summary>
		public static void Lobby()
		{
			Time.timeScale = 1f;
			if (AppLogic.Instance.GetGameUiTransform().gameObject.activeSelf) AppLogic.Instance.DestroyGame(false);
			cPlayer.Frames(2);
			PopupPage popup;
			// Cancels the top popup each pass until none is left. A popup opened by closing
			// another is closed too.
			while ((popup = Open<PopupPage>()) != null)
			{
				popup.OnHide(PopupPage.cCancel);
				cPlayer.Frames(1);
			}
			if (AppLogic.Instance.GetIntroUiTransform().gameObject.activeSelf || !AppLogic.Instance.GetLobbyUiTransform().gameObject.activeSelf)
			{
				AppLogic.Instance.GoLobby();
			}
			// Set again after the popups and the lobby switch, in case they changed it.
			Time.timeScale = 1f;
			cPlayer.Frames(2);
			// Errors raised while tearing down the previous test are dropped, so a test sees only
			// its own.
			FrameDriver.Errors.Clear();
		}

		/// <summary>The popup of that type on screen (the top one when no type is given), or null.</summary>
		public static T Open<T>() where T : PopupPage =>
			AppLogic.Instance.GetPopupUiTransform().GetComponentsInChildren<T>().LastOrDefault();

		public static string Text(string parent, string name = "Text") =>
			FrameDriver.Objects.Where(o => o.activeInHierarchy && o.name == name && o.transform.parent != null && o.transform.parent.name == parent)
				.Select(o => o.GetComponent<UnityEngine.UI.Text>()).First(t => t != null).text;

		/// <summary>Runs frames until the condition holds; false when it did not within the time.</summary>
		public static bool WaitUntil(Func<bool> condition, float seconds = 30f)
		{
			for (int i = 0; i < seconds * FrameDriver.cFrameRate; i++)
			{
				if (condition()) return true;
				cPlayer.Frame();
			}
			// One last check after the final frame, so a condition met on that frame still counts.
			return condition();
		}

		/// <summary>
		/// From the lobby, with the team at level 1 (Zalronix, Uto, Nora unless given), spends a heart on stage 1
		/// and waits for the heroes' turn.
		/// </summary>
		public static void StartStage(EActorType[] team = null)
		{
			Lobby();
			team = team ?? new[] { EActorType.Zalronix, EActorType.Uto, EActorType.Nora };
			PlayerInfo.Instance.SetChoicedActors(team);
			foreach (EActorType hero in team)
			{
				PlayerInfo.Instance.ForceSetLevel(hero, 1);
				PlayerInfo.Instance.SetCapacity(hero, 0);
			}
			PlayerInfo.Instance.WriteHeart(AppLogic.cMaxFreeHeart);
			Run("click ButtonGameStart");
			Assert.True(WaitUntil(() => GameStatus.CheckStatus(EGameStatus.ZalronixTurn)));
		}

		public static ActorBehaviour Actor(EActorType type, int index = 0) => PlayingActor.GetActor(type, index);

		/// <summary>Drags from the actor away from the target by the pull length and lets go: it flies at the target.</summary>
		public static void Shoot(ActorBehaviour actor, Vector2 target, float pull = 118f)
		{
			Vector2 from = actor.transform.position;
			// The drag goes away from the target, slingshot style. The pull only sets the drag
			// length.
			cPlayer.Drag(from, from - (target - from).normalized * pull);
		}

		public static void Shoot(ActorBehaviour actor, ActorBehaviour target, float pull = 118f) => Shoot(actor, target.transform.position, pull);

		public static Button Button(string name) => Player.Find<Button>(name, 0, b => true);
	}
}
