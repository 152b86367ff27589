/*
 * Draws one channel segment of a shredder path. Init rotates the channel sprite to match its
 * definition's sprite name, and SetAnimationProgress picks a frame from clips based on the
 * shredder's hint amount. GoColor tints and pulses the segment during the shredder's colour
 * spread.
 */
using UnityEngine;
using DG.Tweening;

public class JournalistShredderWaypoint : MonoBehaviour
{
    public JournalistShredderWaypointDefinition def;
    public SpriteRenderer ChannelSprite;
    public Animation anim;
    /// <summary>
    /// Toggled by the shredder each time it crosses a terminal waypoint; while true, the animation
    /// runs mirrored.
    /// </summary>
    public bool CurrentFlipState;
    public Sprite[] clips;



    #region NO TOUCHY PLZ
    void Start()
    {

    }
    #endregion
    public void Init()
    {
        if (def == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(def.ChannelSpriteName))
        {
            ChannelSprite.enabled = false;
        }
        else
        {
        }
        // Names not matched below keep their current rotation.
        if (def.ChannelSpriteName == "HorizontalShredderChannel")
        {
            //pass
        }
        if (def.ChannelSpriteName == "VerticalShredderChannel")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (def.ChannelSpriteName == "TerminalShredderChannelEast")
        {
            //pass
        }
        if (def.ChannelSpriteName == "TerminalShredderChannelSouth")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 270);
        }
        if (def.ChannelSpriteName == "TerminalShredderChannelWest")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 180);
        }
        if (def.ChannelSpriteName == "TerminalShredderChannelNorth")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        if (def.ChannelSpriteName == "CornerShredderChannelBottomLeft")
        {
            //pass
        }
        if (def.ChannelSpriteName == "CornerShredderChannelTopLeft")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 270);
        }
        if (def.ChannelSpriteName == "CornerShredderChannelTopRight")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 180);
        }
        if (def.ChannelSpriteName == "CornerShredderChannelBottomRight")
        {
            ChannelSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        CurrentFlipState = def.initialFlipState;
    }
    public void SetAnimationProgress(float currentHintAmount, bool isInReverse = false)
    {
        // Mirroring is 0.5 - x, so the flip state and reverse together cancel out.
        if (CurrentFlipState)
        {
            currentHintAmount = 0.5f - currentHintAmount;
        }
        if(isInReverse)
        {
            currentHintAmount = 0.5f - currentHintAmount;
        }



        // The amount is scaled by 2.5 and wrapped every 0.5, so the frames loop every 0.2 of hint
        // amount. For example, with 8 clips, 0.1 gives 0.25, then (0.25 / 0.5) × 8 - 1 = 3, which
        // is frame 3.
        var desiredLoc = currentHintAmount * 2.5f;
        var segment = 0.5f;
        desiredLoc %= segment;
        var desiredClip = Mathf.RoundToInt(((desiredLoc / segment) * clips.Length) - 1);
        // Values at the start of a loop round to -1 and are clamped to the first frame.
        desiredClip = Mathf.Clamp(desiredClip, 0, clips.Length - 1);
        ChannelSprite.sprite = clips[desiredClip];
    }
    void Update()
    {

    }

    /// <summary>
    /// Used by the shredder's spread to recolour this segment, with a punch-scale pulse.
    /// </summary>
    public void GoColor(bool green)
    {
        if (green)
        {
            ChannelSprite.color = Color.green;
        }
        else
        {
            ChannelSprite.color = Color.red;
        }
        ChannelSprite.transform.DOPunchScale(Vector3.one * 1.5f, 0.2f);
    }


}
