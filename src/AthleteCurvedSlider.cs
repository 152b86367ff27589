/*
 * Turns a touch dragged around this object's pivot into a value along an arc that starts at
 * startAngle and spans maxAngleRange degrees. The touch angle becomes a delta from the button's
 * start angle, clamped, snapped to 7.5° steps and turned into a percent that goes to
 * SetPercentageThrough and to every AthleteControlledObject on Controlee. The launcher is marked
 * dirty only when the snapped value changes. InitIfRequired runs once, from Start or from the
 * first SetPercentageThrough; it fixes divisions, the track sprite, the mobile direction and
 * originAngle, so the start values must be set before it runs.
 */
using Assets.Scripts;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class AthleteCurvedSlider : AthleteManiplable
{
    public bool IsSpecialFirer;

    public SpriteRenderer ButtonSprite;
    public SpriteRenderer TrackSprite;
    public SpriteRenderer ConnectorSprite;

    public AthleteControlledObject Controlee;

    public SpriteRenderer HelperLineRenderer;
    public SpriteRenderer HelperButtonRenderer;
    public SpriteRenderer ControleeSprite;

    private bool inited;
    /// <summary>
    /// The button's angle around the pivot, measured once after rotating to startAngle; stays -1
    /// before initialisation.
    /// </summary>
    private float originAngle = -1;

    /// <summary>
    /// The last snapped delta; -999 guarantees the first value counts as a change.
    /// </summary>
    private float lastAngle = -999;
    public Transform ProgressRotator;

    public AnimationCurve OutInCurve;

    public void InitIfRequired()
    {
        if (inited)
        {
            return;
        }

        var realStart = startAngle % 360;
        // C# % keeps the sign, so Repeat wraps the result, e.g. start 300, range 90 gives midpoint
        // 345 in the lower right, so IsInverse becomes true.
        var midPoint =  Mathf.Repeat(realStart + maxAngleRange/2, 360);
        Debug.Log(name + "midpoint @ " + midPoint);
        midPoint = Mathf.Round(midPoint);
        if (MobileMode)
        {
            var inUpperRight = midPoint > 0 && midPoint < 90;
            var inLowerRight = midPoint > 270 && midPoint < 360;

            var shouldBeDown = inUpperRight || inLowerRight;
            IsInverse = shouldBeDown;

            if (midPoint == 90 && maxAngleRange == 180)
            {
                Debug.Log("180 bang on 90, clockwise down is natural");
                IsInverse = true;
            }

            if (midPoint == 270 && maxAngleRange == 180)
            {
                Debug.Log("180 bang on 270, clockwise up is natural");
                IsInverse = false;
            }

            // Rounding can turn 359.6 into 360, hence both checks.
            if (midPoint == 0 || midPoint == 360)
            {
                IsInverse = true;
            }

            if (midPoint == 180)
            {
                Debug.Log("180 bang on 180, clockwise up is natural");
                IsInverse = false;
            }
        }

        // Only ranges 90, 180, 50 and 0 set Divisions and the track; any other range keeps the
        // existing ones.
        if (maxAngleRange == 90)
        {
            Divisions = 12;
            TrackSprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteTrack5Points90Degree");
        }

        if (maxAngleRange == 180)
        {
            Divisions = 24;           
            TrackSprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteTrack5Points180Degree");
           
        }
        if (maxAngleRange == 50)
        {
            Divisions = 8;
            TrackSprite.sprite = SpriteLocator.Get().GetSpriteByName("AthleteTrack5Points50Degree");

        }

        if (maxAngleRange == 0)
        {
            Divisions = 0;
            TrackSprite.gameObject.SetActive(false);
            ConnectorSprite.gameObject.SetActive(false);
            ButtonSprite.gameObject.SetActive(false);
        }

        // Must come before reading the button position so originAngle reflects the start rotation.
        transform.rotation = Quaternion.Euler(0, 0, startAngle);

        originAngle = GetThreeSixty(
            ButtonSprite.transform.position.y, 
            transform.position.y, 
            ButtonSprite.transform.position.x,
            transform.position.x);

        var rotScript = Controlee as AthleteRotationControlled;
        if (rotScript != null)
        {
            rotScript.MinRotation = 0;
            rotScript.StartRotation = -startAngle;
            rotScript.MaxRotation = maxAngleRange;
            rotScript.SetTo(0);
        }

        inited = true;
    }

    public void Start()
    {
        InitIfRequired();
    }

    public float GetThreeSixty(float aY, float bY, float aX, float bX)
    {
        var atan2 = Mathf.Atan2(aY - bY, aX - bX) * Mathf.Rad2Deg;
        // Maps atan2 into 0 to 360, e.g. a point straight below gives -90, returned as 270.
        atan2 = atan2 < 0 ? atan2 + 360 : atan2;
        return atan2;
    }

    public override void OnTouchStart(Gesture g)
    {
        HelperLineRenderer.DOFade(0.2f, 0.1f);
    }

    public override void OnTouchUp(Gesture g)
    {
        HelperLineRenderer.DOFade(0f, 0.3f);
        HelperButtonRenderer.DOFade(0f, 0.3f);
    }

    public override void OnTouchDown(Gesture gesture)
    {
        Vector3 pos = gesture.GetTouchToWorldPoint(0);

        float dist = Vector2.Distance(pos, ButtonSprite.transform.position);
        HelperLineRenderer.size = new Vector2(dist, 0.05f);
        var pipX = dist/2;
        var halfway = new Vector3(pipX, 0, 0);
        HelperLineRenderer.transform.localPosition = halfway;

        // The helper button's alpha ramps from 0 at distance 0.8 to 0.2 at 1.8 and beyond, e.g.
        // 1.3 gives 0.1.
        var clampDeg = Mathf.Clamp01(dist - 0.8f);                
        var strength = Mathf.Lerp(0, 0.2f, clampDeg);
        HelperButtonRenderer.SetA(strength);
        HelperButtonRenderer.transform.localPosition = halfway * 2;

        var realAng = GetThreeSixty(pos.y, transform.position.y, pos.x, transform.position.x);
        // Shortest signed difference, e.g. origin 350 and touch 20 give 30; dragging the other way
        // is negative and clamps to 0.
        var angleDelta = Mathf.DeltaAngle(originAngle, realAng);
        var rotationDelta2 = Mathf.Clamp(angleDelta, 0, maxAngleRange);

        GoWithOutput(originAngle, rotationDelta2);

    }

    public bool GoWithOutput(float originAngle, float clampedDelta)
    {
        var newAng = originAngle + clampedDelta;
        // For a nonzero range SetPercentageThrough rotates the progress again to the snapped
        // angle, so this unsnapped rotation persists only when the range is 0.
        ProgressRotator.transform.rotation = Quaternion.Euler(0, 0, newAng);

        if (maxAngleRange != 0)
        {
            var allowableIncrement = 7.5f;
            // Example: a delta of 40 becomes round(5.33) = 5 steps, i.e. 37.5, which gives 0.4167
            // of a 90° range.
            clampedDelta = (int) Mathf.Round(clampedDelta/allowableIncrement)*allowableIncrement;
            var percent = clampedDelta/maxAngleRange;

            Debug.Log(clampedDelta + " / " + maxAngleRange + " = " + percent);


            SetPercentageThrough(percent);
            var objs = Controlee.GetComponents<AthleteControlledObject>();
            foreach (var athleteControlledObject in objs)
            {
                athleteControlledObject.SetTo(percent);
            }
            // Returns false when the snapped value is unchanged; a zero range always returns true.
            if (clampedDelta == lastAngle)
            {
                return false;
            }
            lastAngle = clampedDelta;

            FindObjectOfType<AthleteBallLauncher>().SetDirty();
        }
        return true;

    }

    public override void SetPercentageThrough(float percentageThrough)
    {
        // Initialises here too, since this can run before Start, e.g. from SetStartValues.
        InitIfRequired();
        CurrentProgress = percentageThrough;

        float angle = Mathf.Lerp(startAngle, startAngle + maxAngleRange, percentageThrough);
        ProgressRotator.transform.rotation = Quaternion.Euler(0, 0, angle);
        Controlee.SetTo(percentageThrough);
    }

    /// <summary>
    /// The min is the start angle and the max is the arc's span, not its end angle.
    /// </summary>
    public void SetStartValues(float movementRangeMin, float movementRangeMax, float startParam1)
    {
        Debug.Log("desired start prog is " + startParam1);
        startAngle = movementRangeMin;
        maxAngleRange = movementRangeMax;
        StartProgress = startParam1;
        SetPercentageThrough(StartProgress);
    }
}
