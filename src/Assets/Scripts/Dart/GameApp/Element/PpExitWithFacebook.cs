/*
 * An exit popup shown after a new best level. SetLevel stores the level and writes it into the
 * description. The quit button closes the application; the confirm button logs, shows the loading
 * icon and builds a message text containing the level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpExitWithFacebook : PopupPage
    {
        public Text mTxtDescription;
        public Button mBtnQuit;
        public Button mBtnPublish;

        private int mLevel;

        public void SetLevel(int level)
        {
            mLevel = level;
            mTxtDescription.text = "최고레벨(" + level + ")을 경신 했습니다.!\n 친구들과 공유하시고 종료하시겠습니까? ";
        }

        protected override void OnClick(Button button)
        {
            base.OnClick(button);

            if (button.name.Equals("ButtonQuit"))
            {
                Application.Quit();
            }
            else if (button.name.Equals(cConfirm))
            {
                Debug.Log("퍼블리싱...");
                AppLogic.Instance.ShowLoadingIcon(); //로딩창 띄움
                string message = "팅보와 알까리 최고 레벨(" + mLevel + ")을 경신했어요~";
            }
        }
    }
}
