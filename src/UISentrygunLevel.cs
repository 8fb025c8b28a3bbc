/*
 * Draws a turret level as stars, each five levels making one big star and the remainder small
 * stars. Setup redraws every star, while Upgrade only turns on and tweens the star just earned, so
 * it assumes the level rose by one since the last draw. With no big stars the small ones form a
 * row; with one they sit in a two-column grid beside it.
 */
using UnityEngine;

public class UISentrygunLevel : MonoBehaviour
{
    public GameObject[] stars;
    public GameObject[] bigStars;
    
    // level from 0
    void Setup(int level)
    {
        // Level 7 gives one big and two small stars; level 10 gives two big stars and no small
        // ones.
        int bigIdx = level / 5;
        int starIdx = level % 5;
        
        for (int i = 0; i < bigStars.Length; ++i)
        {
            bigStars[i].SetActive(i < bigIdx);
        }
        
        switch (bigIdx)
        {
        case 0:
            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].SetActive(i < starIdx);
                // Row spaced 16 apart from x -32: star 0 at -32, star 4 at 32.
                stars[i].transform.localPosition = new Vector3(-32.0f + 16.0f * i, -8.0f, 0.0f);
            }
            break;
        case 1:
            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].SetActive(i < starIdx);
                // Grid with x alternating 16 and 32, and y -10 for stars 0 and 1, 10 for 2 and 3,
                // 30 for 4.
                stars[i].transform.localPosition = new Vector3(16.0f + 16.0f * (i % 2), -10.0f + 20.0f * (i / 2), 0.0f);
            }
            break;
        case 2:
            // At two big stars every small star is hidden.
            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].SetActive(false);
            }
            break;
        }
    }

    void Upgrade(int level)
    {

        int bigIdx = level / 5;
        int starIdx = level % 5;

        for (int i = 0; i < bigStars.Length; ++i)
        {
            bigStars[i].SetActive(i < bigIdx);
        }

        switch (bigIdx)
        {
        case 0:
            // starIdx 0 here means level 0, which has nothing to animate.
            if (starIdx > 0)
            {
                stars[starIdx - 1].SetActive(true);
                stars[starIdx - 1].transform.localPosition = new Vector3(-32.0f + 16.0f * (starIdx - 1), -8.0f, 0.0f);
                
                UITweener tw = stars[starIdx - 1].GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.Reset();
                    tw.Play(true);
                }
            }
            break;
        case 1:
            if (starIdx > 0)
            {
                stars[starIdx - 1].SetActive(true);
                stars[starIdx - 1].transform.localPosition = new Vector3(16.0f + 16.0f * ((starIdx - 1) % 2), -10.0f + 20.0f * ((starIdx - 1) / 2), 0.0f);

                UITweener tw = stars[starIdx - 1].GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.Reset();
                    tw.Play(true);
                }
            }
            else
            {
                // Reaching a multiple of five, such as level 5, clears the small stars and
                // animates the new big star.
                bigStars[bigIdx - 1].SetActive(true);
                for (int i = 0; i < stars.Length; ++i)
                {
                    stars[i].SetActive(false);
                }

                UITweener tw = bigStars[bigIdx - 1].GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.Reset();
                    tw.Play(true);
                }
            }
            break;
        case 2:
            // Levels 10 to 14 land here; only the second big star is animated.
            bigStars[bigIdx - 1].SetActive(true);
            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].SetActive(false);
            }

            UITweener t = bigStars[bigIdx - 1].GetComponent<UITweener>();
            if (t != null)
            {
                t.Reset();
                t.Play(true);
            }
            break;
        }

    }
}
