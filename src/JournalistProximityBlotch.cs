/*
 * Drives a two-sided proximity piece on the journalist puzzle board. InitTo lays out the two
 * halves and their receivers from the piece definition's template name and identity. A
 * neighbouring piece calls GoGreen or GoRed with its grid position. A coroutine then shifts
 * CurrentActivations according to the controller's red mode and recolours the receiver and then
 * the half on the side facing the sender. Particles and a sound play once the count reaches
 * ActivationsRequired. ForceSetActivations and ForceSetColors write state directly, and
 * GetFirstIsGreen and GetSecondIsGreen read each receiver's colour back from its sprite name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class JournalistProximityBlotch : JournalistLivePieceBase,IJournalistActivationReceiver
{
    public SpriteRenderer FirstProximityHalf;
    public SpriteRenderer SecondProximityHalf;

    public SpriteRenderer FirstProximityReceiver;
    public SpriteRenderer SecondProximityReceiver;

    public JournalistPieceType identity;

    public ParticleSystem GetParticles;
    public GameObject HalfParent;

    /// <summary>
    /// Net count of hits that favour the current mode. It can go below zero because the coroutines
    /// decrement as well as increment.
    /// </summary>
    public int CurrentActivations;
    /// <summary>
    /// InitTo sets this to 2 for both Twoer templates. For any other template name it keeps its
    /// serialized value.
    /// </summary>
    public int ActivationsRequired;

    private void Start()
    {

    }

    private void Update()
    {

    }
    public override void InitTo(JournalistPuzzlePieceDefinition pieceToBuild)
    {
        definition = pieceToBuild;


        // Horizontal layout: the first side is the left half and the second is the right. The
        // second receiver is mirrored so the two receivers face opposite ways.
        if (pieceToBuild.TemplateName == "TwoerHorizontal")
        {
            ActivationsRequired = 2;
            FirstProximityHalf.sprite = SpriteLocator.Get().GetSpriteByName("ProximityBlotchLeftSide");
            FirstProximityReceiver.flipX = false;
            FirstProximityReceiver.flipY = false;
            SecondProximityHalf.sprite = SpriteLocator.Get().GetSpriteByName("ProximityBlotchRightSide");
            Debug.Log("flipping second prox x");
            this.SecondProximityReceiver.flipX = true;
        }
       
        // Vertical layout: both receivers are rotated 90 degrees to face top and bottom. The first
        // receiver's flipX is left as it was.
        if (pieceToBuild.TemplateName == "TwoerVertical")
        {
            ActivationsRequired = 2;
            FirstProximityHalf.sprite = SpriteLocator.Get().GetSpriteByName("ProximityBlotchTopSide");
            FirstProximityReceiver.transform.rotation = Quaternion.Euler(0, 0, 90);
            SecondProximityHalf.sprite = SpriteLocator.Get().GetSpriteByName("ProximityBlotchBottomSide");
            this.SecondProximityReceiver.transform.rotation = Quaternion.Euler(0, 0, 90);
            this.SecondProximityReceiver.flipX = true;
        }

        // A red identity starts both sides red, and any other identity starts both green.
        if (pieceToBuild.identity == JournalistPieceType.RedProximityBlotch)
        {
            FirstProximityHalf.color = Color.red;
            FirstProximityReceiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverRed");
            SecondProximityHalf.color = Color.red;
            SecondProximityReceiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverRed");
        }
        else
        {
            FirstProximityHalf.color = Color.green;
            FirstProximityReceiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverGreen");
            SecondProximityHalf.color = Color.green;
            SecondProximityReceiver.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverGreen");
        }
    }

    public void DoGet()
    {
        // The burst colour follows the controller's mode, not the colour of the piece.
        bool IsRed = JournalistPuzzleController.Get().IsRedMode();
        if (IsRed)
        {
            var main = GetParticles.main;
            main.startColor = Color.red;
        }
        else
        {
            var main = GetParticles.main;
            main.startColor = Color.green;
        }
        GetParticles.gameObject.SetActive(true);
        GetParticles.gameObject.SetActive(false);
        Jukebox.Get().Play("JournoLockin", SoundType.SoundEffect, 1);
        GetParticles.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs as a coroutine so the receiver and then the half change one after the other instead of
    /// at the same moment.
    /// </summary>
    public void GoGreen(int senderX, int senderY)
    {
        StartCoroutine(ReallyGoGreen(senderX, senderY));
    }

    public void GoRed(int senderX, int senderY)
    {
        StartCoroutine(ReallyGoRed(senderX, senderY));
    }

    IEnumerator ReallyGoGreen(int senderX, int senderY)
    {
        // In red mode a green hit counts against completion. For example, with ActivationsRequired
        // 2, two green hits leave the count at -2, and four red hits are then needed to reach 2.
        if (JournalistPuzzleController.Get().IsRedMode() )
        {
            this.CurrentActivations--;
        }
        else
        {
            this.CurrentActivations++;
        }
        // Two 0.1 second waits stagger the receiver change and then the half change.
        // CheckActivation runs about 0.2 seconds after the hit.
        yield return new WaitForSeconds(0.1f);
        // The pitch rises between the two steps for green and falls for red, so the two directions
        // sound different.
        Jukebox.Get().PlayWithPitch("QuickSplosh", 1.1f, 1);
        SetReceiverColor(GetSubsprite(senderX, senderY,true),true);
        yield return new WaitForSeconds(0.1f);
        Jukebox.Get().PlayWithPitch("QuickSplosh", 1.2f, 1);
        SetHalfColor(GetSubsprite(senderX, senderY, false), true);
        CheckActivation();
    }


    IEnumerator ReallyGoRed(int senderX, int senderY)
    {
        // This mirrors ReallyGoGreen: a red hit counts toward completion only in red mode.
        if (JournalistPuzzleController.Get().IsRedMode())
        {
            this.CurrentActivations++;
        }
        else
        {
            this.CurrentActivations--;
        }

       

        yield return new WaitForSeconds(0.1f);
        Jukebox.Get().PlayWithPitch("QuickSplosh", 0.85f, 1);
        SetReceiverColor(GetSubsprite(senderX, senderY, true),false);
        yield return new WaitForSeconds(0.1f);
        Jukebox.Get().PlayWithPitch("QuickSplosh", 0.75f, 1);
        SetHalfColor(GetSubsprite(senderX, senderY, false), false);
        CheckActivation();
    }

    /// <summary>
    /// Maps the sender's position to the side it touched, and the horizontal test wins. For a piece
    /// at (4,4), a sender at (3,5) counts as west, which is the first side, even though it is also
    /// north. North maps to the first side like west, and south to the second like east. A sender
    /// in the same cell returns null.
    /// </summary>
    SpriteRenderer GetSubsprite(int senderX, int senderY,bool WantRecieverNotTheHalf)
    {
        if (senderX < this.definition.xLoc)//from west
        {
            return WantRecieverNotTheHalf?FirstProximityReceiver:FirstProximityHalf;
        }

        if (senderX > this.definition.xLoc)//from east
        {
            return WantRecieverNotTheHalf?SecondProximityReceiver:SecondProximityHalf;
        }

        if (senderY > this.definition.yLoc)//from north
        {
            return WantRecieverNotTheHalf ? FirstProximityReceiver : FirstProximityHalf;
        }
        
        if (senderY < this.definition.yLoc)//from south
        {
            return WantRecieverNotTheHalf ? SecondProximityReceiver : SecondProximityHalf;
        }

        return null;
    }

    void SetReceiverColor(SpriteRenderer rec, bool toGreen)
    {
        if (toGreen)
        {
            rec.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverGreen");
        }
        else
        {
            rec.sprite = SpriteLocator.Get().GetSpriteByName("ProximityReceiverRed");
        }
    }

    void SetHalfColor(SpriteRenderer half, bool toGreen)
    {
        if (toGreen)
        {
            half.color = Color.green;
        }
        else
        {
            half.color = Color.red;
        }

    }

    /// <summary>
    /// This runs after every hit. While the count stays at or above the requirement, each further
    /// hit calls DoGet again.
    /// </summary>
    void CheckActivation()
    {
        
        if (this.CurrentActivations >= this.ActivationsRequired)
        {
            this.DoGet();
        }
    }

    /// <summary>
    /// Both modes apply the same test. The mode matters only in how the count was built up by the
    /// coroutines.
    /// </summary>
    public bool IsComplete()
    {
       Debug.Log("asked for iscomplete, my activations is " + this.CurrentActivations);
        if (JournalistPuzzleController.Get().IsRedMode())
        {

            return (this.CurrentActivations >= this.ActivationsRequired);
        }
        else
        {
            return (this.CurrentActivations >= this.ActivationsRequired);
        }
    }

    /// <summary>
    /// Sets the count directly, with no sound, no particles and no call to CheckActivation.
    /// </summary>
    public void ForceSetActivations(int activations)
    {
        this.CurrentActivations = activations;
    }
    /// <summary>
    /// Applies the matching receiver sprite and half tint for each side immediately. It uses no
    /// coroutine, plays no sound and leaves CurrentActivations unchanged.
    /// </summary>
    public void ForceSetColors(bool proxStateFirstIsGreen, bool proxStateSecondIsGreen)
    {
        if (proxStateFirstIsGreen)
        {
            SetReceiverColor(FirstProximityReceiver, true);
            SetHalfColor(FirstProximityHalf, true);
        }
        else
        {
            SetReceiverColor(FirstProximityReceiver, false);
            SetHalfColor(FirstProximityHalf, false);
        }
        if (proxStateSecondIsGreen)
        {
            SetReceiverColor(SecondProximityReceiver, true);
            SetHalfColor(SecondProximityHalf, true);
        }
        else
        {
            SetReceiverColor(SecondProximityReceiver, false);
            SetHalfColor(SecondProximityHalf, false);
        }
    }

    /// <summary>
    /// Reads the colour back from the receiver sprite's name. This depends on the green receiver
    /// sprite's name containing "Green" and the red one's not.
    /// </summary>
    public bool GetFirstIsGreen()
    {
        return this.FirstProximityReceiver.sprite.name.Contains("Green");
    }

    public bool GetSecondIsGreen()
    {
        return this.SecondProximityReceiver.sprite.name.Contains("Green");
    }
}
