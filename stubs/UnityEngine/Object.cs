// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Unity can't be had here. Plain, but it runs the game's code: components, activation, the lifecycle messages,
// coroutines, Instantiate as a deep copy and Destroy. The loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each GameObject made outside asset building adds itself to Engine.sObjects. Activation,
	/// enabling, component creation, coroutines and destruction are handed to Engine. A destroyed
	/// object compares equal to null and is skipped by every component lookup. Activity is read
	/// from mActiveSelf, mDestroyed and the parent chain each time it is asked for.
	/// </summary>
	public class Object
	{
		private string mName = string.Empty;
		internal bool mDestroyed;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		internal Object CloneAsset() => (Object)MemberwiseClone();

		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		// Unity's "fake null": a destroyed object equals null.
		static bool IsNull(Object o) => o is null || o.mDestroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);

		public static void Destroy(Object obj) => Engine.DestroyLater(obj);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mIsAsset;
		private readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every new GameObject gets a RectTransform as its transform in this stub, where Unity
			// gives it a plain Transform.
			mTransform = new RectTransform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			mIsAsset = Engine.sBuildingAsset;
			if (!mIsAsset) Engine.sObjects.Add(this);
		}

		public Transform transform => mTransform;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => mActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				if (mIsAsset || mDestroyed || !mActiveSelf) return false;
				Transform p = mTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool before = activeInHierarchy;
			mActiveSelf = value;
			Engine.HierarchyChanged(this, before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = Engine.CreateComponent(this, type);
			List<GameObject> created = new List<GameObject>();
			Serializer.FillFields(c, null, created);
			if (activeInHierarchy)
			{
				foreach (GameObject made in created)
				{
					if (made.activeInHierarchy) Engine.ActivateTree(made);
				}
				Engine.Activate(c);
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
			{
				if (!c.mDestroyed && c is T t) list.Add(t);
			}
			foreach (Transform child in go.mTransform.mChildren.ToArray()) Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			// The walk up the parents also checks inactive objects, whereas Unity's
			// GetComponentInParent by default returns components only from active objects.
			for (Transform t = mTransform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null);
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject => mGameObject;
		public Transform transform => mGameObject.transform;

		public override string name
		{
			get { return mGameObject != null ? mGameObject.name : base.name; }
			set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
		}

		// 엔진이 켤 때 부르는 훅 (파티클 재생 등)
		internal virtual void OnEngineEnable() { }

		public T GetComponent<T>() => mGameObject.GetComponent<T>();
		public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => mEnabled && !mDestroyed && mGameObject != null && mGameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum EWait { None, Frame, Seconds, Fixed, Routine }

		internal readonly MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;
		internal EWait mWait;
		internal int mWaitFrame;
		internal double mResumeTime;
		internal Coroutine mWaitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mStack.Push(routine);
		}
	}
}
