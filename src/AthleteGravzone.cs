/*
 * Models a rectangular zone that pushes every AthleteBall inside it upward by force on each
 * physics step, with particles and a tinted background showing strength and direction. Init sizes
 * the sprite, collider, particle emitter and mask from a layout code, SetForce updates the push
 * and the particles' speed and rate, and SetColor tints background and particles. The particle
 * module structs are cached in Awake so later calls change the live system.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Security.Cryptography;

public class AthleteGravzone : MonoBehaviour
{
    public float force = 0;
    public SpriteRenderer backRenderer;
    public ParticleSystem IndicatorParticles;
    ParticleSystem.VelocityOverLifetimeModule vel;
    ParticleSystem.EmissionModule emit;
    ParticleSystem.MainModule main;
    public SpriteMask particleMask;
    public bool ForcedInverse = false;
    public AthleteCurvedSlider MySlider;
    public bool ForceNoManip = false;
    private void Awake()
    {
        main = IndicatorParticles.main;
        vel = IndicatorParticles.velocityOverLifetime;
        emit = IndicatorParticles.emission;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerStay2D(Collider2D other)
    {
        AthleteBall TheBall = other.GetComponent<AthleteBall>();
        if (TheBall != null)
        {
            // A negative force pulls the ball down; it is applied on every step the ball stays
            // inside, so the effect accumulates.
            TheBall.MyRigidBody.AddForce(Vector3.up * force);
        }
    }

    public void SetForce(float gravAmount)
    {
        force = gravAmount * 1;
        // Negative forces scale particle speed four times as steeply: -8 gives -0.16, while 30
        // gives 0.15.
        float ydir = gravAmount / 200f;
        if(gravAmount < 0)
        {
            ydir = gravAmount / 50f;
        }
        vel.yMultiplier = ydir;
        // Emission grows with strength in either direction, e.g. 30 + 8 = 38 per second at -8.
        emit.rateOverTime = new ParticleSystem.MinMaxCurve(30 + Mathf.Abs(gravAmount)) ;
    }

    public void SetColor(Color toColor)
    {
        backRenderer.color = toColor;
        // Particles take the colour at full opacity while the background keeps its alpha.
        main.startColor = new ParticleSystem.MinMaxGradient(new Color(toColor.r, toColor.g, toColor.b, 1));
    }

    public void Init(float startParam2, string startParam3)
    {
        
        // -1 marks the zone inverted, which AthleteGravControl reads to flip its mapping.
        if (startParam2 == -1)
        {
            ForcedInverse = true;
        }

        // Default 0.5 by 0.5; the layout codes below override both sizes, and 10a and 12a also set
        // ForceNoManip.
        float XSize = 0.5f;
        float YSize = 0.5f;


        if (startParam3 == "10a")
        {
            XSize = 0.37f;
            YSize = 1.69f;
            ForceNoManip = true;
        }

        if (startParam3 == "12a")
        {
            XSize = 1.87f;
            YSize = 0.37f;
            ForceNoManip = true;
        }

        if (startParam3 == "15a" || startParam3 == "15b" )
        {
            XSize = 0.37f;
            YSize = 1.57f;
            
        }



        // 15b also slides the slider's rotator and track 1.08 units left in world space.
        if (startParam3 == "15b")
        {
            float offset = -1.08f;
            MySlider.ProgressRotator.transform.Translate(offset, 0, 0, Space.World);
            MySlider.TrackSprite.transform.Translate(offset, 0, 0, Space.World);
            

        }

        if (startParam3 == "s1")
        {
            XSize = 1.63f;
            YSize = 0.61f;
        }
        if (startParam3 == "s2")
        {
            XSize = 0.73f;
            YSize = 1.75f;
        }
            backRenderer.size = new Vector2(XSize, YSize);
        BoxCollider2D bc = GetComponent<BoxCollider2D>();
        bc.size = new Vector2(XSize, YSize);
        // Collider and particles shift left by half the width so the zone's right edge sits at the
        // local origin; width 1.87 gives offset -0.935.
        float offsetSize = -(XSize / 2);
        bc.offset = new Vector2(offsetSize, 0);
        IndicatorParticles.transform.localPosition = new Vector3(offsetSize, 0, 0);
        var shap = IndicatorParticles.shape;
        shap.scale = new Vector3(XSize, YSize, 1);

        particleMask.transform.localScale = new Vector3(XSize * 16, YSize* 16, 1);
    }
}
