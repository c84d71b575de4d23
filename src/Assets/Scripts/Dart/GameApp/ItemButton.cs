/*
 * Item slot button that caches its Button and child Text, and switches between a 1.5x scale for an
 * item in use and the normal scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class ItemButton : MonoBehaviour
    {
        public EItemType mType;
        private Text mItemText;
        private Button mButton;

        /// <summary>
        /// Must run before GetButton or SetItemCount, which read these cached references; GameUi
        /// calls it once in InitButton.
        /// </summary>
        public void Init()
        {
            mButton = GetComponent<Button>();
            mItemText = GetComponentInChildren<Text>();
        }

        public Button GetButton()
        {
            return mButton;
        }

        public void SetDisable()
        {
        }

        public void SetEnable()
        {

        }

        public void SetItemCount(int itemCount)
        {
            mItemText.text = itemCount + string.Empty;
        }

        public void ToBig()
        {
            transform.localScale = new Vector3(1.50f,1.50f,1);
        }
        public void ToNormal()
        {
            transform.localScale = new Vector3(1.00f, 1.00f, 1);
        }
    }
}
