/*
 * A toast popup that sizes itself to its text. OnShow sets the label and fits the label to the
 * text's preferred size. It sizes the popup to that plus 60 by 80 of padding, then shows it. For
 * example, text measuring 200 by 40 gives a 260 by 120 popup.
 */
using Dart.GameApp;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class PpToast : PopupPage
    {
        public Text mText;

        private void SetText(string text)
        {
            mText.text = text;

            float width = mText.preferredWidth;
            float height = mText.preferredHeight;

            ((RectTransform)transform).sizeDelta = new Vector2(width + 60, height + 80);
            // The label gets exactly the text's preferred size, so the padding is split around it
            // inside the popup.
            mText.rectTransform.sizeDelta = new Vector2(width, height);
        }

        public void OnShow(string text, float lifeTime)
        {
            SetText(text);
            OnShow();
        }

        // 물리이동 방지
        public override void OnPreviousKey()
        {
        }
    }

}
