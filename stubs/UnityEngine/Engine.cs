// Stand-in for the Unity player loop (UnityEngine): lifecycle messages by name (private ones too), coroutines,
// Time, Input and the frame driver. Unity can't be had here; this runs the game's scripts frame by frame
// at a fixed step (1/60 s), in Unity's order: Start, FixedUpdate + physics, Update, coroutines, LateUpdate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly List<Object> sPendingDestroy = new List<Object>();
		internal static readonly HashSet<MonoBehaviour> sEnableCalled = new HashSet<MonoBehaviour>();
		internal static bool sBuildingAsset;
		internal static int sFixedSteps;

		static readonly Dictionary<(Type, string), MethodInfo> cMethods = new Dictionary<(Type, string), MethodInfo>();

		#region Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (cMethods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
				if (found != null) break;
			}
			cMethods[(type, name)] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.mDestroyed) received |= Call(mb, name, arg);
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// 충돌, 트리거 메시지: 받을 함수가 없으면 조용히 넘어감
		internal static void Broadcast(GameObject go, string name, object arg)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				// Disabled scripts are skipped here, whereas Unity still delivers collision and
				// trigger messages to disabled MonoBehaviours.
				if (c is MonoBehaviour mb && !mb.mDestroyed && mb.isActiveAndEnabled) Call(mb, name, arg);
			}
		}

		#endregion

		#region Components and activation

		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			return c;
		}

		internal static void Activate(Component c)
		{
			if (c.mDestroyed || !c.mGameObject.activeInHierarchy) return;
			c.OnEngineEnable();
			if (!(c is MonoBehaviour mb)) return;
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				sBehaviours.Add(mb);
				Call(mb, "Awake");
				if (mb.mDestroyed || !mb.mGameObject.activeInHierarchy) return;
			}
			if (mb.mEnabled && !sEnableCalled.Contains(mb))
			{
				sEnableCalled.Add(mb);
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			if (!(c is MonoBehaviour mb) || !mb.mAwoken) return;
			StopAllCoroutines(mb);
			if (sEnableCalled.Remove(mb)) Call(mb, "OnDisable");
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) ActivateTree(go);
			else DeactivateTree(go);
		}

		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Activate(c);
			}
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (child.gameObject.activeInHierarchy) ActivateTree(child.gameObject);
			}
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray()) Deactivate(c);
			foreach (Transform child in go.transform.mChildren.ToArray())
			{
				if (child.gameObject.mActiveSelf) DeactivateTree(child.gameObject);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.mAwoken || !mb.mGameObject.activeInHierarchy) return;
			if (mb.mEnabled && sEnableCalled.Add(mb)) Call(mb, "OnEnable");
			else if (!mb.mEnabled && sEnableCalled.Remove(mb)) Call(mb, "OnDisable");
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj is null || obj.mDestroyed || sPendingDestroy.Contains(obj)) return;
			sPendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.mDestroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) DeactivateTree(go);
				DestroyTree(go);
				if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				Deactivate(c);
				if (c is MonoBehaviour mb && mb.mAwoken) Call(mb, "OnDestroy");
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else obj.mDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.mChildren.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c is MonoBehaviour mb && mb.mAwoken) { StopAllCoroutines(mb); Call(mb, "OnDestroy"); }
				c.mDestroyed = true;
			}
			go.mDestroyed = true;
			sObjects.Remove(go);
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.mWait = Coroutine.EWait.None;
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (co.mDone) return;
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) { Finish(co); return; }
					continue;
				}

				object current = top.Current;
				switch (current)
				{
					case WaitForSeconds w:
						co.mWait = Coroutine.EWait.Seconds;
						co.mResumeTime = Time.sTime + w.mSeconds;
						return;
					case WaitForFixedUpdate _:
						co.mWait = Coroutine.EWait.Fixed;
						co.mWaitFrame = sFixedSteps;
						return;
					case Coroutine other:
						if (other.mDone) continue;
						co.mWait = Coroutine.EWait.Routine;
						co.mWaitFor = other;
						return;
					case IEnumerator nested:
						co.mStack.Push(nested);
						continue;
					default:
						co.mWait = Coroutine.EWait.Frame;
						co.mWaitFrame = Time.frameCount;
						return;
				}
			}
		}

		static void Finish(Coroutine co)
		{
			co.mDone = true;
			sCoroutines.Remove(co);
			foreach (Coroutine waiting in sCoroutines.ToArray())
			{
				if (!waiting.mDone && waiting.mWait == Coroutine.EWait.Routine && waiting.mWaitFor == co) Advance(waiting);
			}
		}

		static void Resume(Coroutine.EWait kind)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (co.mDone || co.mWait != kind) continue;
				bool ready =
					kind == Coroutine.EWait.Frame ? co.mWaitFrame < Time.frameCount :
					kind == Coroutine.EWait.Seconds ? Time.sTime >= co.mResumeTime - 1e-6 :
					kind == Coroutine.EWait.Fixed ? co.mWaitFrame < sFixedSteps :
					true;
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
		{
			if (co == null || co.mOwner != owner) return;
			co.mDone = true;
			sCoroutines.Remove(co);
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (ReferenceEquals(co.mOwner, owner)) { co.mDone = true; sCoroutines.Remove(co); }
			}
		}

		#endregion

		#region Frame

		static bool IsLive(MonoBehaviour mb) => !mb.mDestroyed && mb.isActiveAndEnabled;

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (mb.mStarted && IsLive(mb)) Call(mb, name);
			}
		}

		internal static void Step()
		{
			Input.BeginFrame();
			Time.Advance();
			sBehaviours.RemoveAll(mb => mb.mDestroyed);

			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (!mb.mStarted && IsLive(mb)) { mb.mStarted = true; Call(mb, "Start"); }
			}

			Time.sFixedAccumulator += Time.deltaTime;
			while (Time.sFixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.sFixedAccumulator -= Time.fixedDeltaTime;
				Time.sInFixed = true;
				CallAll("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.sInFixed = false;
				sFixedSteps++;
				Resume(Coroutine.EWait.Fixed);
			}

			CallAll("Update");
			Resume(Coroutine.EWait.Frame);
			Resume(Coroutine.EWait.Seconds);
			CallAll("LateUpdate");

			foreach (Object obj in sPendingDestroy.ToArray()) DestroyNow(obj);
			sPendingDestroy.Clear();
			Input.EndFrame();
		}

		internal static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in sBehaviours.ToArray())
			{
				if (IsLive(mb)) Call(mb, "OnApplicationPause", paused);
			}
		}

		#endregion
	}

	/// <summary>
	/// The one extra public class of the stand-in: it runs frames and feeds input, doing the Unity player's part
	/// for the example and the tests.
	/// </summary>
	public static class FrameDriver
	{
		public const int cFrameRate = 60;

		/// <summary>Exceptions the engine caught and errors the game logged (Debug.LogError), in order.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested { get; internal set; }

		public static void Step() => Engine.Step();

		public static void KeyDown(KeyCode key) => Input.Queue(() => Input.PressKey(key, true));
		public static void KeyUp(KeyCode key) => Input.Queue(() => Input.PressKey(key, false));

		/// <summary>Pointer position in screen pixels (0,0 bottom-left, Screen.width x Screen.height).</summary>
		public static void PointerDown(Vector2 screen) => Input.Queue(() => Input.Pointer(screen, true, false));
		public static void PointerMove(Vector2 screen) => Input.Queue(() => Input.Pointer(screen, false, false));
		public static void PointerUp(Vector2 screen) => Input.Queue(() => Input.Pointer(screen, false, true));

		/// <summary>Sends OnApplicationPause to every live script, as when the app goes to or returns from the background.</summary>
		public static void ApplicationPause(bool paused) => Engine.ApplicationPause(paused);

		/// <summary>Every live object of the scene, in creation order.</summary>
		public static IReadOnlyList<GameObject> Objects => Engine.sObjects;
	}

	public static class Time
	{
		internal static double sTime;
		internal static double sRealtime;
		internal static double sFixedAccumulator;
		internal static bool sInFixed;
		static float sDelta;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 1f / FrameDriver.cFrameRate;
		/// <summary>
		/// Every frame is taken to last exactly 1/60 s, unlike Unity, which measures the real time
		/// between frames.
		/// </summary>
		public static float unscaledDeltaTime => 1f / FrameDriver.cFrameRate;
		public static float deltaTime => sInFixed ? fixedDeltaTime : sDelta;
		public static float smoothDeltaTime => sDelta;
		public static float time => (float)sTime;
		public static float realtimeSinceStartup => (float)sRealtime;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			sDelta = unscaledDeltaTime * timeScale;
			sTime += sDelta;
			// realtimeSinceStartup advances 1/60 s per stepped frame rather than by wall-clock
			// time as in Unity.
			sRealtime += unscaledDeltaTime;
		}
	}

	/// <summary>
	/// Only two keys, valued 0 and 1; Unity's KeyCode has many more, with Escape as 27 and Space as
	/// 32.
	/// </summary>
	public enum KeyCode
	{
		Escape,
		Space
	}

	public static class Input
	{
		static readonly List<Action> sQueue = new List<Action>();
		static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
		static bool sMouseDown;
		static bool sMouseUp;
		static bool sMouseHeld;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always 0 here, so no touch input ever arrives; Unity reports the touches on a
		/// touchscreen.
		/// </summary>
		public static int touchCount => 0;

		public static bool GetKeyUp(KeyCode key) => sUp.Contains(key);
		/// <summary>
		/// Only the left button (0) is tracked; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && sMouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && sMouseUp;
		public static bool GetMouseButton(int button) => button == 0 && sMouseHeld;

		internal static void Queue(Action action) => sQueue.Add(action);

		internal static void PressKey(KeyCode key, bool down)
		{
			// A press is dropped and only a release is recorded, as one frame of GetKeyUp; there
			// is no GetKey or GetKeyDown as Unity has.
			if (!down) sUp.Add(key);
		}

		internal static void Pointer(Vector2 screen, bool down, bool up)
		{
			mousePosition = new Vector3(screen.x, screen.y, 0f);
			if (down) { sMouseDown = true; sMouseHeld = true; }
			if (up) { sMouseUp = true; sMouseHeld = false; }
		}

		internal static void BeginFrame()
		{
			Action[] actions = sQueue.ToArray();
			sQueue.Clear();
			foreach (Action a in actions) a();
		}

		internal static void EndFrame()
		{
			sUp.Clear();
			sMouseDown = sMouseUp = false;
		}
	}
}
