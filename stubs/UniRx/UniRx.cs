// Stand-in for UniRx: only the members the game calls. The Rx work is handed to System.Reactive; what is timed by
// frames or game time (EveryUpdate, Timer, FromCoroutine) runs on the Unity stand-in's frame driver, on the main thread.
using System;
using System.Collections;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx.Operators;

namespace UniRx
{
	public static class Observable
	{
		/// <summary>Emits the frame count on every frame, from Update.</summary>
		public static IObservable<long> EveryUpdate() => MainThreadDispatcher.Updates;

		/// <summary>Emits once after the given game (scaled) time.</summary>
		public static IObservable<long> Timer(TimeSpan dueTime) =>
			FromCoroutine<long>(observer => WaitAndEmit(observer, (float)dueTime.TotalSeconds));

		static IEnumerator WaitAndEmit(IObserver<long> observer, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			observer.OnNext(0L);
			observer.OnCompleted();
		}

		/// <summary>Runs the coroutine on subscription; emits one Unit and completes when it ends.</summary>
		public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) =>
			FromCoroutine<Unit>(observer => RunAndEmit(coroutine(), observer));

		static IEnumerator RunAndEmit(IEnumerator routine, IObserver<Unit> observer)
		{
			yield return routine;
			observer.OnNext(Unit.Default);
			observer.OnCompleted();
		}

		static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> body) =>
			System.Reactive.Linq.Observable.Create<T>(observer =>
			{
				Coroutine running = MainThreadDispatcher.Instance.StartCoroutine(body(observer));
				return Disposable.Create(() => MainThreadDispatcher.Instance.StopCoroutine(running));
			});

		public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);

		/// <summary>For each element, runs the coroutine and emits Unit when it ends.</summary>
		public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<IEnumerator> selector) =>
			System.Reactive.Linq.Observable.SelectMany(source, _ => FromCoroutine(selector));

		public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) =>
			source.TakeUntil(DestroyTrigger.Of(target.gameObject).Destroyed);

		/// <summary>Subscribes again, on the next frame, each time the source completes, until the object is destroyed.</summary>
		public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, Component target) =>
			new RepeatUntilDestroyObservable<T>(source, target.gameObject);

		public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source) => new ObservableYieldInstruction<T>(source);
	}

	public class ObservableYieldInstruction<T> : CustomYieldInstruction
	{
		private bool mDone;

		public ObservableYieldInstruction(IObservable<T> source)
		{
			// An error here just ends the wait, whereas UniRx's own ToYieldInstruction by default
			// rethrows the error into the waiting coroutine.
			source.Subscribe(_ => { }, _ => mDone = true, () => mDone = true);
		}

		public override bool keepWaiting => !mDone;
	}

	public static class DisposableExtensions
	{
		/// <summary>Disposes the subscription when the component's GameObject is destroyed.</summary>
		public static T AddTo<T>(this T disposable, Component target) where T : IDisposable
		{
			DestroyTrigger.Of(target.gameObject).Destroyed.Subscribe(_ => disposable.Dispose());
			return disposable;
		}
	}

	public static class UnityEventExtensions
	{
		public static IObservable<Unit> AsObservable(this UnityEvent unityEvent) =>
			System.Reactive.Linq.Observable.Create<Unit>(observer =>
			{
				UnityAction call = () => observer.OnNext(Unit.Default);
				unityEvent.AddListener(call);
				return Disposable.Create(() => unityEvent.RemoveListener(call));
			});
	}

	public class ReactiveProperty<T> : IObservable<T>
	{
		private readonly BehaviorSubject<T> mSubject;

		public ReactiveProperty(T initialValue) { mSubject = new BehaviorSubject<T>(initialValue); }

		public T Value
		{
			get { return mSubject.Value; }
			set { if (!Equals(mSubject.Value, value)) mSubject.OnNext(value); }
		}

		public IDisposable Subscribe(IObserver<T> observer) => mSubject.Subscribe(observer);
	}

	[Serializable]
	public class StringReactiveProperty : ReactiveProperty<string>
	{
		public StringReactiveProperty(string initialValue) : base(initialValue) { }
	}

	/// <summary>A command that can't run again until what its subscribers returned has completed.</summary>
	public class AsyncReactiveCommand
	{
		private readonly ReactiveProperty<bool> mCanExecute = new ReactiveProperty<bool>(true);
		private readonly System.Collections.Generic.List<Func<Unit, IObservable<Unit>>> mBodies = new System.Collections.Generic.List<Func<Unit, IObservable<Unit>>>();

		public IDisposable Subscribe(Func<Unit, IObservable<Unit>> asyncAction)
		{
			mBodies.Add(asyncAction);
			return Disposable.Create(() => mBodies.Remove(asyncAction));
		}

		public IDisposable Execute()
		{
			if (!mCanExecute.Value) return Disposable.Empty;
			mCanExecute.Value = false;
			IObservable<Unit>[] running = mBodies.ConvertAll(body => body(Unit.Default)).ToArray();
			return System.Reactive.Linq.Observable.Merge(running)
				.Subscribe(_ => { }, _ => mCanExecute.Value = true, () => mCanExecute.Value = true);
		}

		public IDisposable BindTo(Button button)
		{
			IDisposable clicks = button.onClick.AsObservable().Subscribe(_ => Execute());
			IDisposable interactable = mCanExecute.Subscribe(can => button.interactable = can);
			return new CompositeDisposable(clicks, interactable);
		}
	}
}

namespace UniRx.Operators
{
	/// <summary>The hidden object that runs the stand-in's frame-timed streams.</summary>
	internal class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher sInstance;
		static readonly Subject<long> cUpdates = new Subject<long>();

		internal static IObservable<long> Updates => cUpdates;

		internal static MainThreadDispatcher Instance
		{
			get
			{
				if (sInstance == null) sInstance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
				return sInstance;
			}
		}

		/// <summary>
		/// Every subscriber of EveryUpdate gets the shared Time.frameCount, unlike UniRx, whose
		/// EveryUpdate counts 0, 1, 2 and so on from each subscription.
		/// </summary>
		private void Update() => cUpdates.OnNext(Time.frameCount);
	}

	internal class DestroyTrigger : MonoBehaviour
	{
		private readonly AsyncSubject<Unit> mOnDestroy = new AsyncSubject<Unit>();

		internal IObservable<Unit> Destroyed => mOnDestroy;

		internal static DestroyTrigger Of(GameObject go) => go.GetComponent<DestroyTrigger>() ?? go.AddComponent<DestroyTrigger>();

		private void OnDestroy()
		{
			mOnDestroy.OnNext(Unit.Default);
			mOnDestroy.OnCompleted();
		}
	}

	internal class RepeatUntilDestroyObservable<T> : IObservable<T>
	{
		private readonly IObservable<T> mSource;
		private readonly GameObject mLifeTime;

		internal RepeatUntilDestroyObservable(IObservable<T> source, GameObject lifeTime)
		{
			mSource = source;
			mLifeTime = lifeTime;
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			SerialDisposable current = new SerialDisposable();
			bool stopped = false;
			DestroyTrigger.Of(mLifeTime).Destroyed.Subscribe(_ => { stopped = true; current.Dispose(); observer.OnCompleted(); });

			void Next() => current.Disposable = mSource.Subscribe(observer.OnNext, observer.OnError, () =>
			{
				if (!stopped) MainThreadDispatcher.Instance.StartCoroutine(NextFrame(Next));
			});

			Next();
			return Disposable.Create(() => { stopped = true; current.Dispose(); });
		}

		static IEnumerator NextFrame(Action action)
		{
			yield return null;
			action();
		}
	}
}
