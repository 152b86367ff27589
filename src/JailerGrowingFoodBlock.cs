/*
 * Shows crop growth on one block of a pentomino. MakeMyMonsterGrow picks a clip from the block's
 * square type, either a full clip or one of four corner clips. When the flag is set it swaps the
 * flower set for the wheat set, and an override controller makes that clip replace every clip in
 * the animator. It also tints the sprite, plays a random growth sound and stores an end time.
 * Update switches the animator off once the current state's normalized time passes that end time,
 * which freezes the crop partway through growth.
 */
using System.Collections.Generic;
using UnityEngine;

public class JailerGrowingFoodBlock : MonoBehaviour
{
    public Animator AnimatorController;

    public AnimationClip FlowersFullAnimation;
    public AnimationClip FlowersTopRightAnimation;
    public AnimationClip FlowersBottomRightAnimation;
    public AnimationClip FlowersBottomLeftAnimation;
    public AnimationClip FlowersTopLeftAnimation;
    public AnimationClip WheatFullAnimation;
    public AnimationClip WheatTopRightAnimation;
    public AnimationClip WheatBottomRightAnimation;
    public AnimationClip WheatBottomLeftAnimation;
    public AnimationClip WheatTopLeftAnimation;

    public SpriteRenderer TheSprite;

    float currentTime = -1f;
    float EndTime = 99f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Growth starts only when this is called, and until then EndTime stays at 99.
    /// </summary>
    public void MakeMyMonsterGrow(PentominoSquareType BlockDef, bool isPastTheAgricultralRevolution, float targetEndTime, Color targetGrowthColor)
    {
        // Full-included, plain included, home, horizontal and empty squares all keep this default
        // full clip.
        AnimationClip AnimationToUse = FlowersFullAnimation;
        // Each half-included type, with or without horizontal vis, maps to the corner clip of the
        // same name. Any value not listed here throws.
        switch (BlockDef)
        {
            case PentominoSquareType.HalfIncludedTopRight:
                AnimationToUse = FlowersTopRightAnimation;
                break;
            case PentominoSquareType.HalfIncludedBottomRight:
                AnimationToUse = FlowersBottomRightAnimation;
                break;
            case PentominoSquareType.HalfIncludedBottomLeft:
                AnimationToUse = FlowersBottomLeftAnimation;
                break;
            case PentominoSquareType.HalfIncludedTopLeft:
                AnimationToUse = FlowersTopLeftAnimation;
                break;
            case PentominoSquareType.HalfIncludedTopRightWithHorizontalVis:
                AnimationToUse = FlowersTopRightAnimation;
                break;
            case PentominoSquareType.HalfIncludedBottomRightWithHorizontalVis:
                AnimationToUse = FlowersBottomRightAnimation;
                break;
            case PentominoSquareType.HalfIncludedBottomLeftWithHorizontalVis:
                AnimationToUse = FlowersBottomLeftAnimation;
                break;
            case PentominoSquareType.HalfIncludedTopLeftWithHorizontalVis:
                AnimationToUse = FlowersTopLeftAnimation;
                break;
            case PentominoSquareType.FullIncludedWithTopRightVis:
                break;
            case PentominoSquareType.FullIncludedWithBottomRightVis:
                break;
            case PentominoSquareType.FullIncludedWithBottomLeftVis:
                break;
            case PentominoSquareType.FullIncludedWithTopLeftVis:
                break;
            case PentominoSquareType.Included:
                break;
            case PentominoSquareType.IncludedHome:
                break;
            case PentominoSquareType.IncludedHorizontal:
                break;
            case PentominoSquareType.Empty:
                break;
            default:
                throw new System.ArgumentOutOfRangeException(nameof(BlockDef), BlockDef, null);
        }
                
        // This converts the chosen flower clip to its wheat counterpart and keeps the same corner
        // or full shape.
        if (isPastTheAgricultralRevolution)
        {
            if (AnimationToUse == FlowersFullAnimation)
            {
                AnimationToUse = WheatFullAnimation;
            }
            if (AnimationToUse == FlowersTopRightAnimation)
            {
                AnimationToUse = WheatTopRightAnimation;
            }
            if (AnimationToUse == FlowersBottomRightAnimation)
            {
                AnimationToUse = WheatBottomRightAnimation;
            }
            if (AnimationToUse == FlowersBottomLeftAnimation)
            {
                AnimationToUse = WheatBottomLeftAnimation;
            }
            if (AnimationToUse == FlowersTopLeftAnimation)
            {
                AnimationToUse = WheatTopLeftAnimation;
            }
        }

        // The override controller wraps the animator's current controller and replaces each of its
        // clips with the chosen one, so whichever state plays shows this crop.
        var animationOverrider = new AnimatorOverrideController(AnimatorController.runtimeAnimatorController);
        var keys = new List<KeyValuePair<AnimationClip, AnimationClip>>();
        foreach (var clipPair in animationOverrider.animationClips)
        {
            keys.Add(new KeyValuePair<AnimationClip, AnimationClip>(clipPair, AnimationToUse));
        }
        animationOverrider.ApplyOverrides(keys);
        AnimatorController.runtimeAnimatorController = animationOverrider;
        AnimatorController.enabled = true;
        // Update reads this value every frame.
        this.EndTime = targetEndTime;
        this.TheSprite.color = targetGrowthColor;
        JailerJukebox.Get().PlayCropGrow();
    }

    // Update is called once per frame
    void Update()
    {
        // The whole part of normalized time on layer 0 counts completed loops. An end time of 0.6
        // stops the animator on the first frame past 60% of the clip, while 99 lets it run for 99
        // loops.
        var normalizedTime = AnimatorController.GetCurrentAnimatorStateInfo(0).normalizedTime;
        if (normalizedTime > this.EndTime)
        {
            this.AnimatorController.enabled = false;
        }
    }
}
