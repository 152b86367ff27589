/*
 * Three one-shot tutorial hints each loop a fading pointer animation until the player performs one
 * action, then fade out and remove themselves. Each class hides its sprites on Start and destroys
 * itself at once if the save already holds its tutorial key. Otherwise it starts DoTheWiggle and
 * subscribes a handler to one EventPublisher event. The handler records completion, sets
 * bugOutFlag and unsubscribes. The coroutine polls that flag every frame and, once it is set,
 * starts the fade and a delayed Destroy. On non-mobile platforms the finger sprite is swapped for
 * a mouse sprite.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hint shown until the alchemist first moves; its completion key is "Alch1".
/// </summary>
public class AlchTutorial1 : MonoBehaviour
{
    public SpriteRenderer FingerSprite;
    /// <summary>
    /// Set by the event handler and polled each frame by DoTheWiggle; the field is public, so
    /// setting it from elsewhere also ends the hint, but without saving completion.
    /// </summary>
    public bool bugOutFlag;
    // Start is called before the first frame update
    void Start()
    {
        if (Application.isMobilePlatform == false)
        {
            FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
        }

        // Starts fully transparent so nothing shows during the 4-second delay before the first
        // cycle.
        FingerSprite.SetA(0f);
        if (ThePlayer.Get().HasDoneTutorial("Alch1"))
        {
            // Destroyed before subscribing, so a finished tutorial never listens to the event or
            // starts the coroutine.
            DestroyImmediate(this.gameObject);
            return;
        }
        StartCoroutine(DoTheWiggle());
        EventPublisher.Get().AlchemistMove += this.AlchTutorial1_AlchemistMove;

    }

    /// <summary>
    /// A move in any direction counts; unsubscribing keeps later moves from calling this again.
    /// </summary>
    private void AlchTutorial1_AlchemistMove(object sender, EventArgs<MoveDirection> e)
    {
        ThePlayer.Get().SetTutorialDone("Alch1");
        bugOutFlag = true;
        EventPublisher.Get().AlchemistMove -= this.AlchTutorial1_AlchemistMove;

    }

    /// <summary>
    /// Each cycle places the pointer at x -1.5, fades it in over 0.2 s, slides it 4 units right
    /// over 1.5 s and fades it out 0.1 s after the slide. The cycle repeats every 2 s. The wait is
    /// counted frame by frame so the flag is checked each frame. Once the flag is set, the pointer
    /// fades over 0.3 s and the object is destroyed 1 s later, which leaves time for the fade to
    /// finish.
    /// </summary>
    private IEnumerator DoTheWiggle()
    {
        yield return new WaitForSeconds(4f);
        while (true)
        {
            FingerSprite.transform.position = new Vector3(-1.5f, -0.3f, 0f);
            FingerSprite.DOFade(1f, 0.2f);
            FingerSprite.transform.DOMove(new Vector3(2.5f, -0.3f, 0f), 1.5f).SetEase(Ease.InOutSine);
            FingerSprite.DOFade(0f, 0.1f).SetDelay(1.5f);

            float timeToWait = 2.0f;
            float timeWaiting = 0f;
            while (timeWaiting < timeToWait)
            {
                if (bugOutFlag)
                {
                    FingerSprite.DOFade(0f, 0.3f);
                    Destroy(this.gameObject, 1f);
                    yield break;
                }
                timeWaiting += Time.deltaTime;
                // Yielding 0 resumes on the next frame, the same as yielding null.
                yield return 0;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}




/// <summary>
/// Hint for activating a deposit, with completion key "Alch2"; it works like AlchTutorial1 but with
/// an upward swipe.
/// </summary>
public class AlchTutorial2 : MonoBehaviour
{
    public SpriteRenderer FingerSprite;
    public bool bugOutFlag;

    // Start is called before the first frame update
    void Start()
    {
        FingerSprite.SetA(0f);

        if (Application.isMobilePlatform == false)
        {
            FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
        }
        if (ThePlayer.Get().HasDoneTutorial("Alch2"))
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        StartCoroutine(DoTheWiggle());
        EventPublisher.Get().DepositActivated += this.AlchTutorialDepositActivated;
    }

    /// <summary>
    /// Any deposit activation dismisses the hint, but completion is only saved when the active
    /// puzzle's PuzzleIndex is 2, so on other puzzles HasDoneTutorial stays false and the hint
    /// shows again the next time Start runs.
    /// </summary>
    private void AlchTutorialDepositActivated(object sender, EventArgs e)
    {
        bugOutFlag = true;
        if (GameObject.FindObjectOfType<PuzzleControllerBase>().CurrentPuzzleDefinition.PuzzleIndex == 2)
        {
            ThePlayer.Get().SetTutorialDone("Alch2");
        }
        EventPublisher.Get().DepositActivated -= this.AlchTutorialDepositActivated;
    }

    /// <summary>
    /// After a 0.5 s delay, each cycle starts the pointer at (0, -0.5), fades it in over 0.1 s,
    /// raises it 3.5 units in 1 s with OutCirc easing, fades it out at 1 s and repeats every 1.5 s.
    /// </summary>
    private IEnumerator DoTheWiggle()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            FingerSprite.transform.position = new Vector3(0f, -0.5f, 0f);

            FingerSprite.DOFade(1f, 0.1f);
            FingerSprite.transform.DOMove(new Vector3(0f, 3f, 0f), 1f).SetEase(Ease.OutCirc);
            FingerSprite.DOFade(0f, 0.1f).SetDelay(1f);

            float timeToWait = 1.5f;
            float timeWaiting = 0f;
            while (timeWaiting < timeToWait)
            {
                if (bugOutFlag)
                {
                    FingerSprite.DOFade(0f, 0.3f);
                    Destroy(this.gameObject, 1f);
                    yield break;
                }
                timeWaiting += Time.deltaTime;
                yield return 0;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}


/// <summary>
/// Hint for changing pips, with key "Alch3"; it also bounces the AlchHSS object into view and,
/// after several cycles, slides in darkeners above and below.
/// </summary>
public class AlchTutorial3 : MonoBehaviour
{
    public SpriteRenderer FingerSprite;
    public SpriteRenderer BottomDarkener;
    public SpriteRenderer UpperDarkener;
    public bool bugOutFlag;
    // Start is called before the first frame update
    void Start()
    {
        // The world position is hard-coded here rather than taken from where the object was
        // placed.
        transform.position = new Vector3(0f, 26.7f, -99f);
        if (Application.isMobilePlatform == false)
        {
            FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
        }

        FingerSprite.SetA(0f);
        BottomDarkener.SetA(0f);
        UpperDarkener.SetA(0f);
        if (ThePlayer.Get().HasDoneTutorial("Alch3"))
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        Debug.Log("Waking up i am " + this.name);
        StartCoroutine(DoTheWiggle());
        EventPublisher.Get().PipChange += this.AlchTutorialPipChange;
    }

    private void AlchTutorialPipChange(object sender, EventArgs e)
    {
        ThePlayer.Get().SetTutorialDone("Alch3");
        bugOutFlag = true;
        EventPublisher.Get().PipChange -= this.AlchTutorialPipChange;
    }

    /// <summary>
    /// Requires a scene object named "AlchHSS" that has a parent transform.
    /// </summary>
    private IEnumerator DoTheWiggle()
    {
        yield return new WaitForSeconds(0.5f);

        GameObject hss = GameObject.Find("AlchHSS");
        // The sweep points lie 1.8 below AlchHSS and 1 unit to either side; for example, with hss
        // at (0, 5), left is (-1, 3.2) and right is (1, 3.2).
        Vector3 pipCenter = hss.transform.position + new Vector3(0f, -1.8f, 0f);
        Vector3 right = pipCenter + new Vector3(1f, 0f, 0f);
        Vector3 left = pipCenter + new Vector3(-1f, 0f, 0f);


        // The parent is dropped 4 units and tweened back up 4 over 0.5 s, so it bounces in and
        // ends where it started, which matches the sweep points computed above.
        hss.transform.parent.DOPunchScale(new Vector3(16f, 16f, 16f), 1f, 6, 0f);
        hss.transform.parent.position += new Vector3(0f, -4f, 0f);
        hss.transform.parent.DOMove(Vector3.up * 4f, 0.5f).SetRelative();

        // The pointer is enlarged 1.5x for the rest of its life, then given a punch-scale pop.
        FingerSprite.transform.localScale *= 1.5f;
        FingerSprite.transform.DOPunchScale(new Vector3(30f, 30f, 30f), 0.6f, 6, 0f);


        int timesAround = 0;

        while (true)
        {
            // Each cycle sweeps right, left and right again in 0.75 s legs, fades out at 2.25 s
            // and lasts 3 s in total.
            FingerSprite.transform.position = left;

            FingerSprite.DOFade(1f, 0.1f);
            FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine);
            FingerSprite.transform.DOMove(left, 0.75f).SetEase(Ease.InOutSine).SetDelay(0.75f);
            FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine).SetDelay(1.5f);
            FingerSprite.DOFade(0f, 0.1f).SetDelay(2.25f);

            float timeToWait = 3.0f;
            float timeWaiting = 0f;
            while (timeWaiting < timeToWait)
            {
                if (bugOutFlag)
                {
                    FingerSprite.DOFade(0f, 0.3f);
                    Destroy(this.gameObject, 1f);

                    UpperDarkener.DOFade(0f, 0.3f);
                    BottomDarkener.DOFade(0f, 0.3f);
                    Destroy(this.gameObject, 1f);
                }
                timeWaiting += Time.deltaTime;
                yield return 0;
            }
            Debug.Log("tiemsaround " + timesAround);
            // timesAround counts finished cycles, so this runs once, after the fifth cycle, about
            // 0.5 + 5 × 3 = 15.5 s after the coroutine starts.
            if (timesAround == 4)
            {
                float darkMan = 2f;


                // Each darkener jumps 2 units away from the centre, then slides back over 0.5 s
                // while fading to 0.9 alpha, so the two close in around the hint.
                BottomDarkener.transform.Translate(0f, -darkMan, 0f);
                UpperDarkener.transform.Translate(0f, darkMan, 0f);
                BottomDarkener.transform.DOMove(Vector3.up * darkMan, 0.5f).SetRelative();
                BottomDarkener.DOFade(0.9f, 0.4f);
                UpperDarkener.transform.DOMove(Vector3.down * darkMan, 0.5f).SetRelative();
                UpperDarkener.DOFade(0.9f, 0.4f);
            }

            timesAround++;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
