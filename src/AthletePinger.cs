/*
 * Bounces an AthleteBall that hits it by adding an impulse along the contact normal, nudged
 * sideways by a seeded random amount that widens with each hit. A 0.1 second cooldown blocks
 * repeat hits, and real balls also get sound, particles, camera shake, a scale punch and a
 * friction request. DoCooldowns is not called from this class, so cooldown and spread only decay
 * when it is driven per frame; Reset reseeds the generator so the same hits give the same nudges.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Data;
using Balls;

public class AthletePinger : MonoBehaviour
{
    public float ReboundForce = 6;
    public ParticleSystem PingerParticles;
    public SpriteRenderer Visual;
    float pingerCooldown = 0;
    public float NormalMassage;
    private System.Random seeded;

    void OnCollisionEnter2D(Collision2D coll)
    {

        // Puzzle 7 sets the override, and it stays set for later collisions.
        if (AthletePuzzleController.Get().CurrentPuzzleDefinition.PuzzleIndex == 7)
        {
            TheOverride =  -4.5f;
        }

        AthleteBall TheBall = coll.gameObject.GetComponent<AthleteBall>();
        if (TheBall == null)
        {
            return;
        }

        if (pingerCooldown > 0)
        {
            return;
        }
        pingerCooldown = 0.1f;

        bool AreEffectsEnabled = !TheBall.Fake;


        Vector2 collisionNormal = coll.contacts[0].normal;

        // Next(0, 100) yields 0 to 99, so the nudge spans -NormalMassage to just under
        // +NormalMassage; with 0.3 and a draw of 75 it is 0.15.
        float xVal = UnityEngine.Mathf.Lerp(-NormalMassage, NormalMassage, (float)(seeded.Next(0, 100)/100f));
        collisionNormal += new Vector2(xVal, 0);
        // Replaced on every hit; both -5 and the -4.5 override are negative, so the impulse runs
        // against the contact normal.
        ReboundForce = -5;

        // -99 means no override.
        if (TheOverride != -99)
        {
            ReboundForce = TheOverride;
        }

        coll.rigidbody.AddForce(collisionNormal * ReboundForce, ForceMode2D.Impulse);

        if (AreEffectsEnabled)
        {
            Jukebox.Get().Play("BumperHit1", SoundType.SoundEffect);

            ParticleSystem ps = Instantiate<ParticleSystem>(PingerParticles);
            ps.transform.parent = transform;
            ps.transform.localPosition = Vector3.zero;
            ps.gameObject.SetActive(true);
            ps.transform.localScale = Vector3.one;
            Destroy(ps.gameObject, 4);
            Shaker.Get().RequestCameraShake(Vector3.one * 0.5f, 0.1f, JuicePriority.Important, 90, 70);
            Visual.transform.DOPunchScale(Vector3.one * 0.6f, 0.05f);

            Fricter.Get().RequestFriction(BossMan.Get().QuickLockinCurve, 0.1f, JuicePriority.Important);
        }

        // Each hit widens the spread by 0.1; DoCooldowns shrinks it by 0.1 per second and clamps
        // it to 0 to 1.
        NormalMassage += 0.1f;
    }

    public void DoCooldowns()
    {
        NormalMassage -= Time.deltaTime * 0.1f;
        NormalMassage = Mathf.Clamp01(NormalMassage);
        pingerCooldown -= Time.deltaTime * 1;
    }

    public void Reset()
    {
         // A fixed seed makes the nudge sequence repeat after every reset.
         seeded = new System.Random(12345);
        NormalMassage = 0;
        pingerCooldown = 0;
}

    // Use this for initialization
    void Start()
    {
        Reset();
    }

    public float TheOverride = -99;
}
