/*
 * Draws a path through the puzzle grid with a LineRenderer, one point at a time. AddPoint appends
 * to ChildPoints, copies the list into Positions and sets a dirty flag, so LateUpdate redraws at
 * most once per frame. RewindUntil trims points back to a position. Level lines are built from a
 * JournalistLevelLineDefinition by LevelLineInit, which also records the grid squares the line
 * crosses in SquaresInLine. Those squares drive OccupiesSquare and the erase effects. Erase and
 * unerase animate a seven-key alpha gradient centred on a square's relative place along the line;
 * they serve tentative failures and nullifying level lines.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;

public class JournalistLine : MonoBehaviour
{
    public List<Vector3> ChildPoints;
    public LineRenderer lr;
    public bool IsALevelLine;
    public bool IsLive;
    public Gradient JustGreen;
    public Gradient JustRed;
    public Gradient JustTransparent;
    public Vector3[] Positions;
    public JournalistLevelLineDefinition levelLineDef;
    /// <summary>
    /// MaxLength sets the size of the initial Positions array and the count at which IsFull reports
    /// true.
    /// </summary>
    int MaxLength = 300;
    public bool ShouldUpdateRenderer;
    public List<JournalistSquare> SquaresInLine = new List<JournalistSquare>();
    /// <summary>
    /// Holds the grid cell of the last tentative erase so ExitTentativeFailure can unerase the same
    /// spot; null means there is none.
    /// </summary>
    public Tuple<int, int> TentativeFailurePosition;

    void Update()
    {
    }

    public void InitToFresh(bool RedMode, JournalistLevelLineDefinition newLevelLineDef = null)
    {
        levelLineDef = newLevelLineDef;
        ChildPoints = new List<Vector3>();
        transform.localPosition = new Vector3(0, 0, -1);
        Positions = new Vector3[MaxLength];

        if (RedMode)
        {
            Debug.Log("cm0");
            lr.startColor = Color.red;
            lr.endColor = Color.red;
        }

        // This check runs after the red-mode check, so final-choice white overrides red.
        if (JournalistPuzzleController.Get().IsFinalChoice())
        {
            Debug.Log("cm1");
            lr.startColor = Color.white;
            lr.endColor = Color.white;
        }
    }

    public Vector3 AddPoint(Vector3 newPos)
    {
        ChildPoints.Add(newPos);
        // Positions is rebuilt from the list on every add, so it matches ChildPoints right after
        // each add.
        Positions = ChildPoints.ToArray();

        ShouldUpdateRenderer = true;
        return newPos;
    }

    /// <summary>
    /// Several AddPoint calls in one frame collapse into a single renderer update here.
    /// </summary>
    private void LateUpdate()
    {
        if (ShouldUpdateRenderer)
        {
            ShouldUpdateRenderer = false;
            UpdateRenderer();
        }
    }

    private void UpdateRenderer()
    {
        Vector3[] newpositions = Positions.ToArray();
        for (int i = 0; i < newpositions.Length; i++)
        {
            // Each point is drawn one unit further along -z than its stored position; ChildPoints
            // itself is left unchanged.
            newpositions[i] = newpositions[i] + Vector3.back * 1;
        }
        // The count comes from ChildPoints, not from the length of the array.
        lr.positionCount = ChildPoints.Count;
        lr.SetPositions(newpositions);
    }

    public void KillMe()
    {
        Destroy(gameObject);
    }

    public bool IsFull()
    {
        return ChildPoints.Count == MaxLength;
    }

    public Vector3 PointBeforeHead()
    {
        if (ChildPoints.Count < 2)
        {
            // negativeInfinity is the sentinel for lines with fewer than two points.
            return Vector3.negativeInfinity;
        }
        else
        {
            return ChildPoints[ChildPoints.Count - 2];
        }
    }

    public void SetTailVisibility(float prog)
    {
        // With 40 points and prog 0.25, the first 10 points stay drawn and the rest are hidden.
        int maxActiveIndex = Mathf.RoundToInt(ChildPoints.Count * prog);
        maxActiveIndex = Mathf.Clamp(maxActiveIndex, 0, ChildPoints.Count);
        lr.positionCount = maxActiveIndex;
    }

    public void DoReverseFade()
    {
        StartCoroutine(ReallyDoReverseFade());
    }

    IEnumerator ReallyDoReverseFade()
    {
        // Snapshots the positions the renderer currently holds, so every frame of the fade slices
        // the same array.
        int positionCount = ChildPoints.Count;
        var allPositions = new Vector3[positionCount];
        lr.GetPositions(allPositions);

        float timeToReverse = 0.4f;
        float timeReversing = 0f;
        while (timeReversing < timeToReverse)
        {
            // Boosting each frame keeps the pen sound playing through the reverse fade.
            JournalistJukebox.Get().BoostPen(.1f);
            float prog = timeReversing / timeToReverse;
            // With 40 points at progress 0.5, 20 points remain visible.
            int pointCountToShow = Mathf.RoundToInt(ChildPoints.Count - (ChildPoints.Count * prog));
            timeReversing += Time.deltaTime;

            int amountToSkipSuchThatpointCountToShowIsTheRemainingAmount = allPositions.Length - pointCountToShow;

            // Skipping from the front keeps the last pointCountToShow points, so the line shrinks
            // from its start toward its head. With 40 points and 20 to show, 20 are skipped.
            Vector3[] newVec = allPositions.Skip(amountToSkipSuchThatpointCountToShowIsTheRemainingAmount).ToArray();
            lr.SetPositions(newVec);
            lr.positionCount = pointCountToShow;

            yield return 0;
        }
    }

    public void RewindUntil(Vector3 transformPosition)
    {
        Debug.Log("got a rewind instruction ive got " + ChildPoints.Count + " dest is " + transformPosition.ToBetterString());
        int ReverseCount = 0;
        // Walks back from the head and counts points farther than 0.05 from the target, stopping
        // at the first match. If nothing matches, every point is counted and all are removed.
        for (int i = ChildPoints.Count - 1; i >= 0; i--)
        {
            Debug.Log("ok checking number " + i + " at " + ChildPoints[i].ToBetterString());
            if (Vector3.Distance(transformPosition, ChildPoints[i]) < .05f)
            {
                Debug.Log("perfect, we ended up removing " + ReverseCount);
                break;
            }
            Debug.Log("no good, add it to the list");
            ReverseCount++;
        }

        if (ReverseCount != 0)
        {
            Debug.Log("before remove " + ChildPoints.Count);
            // With 10 points and a match at index 6, ReverseCount is 3 and indices 7 to 9 are
            // removed.
            ChildPoints.RemoveRange(ChildPoints.Count - ReverseCount, ReverseCount);
            Debug.Log("after remove " + ChildPoints.Count);
            ShouldUpdateRenderer = true;
            UpdateRenderer();
        }
    }

    public void EnterTentativeFailureAndEraseAt(Tuple<int, int> actionPosition)
    {
        TentativeFailurePosition = actionPosition;
        StartCoroutine(DoEraserFadeAt(actionPosition));
    }

    IEnumerator DoEraserFadeAt(Tuple<int, int> actionPosition, bool ActuallyItsUnerasing = false)
    {
        Debug.Log("doing eraser fade unerase: " + ActuallyItsUnerasing);

        // A cell not on the line leaves percentage at 1, so the erase centres on the line's end.
        var failedSquare = SquaresInLine.Where(sq => sq.X == actionPosition.First && sq.Y == actionPosition.Second).FirstOrDefault();

        float percentage = 1f;

        if (failedSquare != null)
        {
            int myindex = SquaresInLine.IndexOf(failedSquare);
            // Index 3 of 12 squares gives 0.25 along the line.
            percentage = myindex / (SquaresInLine.Count * 1f);
        }

        Gradient ErasedGradient = new Gradient();

        Color MyColor = GetMyColor();

        var colorKeys = new GradientColorKey[]
        {
            new GradientColorKey(MyColor, 0f),
            new GradientColorKey(MyColor, 1f),
        };

        // The alphas read 1,1,0,0,0,1,1: the line is opaque outside, ramps down between the second
        // and third keys, and is transparent across the middle trio. The key times are overwritten
        // every frame.
        var alphaKeys = new GradientAlphaKey[]
        {
            new GradientAlphaKey(1.0f, 1.0f),
            new GradientAlphaKey(1.0f, 1.0f),

            new GradientAlphaKey(0.0f, 1f),
            new GradientAlphaKey(0.0f, 1f),
            new GradientAlphaKey(0.0f, 1f),

            new GradientAlphaKey(1.0f, 1f),
            new GradientAlphaKey(1.0f, 1f),
        };

        float timeToErase = 0.25f;
        float timeErasing = 0f;
        while (timeErasing < timeToErase)
        {
            timeErasing += Time.deltaTime;
            float semiMin = 0f;
            float semiMax = 0.2f;
            float fullMin = 0f;
            float fullMax = 0.15f;

            if (IsALevelLine)
            {
                semiMax = .5f;
                fullMax = .5f;
            }

            float progress = timeErasing / timeToErase;
            float SemiTransparentKeyPosition = Curves.easeOutSine(semiMin, semiMax, progress);
            // At the end of a normal erase the widths are 0.2 and 0.15. With percentage 0.25, the
            // key times become 0, 0.05, 0.1, 0.25, 0.4, 0.45 and 1.
            float FullTransparentKeyPosition = Curves.easeOutSine(fullMin, fullMax, progress);

            if (ActuallyItsUnerasing)
            {
                // Unerasing runs the widths from their maximum back to zero. Past 90% progress the
                // midpoint key turns opaque, closing the last sliver of the gap.
                SemiTransparentKeyPosition = Curves.easeOutSine(semiMax, semiMin, progress);
                FullTransparentKeyPosition = Curves.easeOutSine(fullMax, fullMin, progress);
                if (progress > .9f)
                {
                    alphaKeys[3].alpha = 1f;
                }
            }

            float SolidStart = 0;
            float SolidEndSemiTransparentStart = Mathf.Clamp01(percentage - SemiTransparentKeyPosition);
            float FullTransparencyStart = Mathf.Clamp01(percentage - FullTransparentKeyPosition);
            float TransparentMidpoint = Mathf.Clamp01(percentage);
            float FullTransparencyEnd = Mathf.Clamp01(percentage + FullTransparentKeyPosition);
            float SemiTransparentEndSolidRestart = Mathf.Clamp01(percentage + SemiTransparentKeyPosition);
            float SolidEnd = 1;

            alphaKeys[0].time = SolidStart;
            alphaKeys[1].time = SolidEndSemiTransparentStart;
            alphaKeys[2].time = FullTransparencyStart;
            alphaKeys[3].time = TransparentMidpoint;
            alphaKeys[4].time = FullTransparencyEnd;
            alphaKeys[5].time = SemiTransparentEndSolidRestart;
            alphaKeys[6].time = SolidEnd;

            ErasedGradient.SetKeys(colorKeys, alphaKeys);
            // The gradient is assigned to the renderer again every frame so the moved keys take
            // effect.
            lr.colorGradient = ErasedGradient;

            yield return 0;
        }

        if (ActuallyItsUnerasing)
        {
            Debug.Log("cm3");
            // After unerasing, the start and end colours are set back to the line's mode colour.
            lr.startColor = GetMyColor();
            lr.endColor = GetMyColor();
        }
    }

    private Color GetMyColor()
    {
        // Level lines stay green even in red mode.
        Color MyColor = JournalistPuzzleController.Get().IsRedMode() ? Color.red : Color.green;
        if (IsALevelLine)
        {
            MyColor = Color.green;
        }
        return MyColor;
    }

    public void ExitTentativeFailure()
    {
        // Unerases only if an erase was recorded, then clears the record, so a second call does
        // nothing.
        if (TentativeFailurePosition != null)
        {
            StartCoroutine(DoEraserFadeAt(TentativeFailurePosition, true));
        }
        TentativeFailurePosition = null;
    }

    public void LevelLineInit()
    {
        StartCoroutine(LevelLineInits());
    }

    IEnumerator LevelLineInits()
    {
        //"generic level line"

        var jpc = JournalistPuzzleController.Get();
        // levelLineDef comes from InitToFresh and must be set before LevelLineInit runs.
        var def = levelLineDef;

        IsLive = true;
        IsALevelLine = true;

        Vector3 lastPoint = new Vector3();
        bool doLerp = false;
        foreach (IntVector2 point in def.ChildPoints)
        {
            Vector3 puzzlePoint = jpc.GetPositionForGridLoc(point.x, point.y);
            var puzzleSquare = jpc.GetSquareAtLocation(point.x, point.y);
            SquaresInLine.Add(puzzleSquare);
            // Grid positions are local to PuzzleParent and are converted to world space before
            // they are stored.
            Vector3 worldPoint = jpc.PuzzleParent.TransformPoint(puzzlePoint);

            if (doLerp)
            {
                // After the first point, each grid point adds its midpoint and then itself, 0.016
                // seconds apart, so the line grows in visibly. For example, going from (0,0) to
                // (2,0) adds (1,0) and then (2,0).
                Vector3 interpedPoint = Vector3.Lerp(lastPoint, worldPoint, .5f);
                AddPoint(interpedPoint);
                yield return new WaitForSeconds(.016f);

                AddPoint(worldPoint);
                puzzleSquare.GoGreenUnderlay();
                yield return new WaitForSeconds(.016f);

                lastPoint = worldPoint;
            }
            else
            {
                doLerp = true;
                lastPoint = worldPoint;
                puzzleSquare.GoGreenUnderlay();
                AddPoint(worldPoint);
                yield return new WaitForSeconds(.016f);
            }


            
        }
    }

    public bool OccupiesSquare(Tuple<int,int> checkLoc)
    {
        foreach(var sq in SquaresInLine)
        {
            if(sq.X == checkLoc.First && sq.Y == checkLoc.Second)
            {
                return true;
            }
        }
        return false;
    }

    public void Nullify()
    {
        IsLive = false;
        // FloorToInt(Count/2) picks index 2 for both 4 and 5 squares. SquaresInLine must not be
        // empty, which in practice means LevelLineInit has run.
        var middleSquare = SquaresInLine[Mathf.FloorToInt(SquaresInLine.Count / 2f)];
        StartCoroutine(DoEraserFadeAt(new Tuple<int, int>(middleSquare.X, middleSquare.Y)));
    }
    public void UnNullify()
    {
        IsLive = true;
        var middleSquare = SquaresInLine[Mathf.FloorToInt(SquaresInLine.Count / 2f)];
        StartCoroutine(DoEraserFadeAt(new Tuple<int, int>(middleSquare.X, middleSquare.Y), true));
    }

    public void ForceSetLive(bool newLive)
    {
        // Stopping all coroutines keeps a running erase, unerase or build from overwriting the
        // preset gradient on a later frame.
        StopAllCoroutines();
        if (newLive)
        {
            IsLive = true;
            lr.colorGradient = JustGreen;
        }
        else
        {
            IsLive = false;
            lr.colorGradient = JustTransparent;
        }
    }

    public IEnumerator GoFinalGreen()
    {
        Debug.Log("go final green");
        Gradient ErasedGradient = new Gradient();

        // The line starts all white, with only the last 1% green.
        var colorKeys = new GradientColorKey[]
        {
            new GradientColorKey(Color.white, 0f),
            new GradientColorKey(Color.white, .98f),
            new GradientColorKey(Color.green, .99f),
            new GradientColorKey(Color.green, 1f),
        };

        var alphaKeys = new GradientAlphaKey[]
        {
            new GradientAlphaKey(1.0f, 0f),
            new GradientAlphaKey(1.0f, 1f),
        };

        float timeToErase = 0.3f;
        float timeErasing = 0f;
        while (timeErasing < timeToErase)
        {
            timeErasing += Time.deltaTime;

            float progress = timeErasing / timeToErase;
            float GreenEndPos = 1;

            // The green boundary slides from 0.99 to 0.02, so over 0.3 seconds the green spreads
            // from the line's end back toward its start until only the first 1% is white.
            float GreenSparkStart = Curves.easeOutSine(.99f, .02f, progress);
            float GreenSparkEnd = Curves.easeOutSine(.98f, .01f, progress);

            float WhiteEndPos = 0;

            colorKeys[0].time = WhiteEndPos;
            colorKeys[1].time = GreenSparkEnd;
            colorKeys[2].time = GreenSparkStart;
            colorKeys[3].time = GreenEndPos;
            Debug.Log("setting gradient at prog " + progress);
            ErasedGradient.SetKeys(colorKeys, alphaKeys);
            lr.colorGradient = ErasedGradient;

            yield return 0;
        }
    }
}
