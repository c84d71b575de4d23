using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp.Example
{
	/// <summary>
	/// Turns typed lines into frames, clicks, touches and keys (the EventSystem's part), and shows the screen as text.
	/// </summary>
	public class Player
	{
		private readonly bool mRealTime;
		private readonly Stopwatch mClock = Stopwatch.StartNew();
		private double mNextFrame;

		public Player(bool realTime) { mRealTime = realTime; }

		/// <summary>One frame; in real time it waits for the frame's turn (60 a second).</summary>
		public void Frame()
		{
			FrameDriver.Step();
			if (!mRealTime) return;
			// Schedules the next frame 1/60 s after the previous one. If we fell more than 0.1 s
			// behind, it restarts from now minus 0.1, so at most about 6 frames run without
			// sleeping. Example: at 2.0 s with mNextFrame at 1.5, it becomes 1.9 + 1/60 and no
			// sleep happens.
			mNextFrame = Math.Max(mNextFrame, mClock.Elapsed.TotalSeconds - 0.1) + 1.0 / FrameDriver.cFrameRate;
			double wait = mNextFrame - mClock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		}

		public void Frames(int count)
		{
			// Stops early once a quit is requested, so a long wait ends at quit.
			for (int i = 0; i < count && !FrameDriver.QuitRequested; i++) Frame();
		}

		/// <summary>Runs one typed line; false on quit.</summary>
		public bool Run(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// An empty line or a line starting with # does nothing and never quits.
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0])
			{
				case "click":
					// "click name [index]" counts only interactable buttons, and index 0 is the
					// topmost match. Two frames after the click let its effects show.
					Button button = words.Length > 1 ? Find<Button>(words[1], words.Length > 2 ? int.Parse(words[2]) : 0, b => b.interactable) : null;
					if (button == null) Console.WriteLine("> no button " + words.ElementAtOrDefault(1));
					else { button.onClick.Invoke(); Frames(2); }
					break;
				case "toggle":
					// Needs both a name and a state; any state other than "on" turns the toggle
					// off.
					Toggle toggle = words.Length > 2 ? Find<Toggle>(words[1], 0, t => t.interactable) : null;
					if (toggle == null) Console.WriteLine("> no toggle " + words.ElementAtOrDefault(1));
					else { toggle.isOn = words[2] == "on"; Frames(2); }
					break;
				case "drag":
					// Takes four numbers in world units, parsed in the invariant culture: from x
					// y, then to x y.
					float[] p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
					Drag(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
					break;
				case "key":
					if (!Enum.TryParse(words.ElementAtOrDefault(1), true, out KeyCode key)) { Console.WriteLine("> no key " + words.ElementAtOrDefault(1)); break; }
					// The key is held down for exactly one frame, then three more frames run.
					FrameDriver.KeyDown(key);
					Frame();
					FrameDriver.KeyUp(key);
					Frames(3);
					break;
				case "wait":
					// Seconds are rounded up to whole frames: "wait 0.5" runs 30 frames, and "wait
					// 0.01" still runs 1.
					Frames((int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) * FrameDriver.cFrameRate));
					break;
				case "show":
					Console.Write(Show());
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("> unknown: " + line);
					break;
			}
			return !FrameDriver.QuitRequested;
		}

		/// <summary>A touch that goes down at one world point, moves to another and goes up there.</summary>
		public void Drag(Vector2 from, Vector2 to)
		{
			const int cSteps = 10;
			// Press, ten moves of one frame each along the line, then release. Points go from
			// world to screen through the main camera.
			FrameDriver.PointerDown(Camera.main.WorldToScreenPoint(from));
			Frame();
			for (int i = 1; i <= cSteps; i++)
			{
				FrameDriver.PointerMove(Camera.main.WorldToScreenPoint(Vector2.Lerp(from, to, (float)i / cSteps)));
				Frame();
			}
			FrameDriver.PointerUp(Camera.main.WorldToScreenPoint(to));
			Frames(2);
		}

		/// <summary>The index-th active control of that name, counting from the one on top (the last in hierarchy order).</summary>
		public static T Find<T>(string name, int index, Func<T, bool> usable) where T : Component =>
			Active<T>().Where(c => c.name == name && usable(c)).Reverse().Skip(index).FirstOrDefault();

		/// <summary>
		/// Only active roots are searched, and GetComponentsInChildren leaves out inactive
		/// children.
		/// </summary>
		static IEnumerable<T> Active<T>() where T : Component =>
			FrameDriver.Objects.Where(go => go.transform.parent == null && go.activeInHierarchy)
				.SelectMany(go => go.GetComponentsInChildren<T>());

		/// <summary>The active buttons, toggles and texts, and the actors in play.</summary>
		public static string Show()
		{
			StringBuilder text = new StringBuilder();
			foreach (Button b in Active<Button>()) text.Append('[').Append(b.name).Append(b.interactable ? "] " : " (off)] ");
			foreach (Toggle t in Active<Toggle>()) text.Append('<').Append(t.name).Append(t.isOn ? " on> " : " off> ");
			text.AppendLine();
			foreach (Text t in Active<Text>().Where(t => t.text.Length > 0)) text.Append(t.transform.parent.name).Append('/').Append(t.name).Append(": ").AppendLine(t.text.Replace("\n", " / "));
			foreach (ActorBehaviour a in Active<ActorBehaviour>().Where(a => a.IsAlive()))
			{
				Vector3 p = a.transform.position;
				text.AppendFormat(CultureInfo.InvariantCulture, "{0} ({1:F0}, {2:F0}) hp {3:F0}/{4}", a.ActorType, p.x, p.y, a.GetCurrentHealth(), a.Health).AppendLine();
			}
			return text.ToString();
		}
	}
}
