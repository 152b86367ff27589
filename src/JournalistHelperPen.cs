/*
 * Shows a helper marker built from a pen, a character and a spot sprite, and drives their alpha
 * and scale with DOTween. Init picks the pen sprite from the puzzle index and the spot colour from
 * the puzzle mode, and leaves all three transparent. The other methods fade the marker in or out
 * in different styles. FadeInWithPulse starts looping scale tweens that are stored in fields, so
 * FadeAwayForTouchdown can kill them before it fades out and briefly clears ReadyforMove.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JournalistHelperPen : MonoBehaviour
{
    public SpriteRenderer PenSprite;
    public SpriteRenderer CharacterSprite;
    public SpriteRenderer SpotSprite;

    Tweener t1;
    Tweener t2;
    Tweener t3;

    public bool ReadyforMove = true;

    Tweener PulseTweener;

    public void Init(JournalistActor MyActor)
    {
        // The checks run in order, so an index of 14 or more overrides the cheap pen set for 10 or
        // more. For example, index 12 gives the cheap pen, and below 10 the assigned sprite stays.
        if (JournalistPuzzleController.Get().GetDefinition().PuzzleIndex >= 10) { PenSprite.sprite = SpriteLocator.Get().GetSpriteByName("CheapJournalistPen"); }
        if (JournalistPuzzleController.Get().GetDefinition().PuzzleIndex >= 14) { PenSprite.sprite = SpriteLocator.Get().GetSpriteByName("ExpensiveJournalistPen"); }
        CharacterSprite.sprite = MyActor.MySprite.sprite;

        PenSprite.SetA(0);
        CharacterSprite.SetA(0);
        SpotSprite.SetA(0);

        if (JournalistPuzzleController.Get().IsRedMode())
        {
            SpotSprite.color = Color.red;
        }
        else
        {
            SpotSprite.color = Color.green;
        }

        // The final-choice check comes after the red/green choice, so white wins over either
        // colour.
        if (JournalistPuzzleController.Get().IsFinalChoice())
        {
            SpotSprite.color = Color.white;
        }
    }

    public void FullFadeOut()
    {
        PenSprite.DOFade(0, .1f);
        CharacterSprite.DOFade(0, .1f);
    }
    public void FadeAwayForTouchdown()
    {
        ReadyforMove = false;
        // Kill(true) completes each tween before killing it, so no leftover fade or pulse keeps
        // running against the new fade-out.
        if (t1 != null) { t1.Kill(true); }
        if (t2 != null) { t2.Kill(true); }
        if (t3 != null) { t3.Kill(true); }
        if (PulseTweener != null) { PulseTweener.Kill(true); }
        PenSprite.DOFade(0, .1f);
        CharacterSprite.DOFade(0, .1f);
        SpotSprite.DOFade(0, .1f);

        // After 0.1 seconds BackIn restores ReadyforMove and brings back only the pen, at half
        // alpha; the character and spot stay hidden.
        StartCoroutine(BackIn());
    }

    public void JustFade()
    {
        PenSprite.DOFade(0, .1f);
        CharacterSprite.DOFade(0, .1f);
        SpotSprite.DOFade(0, .1f);
    }
    public void FadeInWithoutShenanigans()
    {
        PenSprite.DOFade(1, .1f);
        CharacterSprite.DOFade(1, .1f);
        SpotSprite.DOFade(1, .1f);
    }

    public void FadeInOnlyScaleShenanigans()
    {
        PenSprite.DOFade(1f, .3f);
        CharacterSprite.DOFade(1, .3f).SetEase(Ease.InSine);
        SpotSprite.DOFade(1, .3f).SetEase(Ease.InSine);
        Transform Indicator = SpotSprite.transform.parent;
        // The indicator starts at 16 times size and shrinks to 1 over 0.3 seconds while the
        // sprites fade in.
        Indicator.transform.localScale = Vector3.one * 16;
        Indicator.transform.DOScale(Vector3.one * 1, .3f);
    }


    IEnumerator BackIn()
    {
        yield return new WaitForSeconds(.1f);
        ReadyforMove = true;
        PenSprite.DOFade(.5f, .1f);
    }

    public void FadeInWithPulse()
    {
        PenSprite.DOFade(1, .1f);
        StartCoroutine(ChoosePulse());
    }

    IEnumerator ChoosePulse()
    {
        Transform Indicator = CharacterSprite.transform.parent;
        Indicator.transform.localScale = Vector3.one * 4;
        CharacterSprite.SetA(0);
        SpotSprite.SetA(0);
        t1 = CharacterSprite.DOFade(1, .8f);
        t2 = SpotSprite.DOFade(1, .8f);
        t3 = Indicator.transform.DOScale(Vector3.one * 1, .4f);
        // After the 0.4-second shrink from 4 to 1, the indicator yoyos between 1 and 2 every 0.75
        // seconds; 2000 loops last about 25 minutes unless killed.
        PulseTweener = Indicator.transform.DOScale(Vector3.one * 2, .75f).SetDelay(.4f).SetLoops(2000, LoopType.Yoyo);
        yield return 0;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Reminder()
    {
        Debug.Log("punching");
        // Once the 0.2-second punch ends, OnComplete sets the parent's scale back to exactly 1.
        CharacterSprite.transform.parent.DOPunchScale(Vector3.one * 2, .2f, 10, 1f).OnComplete(()=> CharacterSprite.transform.parent.localScale = Vector3.one * 1);

    }
}
