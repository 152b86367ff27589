/*
 * One square of a jailer pentomino that crossfades between an unplowed full sprite and a plowed
 * sprite, and routes water through itself. Init picks the sprites and rotation for a square type.
 * UpdatePosition records grid coordinates, the rectified shape and the owning pentomino.
 * GetResultDirectionIfIApproachedFrom maps an entry side to an exit side using that rectified
 * shape. SetCrossfade blends the two sprites until OccupierFade fades both out and locks further
 * crossfades.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PentominoPlowBlock : MonoBehaviour
{
    public bool IsCheekySource;

    public bool IsCheekySink;

    public WaterLocation WaterLocation;

    /// <summary>
    /// -99 marks a block not yet placed; UpdatePosition sets the real grid coordinates.
    /// </summary>
    public int CurrentX = -99;

    public int CurrentY = -99;

    public SpriteRenderer FullBlock;

    public SpriteRenderer PlowBlock;

    /// <summary>
    /// Set only by UpdatePosition; routing reads this, not the type given to Init.
    /// </summary>
    public PentominoSquareType RectifiedShape;

    public JailerPentomino PentominoParent;

    /// <summary>
    /// Set by OccupierFade; once set, SetCrossfade does nothing, so the fade-out cannot be undone.
    /// </summary>
    private bool neutered;

    public void SetCrossfade(float fade)
    {
        if (this.neutered)
        {
            return;
        }
        // As fade rises, the full sprite's alpha eases from 1 toward 0.1 and the plowed sprite's
        // from 0 toward 1.
        this.FullBlock.SetA(Curves.easeInSine(1f, 0.1f, fade));
        this.PlowBlock.SetA(Curves.easeInSine(0f, 1f, fade));
    }

    public void UpdatePosition(int newX, int newY, PentominoSquareType rectifiedShape, JailerPentomino parent)
    {
        this.CurrentX = newX;
        this.CurrentY = newY;
        this.RectifiedShape = rectifiedShape;
        this.PentominoParent = parent;
    }

    public void Release()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Init(PentominoSquareType def)
    {
        // Included, IncludedHome and Empty keep the prefab's sprites; every other type swaps
        // sprites by name and may rotate the plowed sprite.
        switch (def)
        {
            case PentominoSquareType.Included:
                break;
            case PentominoSquareType.IncludedHome:
                break;
            case PentominoSquareType.Empty:
                break;
            case PentominoSquareType.IncludedHorizontal:
                // Rotate adds to the current rotation, so these angles assume the plowed sprite
                // starts unrotated.
                this.PlowBlock.transform.Rotate(0f, 0f, 90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("SquareBlockUnpicked");
                break;
            case PentominoSquareType.HalfIncludedTopRight:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("1BlockPlowed");
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("1BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedBottomRight:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("2BlockPlowed");
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("2BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedBottomLeft:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("3BlockPlowed");
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("3BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedTopLeft:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("4BlockPlowed");
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("4BlockSquare");
                break;
            // Corner types share one corner sprite turned clockwise in 90-degree steps: top-left
            // 0, top-right -90, bottom-right -180, bottom-left -270.
            case PentominoSquareType.FullIncludedWithTopLeftVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("PlowedFullCorner");
                this.PlowBlock.transform.Rotate(0f, 0f, 0f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("SquareBlockUnpicked");
                break;
            case PentominoSquareType.FullIncludedWithTopRightVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("PlowedFullCorner");
                this.PlowBlock.transform.Rotate(0f, 0f, -90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("SquareBlockUnpicked");
                break;
            case PentominoSquareType.FullIncludedWithBottomRightVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("PlowedFullCorner");
                this.PlowBlock.transform.Rotate(0f, 0f, -180f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("SquareBlockUnpicked");
                break;
            case PentominoSquareType.FullIncludedWithBottomLeftVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("PlowedFullCorner");
                this.PlowBlock.transform.Rotate(0f, 0f, -270f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("SquareBlockUnpicked");
                break;
            // Half squares with horizontal vis pair their own numbered full sprite with another
            // number's plowed sprite turned 90 degrees either way.
            case PentominoSquareType.HalfIncludedTopRightWithHorizontalVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("2BlockPlowed");
                this.PlowBlock.transform.Rotate(0f, 0f, 90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("1BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("1BlockPlowed");
                this.PlowBlock.transform.Rotate(0f, 0f, -90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("2BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("4BlockPlowed");
                this.PlowBlock.transform.Rotate(0f, 0f, 90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("3BlockSquare");
                break;
            case PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis:
                this.PlowBlock.sprite = SpriteLocator.Get().GetSpriteByName("3BlockPlowed");
                this.PlowBlock.transform.Rotate(0f, 0f, -90f);
                this.FullBlock.sprite = SpriteLocator.Get().GetSpriteByName("4BlockSquare");
                break;
            default:
                // Any value not listed throws, so new square types must be added here.
                throw new ArgumentOutOfRangeException("def", def, null);
        }
        // A freshly set-up block shows fully unplowed: full sprite opaque, plowed sprite
        // invisible.
        this.FullBlock.SetA(1f);
        this.PlowBlock.SetA(0f);
    }

    public void SetBehind(bool behind)
    {
        // Behind uses orders 3 and 4, otherwise 7 and 8; the full sprite always sits one above the
        // plowed one so it covers it until the crossfade lowers its alpha.
        int num = (!behind) ? 7 : 3;
        this.FullBlock.sortingOrder = num + 1;
        this.PlowBlock.sortingOrder = num;
    }

    public void OccupierFade()
    {
        // The flag is set before the tweens so a SetCrossfade in the same frame cannot raise the
        // alpha again.
        this.neutered = true;
        this.FullBlock.DOFade(0f, 0.1f);
        this.PlowBlock.DOFade(0f, 0.1f);
    }

    internal WaterLocation GetResultDirectionIfIApproachedFrom(WaterLocation direction)
    {
        // Routing table keyed on RectifiedShape: it returns the side water leaves by when it
        // enters from direction. Each case is symmetric, so reversed flow swaps entry and exit.
        Debug.Log("I am " + this.RectifiedShape + "being approached from " + direction);
        if (this.RectifiedShape == PentominoSquareType.Included)
        {
            // Included is a vertical straight (South and North), and IncludedHorizontal a
            // horizontal one (East and West).
            if (direction == WaterLocation.South)
            {
                return WaterLocation.North;
            }
            if (direction == WaterLocation.North)
            {
                return WaterLocation.South;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.IncludedHorizontal)
        {
            if (direction == WaterLocation.East)
            {
                return WaterLocation.West;
            }
            if (direction == WaterLocation.West)
            {
                return WaterLocation.East;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.FullIncludedWithTopLeftVis)
        {
            // Corner shapes turn the flow 90 degrees; e.g. FullIncludedWithTopLeftVis joins South
            // and East.
            if (direction == WaterLocation.South)
            {
                return WaterLocation.East;
            }
            if (direction == WaterLocation.East)
            {
                return WaterLocation.South;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.FullIncludedWithTopRightVis)
        {
            if (direction == WaterLocation.West)
            {
                return WaterLocation.South;
            }
            if (direction == WaterLocation.South)
            {
                return WaterLocation.West;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.FullIncludedWithBottomRightVis)
        {
            if (direction == WaterLocation.North)
            {
                return WaterLocation.West;
            }
            if (direction == WaterLocation.West)
            {
                return WaterLocation.North;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.FullIncludedWithBottomLeftVis)
        {
            if (direction == WaterLocation.East)
            {
                return WaterLocation.North;
            }
            if (direction == WaterLocation.North)
            {
                return WaterLocation.East;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis)
        {
            // Half shapes join one edge with Central; e.g. HalfIncludedTopLeftWithHorizontalVis
            // joins West and Central.
            if (direction == WaterLocation.West)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.West;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedTopRightWithHorizontalVis)
        {
            if (direction == WaterLocation.East)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.East;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis)
        {
            if (direction == WaterLocation.East)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.East;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis)
        {
            if (direction == WaterLocation.West)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.West;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedTopLeft)
        {
            if (direction == WaterLocation.North)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.North;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedTopRight)
        {
            if (direction == WaterLocation.North)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.North;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedBottomRight)
        {
            if (direction == WaterLocation.South)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.South;
            }
        }
        if (this.RectifiedShape == PentominoSquareType.HalfIncludedBottomLeft)
        {
            if (direction == WaterLocation.South)
            {
                return WaterLocation.Central;
            }
            if (direction == WaterLocation.Central)
            {
                return WaterLocation.South;
            }
        }
        // Unlisted pairs and shapes, including IncludedHome and Empty, give Invalid.
        return WaterLocation.Invalid;
    }
}
