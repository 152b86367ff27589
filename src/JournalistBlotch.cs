/*
 * Shows one ink blotch tile whose outer sprite and color follow its piece type and the
 * controller's red or green mode. The blotch marks itself a sink when its color opposes the
 * current mode. InitTo applies the definition's type through SetToIdentity, which picks the sprite
 * and hands it to SetOuterColor. DoGet later recolors the blotch to the current mode's color, with
 * a short delay, and starts its particle burst. Puzzle index 18 overrides the sprite choices in
 * both paths.
 */
using System;
using Assets.Scripts;
using static Assets.Scripts.Helpers;
using PixelCrushers.Wrappers;
using UnityEngine;

public class JournalistBlotch : JournalistLivePieceBase
{
    public enum BlotchIdentity
    {
        Green,
        Red,
        Neutral
    }
    
    public SpriteRenderer OuterSprite;
    public SpriteRenderer InnerSprite;
    public int InkRemaining;
    public JournalistPieceType identity;
    public ParticleSystem GetParticles;
    public JournalistActor Occupier;
    public bool IsSink;
    
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void InitTo(JournalistPuzzlePieceDefinition pieceToBuild)
    {
        definition = pieceToBuild;
        SetToIdentity(pieceToBuild.identity);
    }

    public void SetToIdentity(JournalistPieceType newIdentity, bool delaySpriteChange = false)
    {
        identity = newIdentity;
        var red = JournalistPuzzleController.Get().IsRedMode();
        
        var greenMode = !red;
        var redMode = red;
        // Example: in red mode a GreenBlotch becomes a sink and gets the sink sprite, while a
        // RedBlotch gets the outer sprite. Neutral blotches are sinks in either mode. Any other
        // piece type throws.
        switch (identity)
        {
            case JournalistPieceType.GreenBlotch:
                IsSink = redMode;
                if(IsSink)
                {
                    SetOuterColor(Color.green, "JournalistSinkBlotch",delaySpriteChange);
                }
                else
                {
                    SetOuterColor(Color.green, "JournalistOuterBlotch",delaySpriteChange);
                }

                break;
            case JournalistPieceType.RedBlotch:
                IsSink = greenMode;
                if(IsSink)
                {               SetOuterColor(Color.red, "JournalistSinkBlotch",delaySpriteChange);
                }
                else
                {
                    SetOuterColor(Color.red, "JournalistOuterBlotch",delaySpriteChange);
                }

                break;
            case JournalistPieceType.NeutralBlotch:
                SetOuterColor(Color.white, "JournalistNeutralBlotch",delaySpriteChange);
                IsSink = true;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }


        // On puzzle 18 the immediate path repaints without changing IsSink: green and red use the
        // sink sprite whatever the mode, and neutral uses the outer sprite. Delayed calls skip
        // this and are handled in SetOuterColor instead.
        if(!delaySpriteChange && JournalistPuzzleController.Get().GetDefinition().PuzzleIndex == 18)
        {
            if (newIdentity == JournalistPieceType.GreenBlotch)
            {
                SetOuterColor(Color.green, "JournalistSinkBlotch", false);
            }
            if (newIdentity == JournalistPieceType.RedBlotch)
            {
                SetOuterColor(Color.red, "JournalistSinkBlotch", false);
            }
            if (newIdentity == JournalistPieceType.NeutralBlotch)
            {
                SetOuterColor(Color.white, "JournalistOuterBlotch", false);

            }
        }
    }

    private void SetOuterColor(Color newColor, string spriteName ,bool delaySpriteChange)
    {
        if(JournalistPuzzleController.Get().GetDefinition().PuzzleIndex == 18)
        {
            // On puzzle 18 every delayed change ends as the green outer sprite, whatever color was
            // asked for.
            if (delaySpriteChange)
            {
                newColor = Color.green;
                spriteName = "JournalistOuterBlotch";
            }
        }
        if (delaySpriteChange)
        {
            // Delayed changes apply after 0.02 seconds through a coroutine, so the old look stays
            // on screen for that moment.
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                OuterSprite.color = newColor;
                OuterSprite.sprite = SpriteLocator.Get().GetSpriteByName(spriteName);
            }, 0.02f));

        }
        else
        {
            OuterSprite.sprite = SpriteLocator.Get().GetSpriteByName(spriteName);
            OuterSprite.color = newColor;
        }
    }

    public void DoGet()
    {
        var red = JournalistPuzzleController.Get().IsRedMode();
        // Puzzle 18 always takes the green branch.
        if (JournalistPuzzleController.Get().GetDefinition().PuzzleIndex == 18)
        {
            red = false;
        }
        if (red)
        {
            var main = GetParticles.main;
            main.startColor = Color.red;
            SetToIdentity(JournalistPieceType.RedBlotch,true);
        }
        else
        { 
            var main = GetParticles.main;
            main.startColor = Color.green;
            SetToIdentity(JournalistPieceType.GreenBlotch,true);
        }
        GetParticles.gameObject.SetActive(true);
    }
}
