/*
 * Base popup behaviour. Awake wires every child Button, inactive ones included, to OnClick, which
 * routes by the button's GameObject name. OnShow registers the popup with AppLogic, activates it,
 * then runs the appear hooks in order. OnHide runs BeforeHide while the popup is still active,
 * then deactivates and unregisters it, and calls AfterHide last. Subclasses override these hooks
 * or OnButtonConfirm to change what happens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    /// <summary>
    /// 모든 팝업의 기본: 자식 버튼 연결, 보이기/숨기기 순서, 확인/취소/닫기/이전키 처리
    /// </summary>
    public class PopupPage : MonoBehaviour, IPage
    {
        // 프리팹의 버튼 이름이기도 함
        public const string cConfirm = "ButtonConfirm";
        public const string cCancel = "ButtonCancel";
        public const string cExit = "ButtonExit";
        /// <summary>
        /// This is not a button name; it is the message OnPreviousKey passes to OnHide.
        /// </summary>
        public const string cPreviouseKey = "PreviousKey";

        protected virtual void Awake()
        {
            foreach (Button button in GetComponentsInChildren<Button>(true))
            {
                // Each listener passes the button it was added to, so OnClick can read that
                // button's name.
                Button target = button;
                button.onClick.AddListener(() => OnClick(target));
            }
        }

        public virtual void OnShow()
        {
            AppLogic.Instance.AddPopup(this);
            gameObject.SetActive(true);

            BeforeAppear();
            AfterAppear();
        }

        public virtual void OnHide(string message)
        {
            BeforeHide(message);
            gameObject.SetActive(false);
            AppLogic.Instance.RemovePopup(this);

            // By this point the popup is inactive and no longer registered with AppLogic.
            AfterHide(message);
        }

        protected virtual void BeforeAppear()
        {
        }

        protected virtual void AfterAppear()
        {
        }

        protected virtual void BeforeHide(string message)
        {
        }

        protected virtual void AfterHide(string message)
        {
        }

        protected virtual void OnClick(Button button)
        {
            // Names matching none of the constants are ignored here, so a subclass has to override
            // this method to handle its other buttons.
            switch (button.name)
            {
                case cConfirm:
                    OnButtonConfirm();
                    break;
                case cCancel:
                case cExit:
                    OnHide(button.name);
                    break;
            }
        }

        protected virtual void OnButtonConfirm()
        {
            OnHide(cConfirm);
        }

        public virtual void OnPreviousKey()
        {
            OnHide(cPreviouseKey);
        }

        public virtual void OnRefresh()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
