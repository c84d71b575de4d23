/*
 * An exit popup. After the base click handling, the button whose name equals cConfirm quits the
 * application.
 */
using Dart.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Dart.GameApp
{
    class PpExit : PopupPage
    {
        public Text mTxtDescription;
        public Button mBtnCancel;
        public Button mBtnPublish;
        public Button mBtnExit;

        protected override void OnClick(Button button)
        {
            base.OnClick(button);

            if (button.name.Equals(cConfirm))
            {
                Application.Quit();
            }
            else if (button.name.Equals("ButtonSave"))
            {
            }
        }
    }
}
