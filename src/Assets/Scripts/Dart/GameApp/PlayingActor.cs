using System.Collections.Generic; // List<T>
using UnityEngine; // Vector3

namespace Dart.GameApp {

	/// <summary>
	/// 게임에서는 항상 배경 좌/우측의 고정 영웅들 혹은 바닥에 착지되면 남겨짐
	/// 나머지는 대다수 이동 혹은 죽게됨
	/// </summary>
	public static class PlayingActor {

		// 스테이지 업, 일부 물체들 종료 시 처리에 대한 부하를 줄여주는 기법
		private static readonly List<ActorBehaviour>[] cActors = new List<ActorBehaviour>[EActorTypeInfo.GetCount()];
		private static readonly List<ActorBehaviour> cActorDeadPool = new List<ActorBehaviour>();
		private static readonly List<ActorBehaviour>[] cZalronixTeams = new List<ActorBehaviour>[EActorTypeInfo.GetZalronixTeamCount()];
		private static readonly List<ActorBehaviour>[] cMonsterTeams = new List<ActorBehaviour>[EActorTypeInfo.GetMonsterTeamCount()];

		public const float cHeroStartPosX = -140F; // 팀원들 위치의 왼쪽 제한 위치
		public const float cHeroStartPosY = -270F; // 팀원들 위치의 바닥 위치

		/// <summary>
		/// Must run before any other member is used; until then every list slot is null.
		/// </summary>
		public static void InitActorList() {
			for (int i = 0; i < cActors.Length; ++i) {
				cActors[i] = new List<ActorBehaviour>();
			}

			// 틴보 팀
			for (int i = 0; i < cZalronixTeams.Length; ++i) {
				cZalronixTeams[i] = new List<ActorBehaviour>();
			}

			// 몬스터 팀
			for (int i = 0; i < cMonsterTeams.Length; ++i) {
				cMonsterTeams[i] = new List<ActorBehaviour>();
			}
		}

		/// <summary>
		/// Hands out the live array, so changes made by callers alter the shared actor state.
		/// </summary>
		public static List<ActorBehaviour>[] GetActorPool() {
			return cActors;
		}

		public static List<ActorBehaviour> GetActorList(EActorType type) {
			return cActors[(int)type];
		}

		public static ActorBehaviour GetFirstActor(EActorType type) {
			// Throws if the list for this type is empty.
			return cActors[(int)type][0];
		}

		public static ActorBehaviour GetActor(EActorType type, int index) {
			return cActors[(int)type][index];
		}

		public static ActorBehaviour GetActor(int type, int index) {
			return cActors[type][index];
		}

		public static int GetActorCount(EActorType type) {
			return cActors[(int)type].Count;
		}

		/// <summary>
		/// 파워팀 영웅들만 캐릭터를 검색
		/// </summary>
		public static List<ZalronixTeamBehaviour> GetPlayingZalronixTeamBehaviours() {
			List<ZalronixTeamBehaviour> behaviours = new List<ZalronixTeamBehaviour>();

			// Relies on EActorType keeping Zalronix through TeamZalronixMax contiguous; only the
			// first actor of each type is taken.
			for (EActorType eat = EActorType.Zalronix; eat <= EActorType.TeamZalronixMax; ++eat) {
				if (0 < GetActorCount(eat)) {
					behaviours.Add(GetActorList(eat)[0] as ZalronixTeamBehaviour);
				}
			}

			return behaviours;
		}

		/// <summary>
		/// 살아있고 얼지 않은 몬스터 객체를 반환
		/// </summary>
		public static List<MonsterBehaviour> GetPlayingMonsterBehaviours() {
			List<MonsterBehaviour> behaviours = new List<MonsterBehaviour>();

			for (EActorType eat = EActorType.Thief; eat <= EActorType.TeamMonsterenderMax; ++eat) {
				int possessCount = GetActorCount(eat);

				for (int i = 0; i < possessCount; ++i) {
					// Iced monsters are left out. Dead ones are only excluded once
					// HandleDeadCharacter has removed them from cActors.
					MonsterBehaviour mb = GetActor(eat, i) as MonsterBehaviour;

					if (false == mb.IsIced()) {
						behaviours.Add(mb);
					}
				}
			}

			return behaviours;
		}

		public static List<ActorBehaviour> GetPlayingObstacleBehaviours() {
			List<ActorBehaviour> obstacles = new List<ActorBehaviour>();

			for (EActorType eat = EActorType.Wood; eat <= EActorType.WorldEnderMax; ++eat) {
				int possessCount = GetActorCount(eat);

				for (int i = 0; i < possessCount; ++i) {
					obstacles.Add(GetActor(eat, i));
				}
			}

			return obstacles;
		}

		public static void MakeZalronixTeamKinematic(bool isKinematic) {
			for (EActorType eat = EActorType.Zalronix; eat <= EActorType.TeamZalronixMax; ++eat) {
				if (0 < GetActorCount(eat)) {
					GetActorList(eat)[0].GetComponent<Rigidbody2D>().isKinematic = isKinematic;
				}
			}
		}

		public static void ChangeZalronixTeamScale(float percentage) {
			for (EActorType eat = EActorType.Zalronix; eat <= EActorType.TeamZalronixMax; ++eat) {
				if (0 < GetActorCount(eat)) {
					GetActorList(eat)[0].ChangeScale(percentage);
				}
			}
		}

		public static void ChangeZalronixTeamAlpha(float percentage) {
			for (EActorType eat = EActorType.Zalronix; eat <= EActorType.TeamZalronixMax; ++eat) {
				if (0 < GetActorCount(eat)) {
					tk2dSprite sprite = GetActorList(eat)[0].GetComponent<tk2dSprite>();
					if (sprite == null) {
						// Falls back to a child sprite for actors whose tk2dSprite is not on the
						// root object.
						sprite = GetActorList(eat)[0].GetComponentInChildren<tk2dSprite>();
					}
					// This also resets the tint to white, not just the alpha.
					sprite.color = new Color(1F, 1F, 1F, percentage);
				}
			}
		}

		public static int GetObstacleCount() {
			int count = 0;

			for (EActorType type = EActorType.Wood; type <= EActorType.WorldEnderMax; ++type) {
				count += cActors[(int)type].Count;
			}

			return count;
		}

		/// <summary>
		/// 액터를 해당 타입 리스트에 추가
		/// </summary>
		/// <param name="ab">추가할 액터</param>
		public static void AddActor(ActorBehaviour ab) {
			cActors[(int)ab.ActorType].Add(ab);
		}

		public static ActorBehaviour AddHero(EActorType type, int positionIndex) {
			ActorBehaviour ab = ObjectPool.Instance.GetActor(type);
			ab.GoGameArea();
			// X is cHeroStartPosX * (1 - positionIndex), so indices 0, 1, 2 give -140, 0 and 140.
			ab.transform.localPosition = new Vector3(cHeroStartPosX - (positionIndex * cHeroStartPosX), cHeroStartPosY, ab.transform.localPosition.z);
			AddActor(ab);
			return ab;
		}

		/// <summary>
		/// 다른 팀원이 죽었을 때 사용자가 뒤에 남아있는 팀원 중 적합한 틴보를 고르지 않도록 개선함
		/// </summary>
		public static ActorBehaviour ReorderRemainHeros(EActorType type, int positionIndex) {
			// Throws if no actor of this type is listed. The actor is moved only while alive, but
			// it is returned either way.
			ActorBehaviour ab = cActors[(int)type][0];

			if (ab != null && ab.IsAlive()) {
				ab.transform.localPosition = new Vector3(cHeroStartPosX - (positionIndex * cHeroStartPosX), cHeroStartPosY, ab.transform.localPosition.z);
			}
			return ab;
		}

		public static void RemoveActor(ActorBehaviour ab) {
			if (cActors[(int)ab.ActorType].Contains(ab)) {
				cActors[(int)ab.ActorType].Remove(ab);
			}
		}

		public static void FlushAllActor() {
			ObjectPool pool = ObjectPool.Instance;

			for (int i = 0; i < cActors.Length; ++i) {
				for (int j = 0; j < cActors[i].Count; ++j) {
					pool.ReturnActor(cActors[i][j]);
				}

				cActors[i].Clear();
			}

			// 참고로 다음 단계는 object pool의 무한증식을 방지해준다.
			for (int i = 0; i < cActorDeadPool.Count; ++i) {
				pool.ReturnActor(cActorDeadPool[i]);
			}

			cActorDeadPool.Clear();
		}

		/// <summary>
		/// 틴보/몬스터 턴 시작을 알림
		/// </summary>
		public static void NotifyBeforeTurn() {
			for (int i = 0; i < cActors.Length; ++i) {
				for (int j = 0; j < cActors[i].Count; ++j) {
					cActors[i][j].BeforeTurn();
				}
			}
		}

		/// <summary>
		/// 턴 종료 시 할 일들을 해줌(디버프 지속... -> 천사날개, 액스 큐브 등)
		/// </summary>
		public static void NotifyAfterTurn() {
			for (int i = 0; i < cActors.Length; ++i) {
				for (int j = 0; j < cActors[i].Count; ++j) {
					cActors[i][j].AfterTurn();
				}
			}
		}

		/// <summary>
		/// 게임에 참여한 bgactor중 한 명이라도 움직이면
		/// </summary>
		/// <returns>하나라도 움직임</returns>
		public static bool IsAnyOneMoving() {
			for (int i = 0; i < cActors.Length; ++i) {
				for (int j = 0; j < cActors[i].Count; ++j) {
					if (cActors[i][j].IsMoving()) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 현재 움직임이 있다면, 강제로 멈추게함
		/// </summary>
		public static void ForceSleep() {
			for (int i = 0; i < cActors.Length; ++i) {
				for (int j = 0; j < cActors[i].Count; ++j) {
					if (cActors[i][j].IsMoving()) {
						cActors[i][j].ForceSleep();
					}
				}
			}
		}

		/// <summary>
		/// 죽음 까지 마친 객체를 cActorDeadPool으로 이동시킴
		/// </summary>
		public static void HandleDeadCharacter() {
			for (int i = 0; i < cActors.Length; ++i) {
				// Walks each list backwards so that RemoveAt does not shift an unvisited actor
				// into the current slot.
				int count = cActors[i].Count - 1;

				for (int j = count; 0 <= j; --j) {
					ActorBehaviour bgActor = cActors[i][j];

					if (bgActor.IsDead()) {
						cActors[i].RemoveAt(j);
						// Dead actors are parked in cActorDeadPool rather than handed to
						// ObjectPool here; FlushAllActor returns them later.
						bgActor.GoPool(); // BgActorPool보다 self pool을 선호할 여러 이유가 있다
						cActorDeadPool.Add(bgActor);
					}
				}
			}
		}

		/// <summary>
		/// 팀 유닛 중 1명 이상이 생존함
		/// </summary>
		/// <param name="startIndex">시작 인덱스</param>
		/// <param name="endIndex">index 7 (ActorType.TeamZalronixMax)</param>
		/// <returns>맴버 중 1명 이상 생존이면 true</returns>
		private static bool CheckRemainTeamMember(int startIndex, int endIndex) {
			// Both bounds are inclusive. Any listed actor counts, so dead actors still count until
			// HandleDeadCharacter removes them.
			for (int i = startIndex; i <= endIndex; ++i) {
				if (0 < cActors[i].Count) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 1명 이상 틴보가 살아있는가?
		/// </summary>
		public static bool IsOurTeamAlive() {
			return CheckRemainTeamMember(0, (int)EActorType.TeamZalronixMax);
		}

		/// <summary>
		/// 1명 이상 몬스터가 살아있는가?
		/// </summary>
		public static bool IsMonsterTeamAlive() {
			return CheckRemainTeamMember((int)EActorType.Thief, (int)EActorType.TeamMonsterenderMax);
		}
	}
}
