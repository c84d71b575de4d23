/*
 * A message box popup that fills its message panel from Social.Message's list before each
 * appearance and flushes the panel after hiding.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpMessageBox : PopupPage
    {
        public SubMessagePanel mMessagePanel;

        public SubGiftPanel mGiftPanel;

        protected override void BeforeAppear()
        {
            mMessagePanel.FillMessage(Social.Message.GetMessageList());

            base.BeforeAppear();
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            mMessagePanel.FlushMessage();
        }
    }
}
