using UnityEngine;

/// <summary>
/// Scene holder for the prefabs and curves shared by every story, found through Get. The story
/// boss men are parented under it while a diorama runs.
/// </summary>
public class BossMan : MonoBehaviour
{
    public static BossMan instance = null;

    public static BossMan Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<BossMan>();
        }
        return instance;
    }

    /// <summary>
    /// The settings menu, instantiated when the player opens it.
    /// </summary>
    public SettingsMenu SettingsMenu;

    /// <summary>
    /// A blank sprite to clone for pieces built in code.
    /// </summary>
    public SpriteRenderer BasicSprite;

    /// <summary>
    /// A white silhouette sprite the entry effects flash over a piece.
    /// </summary>
    public SpriteRenderer BasicWhiteoutSprite;

    /// <summary>
    /// A full-screen flash, tinted and faded by whoever instantiates it.
    /// </summary>
    public FullscreenFlash FullscreenflashPrefab;

    /// <summary>
    /// A finger that shows where to tap.
    /// </summary>
    public GameObject TapFingerNotifier;

    /// <summary>
    /// The dust that puffs out where a diorama piece lands.
    /// </summary>
    public ParticleSystem TouchdownParticles;

    /// <summary>
    /// The point the ending cinematics frame.
    /// </summary>
    public GameObject CinematicHint;

    /// <summary>
    /// The viewfinder frame over the diorama, faded out when an ending starts.
    /// </summary>
    public SpriteRenderer EnderViewfinder;

    public AnimationCurve ScreenFlashCurve;

    /// <summary>
    /// Time-scale curves for the hit-stop on a lock-in.
    /// </summary>
    public AnimationCurve LockinCurve;
    public AnimationCurve QuickLockinCurve;
}
