/*
 * A selectable egg tile that shows an actor's texture, level and level bar. Clicking it flips a
 * highlight image and reports the actor and the new state to the IEggClickable given in Ready. The
 * highlight's enabled flag is the only record of selection.
 */
using Dart.GameApp;
using Dart.Utility;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    //해치할 알을 선택하는 컴포넌트
    public class EggSelectBox : MonoBehaviour
    {
        public RawImage mCharacterImage;
        public Image mLevelBar;
        public Text mLevel;
        public Image mSelected;

        Vector2 mOriginalSize;
        IEggClickable mListener;

        EActorType mActorType;

        void Awake()
        {
            // Captures the prefab's bar size as the full width before Ready scales it.
            mOriginalSize = mLevelBar.rectTransform.sizeDelta;
        }

        void Start()
        {
            // Requires a Button component on the same GameObject.
            Button b = gameObject.GetComponent<Button>();
            b.onClick.AddListener(Select);
        }

        void Select()
        {
            // Flips first, so the listener receives the new state.
            mSelected.enabled = !mSelected.enabled;
            mListener.OnClick(mActorType, mSelected.enabled);
        }

        //외부에서 프리팹 생성 후 초기화 해준다.
        public void Ready(EActorType actorType, IEggClickable clickable)
        {
            mActorType = actorType;
            mListener = clickable;
            mCharacterImage.texture = AppLogic.Instance.mZalronixTeamTextures[(int)actorType];

            int level = PlayerInfo.Instance.GetLevel(actorType);
            this.mLevel.text = level + "";

            // The bar width is this fraction of the captured width, capped at 1.
            float p = PlayerInfo.Instance.GetRemainPercentageToNextLevel(actorType);
            SetLevelBarSize(p);
            // Each Ready call starts the tile unselected.
            mSelected.enabled = false;
        }

        void SetLevelBarSize(float percentage)
        {
            percentage = Mathf.Min(1, percentage);
            Vector2 v = mOriginalSize;
            v.x = mOriginalSize.x * percentage;
            mLevelBar.rectTransform.sizeDelta = v;
        }

        public bool IsSelected()
        {
            return mSelected.enabled;
        }

        public EActorType GetActorType()
        {
            return mActorType;
        }
    }
}
