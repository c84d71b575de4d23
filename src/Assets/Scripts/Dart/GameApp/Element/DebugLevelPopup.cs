/*
 * Builds a vertical list of debug lines, one per actor type, when the popup first wakes, and
 * refreshes every line each time the popup is about to appear. Awake sets up the line placed in
 * the scene for the first actor type, sizes the scroll panel from the line height, then clones
 * that line for further actor types.
 */
using Dart.Utility;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class DebugLevelPopup : PopupPage
    {
        public DebugLevelActorLine mActorLine;
        public RectTransform mScrollPanel;

        private List<DebugLevelActorLine> mList = new List<DebugLevelActorLine>();

        protected override void Awake()
        {
            base.Awake();
            mActorLine.Init(EActorType.Zalronix);
            mList.Add(mActorLine);
            float height = (mActorLine.transform as RectTransform).sizeDelta.y;
            height += 20f;
            float scrollHeight = height * EActorTypeInfo.GetZalronixTeamCount();
            // Each step is the raw line height plus a 20-unit gap, and the template is pinned to
            // the panel top. For example, a raw height of 100 gives a step of 120; with 8 actors
            // the panel is 960 tall and the template's y is 480 - 50 = 430.
            mScrollPanel.sizeDelta = new Vector2(mScrollPanel.sizeDelta.x, scrollHeight);
            (mActorLine.transform as RectTransform).anchoredPosition = new Vector2(0f, scrollHeight / 2f - (height - 20) / 2f);
            // Clones take actor type values 1 through 7 and sit one step lower per index.
            for (int i = 1; i <= 7; i++)
            {
                GameObject obj = Instantiate<GameObject>(mActorLine.gameObject);
                obj.transform.SetParent(mScrollPanel);
                obj.transform.localPosition = new Vector3(mActorLine.transform.localPosition.x, mActorLine.transform.localPosition.y - height * i, mActorLine.transform.localPosition.z);
                obj.GetComponent<DebugLevelActorLine>().Init((EActorType)i);
                mList.Add(obj.GetComponent<DebugLevelActorLine>());
            }
        }

        protected override void BeforeAppear()
        {
            base.BeforeAppear();
            for (int i = 0; i < mList.Count; i++)
            {
                mList[i].OnShow();
            }
        }
    }
}
