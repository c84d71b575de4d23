/*
 * A map marker. Awake caches its RectTransform and the BumperCar child image. SetPosition moves
 * the marker and draws it above its siblings. ChangeDir flips the child horizontally: scale x is 1
 * for left and -1 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class Vehicle : MonoBehaviour
    {
        public Image mPhoto;
        private Image mVehicle;

        public Image mFrame;

        private RectTransform mTransform;

        void Awake()
        {
            mTransform = transform as RectTransform;
            // Needs a direct child named BumperCar that carries an Image.
            mVehicle = transform.Find("BumperCar").GetComponent<Image>();
        }

        public void SetPosition(Vector2 postion)
        {
            mTransform.anchoredPosition = postion;
            // In a UI canvas, the last sibling renders on top.
            mTransform.SetAsLastSibling();
        }

        public void ChangeDir(bool left)
        {
            if (left)
            {
                mVehicle.rectTransform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                mVehicle.rectTransform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }

        public Vector2 GetPosition()
        {
            RectTransform rect = transform as RectTransform;
            return rect.anchoredPosition;
        }

        public void SetAtLastSibling()
        {
            mTransform.SetAsLastSibling();
        }
    }
}
