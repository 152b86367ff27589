/*
 * When a real ball enters the pool trigger, plays a splash sound, spawns white and splash
 * particles at the ball's horizontal position and a fixed local height, scales the splash by how
 * fast the ball was moving vertically, and reports the touchdown to the puzzle controller. Fake
 * balls enter with no effect.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Security.Cryptography;

public class AthletePoolTrigger : MonoBehaviour
{
    public ParticleSystem SplashParticles;
    public ParticleSystem WhiteParticles;


    void OnTriggerEnter2D(Collider2D other)
    {
        AthleteBall TheBall = other.GetComponent<AthleteBall>();
        if (TheBall != null)
        {
            if (!TheBall.Fake)
            {
                Jukebox.Get().Play("Splash", SoundType.SoundEffect);

                ParticleSystem psw = Instantiate<ParticleSystem>(WhiteParticles);
                psw.transform.parent = transform;
                psw.transform.position = TheBall.transform.position;
                psw.transform.localScale = Vector3.one;
                // Parenting first, then setting world position, keeps the ball's x while local y
                // is pinned to 0.48.
                psw.transform.SetLocalY(0.48f);


                ParticleSystem ps = Instantiate<ParticleSystem>(SplashParticles);
                ps.transform.parent = transform;
                ps.transform.position = TheBall.transform.position;
                ps.transform.localScale = Vector3.one;
                ps.transform.SetLocalY(0.48f);

                float ballspeed = TheBall.MyRigidBody.velocity.y;

                Debug.Log("ballval" + ballspeed);
                // Only vertical speed counts, capped at 20; falling at 10 gives ratio 0.5, so size
                // 0.7, duration 0.9 and lifetime 1.45.
                float speedProgress = Mathf.Clamp(Mathf.Abs(ballspeed), 0, 20);
                float progressRatio = speedProgress / 20;
                float SizeRatio = Mathf.Lerp(0.4f, 1, progressRatio);
                float DurRatio = Mathf.Lerp(0.5f, 1.3f, progressRatio);
                float LifeRatio = Mathf.Lerp(1.3f, 1.6f, progressRatio);
                var main = ps.main;

                Debug.Log("ssm is " + main.startSizeMultiplier);

                // Start size is scaled by DurRatio, and the velocity below by SizeRatio.
                main.startSizeMultiplier *= DurRatio;
                main.startLifetimeMultiplier *= LifeRatio;

                Debug.Log("sm *= " + SizeRatio);


                // Particle module structs write through to the system, so changing these copies
                // alters the spawned instance.
                var vel = ps.velocityOverLifetime;
                vel.yMultiplier *= SizeRatio;
                vel.xMultiplier *= SizeRatio;
                // The splash object is destroyed after 2 seconds.
                Destroy(ps.gameObject, 2);

                // The controller is found by a scene search on each touchdown.
                FindObjectOfType<AthletePuzzleController>().BallTouchdown();
            }
            
        }

    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
