/*
 * Base component for a button on the challenge map. Init caches its Button and first child Text.
 * Show records the position, navigation and display numbers, reparents and places the object, and
 * hooks OnClick. Subclasses set the spot and clear types in Awake and override OnClick,
 * ChangeState and the show animation; Hide unhooks the click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{

    [ExecuteInEditMode]
    public class BaseMapButton : MonoBehaviour
    {
        protected ESpotType mSpotType;
        protected EClearType mClearType;

        protected int mPositionOrder;
        protected int mNavigationOrder;
        protected int mNumber;

        protected Button mButton;
        protected Text mNumberPanel;

        public ESpotType SpotType { get { return mSpotType; } }
        public EClearType ClearType { get { return mClearType; } }

        public int PositionOrder { get { return mPositionOrder; } }
        public int NavigationOrder { get { return mNavigationOrder; } }
        public int Number { get { return mNumber; } }

        /// <summary>
        /// The object must carry a RectTransform, or the cast yields null and these properties
        /// throw.
        /// </summary>
        public Vector2 AnchoredPos { get { return (this.transform as RectTransform).anchoredPosition; } }
        public RectTransform RectTransform { get { return (this.transform as RectTransform); } }

        public float PosY { get { return this.transform.localPosition.y; } }

        /// <summary>
        /// Must run before Show; without it both fields stay null, and Show neither hooks clicks
        /// nor writes the number.
        /// </summary>
        public void Init()
        {
            mButton = GetComponent<Button>();
            mNumberPanel = GetComponentInChildren<Text>();
        }

        public virtual void Show(int positionOrder, int navigationOrder, int number, Transform parent, Vector3 localPosition)
        {
            mPositionOrder = positionOrder;
            mNavigationOrder = navigationOrder;
            mNumber = number;

            transform.SetParent(parent);
            transform.localPosition = localPosition;

            if (mButton != null)
            {
                // Each Show adds one listener and each Hide removes one, so calling Show twice
                // without Hide makes a click call OnClick twice.
                mButton.onClick.AddListener(OnClick);
            }

            if (mNumberPanel != null)
            {
                mNumberPanel.text = mNumber + string.Empty;
            }
        }

        public virtual IEnumerator ShowWithAnim(int positionOrder, int navigationOrder, int number, Transform parent, Vector3 localPosition)
        {
            // The base version shows at once and then waits one frame.
            Show(positionOrder, navigationOrder, number, parent, localPosition);
            yield return null;
        }

        public virtual void Hide()
        {
            if (mButton != null)
            {
                mButton.onClick.RemoveListener(OnClick);
            }
        }

        protected virtual void OnClick() { }

        public virtual void ChangeState() { }
    }
}
