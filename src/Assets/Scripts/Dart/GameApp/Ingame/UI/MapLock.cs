/*
 * Shows the map's turn indicator: a turn-count text, a fill gauge and an arrow that rotates
 * between 20 degrees for the monster side and 140 degrees for TeamZalronix. OnShow reads the turn
 * count for the player's current navigation stage and resets the gauge and the arrow to the
 * monster angle. ChangeTurnArrow swings the arrow toward the team whose turn begins, using
 * MovingTurnArrow. That swing fills the gauge on a TeamZalronix turn and stops early once
 * GameStatus says it is no longer that team's turn. IsDoingTurnArrow lets other code poll whether
 * a swing is still running.
 */
namespace Dart.GameApp
{
    using Dart.Utility;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class MapLock : MonoBehaviour
    {
        public Image mGage;
        public Image mArrow;
        public Text mTurnCount;

        private const float cZalronixTurnArrowAngle = 140f;
        private const float cMonsterTurnArrowAngle = 20f;

        private bool mIsDoingMovingTurnArrow = false;

        public void OnShow()
        {
            int currentOrder = PlayerInfo.Instance.GetCurrentNavigationOrder();
            Debug.Log("========================================= : " + currentOrder);
            // The stage number comes from the navigation entry at the player's current order, so
            // that order must be a valid index into mNavigations.
            int stageNumber = DataManager.SpotInfo.mNavigations[currentOrder].mNumber;

            Debug.Log("========================================= : " + stageNumber);
            int turnCount = DataManager.StageInfo.GetTurnCount(stageNumber);
            this.ChangeTurnCount(turnCount);
            // Empties the gauge, unless broken-clock time is active, in which case ChangeTurnTimer
            // leaves it as it is.
            this.ChangeTurnTimer(0f);

            this.mArrow.transform.localRotation = Quaternion.identity;
            // Rotation is reset to identity before Rotate, so the angle is absolute rather than
            // added to the previous one.
            this.mArrow.transform.Rotate(Vector3.forward, cMonsterTurnArrowAngle);
        }

        public void ChangeTurnTimer(float percentage)
        {
            // While broken-clock time is active, the gauge fill is frozen at its last value.
            if (GameStatus.IsBrokenClockTime() == false)
            {
                this.mGage.fillAmount = percentage;
            }
        }

        public void ChangeTurnCount(int count)
        {
            // Concatenating with an empty string turns the count into its decimal text.
            this.mTurnCount.text = string.Empty + count;
        }

        public IEnumerator ShowStartAnimation()
        {
            yield return null;
        }

        public IEnumerator ChangeTurnArrowBrokenClock(int turnCount, ETeamType type)
        {
            float percentage = 0f;

            // For any team other than TeamZalronix, the arrow goes from 140 to 20 degrees with
            // EaseOutBack and then back to 140 with EaseOutBounce, about 0.4 s each; for
            // TeamZalronix the coroutine ends at once.
            if (type != ETeamType.TeamZalronix)
            {
                float startAngle = cZalronixTurnArrowAngle;
                float endAngle = cMonsterTurnArrowAngle;

                while (percentage <= 1.0f)
                {
                    percentage = Mathf.Min(percentage, 1.0f);
                    float angle = Easing.EaseOutBack(startAngle, endAngle, percentage);
                    this.mArrow.transform.localRotation = Quaternion.identity;
                    this.mArrow.transform.Rotate(Vector3.forward, angle);
                    yield return null;
                    // Progress is advanced after the yield, so the first frame draws the start
                    // angle; at 60 fps each 0.4 s pass takes about 24 frames.
                    percentage += Time.smoothDeltaTime / 0.4f;
                }

                startAngle = cMonsterTurnArrowAngle;
                endAngle = cZalronixTurnArrowAngle;

                percentage = 0.0f;

                while (percentage <= 1.0f)
                {
                    percentage = Mathf.Min(percentage, 1.0f);
                    float angle = Easing.EaseOutBounce(startAngle, endAngle, percentage);
                    this.mArrow.transform.localRotation = Quaternion.identity;
                    this.mArrow.transform.Rotate(Vector3.forward, angle);
                    yield return null;
                    percentage += Time.smoothDeltaTime / 0.4f;
                }
            }
        }

        public IEnumerator ChangeTurnArrow(int turnCount, ETeamType type)
        {
            this.ChangeTurnCount(turnCount);

            float startAngle;
            float endAngle;
            if (type == ETeamType.TeamZalronix)
            {
                startAngle = MapLock.cMonsterTurnArrowAngle;
                endAngle = MapLock.cZalronixTurnArrowAngle;
            }
            else
            {
                startAngle = MapLock.cZalronixTurnArrowAngle;
                endAngle = MapLock.cMonsterTurnArrowAngle;
            }

            this.mGage.fillAmount = 0f;

            // On a TeamZalronix turn the swing is started without waiting, so the caller's
            // coroutine ends immediately; for other teams the caller waits until the swing is
            // over.
            if (type == ETeamType.TeamZalronix)
            {
                this.StartCoroutine(this.MovingTurnArrow(type, startAngle, endAngle));
            }
            else
            {
                yield return this.StartCoroutine(this.MovingTurnArrow(type, startAngle, endAngle));
            }
        }

        private IEnumerator MovingTurnArrow(ETeamType type, float startAngle, float endAngle)
        {
            this.mIsDoingMovingTurnArrow = true;

            float percentage = 0.0f;

            // The loop also ends as soon as IsMyTurn(type) is false, which can leave the arrow at
            // an angle partway through the swing.
            while (percentage <= 1.0f && GameStatus.IsMyTurn(type))
            {
                percentage = Mathf.Min(percentage, 1.0f);
                float angle = Easing.EaseOutBounce(startAngle, endAngle, percentage);

                if (type == ETeamType.TeamZalronix)
                {
                    // The gauge tracks the swing's progress only on a TeamZalronix turn.
                    this.mGage.fillAmount = percentage;
                }

                this.mArrow.transform.localRotation = Quaternion.identity;
                this.mArrow.transform.Rotate(Vector3.forward, angle);
                yield return null;
                percentage += Time.smoothDeltaTime / 0.65f;
            }

            this.mIsDoingMovingTurnArrow = false;

            // The dust, piece and star effects appear only when a TeamZalronix swing finishes
            // while it is still that team's turn, with small downward offsets and pulled forward
            // on z.
            if (type == ETeamType.TeamZalronix && GameStatus.IsMyTurn(type))
            {
                EffectManager.ShowEffect(EEffectType.TurnAlarmDust, null, this.transform.position + new Vector3(0f, 0f, -2f));
                EffectManager.ShowEffect(EEffectType.TurnAlarmDustPiece, null, this.transform.position + new Vector3(0f, -25f, -1f));
                EffectManager.ShowEffect(EEffectType.TurnAlarmStar, null, this.transform.position + new Vector3(0f, -30f, -1f));
            }
        }

        public bool IsDoingTurnArrow()
        {
            return this.mIsDoingMovingTurnArrow;
        }
    }
}
