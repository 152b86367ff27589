/*
 * Holds prefab and curve references for the athlete puzzles in the scene, reached through a cached
 * static accessor. Get searches the scene only while the cached instance is null: the first
 * successful call stores the result, and later calls reuse it.
 */
using UnityEngine;

public class AthleteBossMan : MonoBehaviour
{

    public GameObject AthleteTutorial1;
    public GameObject AlchTutor2Prefab;
    public static AthleteBossMan instance = null;

    public DiveWaypoint WaypointPrefab;
    public AthleteIndirectSlider AthleteIndirectSlider;
    public GameObject AthleteSliderPip;
    public AnimationCurve ClaireSpecialCurve;

    public AthleteFirer FireButtonPrefab;
    public SpriteRenderer SimBoxPrefab;

    public SpriteRenderer AthletePuzzleBasePrefab;

    public AthleteCharacterIndicator CharacterIndicatorPrefab;

    public AthleteBallLauncher BallLauncherPrefab;
    public GameObject AthleteBallPrefab;

    public AthletePoolTrigger AthletePoolPrefab;

    public AthletePinger AthleteBouncerPrefab;
    public AthletePinger AthleteHexPinger;

    public AthleteLinearPathSlider AthleteBouncerOnLinearPathPrefab;

    public AthleteCurvedSlider RotationControlledPaddlePrefab;

    public Transform AthleteGravzonePrefab;

    public SpriteRenderer StaticGeomFourRounder;
    public SpriteRenderer StaticGeomShortSingle;
    public SpriteRenderer StaticGeomCup;
    public SpriteRenderer StaticGeomBottomRounder;

    public AthleteScrollMatcher ScrollMatcherPrefab;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns null if the scene has no AthleteBossMan, and then searches again on the next call.
    /// </summary>
    public static AthleteBossMan Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<AthleteBossMan>();
        }
        return instance;
    }
}
