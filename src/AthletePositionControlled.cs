using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Balls;

public class AthletePositionControlled : AthleteControlledObject
{

    public Vector2 MyOffset;
    Vector2 Velocity = Vector2.zero;
    public Vector2 TargetPosition;
    private float smoothTime = 0.1f;
    // Use this for initialization
    void Start()
    {
        // The target starts at the local position, matching the localPosition it is compared with.
        TargetPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Smoothing takes about 0.1s, limited to 20 units per second, toward the target.
        Vector2 smooth = Vector2.SmoothDamp(transform.localPosition, TargetPosition, ref Velocity, smoothTime, maxSpeed: 20, Time.deltaTime);
        transform.localPosition = smooth;
    }

    public override void SetTo(Vector2 Position)
    {
        // MyOffset is added to every requested position.
        TargetPosition = Position + MyOffset;
    }
}
