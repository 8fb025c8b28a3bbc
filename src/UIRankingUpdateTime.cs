/*
 * Counts down on a label to the next ranking update, measured from the server's currentTime. Each
 * enable restarts the countdown, and the label switches to an end text at zero.
 */
using UnityEngine;
using System.Collections;

public class UIRankingUpdateTime : MonoBehaviour
{
    UILabel _label;

#region MonoBehaviour
    void Awake()
    {
        _label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        StopCoroutine("UpdateRankingTime");

        System.TimeSpan timeDiff = ZombieServer.instance.rankingUpdateTime - ZombieServer.instance.currentTime;

        StartCoroutine("UpdateRankingTime", (float)timeDiff.TotalSeconds);
    }
#endregion

    System.Collections.IEnumerator UpdateRankingTime(double remainTime)
    {
        // The label is first written when the whole seconds differ from 0, and after that once per
        // whole second.
        int prevTime = 0;
        float startTime = Time.realtimeSinceStartup;

        while(remainTime > 0)
        {
            // Uses real time, so a changed time scale does not speed up or slow down the
            // countdown, and a negative step is treated as zero.
            float rs = Time.realtimeSinceStartup;
            float deltaTime = rs - startTime;
            startTime = rs;

            remainTime -= Mathf.Max(0f, deltaTime);
            int time = (int)remainTime;

            if(prevTime != time)
            {
                // Example: 90061 seconds splits into 1 day, 1 hour, 1 minute and 1 second.
                int day = time / 86400;
                int hour = (time%86400) / 3600;
                int minute = (time%3600) / 60;
                int secound = (time%60);

                _label.text = string.Format(Localization.instance.Get("RankingUpdateTime"), day, hour, minute, secound);

                prevTime = time;
            }

            yield return null;
        }

        _label.text = Localization.instance.Get("RankingUpdateTimeEnd");
    }
}
