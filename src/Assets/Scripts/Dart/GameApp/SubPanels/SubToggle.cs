/*
 * Keeps a row of toggles and their panels in step: each toggle change activates the panel at that
 * toggle's index and deactivates the rest.
 */
using Dart.GameApp;
using Dart.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Dart.GameApp
{
    public class SubToggle : MonoBehaviour
    {
        public Toggle[] mToggles;
        public GameObject[] mPanels;

        void Awake()
        {
            for (int i = 0; i < mToggles.Length; i++)
            {
                mToggles[i].onValueChanged.RemoveAllListeners();
                int index = i;
                // index is copied per iteration so each handler reports its own toggle.
                mToggles[i].onValueChanged.AddListener((value) => ValueChanged(value, index));
            }

            mToggles[0].isOn = true;
            // Covers the case where toggle 0 was already on, so no change event fired to activate
            // its panel.
            mPanels[0].SetActive(true);
        }

        private void ValueChanged(bool isOn, int index)
        {
            // isOn is not read: the panel shown belongs to whichever toggle fired last, whether it
            // turned on or off.
            for (int i = 0; i < mPanels.Length; i++)
            {
                mPanels[i].SetActive(index == i);
            }
        }

        public void SetValue(int index)
        {
            // Iterates by panel count, so there must be at least as many toggles as panels. Other
            // toggles are turned off before the target turns on, so the target's event comes last
            // and its panel stays active.
            for (int i = 0; i < mPanels.Length; i++)
            {
                if (mToggles[i].isOn && i != index)
                {
                    mToggles[i].isOn = false;
                }
            }

            if (!mToggles[index].isOn)
            {
                mToggles[index].isOn = true;
            }
        }





    }
}
