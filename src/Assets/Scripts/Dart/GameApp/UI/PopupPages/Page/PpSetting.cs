/*
 * A settings popup whose toggles turn background music and sound effects on or off through
 * AudioPlayer and save the choice in PlayerInfo. Before each appearance, the toggles are set from
 * the saved values.
 */
using UnityEngine;
using UnityEngine.UI;
using Dart.Utility;
using Dart.Social;

namespace Dart.GameApp
{
    public class PpSetting : PopupPage
    {
        // 배경음악 토글 버튼
        public Toggle mBackgroundMusic;

        // 효과음 토글 버튼
        public Toggle mEffectSound;

        public Toggle mEffectSound2;

        protected override void Awake()
        {
            base.Awake();

            mBackgroundMusic.onValueChanged.AddListener(Music);
            mEffectSound.onValueChanged.AddListener(Effect);
            mEffectSound2.onValueChanged.AddListener(Effect2);
        }

        protected override void BeforeAppear()
        {
            base.BeforeAppear();

            // Assigning isOn fires the listeners only when the state changes; in that case the
            // saved setting is re-applied to AudioPlayer.
            mBackgroundMusic.isOn = PlayerInfo.Instance.GetMusicOn();
            mEffectSound.isOn = PlayerInfo.Instance.GetSoundOn();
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

        private void Effect2(bool a)
        {
        }

        private void LogoutFacebook()
        {
            Debug.Log("Facebook Logout....");
        }



    }

}
