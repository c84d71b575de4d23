/*
 * A popup that sets its own Image to the mPurchaseNo sprite at native size and freezes time when
 * it appears. It hides on any button, and after hiding it reports false to the listener given to
 * SetData, with the key "PpPurchasePotion".
 */
using UnityEngine;
using Dart.GameApp;
using Dart.Utility;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpPurchasePotion : PopupPage
    {

        [SerializeField]
        private Sprite mPurchaseNo;
        private IConfirmPopupListener mListener;
        public void SetData(IConfirmPopupListener listener)
        {
            mListener = listener;
        }

        // Use this for initialization
        private void Start()
        {
            ChangePanel();
        }

        protected override void AfterAppear()
        {
            // The sprite is set again on each appearance, not only in Start.
            ChangePanel();
            base.AfterAppear();

            AppLogic.Instance.SetTimeScaleToZero();
        }

        private void ChangePanel()
        {
            GetComponent<Image>().sprite = mPurchaseNo;
            GetComponent<Image>().SetNativeSize();
        }

        protected override void BeforeHide(string message)
        {
            base.BeforeHide(message);
        }

        protected override void AfterHide(string message)
        {
            base.AfterHide(message);

            // Always reports false. SetData must have been called before the first hide.
            mListener.ReceiveMessage("PpPurchasePotion", false);
        }

        protected override void OnClick(Button button)
        {
            OnHide(button.name);
        }

        public override void OnRefresh()
        {
            base.OnRefresh();
        }
    }

}
