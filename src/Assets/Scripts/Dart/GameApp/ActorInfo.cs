using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp {

	/// <summary>
	/// 파워팀 틴보 아이콘, 에너지, 사망여부, HP바
	/// </summary>
	public class ActorInfo : MonoBehaviour {
		// HP바, 스킬 게이지
		public Image mEnergy;
		public Image mSkillEnergy;
		// 프로필 이미지
		public RawImage mPortrait;
		// 틴보 레벨
		public Text mLevel;
		// 틴보 사망 시 보여줌 - 활성화/비활성까지 담당
		public Image mDeadSign;
		// 틴보 선택 시 보여줌 - 활성화/비활성은 담당매니저(GameUI)
		public Image mSelectionMark;

		private ZalronixTeamBehaviour mActor;
		private bool mShowSelectionMark;
		private Vector3 mSelectionMarkPosition; // 선택 표시가 움직이기 전 위치
		/// <summary>
		/// A gauge width of 110 units stands for 100% of health or skill energy.
		/// </summary>
		private const int cMaxGaugeSize = 110; // 100 percent        

		private void Awake() {
			Button button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
			// The unmoved position is stored before any bobbing, so every restart of the animation
			// begins from here.
			mSelectionMarkPosition = mSelectionMark.transform.localPosition;
			mSelectionMark.gameObject.SetActive(false);
		}

		/// <summary>
		/// 정보들을 최신화
		/// </summary>
		/// <param name="zalronix">표시할 틴보</param>
		public void Ready(ZalronixTeamBehaviour zalronix) {
			mDeadSign.enabled = false;
			mActor = zalronix;
			ShowProtrait(zalronix.ActorType);
			ReadyEnergy();
		}

		public ZalronixTeamBehaviour GetActor() {
			return mActor;
		}

		/// <summary>
		/// 아이콘 이미지와 레벨을 표출해줌
		/// </summary>
		/// <param name="type">틴보 타입</param>
		private void ShowProtrait(EActorType type) {
			Texture tex = AppLogic.Instance.mZalronixTeamTextures[(int)type];
			mLevel.text = "LV." + PlayerInfo.Instance.GetLevel(type);
			mPortrait.texture = tex;
			mPortrait.SetNativeSize();
		}

		/// <summary>
		/// 스킬 이펙트(HP바 일부 표출반전 영역) + HP바(채워진 표출 영역) 초기화 변경 및 활성화
		/// </summary>
		private void ReadyEnergy() {
			mEnergy.rectTransform.sizeDelta = new Vector2(cMaxGaugeSize, 14F);
			mSkillEnergy.rectTransform.sizeDelta = new Vector2(0F, 14F);
		}

		/// <summary>
		/// 틴보 영웅의 사망, HP, 스킬 게이지 UI 갱신
		/// </summary>
		private void Update() {
			// With no actor assigned, the dead sign shows and both gauges hide.
			bool hasActor = (mActor != null && mActor.IsAlive());

			mDeadSign.enabled = (!hasActor);
			mEnergy.enabled = hasActor;
			mSkillEnergy.enabled = hasActor;

			if (hasActor) {
				float skillSize = mActor.SkillRatio() * cMaxGaugeSize;
				// Width scales linearly with current health. For example, 50 of 200 gives 110 * 50
				// / 200 = 27.5.
				float healthSize = cMaxGaugeSize * mActor.GetCurrentHealth() / mActor.Health;

				mEnergy.rectTransform.sizeDelta = new Vector2(healthSize, 14F);
				mSkillEnergy.rectTransform.sizeDelta = new Vector2(skillSize, 14F);
			}
		}

		/// <summary>
		/// <p>물약 클릭 시 발생 이벤트</p><br/>
		/// <p>* 시간 흐름을 1로 되돌리고 구매한 물약을 사용함</p>
		/// </summary>
		private void OnClick() {
			// The dead sign's enabled state is the dead flag, and clicks on a dead actor do
			// nothing.
			if (false == mDeadSign.enabled) {
				Debug.Log("button click");
				AppLogic.Instance.SetTimeScaleToOne();
				GameUi.Instance.EnableActorInfoButtons(false);
				GameUi.Instance.ShowSelectionMark(false);
				if (EPotionType.None != AppLogic.Instance.CurrentPurchasePotion) {
					mActor.UsePotion(AppLogic.Instance.CurrentPurchasePotion);
				} else {
					Debug.LogError("알수없는 물약 구매!");
				}
				// This is cleared whether or not a potion was applied, so a later click cannot
				// reuse the purchase.
				AppLogic.Instance.CurrentPurchasePotion = EPotionType.None;
				GameUi.Instance.SetFocus(mActor);
				Debug.Log(mActor.ActorType);
			} else {
				Debug.Log("button not click");
			}
		}

		public bool IsDead() {
			return mDeadSign.enabled;
		}

		public bool ShowSelectionMark {
			get { return mShowSelectionMark; }
			set {
				if (value) {
					if (false == mDeadSign.enabled) {
						mShowSelectionMark = value;
						mSelectionMark.gameObject.SetActive(mShowSelectionMark);
						// Stopping first keeps only one bobbing loop running when the mark is
						// shown again.
						StopAllCoroutines();
						StartCoroutine(CoSelectionMarkMoveUpDown());
					}
				} else {
					mShowSelectionMark = value;
					mSelectionMark.gameObject.SetActive(mShowSelectionMark);
				}
			}
		}

		private IEnumerator CoSelectionMarkMoveUpDown() {
			// 올라가거나 내려감
			mSelectionMark.transform.localPosition = mSelectionMarkPosition;

			float percentage = 0F;
			float startScale = 0.9F;
			float endScale = 1F;

			float positionX = mSelectionMark.transform.localPosition.x;
			float startPositionY = mSelectionMark.transform.localPosition.y;
			float positionZ = mSelectionMark.transform.localPosition.z;
			float endPositionY = startPositionY - 20F;
			float time = Time.realtimeSinceStartup;

			while (ShowSelectionMark) {
				if (percentage <= 1F) {
					// Progress follows real time, so the mark still moves while timeScale is 0.
					// One cycle lasts about 1 second, from scale 0.9 to 1 and 20 units down, then
					// it restarts from 0.
					percentage += (Time.realtimeSinceStartup - time) / 1F;

					float scale = Mathf.Lerp(startScale, endScale, percentage);
					mSelectionMark.transform.localScale = new Vector3(scale, scale, 1F);

					float newPositionY = Mathf.Lerp(startPositionY, endPositionY, percentage);
					mSelectionMark.transform.localPosition = new Vector3(positionX, newPositionY, positionZ);

					time = Time.realtimeSinceStartup;
					yield return null;
				} else {
					percentage = 0F;
				}
			}
		}
	}

}
