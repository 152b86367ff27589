/*
 * One grid tile of the Preventer puzzle. It holds a tile type and grid location and takes its
 * sprite, speed, placement sound and flash colour from that type. Acquire starts a per-frame
 * movement coroutine. On arrival the coroutine snaps the tile, records the position as home, tells
 * the puzzle controller and, for combinable types, shows a touchdown effect. DeAcquire stops that
 * movement; the block pool calls it when a tile is returned.
 */
using System;
using System.Collections;
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;

public class PreventerBlock : MonoBehaviour
{
    public SpriteRenderer BlockSprite;
    /// <summary>
    /// Grid coordinates. UpdateLocation sets them together with HomePosition.
    /// </summary>
    public IntVector2 loc;
    public PreventerTileType identity;
    /// <summary>
    /// HomePosition is the resting spot. DesiredPosition is the current movement target and can
    /// change while a move is running.
    /// </summary>
    public Vector3 HomePosition;
    public Vector3 DesiredPosition;
    /// <summary>
    /// True while AcquireRoutine runs. Acquire checks it so that only one movement coroutine runs
    /// at a time.
    /// </summary>
    public bool IsAcquiring;
    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitTo(PreventerTileType definition)
    {
        identity = definition;
        SetSpriteTo(definition);
    }

    private void SetSpriteTo(PreventerTileType definition)
    {
        var sheet_name = String.Empty;
        sheet_name = GetSpriteFor(definition);
        // The sprite is looked up by name. For None this is the placeholder name returned by
        // GetSpriteFor.
        BlockSprite.sprite = SpriteLocator.Get().GetSpriteByName(sheet_name);
    }

    /// <summary>
    /// Civilian types occupy enum values 30 to 39: for example, 35 counts and 40 does not.
    /// </summary>
    public static bool IsCivilian(PreventerTileType definition)
    {
        return (int)definition >= 30 && (int)definition < 40;
    }
    
    /// <summary>
    /// None falls through to the placeholder name, while a type with no case, such as ErrantFlak,
    /// throws.
    /// </summary>
    public static string GetSpriteFor(PreventerTileType definition)
    {
        switch (definition)
        {
            case PreventerTileType.Fire:
                return "PreventerFireBlock";
            case PreventerTileType.Ice:
                return "PreventerIceBlock";
            case PreventerTileType.Water:
                return "PreventerWaterBlock";
            case PreventerTileType.Rock:
                return "PreventerRockBlock";
            case PreventerTileType.Leaf:
                return "PreventerLeafBlock";
            case PreventerTileType.LeftHeart:
                return "PreventerHeartLeftBlock";
            case PreventerTileType.RightHeart:
                return "PreventerHeartRightBlock";
            case PreventerTileType.FullHeart:
                return "PreventerHeartFullBlock";
            case PreventerTileType.Air:
                return "PreventerAirBlock";
            case PreventerTileType.Killer:
                return "PreventerKiller";
            case PreventerTileType.Gabriel:
                return "PreventerGabriel";
            case PreventerTileType.Annie:
                return "PreventerAnniePortrait";
            case PreventerTileType.Jewel:
                return "PreventerJewelPortrait";
            case PreventerTileType.Portal:
                return "PreventerPortalTileScroll";
            case PreventerTileType.Civilan1:
                return "PreventerCivilian1";
            case PreventerTileType.Civilan2:
                return "PreventerCivilian2";
            case PreventerTileType.Civilan3:
                return "PreventerCivilian3";
            case PreventerTileType.Civilan4:
                return "PreventerCivilian4";
            case PreventerTileType.Civilan5:
                return "PreventerCivilian5";
            case PreventerTileType.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(definition), definition, null);
        }

        return "BlockTypeNotFound";
    }

    public void UpdateLocation(int i, int j)
    {
        loc.x = i;
        loc.y = j;
        // HomePosition is derived from the new grid coordinates by the puzzle controller. The
        // block's transform is not moved here.
        HomePosition = PreventerPuzzleController.Get().GetPositionForGridLoc(loc);
    }


    public void TransformTo(PreventerTileType newIdentity)
    {
        identity = newIdentity;
        SetSpriteTo(identity);
        // Alpha is reset to 1, so a faded tile becomes fully visible again.
        BlockSprite.SetA(1f);
    }

    /// <summary>
    /// A call during a running move only retargets. The running coroutine reads DesiredPosition
    /// every frame, and no second coroutine starts.
    /// </summary>
    public void Acquire(Vector3 newPosition)
    {
        DesiredPosition = newPosition;
        if (IsAcquiring)
        {
            return;
        }

        StartCoroutine(AcquireRoutine());
    }


    public IEnumerator AcquireRoutine()
    {
        IsAcquiring = true;
        // Speed is per frame, not per second. Rock gives 1.6 × 0.15 = 0.24 units per frame, which
        // is then scaled by LocalTimeScale, so a LocalTimeScale of 0 stalls the move.
        var speed = GetSpeed() * 0.15f;
        var matchController = PreventerMatchController.Get();
        while (true)
        {
            float step = speed * matchController.LocalTimeScale;
            Vector3 beforePosition = this.transform.position;
            // Movement is in local space. MoveTowards never overshoots the target, so each frame
            // shortens the distance by the step or reaches the target.
            Vector3 newPosition = Vector3.MoveTowards(this.transform.localPosition, DesiredPosition, step);
            this.transform.localPosition = newPosition;
            var distance = Vector3.Distance(newPosition, DesiredPosition);
            // Within 0.01 the tile counts as arrived and is snapped exactly onto the target.
            // HomePosition is updated before the controller is notified, so the controller sees
            // the final home.
            if (distance < 0.01f)
            {
                IsAcquiring = false;
                Jukebox.Get().Play("SpellSelect");

                transform.localPosition = DesiredPosition;
                HomePosition = DesiredPosition;
                PreventerPuzzleController.Get().TileHasAcquiredPosition(this);
                if (PreventerRecipeController.Get().IsCombinable(identity))
                {
                    // Touchdown effect: alpha goes from 0 to 0.2 in 0.05 s, holds for 0.05 s and
                    // fades out over 0.1 s. Meanwhile scale jumps from 0.5 to 3 in 0.05 s and
                    // settles to 1 over 0.4 s. The 2 s destroy comes after both sequences end.
                    var effectObject = Instantiate(NewPreventerBossMan.Get().PreventerTouchdownEffect);
                    effectObject.transform.position = this.transform.position;
                    effectObject.SetA(0f);
                    var effectSequence = DOTween.Sequence();
                    effectSequence.Append(effectObject.DOFade(0.2f, 0.05f));
                    effectSequence.AppendInterval(0.05f);
                    effectSequence.Append(effectObject.DOFade(0f, 0.1f));
                    effectObject.transform.localScale = (Vector3.one * 0.5f);
                    var scaleSequence = DOTween.Sequence();
                    scaleSequence.Append(effectObject.transform.DOScale(Vector3.one * 3f, 0.05f)).SetEase(Ease.OutSine);
                    scaleSequence.Append(effectObject.transform.DOScale(Vector3.one * 1f, 0.4f));
                    Destroy(effectObject.gameObject, 2f);
                }

                yield break;
            }

            // Yielding 0 waits one frame before the next step.
            yield return 0;
        }
    }

    /// <summary>
    /// Base speeds per type, before the 0.15 factor. Rock is fastest at 1.6 and None slowest at
    /// 0.1; unlisted types throw.
    /// </summary>
    private float GetSpeed()
    {
        switch (identity)
        {
            case PreventerTileType.Fire:
                return 1.2f;
            case PreventerTileType.Ice:
                return 1.3f;
            case PreventerTileType.Water:
                return 1.4f;
            case PreventerTileType.Rock:
                return 1.6f;
            case PreventerTileType.Leaf:
                return 1.1f;
            case PreventerTileType.Air:
                return 1.0f;
            case PreventerTileType.LeftHeart:
                return 1.2f;
            case PreventerTileType.RightHeart:
                return 1.3f;
            case PreventerTileType.FullHeart:
                return 1.4f;
            case PreventerTileType.ErrantFlak:
                return 0.8f;
            case PreventerTileType.None:
                return 0.1f;
            case PreventerTileType.Civilan1:
                return 1f;
            case PreventerTileType.Civilan2:
                return 1f;
            case PreventerTileType.Civilan3:
                return 1f;
            case PreventerTileType.Civilan4:
                return 1f;
            case PreventerTileType.Civilan5:
                return 1f;
            case PreventerTileType.Gabriel:
                return 1f;
            case PreventerTileType.Annie:
                return 1f;
            case PreventerTileType.Jewel:
                return 1f;
            case PreventerTileType.Killer:
                return 1f;
            case PreventerTileType.Portal:
                return 1f;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Every type gets alpha 0.2. Fire, Ice, Water, Rock, Leaf and Air get a tint, and all other
    /// listed types get black.
    /// </summary>
    public Color GetFullscreenFlashColor()
    {
        switch (identity)
        {
            case PreventerTileType.Fire:
                return new Color(1f, 0.7f, 0.4f, 0.2f);
            case PreventerTileType.Ice:
                return new Color(0.7f, 0.7f, 1f, 0.2f);
            case PreventerTileType.Water:
                return new Color(0.5f, 0.5f, 1f, 0.2f);
            case PreventerTileType.Rock:
                return new Color(0.4f, 0.8f, 0.6f, 0.2f);
            case PreventerTileType.Leaf:
                return new Color(0.3f, 1f, 0.3f, 0.2f);
            case PreventerTileType.Air:
                return new Color(0.7f, 0.7f, 1f, 0.2f);
            case PreventerTileType.LeftHeart:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.RightHeart:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.FullHeart:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Civilan1:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Civilan2:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Civilan3:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Civilan4:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Civilan5:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Killer:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Gabriel:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Annie:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Jewel:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.Portal:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.ErrantFlak:
                return new Color(0, 0f, 0f, 0.2f);
            case PreventerTileType.None:
                return new Color(0, 0f, 0f, 0.2f);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    //from this, to that
    public Quaternion GetRotationTo(PreventerBlock preventerBlock)
    {
        // Vertical differences are checked first, so a diagonal target gets an up or down
        // rotation: 0° if the target has the greater y, 180° if the smaller. Only on the same row
        // does x decide, giving 270° to the right and 90° to the left. The same cell returns
        // identity.
        if (preventerBlock.loc.y > loc.y)
        {
            return Quaternion.Euler(0, 0f, 0f);
        }

        if (preventerBlock.loc.y < loc.y)
        {
            return Quaternion.Euler(0, 0f, 180f);
        }

        if (preventerBlock.loc.x > loc.x)
        {
            return Quaternion.Euler(0, 0f, 270f);
        }

        if (preventerBlock.loc.x < loc.x)
        {
            return Quaternion.Euler(0, 0f, 90f);
        }


        return Quaternion.identity;
    }

    /// <summary>
    /// Static, so one value is shared by every block.
    /// </summary>
    public static int CivilianSpriteIndex = 1;

    public void PlayPlacement()
    {
        // Default sound for every type without its own override; only Fire, Water and Air replace
        // it. An unlisted type throws before anything plays.
        var audio = "click_organic_nav_01";
        switch (identity)
        {
            case PreventerTileType.Fire:
                audio = "FireDrop";
                break;
            case PreventerTileType.Ice:
                break;
            case PreventerTileType.Water:
                audio = "WaterPlacement";
                break;
            case PreventerTileType.Rock:
                break;
            case PreventerTileType.Leaf:
                break;
            case PreventerTileType.Air:
                audio = "airwhoosh11";
                break;
            case PreventerTileType.LeftHeart:
                break;
            case PreventerTileType.RightHeart:
                break;
            case PreventerTileType.FullHeart:
                break;
            case PreventerTileType.Civilan1:
                break;
            case PreventerTileType.Civilan2:
                break;
            case PreventerTileType.Civilan3:
                break;
            case PreventerTileType.Civilan4:
                break;
            case PreventerTileType.Civilan5:
                break;
            case PreventerTileType.Killer:
                break;
            case PreventerTileType.Gabriel:
                break;
            case PreventerTileType.Annie:
                break;
            case PreventerTileType.Jewel:
                break;
            case PreventerTileType.Portal:
                break;
            case PreventerTileType.ErrantFlak:
                break;
            case PreventerTileType.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        Jukebox.Get().Play(audio);
    }

    public void DeAcquire()
    {
        // Stops every coroutine on this block, not only the movement. The tile stays where it is,
        // HomePosition is not updated and the controller is not told of an arrival. If no move is
        // running, nothing happens.
        if (IsAcquiring)
        {
            
            Debug.Log("deac");
            IsAcquiring = false;
            StopAllCoroutines();
        }
    }
}
