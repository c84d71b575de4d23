/*
 * A generic yes/no popup. SetData stores a listener, the texts and an opaque caller value. After
 * the popup hides, the listener gets that value back along with whether the hide message equals
 * cConfirm.
 */
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpConfirm : PopupPage
    {
        public Text mTitle;
        public Text mDescription;

        private object mAppData;
        private IConfirmPopupListener mListener;

        public void SetData(IConfirmPopupListener listener, string title, string description, object appData)
        {
            mListener = listener;
            mTitle.text = title;
            mDescription.text = description;
            mAppData = appData;
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);
            bool confirm = cConfirm.Equals(message);
            mListener.ReceiveMessage(mAppData, confirm);
        }
    }
}
