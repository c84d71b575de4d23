/*
 * Shows a face button and, while the skill image is active, spins that image each frame; other
 * code toggles it through the show and hide methods.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp {
	/// <summary>
	/// 틴보 얼굴 버튼과 스킬 사용 이미지 회전 표시
	/// </summary>
	public class ActorView : MonoBehaviour {

		public Button mActorFaceButton;
		public Image mUseSkillImage;

		public Button GetButton() {
			return mActorFaceButton;
		}

		public void ShowSkillUsingImageRotation() {
			mUseSkillImage.gameObject.SetActive(true);
		}

		public void HideSkillUsingImageRotation() {
			mUseSkillImage.gameObject.SetActive(false);
		}

		private void Update() {
			if (mUseSkillImage.IsActive()) {
				// Turns 10 degrees per second of scaled time, so 0.5 seconds adds 5 degrees and a
				// zero time scale stops the spin.
				mUseSkillImage.transform.Rotate(Vector3.forward * (Time.deltaTime * 10F));
			}
		}
	}
}
