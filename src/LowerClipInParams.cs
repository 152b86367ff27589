/// <summary>
/// Timings for TransitionController.LowerClipIn, built fluently: LowerClipInParams.Create() gives
/// the usual room timings and each With* call replaces one value.
/// </summary>
public class LowerClipInParams
{
    /// <summary>
    /// Seconds for the sprite to be revealed from its bottom edge to its top.
    /// </summary>
    public float ClipInTime = 0.3f;
    /// <summary>
    /// Seconds for the white flash over the sprite to reach full strength.
    /// </summary>
    public float FadeInTime = 0.4f;
    /// <summary>
    /// Seconds the flash is held at full strength.
    /// </summary>
    public float FlashHoldTime = 0.8f;
    /// <summary>
    /// Seconds for the flash to fade away.
    /// </summary>
    public float FadeOutTime = 0.7f;
    /// <summary>
    /// The hop that follows the clip-in: its length in seconds and its height in world units.
    /// </summary>
    public float JumpTime = 0.6f;
    public float JumpHeight = 0.11f;
    /// <summary>
    /// The clip acts only on the sprite's own sorting order, not on the sprites drawn near it.
    /// </summary>
    public bool LocalSort;

    public static LowerClipInParams Create()
    {
        return new LowerClipInParams();
    }

    public LowerClipInParams WithClipInTime(float time)
    {
        ClipInTime = time;
        return this;
    }

    public LowerClipInParams WithFadeInTime(float time)
    {
        FadeInTime = time;
        return this;
    }

    public LowerClipInParams WithFlashHoldTime(float time)
    {
        FlashHoldTime = time;
        return this;
    }

    public LowerClipInParams WithFadeOutTime(float time)
    {
        FadeOutTime = time;
        return this;
    }

    public LowerClipInParams WithJumpTime(float time)
    {
        JumpTime = time;
        return this;
    }

    public LowerClipInParams WithJumpHeight(float height)
    {
        JumpHeight = height;
        return this;
    }

    public LowerClipInParams WithLocalSort(bool localSort)
    {
        LocalSort = localSort;
        return this;
    }
}
