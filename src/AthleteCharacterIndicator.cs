/*
 * Drives one character's score indicator: a character sprite inside a bubble that reacts to balls
 * entering its trigger. A fake ball that has started fading sets a per-check flag, and
 * UpdateTentativeTriggers compares it with the previous check to play a green "in" or red "out"
 * preview. A real ball plays a burst of tweens all tagged "RealHitTween", shows the score and sets
 * DidRealHit. ResetTriggers then kills those tweens and restores the rest state.
 * UpdateTentativeTriggers only sees an "in" edge if it runs after the trigger callbacks and before
 * ResetTriggers clears the current flag.
 */
using System;
using Assets.Scripts;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class AthleteCharacterIndicator : MonoBehaviour
{

    public SpriteRenderer CharacterSprite;
    public SpriteRenderer BubbleSprite;
    public CircleCollider2D MyCollider;
    public TextMeshPro ScoreText;
    public TextMeshPro LevelUpText;
    public CharacterStats MyStats;
    /// <summary>
    /// Set only by a real-ball hit; ResetTriggers reads it to decide whether to undo the hit
    /// visuals, then clears it.
    /// </summary>
    public bool DidRealHit;

    /// <summary>
    /// hitThisCheck collects fake-ball hits since the last ResetTriggers; hitLastCheck keeps the
    /// previous window's value, and the pair is compared for edges.
    /// </summary>
    private bool hitLastCheck;
    private bool hitThisCheck;

    /// <summary>
    /// Final score-text scale on a real hit, chosen by SetScoreText; scores below 6 leave the
    /// previous value in place.
    /// </summary>
    private float targetScoreScale = 4;
    public Tweener RealHitCharScale;
    public Tweener RealHitBubbleScale;
    public Tweener RealHitBubbleAlpha;

    // Use this for initialization
    void Start () {
		
	}
    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Resets the indicator to its home spot, fading the character in after the delay; the collider
    /// stays off until YourUp's scale tween completes.
    /// </summary>
    public void GoHome(float fadeTime, float delay = 0)
    {
        SetScoreText();
        transform.localPosition = new Vector3(0, -4, 0);
        CharacterSprite.SetA(0);
        CharacterSprite.DOFade(1, fadeTime).SetDelay(delay);
        BubbleSprite.SetA(1);
        MyCollider.enabled = false;

        ScoreText.SetA(0);
    }

    private void SetScoreText()
    {
        // One decimal place, e.g. a score of 8.46 shows as "8.5".
        ScoreText.SetText(string.Format("{0:f1}", MyStats.GetScore));

        // Bands are checked from the top down, e.g. 9.4 gives magenta and scale 6; 8 to 9 keeps
        // whatever gradient was there; the bottom corners are multiplied by 0.9, which also lowers
        // their alpha.
        if (MyStats.GetScore >= 10)
        {
            ScoreText.colorGradient = new VertexGradient(Color.cyan, Color.cyan, Color.cyan * .9f, Color.cyan * .9f);
            targetScoreScale = 8;
        }
        else if (MyStats.GetScore >= 9)
        {
            ScoreText.colorGradient = new VertexGradient(Color.magenta, Color.magenta, Color.magenta * .9f, Color.magenta * .9f);
            targetScoreScale = 6;
        } 
        else if (MyStats.GetScore >= 8)
        {
            targetScoreScale = 5;
        }
        else if (MyStats.GetScore >= 7)
        {
            ScoreText.colorGradient = new VertexGradient(Color.green, Color.green, Color.green * .9f, Color.green * .9f);
            targetScoreScale = 5;
        }
        else if (MyStats.GetScore >= 6)
        {
            ScoreText.colorGradient = new VertexGradient(Color.yellow, Color.yellow, Color.yellow * .9f, Color.yellow * .9f);
            targetScoreScale = 4;
        }
        
    }

    /// <summary>
    /// The 0.6 s scale tween outlasts the 0.5 s move, so the collider and normal sorting layer
    /// return only after the indicator has arrived.
    /// </summary>
    public void YourUp(Vector3 pipsToLocal)
    {
        Jukebox.Get().Play("rollover02", SoundType.SoundEffect, 1);
        transform.DOLocalMove(pipsToLocal, 0.5f).SetDelay(0.001f);
        transform.DOScale(Vector3.one, 0.6f).OnComplete(() =>
        {
            Debug.Log("finished sorting hack");
            MyCollider.enabled = true;
            BubbleSprite.sortingLayerName = "PuzzlePhotograph";
            CharacterSprite.sortingLayerName = "PuzzlePhotograph";
        });
        
        BubbleSprite.DOFade(1, 0.2f);
    }
    

    void OnTriggerEnter2D(Collider2D coll)
    {
        var athleteBall = coll.gameObject.GetComponent<AthleteBall>();
        if (athleteBall != null)
        {
            // A fake ball counts only once its FadeProgress is nonzero, and only as a tentative
            // hit.
            if (athleteBall.Fake)
            {
                if (athleteBall.FadeProgress == 0)
                {
                    //no hit
                }
                else
                {
                    hitThisCheck = true;
                }
            }

            else
            {
                // Disabled first so the same hit cannot fire again before ResetTriggers re-enables
                // it.
                MyCollider.enabled = false;
                
                Jukebox.Get().Play("BubbleGet", SoundType.SoundEffect, 1);
                BubbleSprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteBubbleGreen");
                
                // Every hit tween carries this id so ResetTriggers can kill them all at once; the
                // bubble grows eightfold in 0.15 s while fading over the second half.
                BubbleSprite.transform.DOScale(Vector3.one*8, 0.15f).SetId("RealHitTween");
                BubbleSprite.DOFade(0, 0.075f).SetDelay(0.075f).SetId("RealHitTween");

                CharacterSprite.transform.DOLocalMoveY(.5f, 1).SetRelative().SetId("RealHitTween");
                // Set to 2 before the punch so the punch oscillates around that size.
                CharacterSprite.transform.localScale = Vector3.one * 2;
                RealHitCharScale = CharacterSprite.transform.DOPunchScale(Vector3.one*3, 0.5f, 10, 0).SetId("RealHitTween");
                CharacterSprite.DOFade(0, 0.5f).SetDelay(0.5f).SetId("RealHitTween");

                float scoreTextTime = 0.5f;
                float scoreDelay = 0.25f;
                float scoreScale = targetScoreScale;
                // Friction level 2 makes the score pop faster and bigger: a 0.1 s grow after 0.05
                // s to 1.2 times the target, e.g. 6 becomes 7.2.
                if (MyStats.FrictionLevel == 2)
                {
                    scoreTextTime = 0.1f;
                    scoreDelay = 0.05f;
                    scoreScale = targetScoreScale*1.2f;
                }
                
                ScoreText.gameObject.SetActive(true);
                ScoreText.transform.localScale = Vector3.one*2;
                ScoreText.transform.DOScale(Vector3.one*scoreScale, scoreTextTime).SetId("RealHitTween").SetDelay(scoreDelay);
                ScoreText.transform.DOLocalMoveY(.5f, 1).SetRelative().SetId("RealHitTween");
                ScoreText.DOFade(1, 0.2f).SetId("RealHitTween");
                // Fades in over 0.2 s, holds, then fades out from 1 s to 1.5 s.
                ScoreText.DOFade(0, 0.5f).SetId("RealHitTween").SetDelay(1);

                DidRealHit = true;
                if (MyStats.FrictionLevel == 2)
                {
                    // At friction level 2 the friction and shake requests are passed to
                    // Helpers.CallThisMethodInSeconds with 0.1.
                    StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
                    {
                        Fricter.Get().RequestFriction(AthleteBossMan.Get().ClaireSpecialCurve, 1, JuicePriority.CriticallyImportant);

                        Shaker.Get().RequestCameraShake(Vector3.one * .2f, .2f, JuicePriority.CriticallyImportant, 90, 70, false);
                        Shaker.Get().RequestObjectShake(AthletePuzzleController.Get().PuzzleParent.gameObject, Vector3.one * .2f, .2f, JuicePriority.CriticallyImportant, 90, 70);
                    },0.1f));
                }

                
            }
        }
        
    }

    public void ResetTriggers()
    {
        hitLastCheck = hitThisCheck;
        hitThisCheck = false;

        if (DidRealHit)
        {
            // DOTween.Kill by id acts on every tween with that id, including other indicators'
            // tweens and DoShakeHead's; with complete set to true they jump to their end values,
            // and the returned count is logged.
            Debug.Log(DOTween.Kill("RealHitTween", true));
            BubbleSprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteBubbleRed");
            BubbleSprite.color = Color.white;
            BubbleSprite.transform.localScale = Vector3.one;
            CharacterSprite.transform.localScale = Vector3.one;
            CharacterSprite.color = Color.white;
            CharacterSprite.transform.localPosition = Vector3.zero;
            MyCollider.enabled = true;
            
            
            // Undoes the relative 0.5 upward move from the hit.
            ScoreText.transform.SetLocalY(0.15f);
            ScoreText.transform.localScale = Vector3.one;
            ScoreText.SetA(0);

            DidRealHit = false;
        }
    }

    /// <summary>
    /// Acts only on changes: false to true shows the preview, true to false hides it, and an
    /// unchanged flag does nothing.
    /// </summary>
    public void UpdateTentativeTriggers()
    {
        //on
        if ((hitThisCheck && !hitLastCheck))
        {
            DoTentativeShow(true);
        }
        //off
        if ((!hitThisCheck && hitLastCheck))
        {
            DoTentativeShow(false);
        }
    }

    private void DoTentativeShow(bool b)
    {
        if (b)
        {
            Jukebox.Get().Play("QuickIn", SoundType.SoundEffect, 1);
        }
        else
        {
            Jukebox.Get().Play("QuickOut", SoundType.SoundEffect, 1);
        }
        // true gives scale 2, bubble alpha 0.5 and a green bubble; false gives 1, 1 and red; the
        // sprite swaps at once while scale and alpha tween over 0.2 s.
        float desScale = b ? 2 : 1;
        float desAlpha = b ? .5f : 1;
        string desSprite = b ? "AthleteBubbleGreen" : "AthleteBubbleRed";
        CharacterSprite.transform.DOScale(Vector3.one * desScale, 0.2f);
        BubbleSprite.transform.DOScale(Vector3.one * desScale, 0.2f);
        BubbleSprite.DOFade (desAlpha, 0.2f);
        BubbleSprite.sprite = SpriteLocator.Get().GetSpriteByName(desSprite);
    }

    public void PrepForRealFire()
    {
        // Forces the "out" look whatever the edge state, after shifting and clearing the flags.
        ResetTriggers();
        DoTentativeShow(false);
    }

    public void DoLevelUpEffect(int accumulations)
    {
        // Pitch rises with the count, e.g. 3 accumulations plays at 1.3.
        Jukebox.Get().PlayWithPitch("sputterUp", 1+0.1f*accumulations, 1);
        var creation = Instantiate(LevelUpText);
        creation.gameObject.SetActive(true);
        Destroy(creation.gameObject, 3);
        creation.transform.SetParent(LevelUpText.transform);
        creation.transform.localPosition = Vector3.zero;

        float maxValue = .1f;
        float minValue = -.3f;

        // Moves toward the centre by at most 0.1 and down by 0.3. It moves the copy, not this
        // indicator's own transform.
        if (creation.transform.position.x < 0)
        {
            // Example: at world x 2 the copy shifts by -0.1; at x -0.05 it shifts by only +0.05,
            // stopping at the centre.
            float desX = Mathf.Min(maxValue, -(creation.transform.position.x));
            creation.transform.Translate(desX, minValue, 0);
        }
        else
        {
            float desX = Mathf.Min(maxValue, (creation.transform.position.x));
            creation.transform.Translate(-desX, minValue, 0);
        }
        // Detached so it no longer follows this indicator and dies on its own after 3 s.
        creation.transform.parent = null;

        var bouncedown = creation.gameObject.AddComponent<Bouncedown>();
        bouncedown.distanceUp = 0.7f;
        bouncedown.distanceDown = 1.2f;
        bouncedown.timeToApex = 0.7f;
        bouncedown.timeToBottom = 0.7f;
        bouncedown.timeAtApex = 0.2f;

        bouncedown.upEaseType = Ease.OutQuad;
        bouncedown.downEaseType = Ease.InQuad;

        creation.SetA(0);
        creation.DOFade(1f, 0.1f);

        // With 2 accumulations the copy starts at scale 6 and punches by (10, 15, 1).
        float startScale = 4 + accumulations* 1;
        float punchScale = 6 + accumulations *2;

        creation.transform.localScale = Vector3.one * startScale;
        creation.transform.DOPunchScale(new Vector3(punchScale, punchScale*1.5f, 1), 0.6f, 0, 0);
        creation.DOFade(0, 0.3f).SetDelay(1.4f);

        // A translucent ghost of the character grows to 3 and fades over about 1 s, then is
        // destroyed at 1.5 s.
        var copy = Instantiate(CharacterSprite, CharacterSprite.transform.parent);
       copy.SetA(0.6f);
        
        copy.DOFade(0, 1);
        copy.transform.DOScale(3, .8f);
        
        
        Destroy(copy.gameObject, 1.5f);

    }

    public void DoShakeHead()
    {
        Jukebox.Get().Play("Bummer", SoundType.SoundEffect, 1);
        // The punch's completion snaps back to this captured position; the shared "RealHitTween"
        // id means ResetTriggers also kills this shake.
        var idealPos = transform.localPosition;
        transform.DOPunchPosition(Vector3.right*0.15f, 0.9f, 15).SetId("RealHitTween").OnComplete(()  =>
        {
            transform.localPosition = idealPos;
        });
        transform.DOPunchScale(Vector3.one*1.5f, 0.1f, 0, 0).SetId("RealHitTween").SetEase(Ease.Linear);
    }

    public void SetTo(AthleteCharacterIdentity id)
    {
        // Unlisted identities throw; this happens before the ReplaceMode override, so even
        // replaced characters need a valid identity.
        switch (id)
        {
            case AthleteCharacterIdentity.Jane:
                CharacterSprite.sprite = SpriteLocator.Get().GetSpriteByName("JaneScoreIndicator");
                break;
            case AthleteCharacterIdentity.Claire:
                CharacterSprite.sprite = SpriteLocator.Get().GetSpriteByName("ClaireScoreIndicator");
                break;
            case AthleteCharacterIdentity.Cynthia:
                CharacterSprite.sprite = SpriteLocator.Get().GetSpriteByName("CynthiaScoreIndicator");
                break;
            default:
                throw new ArgumentOutOfRangeException("id", id, null);
        }

        if (MyStats.ReplaceMode)
        {
            CharacterSprite.sprite = SpriteLocator.Get().GetSpriteByName("ReplacementScoreIndicator");
        }

    }

    
    /// <summary>
    /// Paired with YourUp, whose completion moves both sprites back to "PuzzlePhotograph".
    /// </summary>
    public void PreYoureUp()
    {
        Debug.Log("hacking sorting");
        BubbleSprite.sortingLayerName = "PuzzlePhotographParticles";
        CharacterSprite.sortingLayerName = "PuzzlePhotographParticles";
    }

}
