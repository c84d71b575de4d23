/*
 * The intro screen page. The constructor finds the intro UI and wires both its start button and
 * the whole-screen button to open the lobby. OnShow activates the intro UI, plays a star effect on
 * the start button, applies the saved music and sound settings, and starts the background music.
 * The back key brings up the quit popup instead of leaving the page.
 */
namespace Dart.GameApp
{
    using Dart.Utility;
    using UnityEngine;
    using UnityEngine.UI;


    public class IntroPage : IPage
    {
        private Transform mButtonTransform;
        [SerializeField]
        private Transform mButtonGameStartTransform;

        public IntroPage()
        {
            this.mButtonGameStartTransform = AppLogic.Instance.GetIntroUiTransform().Find("GameStartButton");
            Button startButton = this.mButtonGameStartTransform.GetComponent<Button>();
            // The start button's listeners are cleared before adding this page's handler, so
            // constructing another IntroPage does not stack a second call on it.
            startButton.onClick.RemoveAllListeners();
            startButton.onClick.AddListener(() =>
            {
                this.HandleButton(startButton); 
            });

            this.mButtonTransform = AppLogic.Instance.GetIntroUiTransform();

            // The intro root itself carries a Button, so a tap anywhere on the screen also counts
            // as a start.
            Button screenWholeButton = this.mButtonTransform.GetComponent<Button>();
            screenWholeButton.onClick.AddListener(() =>
            {
                this.HandleButton(screenWholeButton);
            });
        }

        public void OnShow()
        {
            Miscellaneous.SetActive(AppLogic.Instance.GetIntroUiTransform(), true);
            // The star effect is attached to the start button's transform, with an offset of -1 on
            // z.
            EffectManager.ShowEffect(EEffectType.TurnAlarmStar, this.mButtonGameStartTransform, new Vector3(0.0f, 0.0f, -1.0f));

            AudioPlayer.Instance.MusicOnOff(PlayerInfo.Instance.GetMusicOn());
            AudioPlayer.Instance.SoundOnOff(PlayerInfo.Instance.GetSoundOn());
            AudioPlayer.Instance.PlayMusic(EAudioMusic.Bgm);
        }

        public void OnHide(string message)
        {
            Miscellaneous.SetActive(AppLogic.Instance.GetIntroUiTransform(), false);
        }

        public void OnDestroy()
        {
        }

        public void OnPreviousKey()
        {
            AppLogic.Instance.ShowQuitPopup();
        }

        public void OnRefresh()
        {
        }

        /// <summary>
        /// Whichever button is pressed, the result is the same call to GoLobby.
        /// </summary>
        private void HandleButton(Button b)
        {
            AppLogic.Instance.GoLobby();
        }
    }
}
