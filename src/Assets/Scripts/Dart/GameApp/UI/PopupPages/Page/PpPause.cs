/*
 * A pause popup that freezes game time while shown. After hiding, it restores time and acts on the
 * clicked button's name: give up destroys the game, replay restarts it, and continue or exit do
 * nothing. Its toggles turn background music and sound effects on or off through AudioPlayer and
 * save the choices in PlayerInfo. Two further toggles pick one of two music tracks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dart.Utility;

namespace Dart.GameApp
{
    public class PpPause : PopupPage
    {
        // 배경음악 토글 버튼
        public Toggle mBackgroundMusic;

        // 효과음 토글 버튼
        public Toggle mEffect;

        // 음악1 선택 토글 버튼
        public Toggle mMusic01;

        // 음악2 선택 토글 버튼
        public Toggle mMusic02;

        // 효과음 탐색용 컴포넌트(그룹)
        private ToggleGroup mGroup;

        /// <summary>
        /// Listeners are added only once, here. Both track toggles share ChangeMusicType, which
        /// reads the toggles' states rather than its argument.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            mBackgroundMusic.onValueChanged.AddListener(Music);
            mEffect.onValueChanged.AddListener(Effect);
            mMusic01.onValueChanged.AddListener(ChangeMusicType);
            mMusic02.onValueChanged.AddListener(ChangeMusicType);
        }



        protected override void BeforeAppear()
        {
            base.BeforeAppear();

            AppLogic.Instance.SetTimeScaleToZero();

            // Setting isOn fires onValueChanged only when it differs from the current state, so
            // Music and Effect re-apply and re-save the stored setting in that case.
            mBackgroundMusic.isOn = PlayerInfo.Instance.GetMusicOn();
            mEffect.isOn = PlayerInfo.Instance.GetSoundOn();
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            // Time is restored before the game is destroyed or restarted below.
            AppLogic.Instance.SetTimeScaleToOne();

            switch (message)
            {
                case PopupPage.cCancel:
                case PopupPage.cExit:
                    break; // Do nothing

                case "ButtonContinue":
                    break; // Do nothing

                case "ButtonGameOver":
                    // 포기하시겠습니까
                    AppLogic.Instance.DestroyGame(false);
                    
                    break;

                case "ButtonReplay":
                    // 다시하시겠습니까
                    AppLogic.Instance.RestartGame();
                    
                    break;
            }
        }

        protected override void OnClick(Button button)
        {
            // Every button hides the popup; its name becomes the message that AfterHide switches
            // on.
            OnHide(button.name);
        }

        #region Privates

        /// <summary>
        /// Runs when either toggle turns on or off. If neither toggle is on, the current track is
        /// left as it is.
        /// </summary>
        private void ChangeMusicType(bool a)
        {
            if (mMusic01.isOn)
            {
                AudioPlayer.Instance.ChangeMusicType(EMusicType.M01);
            }
            else if (mMusic02.isOn)
            {
                AudioPlayer.Instance.ChangeMusicType(EMusicType.M02);
            }
        }

        private void Music(bool a)
        {
            AudioPlayer.Instance.MusicOnOff(a);
            PlayerInfo.Instance.SetMusicOnOff(a);
        }

        private void Effect(bool a)
        {
            AudioPlayer.Instance.SoundOnOff(a);
            PlayerInfo.Instance.SetSoundOnOff(a);
        }

        #endregion Privates
    }
}
