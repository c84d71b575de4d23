/*
 * Picks which monster attacks, which team unit it targets, the shot direction and the shot power
 * for one monster turn, and hands the result to a listener. GetAttackerAndForce runs the steps as
 * chained coroutines: choose an attacker, choose a target through the attacker's Ai strategy list,
 * check the path for obstacles, then add aim error and scale the power. The steps pass results
 * through the shared mCandidateCouple and mCandidateAttack fields, so each step must finish before
 * the next reads them. With mIsDebug set, each step draws a box gizmo, sets Time.timeScale to 0
 * and waits for Space.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dart.GameApp {
	public class MonsterAi {
		public bool mIsDebug;

		/// <summary>
		/// One entry per AI level, filled by InitAi. It is indexed by the integer value of a
		/// monster's AiType, so the insertion order in InitAi must match those values.
		/// </summary>
		private readonly List<Ai> mAiList = new List<Ai>();
		private List<ZalronixTeamBehaviour> mPlayingTingbos;
		private List<MonsterBehaviour> mPlayingMonsters;
		public GameObject mGizmo;
		private IMonsterAttackInfo mListener;
		/// <summary>
		/// Result slot shared by the coroutines. FindEnableDirectShotCouple only fills it while it
		/// is null, so callers reset it to null before each search.
		/// </summary>
		private Couple mCandidateCouple;
		private readonly CandidateAttack mCandidateAttack;
		private MonoBehaviour mCoroutine;

		public MonsterAi() {
			if (mIsDebug) {
				// The gizmo exists only if mIsDebug is already true when the constructor runs;
				// every other use of mGizmo is behind the same flag.
				mGizmo = Object.Instantiate(Resources.Load("Prefab/Extra/Gizmo"))as GameObject;
				mGizmo.SetActive(false);
			}
			mCandidateAttack = new CandidateAttack();
			InitAi();
		}

		/// <summary>
		/// Box-casts from each attacker toward its defender. A pair counts as a direct shot when
		/// the first collider hit is the defender itself. It marks every such pair, but because the
		/// lists are sorted by ascending distance, the first one it keeps is the nearest clear
		/// shot.
		/// </summary>
		System.Collections.IEnumerator FindEnableDirectShotCouple(List<Couple> couples, bool debug = true) {
			for (int i = 0; i < couples.Count; ++i) {
				float width = couples[i].mAttackBehaviour.GetDiameter();
				RaycastHit2D hit2D = FireRayCast(couples[i].mAttackBehaviour, width, couples[i].mDirection, couples[i].mDistance);
				string result = "<<Bad: ";
				var gizmoColor = Color.red;
				if (hit2D.collider != null && hit2D.collider.gameObject == couples[i].mDefenseBehaviour.gameObject) {
					couples[i].mEnableDirectShot = true;
					if (mCandidateCouple == null) {
						mCandidateCouple = couples[i];
					}
					gizmoColor = Color.blue;
					result = ">>GOOD: ";
				}
				result += couples[i].mAttackBehaviour.name;
				if (mIsDebug && debug) {
					if (hit2D.collider) {
						result += " 충돌체: " + hit2D.collider.name + ", " + hit2D.collider.transform.localPosition;
					}
					Debug.Log(result + ", 방어체: " + couples[i].mDefenseBehaviour.name + ", " + hit2D.fraction);
					float distance = Vector2.Distance(hit2D.point, couples[i].mAttackBehaviour.transform.localPosition);
					DrawGizmo(couples[i].mAttackBehaviour.gameObject, gizmoColor, width, couples[i].mDirection, distance);
					// Debug pause: time stops until Space is released, so each cast can be
					// inspected.
					Time.timeScale = 0;
					while (true) {
						yield return null;
						if (Input.GetKeyUp(KeyCode.Space)) {
							mGizmo.SetActive(false);
							Time.timeScale = 1;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Insertion sort by mDistance. The test is strict, so ties go after existing equal
		/// entries: inserting 5 into [2,5,5] lands at index 3.
		/// </summary>
		void InsertActorDistanceToAscending(List<Couple> attackList, Couple newCouple) {
			int i = 0;
			for (; i < attackList.Count; ++i) {
				if (newCouple.mDistance < attackList[i].mDistance) {
					break;
				}
			}
			attackList.Insert(i, newCouple);
		}

		/// <summary>
		/// Pairs every monster that can move with every playing team unit, in ascending distance
		/// order. The result is empty if no monster can move.
		/// </summary>
		List<Couple> MakeCouple(List<MonsterBehaviour> monsters) {
			var couples = new List<Couple>();
			for (int i = 0; i < monsters.Count; ++i) {
				MonsterBehaviour monster = monsters[i];
				if (!monster.IsPossibleMoving()) {
					continue;
				}
				for (int j = 0; j < mPlayingTingbos.Count; ++j) {
					ZalronixTeamBehaviour zalronix = mPlayingTingbos[j];
					var couple = new Couple(monster, zalronix);
					InsertActorDistanceToAscending(couples, couple);
				}
			}
			return couples;
		}

		/// <summary>
		/// Entry point for a monster turn. If no monsters are playing, it cancels the attack and
		/// never calls MonsterAttackInfo. Otherwise it reports exactly once, after all steps.
		/// </summary>
		public System.Collections.IEnumerator GetAttackerAndForce(IMonsterAttackInfo monsterAttackInfo, MonoBehaviour coroutine) {
			mPlayingMonsters = PlayingActor.GetPlayingMonsterBehaviours();
			if (mPlayingMonsters.Count == 0) {
				monsterAttackInfo.CancelMonsterAttack();
				yield break;
			}

			mCandidateAttack.Init();
			mListener = monsterAttackInfo;
			mCoroutine = coroutine;
			mPlayingTingbos = PlayingActor.GetPlayingZalronixTeamBehaviours();

			yield return coroutine.StartCoroutine(FindCandidateMonster());
			mCandidateAttack.mMonsterBehaviour = mCandidateCouple.mAttackBehaviour;
			// Cleared so FindCandidateZalronix, and the direct-shot selector it may call, start
			// from an empty slot.
			mCandidateCouple = null;

			yield return coroutine.StartCoroutine(FindCandidateZalronix());
			mCandidateAttack.mZalronixTeamBehaviour = mCandidateCouple.mDefenseBehaviour;
			mCandidateAttack.mDistance = mCandidateCouple.mDistance;
			mCandidateAttack.mCandidateDirection = mCandidateCouple.mDirection;

			yield return coroutine.StartCoroutine(CoAvoidObstacle());

			var ai = mAiList[(int)mCandidateAttack.mMonsterBehaviour.AiType];
			// Aim error: accuracy is drawn from the Ai range and inverted, giving up to 5 degrees
			// either way. Ai1 drawing 0.6 gives 5 × 0.4 = 2 degrees of rotation, to the left or
			// right by coin flip.
			float accruacy = Random.Range(ai.mMinAccuracy, ai.mMaxAccuracy);
			accruacy = 1 - accruacy;
			// Integer Random.Range excludes its maximum, so this yields 0 or 1, mapped to -1 or
			// +1.
			int mul = Random.Range(0, 2);
			mul = mul == 0 ? -1 : 1;
			float angle = 5 * accruacy * mul;
			mCandidateAttack.mCandidateDirection = RationalTransform(mCandidateAttack.mCandidateDirection, angle);

			float power;
			// With no obstacle the maximum force is used. With an obstacle the force grows with
			// the distance to mCandidatePosition, and it is doubled when the shot aims straight at
			// the obstacle instead of around it. For example, a distance of 2 gives 101.0101
			// avoided or 202.0202 not avoided, before the random power factor.
			if (mCandidateAttack.mExistObstacle) {
				if (mCandidateAttack.mAvoidObstacle) {
					float distance = Vector2.Distance(mCandidateAttack.mMonsterBehaviour.transform.localPosition, mCandidateAttack.mCandidatePosition);
					power = 50.50505f * distance;
				} else {
					float distance = Vector2.Distance(mCandidateAttack.mMonsterBehaviour.transform.localPosition, mCandidateAttack.mCandidatePosition);
					power = 50.50505f * distance * 2;
				}
			} else {
				power = ActorBehaviour.cMaxForcePower;
			}
			mCandidateAttack.mCandidatePower = power * Random.Range(ai.mMinPower, ai.mMaxPower);
			mListener.MonsterAttackInfo(mCandidateAttack);
		}

		/// <summary>
		/// Checks the chosen line of fire and sets mExistObstacle, mAvoidObstacle and, when needed,
		/// a new position and direction. A miss or a wood hit leaves mExistObstacle false from
		/// Init, so full power is used.
		/// </summary>
		System.Collections.IEnumerator CoAvoidObstacle() {
			mCandidateCouple = null;
			float width = mCandidateAttack.mMonsterBehaviour.GetDiameter();
			RaycastHit2D hit2D = FireRayCast(mCandidateAttack.mMonsterBehaviour, width, mCandidateAttack.mCandidateDirection, mCandidateAttack.mDistance);
			DrawGizmo(mCandidateAttack.mMonsterBehaviour.gameObject, Color.yellow, width, mCandidateAttack.mCandidateDirection, mCandidateAttack.mDistance);
			if (mIsDebug) {
				Time.timeScale = 0;
				while (true) {
					yield return null;
					if (Input.GetKeyUp(KeyCode.Space)) {
						mGizmo.SetActive(false);
						Time.timeScale = 1;
						break;
					}
				}
			}
			{
				var collider = hit2D.collider;
				if (collider == null || collider.GetComponent<ActorBehaviour>() is WoodBehaviour) {
					mCandidateAttack.mAvoidObstacle = false;
					yield break;
				}
			}

			// The first hit is a team unit, not necessarily the target, so there is no obstacle to
			// go around.
			if (hit2D.collider.GetComponent<ActorBehaviour>() is ZalronixTeamBehaviour) {
				mCandidateAttack.mExistObstacle = false;
				yield break;
			}

			mCandidateAttack.mExistObstacle = true;
			// The chance of trying to go around is about ai.mAvoidObstacle. Otherwise the monster
			// aims at the obstacle's position.
			float avoid = Random.Range(0.0f, 1.0f);
			var ai = mAiList[(int)mCandidateAttack.mMonsterBehaviour.AiType];
			if (ai.mAvoidObstacle < avoid) {
				mCandidateAttack.mAvoidObstacle = false;
				mCandidateAttack.mCandidatePosition = hit2D.collider.transform.localPosition;
				yield break;
			}

			mCandidateAttack.mAvoidObstacle = true;
			// Random rotation sense for the sweep. Steps of 15 degrees, 23 times, cover 15 to 345
			// degrees around the line toward the obstacle's centre.
			int r = Random.Range(0, 2);
			r = r == 0 ? -1 : 1;
			Vector2 originPos = mCandidateAttack.mMonsterBehaviour.transform.localPosition;
			Vector2 obstaclePos = hit2D.collider.gameObject.transform.localPosition;
			float length = Vector2.Distance(obstaclePos, mCandidateAttack.mMonsterBehaviour.transform.localPosition);
			Vector2 orgDirection = (obstaclePos - originPos).normalized;
			float angle = 15 * r;
			float accAngle = angle;
			bool find = false;
			for (int i = 0; i < 23; ++i) {
				Vector3 newDirection = RationalTransform(orgDirection, accAngle);
				Vector2 newDestination = originPos + (Vector2)newDirection * length;
				bool valid = false;
				float length2 = length;
				// Tries the full obstacle distance, then half, then a quarter, stopping at the
				// first point inside LiveZone. If all three fail, valid stays false and that angle
				// is skipped.
				for (int j = 0; j < 3; ++j) {
					valid = LiveZone.IsValidPosition(newDestination.x, newDestination.y);
					if (valid) {
						break;
					}
					length2 /= 2;
					newDestination = originPos + (Vector2)newDirection * length2;
				}
				if (valid) {
					hit2D = FireRayCast(mCandidateAttack.mMonsterBehaviour, width, newDirection, length2);
					DrawGizmo(mCandidateAttack.mMonsterBehaviour.gameObject, Color.green, width, newDirection, length2);
					if (hit2D.collider == null) {
						mCandidateAttack.mCandidatePosition = newDestination;
						mCandidateAttack.mCandidateDirection = newDirection;
						find = true;
						// In debug mode the sweep continues so every angle is drawn, and the last
						// clear angle wins instead of the first.
						if (!mIsDebug) {
							break;
						}
					}
				}

				accAngle += angle;
				if (mIsDebug) {
					Time.timeScale = 0;
					while (true) {
						yield return null;
						if (Input.GetKeyUp(KeyCode.Space)) {
							mGizmo.SetActive(false);
							Time.timeScale = 1;
							break;
						}
					}
				}
			}
			if (!find) {
				Debug.Log("빈 공간을 못 찾음");
				mCandidateAttack.mCandidatePosition = mCandidateAttack.mMonsterBehaviour.transform.localPosition * Random.Range(-10f, -10f);
			}
		}

		/// <summary>
		/// Rotates a 2D vector counterclockwise by angle degrees. (1,0) at 90 becomes about (0,1).
		/// The Vector3 result converts back to Vector2, dropping z.
		/// </summary>
		public static Vector2 RationalTransform(Vector2 org, float angle) {
			float rad = Mathf.Deg2Rad * angle;
			float xNew = org.x * Mathf.Cos(rad) - org.y * Mathf.Sin(rad);
			float yNew = org.x * Mathf.Sin(rad) + org.y * Mathf.Cos(rad);
			return new Vector3(xNew, yNew);
		}

		/// <summary>
		/// The box is width by 1 and not rotated. The caster's own collider is turned off during
		/// the cast so the box does not hit the caster first, then turned back on.
		/// </summary>
		RaycastHit2D FireRayCast(ActorBehaviour originActor, float width, Vector3 direction, float length) {
			Vector2 size = new Vector2(width, 1);
			Collider2D collider = originActor.GetComponent<Rigidbody2D>().GetComponent<Collider2D>();
			collider.enabled = false;
			RaycastHit2D hit2D = Physics2D.BoxCast(originActor.transform.localPosition, size, 0, direction, length);
			collider.enabled = true;
			return hit2D;
		}

		Mesh mGizmoSpriteMesh;
		/// <summary>
		/// Caches the gizmo's mesh on first use and paints every vertex in one colour.
		/// </summary>
		void ChangeGizmoColor(Color c) {
			if (!mGizmoSpriteMesh) {
				mGizmoSpriteMesh = mGizmo.GetComponentInChildren<MeshFilter>().mesh;
			}
			Vector3[] vertices = mGizmoSpriteMesh.vertices;
			Color[] colors = new Color[vertices.Length];
			for (int i = 0; i < vertices.Length; ++i) {
				colors[i] = c;
			}
			mGizmoSpriteMesh.colors = colors;
		}

		/// <summary>
		/// Places the gizmo at the caster with z set to 80, points its up axis along the direction,
		/// and stretches it to width by length. It does nothing unless mIsDebug is set.
		/// </summary>
		void DrawGizmo(GameObject org, Color c, float width, Vector3 direction, float length) {
			if (mIsDebug) {
				mGizmo.SetActive(true);
				mGizmo.transform.localPosition = new Vector3(org.transform.localPosition.x, org.transform.localPosition.y, 80);
				mGizmo.transform.up = direction;
				mGizmo.transform.localScale = new Vector3(width, length, 1);
				ChangeGizmoColor(c);
			}
		}


		/// <summary>
		/// A target selector. It returns a team unit, or null to let the next selector in the Ai
		/// list try.
		/// </summary>
		public delegate ZalronixTeamBehaviour SelectZalronixMethod(List<Couple> couple);

		/// <summary>
		/// Builds nine AI levels. Each has an ordered list of selectors plus chances and ranges;
		/// higher levels mostly raise the avoid chance, accuracy and power.
		/// </summary>
		void InitAi() {
			var aiList1 = new List<SelectZalronixMethod>();
			aiList1.Add(SelectZalronixByDirectShot);
			aiList1.Add(SelectZalronixByCriticalStatus);
			aiList1.Add(SelectZalronixByRandom);
			var ai1 = new Ai(EAiType.Ai1, aiList1);
			ai1.SetAvoidObstacle(0.3f);
			ai1.SetAccuracy(0.5f, 0.8f);
			ai1.SetPower(0.3f, 0.8f);
			mAiList.Add(ai1);

			var aiList2 = new List<SelectZalronixMethod>();
			aiList2.Add(SelectZalronixByBeforeAttack);
			aiList2.Add(SelectZalronixByDirectShot);
			aiList2.Add(SelectZalronixByCriticalStatus);
			aiList2.Add(SelectZalronixByRandom);
			var ai2 = new Ai(EAiType.Ai2, aiList2);
			ai2.SetAvoidObstacle(0.4f);
			ai2.SetAccuracy(0.55f, 0.8f);
			ai2.SetPower(0.4f, 0.8f);
			mAiList.Add(ai2);

			var aiList3 = new List<SelectZalronixMethod>();
			aiList3.Add(SelectZalronixByDirectShot);
			aiList3.Add(SelectZalronixByCriticalStatus);
			aiList3.Add(SelectZalronixByRandom);
			var ai3 = new Ai(EAiType.Ai3, aiList3);
			ai3.SetAvoidObstacle(0.5f);
			ai3.SetAccuracy(0.6f, 0.9f);
			ai3.SetPower(0.5f, 0.9f);
			mAiList.Add(ai3);

			var aiList4 = new List<SelectZalronixMethod>();
			aiList4.Add(SelectZalronixByDirectShot);
			aiList4.Add(SelectZalronixByCriticalStatus);
			aiList4.Add(SelectZalronixByNear);
			aiList4.Add(SelectZalronixByRandom);
			var ai4 = new Ai(EAiType.Ai4, aiList4);
			ai4.SetAvoidObstacle(0.5f);
			ai4.SetAccuracy(0.65f, 0.9f);
			ai4.SetPower(0.5f, 0.9f);
			mAiList.Add(ai4);

			var aiList5 = new List<SelectZalronixMethod>();
			aiList5.Add(SelectZalronixByDirectShot);
			aiList5.Add(SelectZalronixByCriticalStatus);
			aiList5.Add(SelectZalronixByNear);
			aiList5.Add(SelectZalronixByRandom);
			var ai5 = new Ai(EAiType.Ai5, aiList5);
			ai5.SetAvoidObstacle(0.5f);
			ai5.SetAccuracy(0.7f, 1f);
			ai5.SetPower(0.9f, 1f);
			mAiList.Add(ai5);

			var aiList6 = new List<SelectZalronixMethod>();
			aiList6.Add(SelectZalronixByBeforeAttack);
			aiList6.Add(SelectZalronixByNearBoundary);
			aiList6.Add(SelectZalronixByNear);
			aiList6.Add(SelectZalronixByRandom);
			var ai6 = new Ai(EAiType.Ai6, aiList6);
			ai6.SetAvoidObstacle(0.6f);
			ai6.SetAccuracy(0.75f, 1f);
			ai6.SetPower(0.9f, 1f);
			mAiList.Add(ai6);

			var aiList7 = new List<SelectZalronixMethod>();
			aiList7.Add(SelectZalronixByBeforeAttack);
			aiList7.Add(SelectZalronixByNearBoundary);
			aiList7.Add(SelectZalronixByNear);
			aiList7.Add(SelectZalronixByRandom);
			var ai7 = new Ai(EAiType.Ai7, aiList7);
			ai7.SetAvoidObstacle(0.7f);
			ai7.SetAccuracy(0.8f, 1f);
			ai7.SetPower(0.9f, 1f);
			mAiList.Add(ai7);

			var aiList8 = new List<SelectZalronixMethod>();
			aiList8.Add(SelectZalronixByNearBoundary);
			aiList8.Add(SelectZalronixByNear);
			aiList8.Add(SelectZalronixByRandom);
			var ai8 = new Ai(EAiType.Ai8, aiList8);
			ai8.SetAvoidObstacle(0.8f);
			ai8.SetAccuracy(0.85f, 1f);
			ai8.SetPower(0.9f, 1f);
			mAiList.Add(ai8);

			var aiList9 = new List<SelectZalronixMethod>();
			aiList9.Add(SelectZalronixByBeforeAttack);
			aiList9.Add(SelectZalronixByDirectShot);
			aiList9.Add(SelectZalronixByCriticalStatus);
			aiList9.Add(SelectZalronixByNearBoundary);
			aiList9.Add(SelectZalronixByNear);
			aiList9.Add(SelectZalronixByRandom);
			var ai9 = new Ai(EAiType.Ai9, aiList9);
			ai9.SetAvoidObstacle(0.9f);
			ai9.SetAccuracy(0.9f, 1f);
			ai9.SetPower(0.9f, 1f);
			mAiList.Add(ai9);
		}


		/// <summary>
		/// Chooses the attacker in priority order, stopping at the first list that gives a direct
		/// shot. If none does, it takes the nearest pair among all playing monsters.
		/// </summary>
		private System.Collections.IEnumerator FindCandidateMonster() {
			mCandidateCouple = null;
			// 1순위 맞은 몬스터
			var coupleByBeaten = MakeCouple(GameStatus.GetBeatenMonster());
			yield return mCoroutine.StartCoroutine(FindEnableDirectShotCouple(coupleByBeaten));
			if (mCandidateCouple != null) {
				yield break;
			}
			// 2순위 마지막 공격한 몬스터
			var coupleByLastAttack = MakeCouple(GameStatus.GetMonsterAttack());
			yield return mCoroutine.StartCoroutine(FindEnableDirectShotCouple(coupleByLastAttack));
			if (mCandidateCouple != null) {
				yield break;
			}
			// 3순위 모든 몬스터
			var allCouple = MakeCouple(mPlayingMonsters);
			yield return mCoroutine.StartCoroutine(FindEnableDirectShotCouple(allCouple));
			if (mCandidateCouple == null) {
				mCandidateCouple = allCouple[0];
			}
		}

		/// <summary>
		/// Runs the attacker's selectors in order, using only that attacker's pairs, and the first
		/// non-null result wins. The new Couple supplies the distance and direction that
		/// GetAttackerAndForce reads next.
		/// </summary>
		private System.Collections.IEnumerator FindCandidateZalronix() {
			var attackers = new List<MonsterBehaviour> {mCandidateAttack.mMonsterBehaviour};
			var couple = MakeCouple(attackers);
			var methods = mAiList[(int)mCandidateAttack.mMonsterBehaviour.AiType].mAiMethods;
			for (int i = 0; i < methods.Count; ++i) {
				var candidateZalronix = methods[i](couple);
				if (mIsDebug) {
					Time.timeScale = 0;
					while (true) {
						yield return null;
						if (Input.GetKeyUp(KeyCode.Space)) {
							Time.timeScale = 1;
							break;
						}
					}
				}
				if (candidateZalronix != null) {
					mCandidateCouple = new Couple(mCandidateAttack.mMonsterBehaviour, candidateZalronix);
					yield break;
				}
			}
		}

		/// <summary>
		/// Uses the team unit GameStatus reports, unless there is none or it is dead.
		/// </summary>
		public ZalronixTeamBehaviour SelectZalronixByBeforeAttack(List<Couple> couples) {
			ZalronixTeamBehaviour zalronix = GameStatus.GetZalronixAttack();
			if (zalronix == null || zalronix.IsDead()) {
				return null;
			}
			return zalronix;
		}

		ZalronixTeamBehaviour SelectZalronixByDirectShot(List<Couple> couples) {
			// With debug off the coroutine has no yield, so StartCoroutine runs it to completion
			// before returning and mCandidateCouple is already set here.
			mCoroutine.StartCoroutine(FindEnableDirectShotCouple(couples, false));
			if (mCandidateCouple != null) {
				return mCandidateCouple.mDefenseBehaviour;
			}
			return null;
		}

		/// <summary>
		/// Returns the nearest team unit in critical state, because the pairs are distance-sorted.
		/// </summary>
		ZalronixTeamBehaviour SelectZalronixByCriticalStatus(List<Couple> couples) {
			for (int i = 0; i < couples.Count; ++i) {
				if (couples[i].mDefenseBehaviour.IsCriticalState()) {
					return couples[i].mDefenseBehaviour;
				}
			}
			return null;
		}

		/// <summary>
		/// Scores each target by its smallest distance to a LiveZone edge and picks the lowest
		/// score. On a tie, the earlier and therefore nearer pair is kept.
		/// </summary>
		ZalronixTeamBehaviour SelectZalronixByNearBoundary(List<Couple> couples) {
			float[] bores = new float[couples.Count];
			for (int i = 0; i < couples.Count; ++i) {
				Vector2 zalronixPosition = couples[i].mDefenseBehaviour.transform.localPosition;
				float minDis = Mathf.Abs(zalronixPosition.x - LiveZone.mLeft);
				if (LiveZone.mRight - zalronixPosition.x < minDis) {
					minDis = LiveZone.mRight - zalronixPosition.x;
				}
				if (LiveZone.mTop - zalronixPosition.y < minDis) {
					minDis = LiveZone.mTop - zalronixPosition.y;
				}
				if (Mathf.Abs(zalronixPosition.y - LiveZone.mBottom) < minDis) {
					minDis = Mathf.Abs(zalronixPosition.y - LiveZone.mBottom);
				}
				bores[i] = minDis;
			}
			int selectedIndex = 0;
			for (int i = 1; i < couples.Count; ++i) {
				if (bores[i] < bores[selectedIndex]) {
					selectedIndex = i;
				}
			}
			return couples[selectedIndex].mDefenseBehaviour;
		}

		/// <summary>
		/// The list is sorted by ascending distance, so index 0 is the nearest target.
		/// </summary>
		ZalronixTeamBehaviour SelectZalronixByNear(List<Couple> couple) {
			return couple[0].mDefenseBehaviour;
		}

		/// <summary>
		/// Ignores the pairs and picks any playing team unit uniformly; the integer Range excludes
		/// Count.
		/// </summary>
		ZalronixTeamBehaviour SelectZalronixByRandom(List<Couple> couple) {
			return mPlayingTingbos[Random.Range(0, mPlayingTingbos.Count)];
		}

		public class Ai {
			public EAiType mType;
			public float mAvoidObstacle;
			public float mMinAccuracy;
			public float mMaxAccuracy;
			public float mMinPower;
			public float mMaxPower;

			/// <summary>
			/// The constructor replaces this with the caller's list, so the Ai holds that same list
			/// object.
			/// </summary>
			public readonly List<SelectZalronixMethod> mAiMethods = new List<SelectZalronixMethod>();

			public Ai(EAiType type, List<SelectZalronixMethod> aiMethods) {
				mType = type;
				mAiMethods = aiMethods;
			}

			public void SetAvoidObstacle(float avoid) {
				mAvoidObstacle = avoid;
			}

			public void SetAccuracy(float min, float max) {
				mMinAccuracy = min;
				mMaxAccuracy = max;
			}

			public void SetPower(float min, float max) {
				mMinPower = min;
				mMaxPower = max;
			}
		}
	}

	/// <summary>
	/// The per-turn result handed to IMonsterAttackInfo. It is reused between turns and reset by
	/// Init at the start of each.
	/// </summary>
	public class CandidateAttack {
		public MonsterBehaviour mMonsterBehaviour;
		public ZalronixTeamBehaviour mZalronixTeamBehaviour;
		public Vector2 mCandidateDirection;
		public float mDistance;
		public float mCandidatePower;
		public bool mExistObstacle;
		public bool mAvoidObstacle;
		public Vector2 mCandidatePosition;
		/// <summary>
		/// Direction and position are reset to (1,1) rather than zero. mCandidatePosition is only
		/// read when mExistObstacle is true, and CoAvoidObstacle sets it on every path that sets
		/// that flag.
		/// </summary>
		public void Init() {
			mMonsterBehaviour = null;
			mZalronixTeamBehaviour = null;
			mCandidateDirection = Vector2.one;
			mDistance = 0;
			mCandidatePower = 0;
			mExistObstacle = false;
			mAvoidObstacle = false;
			mCandidatePosition = Vector2.one;
		}
	}
}
