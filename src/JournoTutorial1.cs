using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Journalist undo hint. The puzzle spawns it when the locked lines reach a layout that cannot be
/// solved; a finger wiggles over the date-pip strip (the object named JournHSS) until the player
/// changes the pip, which records the tutorial "Journ1" as done.
/// </summary>
public class JournoTutorial1 : MonoBehaviour
{
    public SpriteRenderer FingerSprite;
    public bool bugOutFlag;

    void Start()
    {
        if (!Application.isMobilePlatform)
        {
            FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
        }
        FingerSprite.SetA(0f);
        if (ThePlayer.Get().HasDoneTutorial("Journ1"))
        {
            DestroyImmediate(gameObject);
            return;
        }
        StartCoroutine(DoTheWiggle());
        // The handler unsubscribes itself, so only the first pip change counts.
        EventPublisher.Get().PipChange += JournoTutorialPipChange;
    }

    private void JournoTutorialPipChange(object sender, EventArgs e)
    {
        ThePlayer.Get().SetTutorialDone("Journ1");
        bugOutFlag = true;
        EventPublisher.Get().PipChange -= JournoTutorialPipChange;
    }

    /// <summary>
    /// The strip's parent pops up from 4 units below, then the finger swipes right, left and right
    /// 1.8 units under the strip, every 3 seconds, until the pip changes.
    /// </summary>
    private IEnumerator DoTheWiggle()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject hss = GameObject.Find("JournHSS");
        Vector3 pipCenter = hss.transform.position + new Vector3(0f, -1.8f, 0f);
        Vector3 right = pipCenter + new Vector3(1f, 0f, 0f);
        Vector3 left = pipCenter + new Vector3(-1f, 0f, 0f);
        hss.transform.parent.DOPunchScale(new Vector3(16f, 16f, 16f), 1f, 6, 0f);
        hss.transform.parent.position += new Vector3(0f, -4f, 0f);
        hss.transform.parent.DOMove(Vector3.up * 4f, 0.5f).SetRelative();
        FingerSprite.transform.localScale *= 1.5f;
        FingerSprite.transform.DOPunchScale(new Vector3(30f, 30f, 30f), 0.6f, 6, 0f);
        while (true)
        {
            FingerSprite.transform.position = left;
            FingerSprite.DOFade(1f, 0.1f);
            FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine);
            FingerSprite.transform.DOMove(left, 0.75f).SetEase(Ease.InOutSine).SetDelay(0.75f);
            FingerSprite.transform.DOMove(right, 0.75f).SetEase(Ease.InOutSine).SetDelay(1.5f);
            FingerSprite.DOFade(0f, 0.1f).SetDelay(2.25f);
            float timeWaiting = 0f;
            while (timeWaiting < 3f)
            {
                if (bugOutFlag)
                {
                    FingerSprite.DOFade(0f, 0.3f);
                    Destroy(gameObject, 1f);
                    yield break;
                }
                timeWaiting += Time.deltaTime;
                yield return 0;
            }
        }
    }
}
