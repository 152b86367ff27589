/*
 * Drives a controlled object along a straight DOTween path from touch input. Init, run once from
 * Start or SetStartValues, picks waypoints and a division count from the length code, builds a
 * path tween on the Controlee positioned with Goto rather than played, and records the lowest and
 * highest waypoint coordinate along the slider's axis. A touch is projected onto that axis,
 * snapped to the nearest tenth of the range and sent to the tween, after which the scene's ball
 * launcher is marked dirty.
 */
using HedgehogTeam.EasyTouch;
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Security.Cryptography;
public struct WaypointLooker
{
    public float Progress;
    public float Distance;

    public WaypointLooker(float progress, float distance)
    {
        Progress = progress;
        Distance = distance;
    }
}

public class AthleteLinearPathSlider : AthleteManiplable
{
    public SpriteRenderer ButtonSprite;
    public SpriteRenderer TrackSprite;
    public TweenerCore<Vector3, Path, PathOptions> DraggerPath;
    public AthleteControlledObject Controlee;
    public Vector3[] PathWaypoints;
    public bool IsVertical;
    /// <summary>
    /// Start inverted so the first waypoint scanned replaces both.
    /// </summary>
    public float LowestBound = 9999;
    public float HighestBound = -9999;
    private bool Inited = false;
    public Transform dragParent;

    private float length = 15;

    // Use this for initialization
    void Init()
    {
        // Whichever of Start or SetStartValues runs first builds the path, so a length set by
        // SetStartValues only takes effect if it runs before Start.
        if (Inited)
        {
            return;
        }
        Inited = true;

        // length is a layout code: 15, the default, runs 2.7 units right with 10 divisions, 24
        // runs 4.32 units with 16.
        if (length == 15)
        {
                   PathWaypoints = new Vector3[] {
                    new Vector3(0,0,0),
                    new Vector3(0.18f*length,0,0)
                    };
                    Divisions = 10;

        }
        else if (length == 24)
        {
            TrackSprite.sprite = SpriteLocator.Get().GetSpriteByName("StraightTrack24Points");
            PathWaypoints = new Vector3[] {
                    new Vector3(0,0,0),
                    new Vector3(0.18f*length,0,0)
                    };
            Divisions = 16;

        }

        // The negated y term makes -15 run 2.7 units upward, and marks the slider inverse.
        if (length == -15)
        {
            PathWaypoints = new Vector3[] {
                    new Vector3(0,0,0),
                    new Vector3(0,-0.18f*length,0)
                    };
            Divisions = 10;
            IsInverse = true;
        }


        CurrentProgress = 0;
        ButtonSprite.transform.localPosition = PathWaypoints[0];

        // The first waypoint is dropped because a DOTween path starts from the object's current
        // local position.
        Vector3[] subset = PathWaypoints.Skip(1).ToArray();


        // Duration 1 with linear ease makes tween time equal path fraction, so Goto(0.3) puts the
        // object 30% along.
        DraggerPath = Controlee.transform.DOLocalPath(subset, 1, PathType.CatmullRom, PathMode.Sidescroller2D, 5).SetEase(Ease.Linear);
        DraggerPath.Goto(CurrentProgress);



        foreach (Vector3 VectorBound in PathWaypoints)
        {
            // Bounds come from waypoint coordinates on the slider's axis; for length 15 they are 0
            // and 2.7.
            float Val = IsVertical ? VectorBound.y : VectorBound.x;
            if (Val > HighestBound)
            {
                HighestBound = Val;
            }
            if (Val < LowestBound)
            {
                LowestBound = Val;
            }
        }


        InitProgresses();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// startParam2 picks the layout, 2 for the longer track and -1 for vertical; startParam1 is the
    /// starting progress.
    /// </summary>
    public void SetStartValues(float startParam1, float startParam2)
    {
        IsVertical = false;
       
        maxAngleRange = 1;
        if (startParam2 == 2)
        {
            length = 24;
        }
        if (startParam2 == -1)
        {
            IsVertical = true;
            TrackSprite.transform.rotation = Quaternion.Euler(0, 0, 90);
            length = -15;
        }
        Init();
        CurrentProgress = startParam1;
        StartProgress = startParam1;
        DraggerPath.Goto(startParam1,false);
    }


    public void OnDrawGizmos()
    {
        // Draws in local space so the spheres match the local waypoints.
        Gizmos.matrix = transform.localToWorldMatrix;
        for (int i = 0; i < PathWaypoints.Length - 1; i++)
        {
            Gizmos.DrawSphere(PathWaypoints[i], 0.04f);
            Gizmos.DrawSphere(PathWaypoints[i + 1], 0.04f);
            Gizmos.DrawLine(PathWaypoints[i], PathWaypoints[i + 1]);
        }
    }

    void InitProgresses()
    {
    }

    public override void OnTouchDown(Gesture g)
    {
        Vector3 WorldTouchPos = g.GetTouchToWorldPoint(0);
        Vector3 DiffVec = (WorldTouchPos - transform.position);
        float TargetVal = IsVertical ? DiffVec.y : DiffVec.x;
        // Touches beyond the track clamp to 0 or 1. Example: 1.0 unit right on a 0 to 2.7 range
        // gives ratio 0.37, 37 rounds to 40, so progress 0.4.
        float PreR = Mathf.Clamp(TargetVal, LowestBound, HighestBound);
        float Ratio = (PreR - LowestBound) / (HighestBound - LowestBound);
        float Factor = 10f;
        float value = Ratio * 100;
        var newValue = Mathf.Round(value / Factor) * Factor;
        newValue /= 100;
        Ratio = newValue;

        SetPercentageThrough(Ratio);
    }

    public override void SetPercentageThrough(float newPercent)
    {
        DraggerPath.Goto(newPercent);
        // The launcher is marked dirty after every move.
        GameObject.FindObjectOfType<AthleteBallLauncher>().SetDirty();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
