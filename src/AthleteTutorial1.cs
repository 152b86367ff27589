/*
 * Runs a one-time hint over the first athlete dial and retires it as soon as a pip changes. Start
 * switches the sprite to the mouse art on non-mobile platforms and hides it; if the tutorial is
 * already recorded, it destroys the object before subscribing, and otherwise it starts the
 * coroutine and listens for pip changes. The handler records the tutorial, sets bugOutFlag and
 * unsubscribes, while the coroutine polls that flag every frame and fades the hint out when it
 * sees it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Finger hint for the first athlete board: a pointer that swipes up and down over the first dial
/// until the player turns any dial (a pip change), then fades and destroys itself.
/// </summary>
public class AthleteTutorial1 : MonoBehaviour
{
    public SpriteRenderer FingerSprite;
    public bool bugOutFlag;

    void Start()
    {
        if (Application.isMobilePlatform == false)
        {
            FingerSprite.sprite = SpriteLocator.Get().GetSpriteByName("MouseNotifier");
        }
        FingerSprite.SetA(0f);
        if (ThePlayer.Get().HasDoneTutorial("Athlete1"))
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        StartCoroutine(DoTheWiggle());
        EventPublisher.Get().AthletePipChange += this.AthleteTutorialPipChange;
    }

    private void AthleteTutorialPipChange(object sender, EventArgs e)
    {
        ThePlayer.Get().SetTutorialDone("Athlete1");
        bugOutFlag = true;
        EventPublisher.Get().AthletePipChange -= this.AthleteTutorialPipChange;
    }

    private IEnumerator DoTheWiggle()
    {
        yield return new WaitForSeconds(0.5f);
        Vector3 dial = AthletePuzzleController.Get().LiveIndirectSliders[0].transform.position;
        // The finger sits 0.4 to the right of the dial and 1 nearer on z, and it sweeps from 0.4
        // below to 0.4 above.
        Vector3 low = dial + new Vector3(0.4f, -0.4f, -1f);
        Vector3 high = dial + new Vector3(0.4f, 0.4f, -1f);
        while (true)
        {
            FingerSprite.transform.position = low;
            FingerSprite.DOFade(1f, 0.1f);
            FingerSprite.transform.DOMove(high, 0.75f).SetEase(Ease.InOutSine);
            FingerSprite.DOFade(0f, 0.1f).SetDelay(0.75f);
            // Each cycle lasts 1.5 s: a 0.75 s rise that fades out at 0.75 s, then a pause; the
            // flag is checked on every frame.
            float timeWaiting = 0f;
            while (timeWaiting < 1.5f)
            {
                if (bugOutFlag)
                {
                    FingerSprite.DOFade(0f, 0.3f);
                    // The one-second delay lets the 0.3 s fade finish before the object is
                    // destroyed.
                    Destroy(this.gameObject, 1f);
                    yield break;
                }
                timeWaiting += Time.deltaTime;
                yield return 0;
            }
        }
    }
}
