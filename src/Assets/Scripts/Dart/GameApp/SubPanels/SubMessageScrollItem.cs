/*
 * One message row. Set fills it with the sender's photo and name and the message sprite, then
 * places it. Its receive button hands the stored message back to the owning SubMessagePanel.
 */
using Dart.Social;
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubMessageScrollItem : MonoBehaviour
    {
        public RawImage mPhotoImage;
        public Image mMessageImage;
        public Text mName;
        public UIButton mButtonReceive;

        SubMessagePanel mSubMessagePanel;
        Message mMessage;
  
        private void Start()
        {
            // Clearing listeners first leaves exactly one receive handler bound.
            mButtonReceive.onClick.RemoveAllListeners();
            mButtonReceive.onClick.AddListener(this.OnButtonReceiveClick);
        }

        public void Set(SubMessagePanel panel, Message message, int rowIndex, Vector2 localPosition)
        {
            this.mSubMessagePanel = panel;
            this.mMessage = message;
            this.mPhotoImage.texture = message.mFrom.GetPhoto();
            this.mMessageImage.sprite = message.mMessageSprite;
            this.mName.text = message.mFrom.mName;
            RectTransform recttransform = this.transform as RectTransform;
            // The row is placed at the position computed by the panel.
            recttransform.anchoredPosition = localPosition;
        }

        void OnButtonReceiveClick()
        {
            // The panel, not the row, applies the reward, so Set must have run first.
            this.mSubMessagePanel.OnMessageClick(this, this.mMessage);
        }
    }
}
