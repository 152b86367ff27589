/*
 * Represents one tile of a jailer grid at TileX, TileY. InitTo stores the tile type and fetches
 * the matching sprite by name from SpriteLocator. IsCompatibleWith then decides whether a
 * pentomino square may sit on a tile with one blocked corner. Each of the four corner types
 * accepts only Empty or the half-included square on the opposite diagonal. The two full types are
 * not handled by the check.
 */
using System;
using UnityEngine;

public class JailerBaseTile : MonoBehaviour
{
    public JailerBaseTileType TileType;

    public SpriteRenderer MySprite;

    public int TileX;
    public int TileY;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitTo(JailerBaseTileType definition)
    {
        TileType = definition;

        switch(definition)
        {
            case JailerBaseTileType.FullBlock:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("JailerUnavailableTile"));
                break;

            case JailerBaseTileType.FullAvailable:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("JailerAvailableTile"));
                break;

            case JailerBaseTileType.TopRightBlock:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("Jailer1Tile"));
                break;

            case JailerBaseTileType.BottomRightBlock:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("Jailer2Tile"));
                break;

            case JailerBaseTileType.BottomLeftBlock:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("Jailer3Tile"));
                break;

            case JailerBaseTileType.TopLeftBlock:
                MySprite.sprite = (SpriteLocator.Get().GetSpriteByName("Jailer4Tile"));
                break;

            default:
                // Any type without a case throws here instead of leaving the previous sprite in
                // place.
                throw new ArgumentOutOfRangeException("definition", definition, null);
        }
    }

    /// <summary>
    /// Accepts Empty, or the half-included square in either its plain or its WithHorizontalVis
    /// form, whose filled half lies opposite the blocked corner. For example, a TopRightBlock tile
    /// takes HalfIncludedBottomLeft but rejects HalfIncludedTopRight.
    /// </summary>
    public bool IsCompatibleWith(PentominoSquareType rectifiedCandidateBlockType)
    {
        if (TileType == JailerBaseTileType.TopRightBlock)
        {
            return rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedBottomLeft ||
                   rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis ||
                   rectifiedCandidateBlockType == PentominoSquareType.Empty;
        }

        if (TileType == JailerBaseTileType.BottomRightBlock)
        {
            return rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedTopLeft ||
                   rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis ||
                   rectifiedCandidateBlockType == PentominoSquareType.Empty;
        }

        if (TileType == JailerBaseTileType.BottomLeftBlock)
        {
            return rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedTopRight ||
                   rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedTopRightWithHorizontalVis ||
                   rectifiedCandidateBlockType == PentominoSquareType.Empty;
        }

        if (TileType == JailerBaseTileType.TopLeftBlock)
        {
            return rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedBottomRight ||
                   rectifiedCandidateBlockType == PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis ||
                   rectifiedCandidateBlockType == PentominoSquareType.Empty;
        }

        // FullBlock and FullAvailable tiles end up here, log an error and count as incompatible.
        Debug.LogError("Compaibility check on non angular?");
        return false;
    }
}
