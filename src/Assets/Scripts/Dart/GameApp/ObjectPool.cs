/*
 * Keeps one cached instance per popup type and per-key stacks of reusable actors, effects, ghosts
 * and map textures, loading from Prefab resources only when a stack is empty. Pooled objects are
 * parked under an inactive root, which hides them; callers move them into the game area to use
 * them. InitObjectPool must run before Instance is used, and it also preloads effects. Take and
 * Put share GetStack, which creates a stack the first time a key is seen. Coroutines run on
 * separate always-active owner objects, so parking pooled objects does not stop them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp
{
	/// <summary>
	/// 팝업, 액터, 이펙트, 유령, 맵 텍스쳐를 한 번만 읽고 다시 쓰는 보관소
	/// </summary>
	public class ObjectPool
	{
		// 토스트가 떠 있는 시간(초)
		private const float cToastTime = 1.5f;
		/// <summary>
		/// Lifetime in seconds used when ShowToast is called with longTime true.
		/// </summary>
		private const float cLongToastTime = 3.0f;
		// 미리 만들어 둘 이펙트 수
		private const int cPrepareCount = 3;

		/// <summary>
		/// Set only by InitObjectPool; null until then.
		/// </summary>
		private static ObjectPool sInstance;

		/// <summary>
		/// Inactive, so anything parked under it is hidden whatever its own active flag is.
		/// </summary>
		private readonly Transform mPoolRoot;			// 꺼진 보관소
		private readonly Transform mGameArea;			// 월드 원점의 게임 영역

		private readonly Dictionary<Type, PopupPage> mPopups = new Dictionary<Type, PopupPage>();
		private readonly Dictionary<EActorType, Stack<ActorBehaviour>> mActors = new Dictionary<EActorType, Stack<ActorBehaviour>>();
		private readonly Dictionary<EEffectType, Stack<EffectBehaviour>> mEffects = new Dictionary<EEffectType, Stack<EffectBehaviour>>();
		private readonly Dictionary<EActorType, Stack<SkillGhostBehaviour>> mGhosts = new Dictionary<EActorType, Stack<SkillGhostBehaviour>>();
		/// <summary>
		/// ReturnGhost receives only a GameObject, so this map recovers which stack it belongs to;
		/// an entry is added when a ghost is first loaded and is never removed.
		/// </summary>
		private readonly Dictionary<GameObject, EActorType> mGhostTypes = new Dictionary<GameObject, EActorType>();
		private readonly Dictionary<int, Stack<Texture>> mMapTextures = new Dictionary<int, Stack<Texture>>();
		private readonly Dictionary<string, MonoBehaviour> mCoroutines = new Dictionary<string, MonoBehaviour>();

		/// <summary>
		/// Numbers each toast. Every hide coroutine remembers its number and hides only while it is
		/// still the latest. Example: toast 1 shows at 0 s, toast 2 at 1 s; at 1.5 s the first
		/// timer sees 1 ≠ 2 and leaves toast 2 up.
		/// </summary>
		private int mToastCount;

		// 코루틴만 돌리는 빈 컴포넌트
		private class CoroutineOwner : MonoBehaviour
		{
		}

		public static ObjectPool Instance
		{
			get { return sInstance; }
		}

		public Transform PoolRoot
		{
			get { return mPoolRoot; }
		}

		public Transform GameArea
		{
			get { return mGameArea; }
		}

		public static void InitObjectPool()
		{
			sInstance = new ObjectPool();
			// Preloading runs after sInstance is assigned because LoadEffect calls GoPool, which
			// reads ObjectPool.Instance.
			sInstance.PrepareEffects();
		}

		private ObjectPool()
		{
			GameObject pool = new GameObject("ObjectPool");
			pool.SetActive(false);
			mPoolRoot = pool.transform;

			mGameArea = new GameObject("GameArea").transform;
		}

		private void PrepareEffects()
		{
			foreach (EEffectType type in EEffectTypeInfo.cPrepareMany)
			{
				for (int i = 0; i < cPrepareCount; i++)
				{
					// Loading and then returning puts cPrepareCount ready effects of each listed
					// type on that type's stack.
					ReturnEffect(LoadEffect(type));
				}
			}
		}

		#region Popup

		public PopupPage GetPopup(Type type)
		{
			PopupPage popup;
			if (!mPopups.TryGetValue(type, out popup))
			{
				// The prefab is found by the popup class's name. It is loaded once, switched off,
				// parked, and the same instance is handed out on every later call.
				GameObject obj = Prefab.LoadResource(Prefab.cPrefabDir, Prefab.cPopupDir, type.Name) as GameObject;
				popup = obj.GetComponent<PopupPage>();
				obj.SetActive(false);
				obj.GoPool();
				mPopups.Add(type, popup);
			}

			return popup;
		}

		public void ShowPopup(Type type)
		{
			GetPopup(type).OnShow();
		}

		public void ShowToast(string text)
		{
			ShowToast(text, false);
		}

		public void ShowToast(string text, bool longTime)
		{
			PpToast toast = GetPopup(typeof(PpToast)) as PpToast;
			float lifeTime = longTime ? cLongToastTime : cToastTime;

			// 떠 있는 토스트는 내리고 새 글로 다시 띄움
			if (toast.gameObject.activeSelf)
			{
				toast.OnHide(PopupPage.cExit);
			}

			toast.OnShow(text, lifeTime);
			// The pre-increment gives this toast its number before the coroutine captures it.
			GetCoroutine("Toast").StartCoroutine(CoHideToast(toast, ++mToastCount, lifeTime));
		}

		private IEnumerator CoHideToast(PpToast toast, int count, float lifeTime)
		{
			// 일시정지 중에도 사라지도록 실제 시간으로 잰다
			float endTime = Time.realtimeSinceStartup + lifeTime;
			while (Time.realtimeSinceStartup < endTime)
			{
				yield return null;
			}

			// The activeSelf check skips a toast that something else has already hidden.
			if (count == mToastCount && toast.gameObject.activeSelf)
			{
				toast.OnHide(PopupPage.cExit);
			}
		}

		public void ShowConfirmPopup(IConfirmPopupListener listener, string title, string description, object appData)
		{
			PpConfirm popup = GetPopup(typeof(PpConfirm)) as PpConfirm;
			popup.SetData(listener, title, description, appData);
			popup.OnShow();
		}

		#endregion

		#region Actor

		public ActorBehaviour GetActor(EActorType type)
		{
			// Constructor runs once, for a freshly loaded actor only; ReadyForStage runs on every
			// get, whether the actor came from the stack or was just loaded.
			ActorBehaviour actor = Take(mActors, type, () =>
			{
				ActorBehaviour loaded = Prefab.LoadActor(type);
				loaded.GoPool();
				loaded.Constructor();
				return loaded;
			});

			actor.ReadyForStage();
			return actor;
		}

		public void ReturnActor(ActorBehaviour actor)
		{
			// Uses the actor's own ActorType as the key, so it goes back onto the stack GetActor
			// took it from.
			Put(mActors, actor.ActorType, actor);
		}

		#endregion

		#region Effect

		public EffectBehaviour GetEffect(EEffectType type)
		{
			return Take(mEffects, type, () => LoadEffect(type));
		}

		private EffectBehaviour LoadEffect(EEffectType type)
		{
			GameObject obj = Prefab.LoadResource(Prefab.cPrefabDir, "Effect", EEffectTypeInfo.GetName(type)) as GameObject;
			EffectBehaviour effect = obj.GetComponent<EffectBehaviour>();
			// The type passed here is what ReturnEffect later reads through GetEffectType to
			// choose the stack.
			effect.Constructor(type);
			obj.GoPool();
			return effect;
		}

		public void ReturnEffect(EffectBehaviour effect)
		{
			Put(mEffects, effect.GetEffectType(), effect);
		}

		#endregion

		#region Ghost

		public SkillGhostBehaviour GetGhost(EActorType type)
		{
			SkillGhostBehaviour ghost = Take(mGhosts, type, () =>
			{
				GameObject obj = Prefab.LoadResource(Prefab.cPrefabDir, "Ghost", EActorTypeInfo.GetName(type)) as GameObject;
				mGhostTypes.Add(obj, type);
				return obj.GetComponent<SkillGhostBehaviour>();
			});

			// Parks the ghost on every get, even a fresh one, so the caller has to move it out
			// before use.
			ghost.GoPool();
			return ghost;
		}

		public void ReturnGhost(GameObject ghost)
		{
			// The dictionary indexer throws KeyNotFoundException for a GameObject that GetGhost
			// never loaded.
			Put(mGhosts, mGhostTypes[ghost], ghost.GetComponent<SkillGhostBehaviour>());
		}

		#endregion

		#region Map Texture

		public Texture GetMapTexture(int mapIndex)
		{
			// Index 3, for example, loads the texture named map_3 from the map texture folder.
			return Take(mMapTextures, mapIndex, () => Prefab.LoadResource(Prefab.cTextureDir, Prefab.cMapDir, "map_" + mapIndex) as Texture);
		}

		public void ReturnMapTexture(int mapIndex, Texture texture)
		{
			// Pushes directly instead of calling Put, because Put requires a Component and parks
			// it, and a Texture is neither.
			GetStack(mMapTextures, mapIndex).Push(texture);
		}

		#endregion

		/// <summary>
		/// 이름마다 하나씩, 언제나 켜져 있는 코루틴 실행용 컴포넌트
		/// </summary>
		public MonoBehaviour GetCoroutine(string name)
		{
			MonoBehaviour owner;
			if (!mCoroutines.TryGetValue(name, out owner))
			{
				// Created at the scene root, outside the inactive pool root, so coroutines started
				// on it keep running.
				owner = new GameObject("Coroutine_" + name).AddComponent<CoroutineOwner>();
				mCoroutines.Add(name, owner);
			}

			return owner;
		}

		// 보관된 것을 꺼내고, 없으면 새로 읽는다
		private static T Take<TKey, T>(Dictionary<TKey, Stack<T>> pool, TKey key, Func<T> load)
		{
			Stack<T> stack = GetStack(pool, key);
			// The stack is LIFO, so the most recently returned item is reused first.
			return 0 < stack.Count ? stack.Pop() : load();
		}

		// 보관소에 되돌린다
		private static void Put<TKey, T>(Dictionary<TKey, Stack<T>> pool, TKey key, T item) where T : Component
		{
			// Parks the item before stacking it, so anything on a stack is hidden.
			item.GoPool();
			GetStack(pool, key).Push(item);
		}

		private static Stack<T> GetStack<TKey, T>(Dictionary<TKey, Stack<T>> pool, TKey key)
		{
			Stack<T> stack;
			// The first Take or Put for a key creates its empty stack.
			if (!pool.TryGetValue(key, out stack))
			{
				stack = new Stack<T>();
				pool.Add(key, stack);
			}

			return stack;
		}
	}
}
