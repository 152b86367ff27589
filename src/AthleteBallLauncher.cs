/*
 * Previews and fires the athlete ball, stepping 2D physics by hand instead of leaving it to
 * automatic simulation. In PredictingPath, the dirty flag triggers one preview run. That run fires
 * the real ball as a fake, steps it through 350 Physics2D.Simulate calls emitting trail particles,
 * and then parks it. Launch plays a holder recoil and then switches to FiringBall. The next
 * FixedUpdate fires for real and moves to BallAloft, where physics advances one step per fixed
 * update. SetDirty or ReturnToPredictMode request a new preview.
 */
using UnityEngine;
using DG.Tweening;

public class AthleteBallLauncher : MonoBehaviour
{
    public AthleteCurvedSlider MySlider;
    public AthleteBall TheBall;

    public AthleteRotationControlled PossibleRotationControlee;
    /// <summary>
    /// The number of simulated steps per preview; at a 0.02 s fixed step this covers 7 s of flight.
    /// </summary>
    const int steps = 350;
    Vector3[] FireWaypoints = new Vector3[steps];

    bool thisTimeForReal = false;
    public float launchTime = 0f;
    bool dirty;

    public SpriteRenderer HolderSprite;

    public float ThisCharacterFirePower = 0f;

    float FullBackAmount = 0.3f;

    public void Init()
    {
        TheBall = FindObjectOfType<AthleteBall>();
        BallGoHome(TheBall);
    }

    /// <summary>
    /// Parks the ball at local x 0.12 on the rotating part, static with its collider off, so it
    /// follows the aim without colliding. A null argument falls back to TheBall.
    /// </summary>
    public void BallGoHome(AthleteBall ToReturn)
    {
        if(ToReturn == null)
        {
            ToReturn = TheBall;
        } 
        
        ToReturn.transform.parent = PossibleRotationControlee.transform;
        ToReturn.transform.localPosition = new Vector3(0.12f, 0f, 0f);
        ToReturn.transform.localRotation = Quaternion.identity;
        ToReturn.MyRigidBody.bodyType = RigidbodyType2D.Static; 
        ToReturn.MyCollider.enabled = false;
    }

    public void BringBackHolder(bool instant = false)
    {
        if (instant)
        {
            HolderSprite.SetA(1f);
        }
        else
        {
            HolderSprite.DOFade(1f, 0.1f);
        }
    }

    public void Detach()
    {
        TheBall.transform.parent = this.transform.parent;
    }

    public void SetStartValues(float moveMin, float moveMax, float startParam1)
    {
        MySlider.SetStartValues(moveMin, moveMax, startParam1);
    }

    public void JuiceTo()
    {
        Debug.Log("TEXT");
        Physics.autoSimulation = false;
        dirty = true;
        CurrentPredictState = PredictState.PredictingPath;
    }

    /// <summary>
    /// The state change waits for the recoil tween's OnComplete, so the ball leaves only after the
    /// 0.05 s move back and the 0.05 s move forward.
    /// </summary>
    internal void Launch(float fireSequence = -1)
    {
        Jukebox.Get().Play("BallFire", SoundType.SoundEffect, 1f);
        HolderSprite.transform.DOLocalMoveX(-0.15f, 0.05f).SetRelative().SetEase(Ease.OutSine);
        HolderSprite.transform.DOLocalMoveX(0.15f, 0.05f).SetRelative().SetEase(Ease.InQuad).SetDelay(0.05f).OnComplete(() =>
        {
            launchTime = 0f;
            CurrentPredictState = PredictState.FiringBall;
        });
    }

    /// <summary>
    /// The force is 250 + 200 × fire power along the aim's right axis; for example, a power of 0.5
    /// gives 350. Velocity is zeroed first so earlier motion doesn't add to the shot.
    /// </summary>
    private void DoRealFire(float fireSequence, AthleteBall BallToFire)
    {
        AthletePuzzleController.Get().ResetPingers();

        BallGoHome(BallToFire);
        BallToFire.YoureFired();
        BallToFire.MyRigidBody.bodyType = RigidbodyType2D.Dynamic;
        BallToFire.MyCollider.enabled = true;
        BallToFire.MyRigidBody.velocity = Vector3.zero;
        BallToFire.MyRigidBody.angularVelocity = 0f;
        float multiplyby = 250f + (200f * fireSequence);
        BallToFire.MyRigidBody.AddForce(PossibleRotationControlee.transform.right * multiplyby);
    }


    public enum PredictState { None, PredictingPath, FiringBall, BallAloft }
    private PredictState CurrentPredictState = PredictState.PredictingPath;

    /// <summary>
    /// Automatic 2D simulation is switched off on every fixed step, so 2D physics only advances
    /// through the explicit Simulate calls here and in DoPathPredict.
    /// </summary>
    private void FixedUpdate()
    {
        Physics2D.autoSimulation = false;
        
        if (CurrentPredictState == PredictState.PredictingPath)
        {
            if (dirty)
            {
                launchTime = 0f;
                DoPathPredict();
                dirty = false;
            }
        }
        // FiringBall lasts for exactly one fixed update before moving on to BallAloft.
        if (CurrentPredictState == PredictState.FiringBall)
        {
            BallGoHome(TheBall);
            DoRealFire(ThisCharacterFirePower, TheBall);
            AthletePuzzleController.Get().DoIndicatorPrepForReal();
            CurrentPredictState = PredictState.BallAloft;
        }
        else if(CurrentPredictState == PredictState.BallAloft)
        {
            Physics2D.Simulate(Time.fixedDeltaTime);
            FixedCooldowns();
            launchTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Uses the real ball as the probe and marks it Fake so TempPredict emits trail particles. It
    /// simulates every step, records each position in FireWaypoints, then parks the ball and clears
    /// the flag. Indicator triggers are reset before the run and updated after it, so they reflect
    /// the predicted path.
    /// </summary>
    private void DoPathPredict()
    {
        TheBall.Fake = true;
        TheBall.name = "FakeBall";
        AthletePuzzleController.Get().ResetIndicatorTriggers();
        BallGoHome(TheBall);
        DoRealFire(ThisCharacterFirePower, TheBall);
        TheBall.TempPrep();
        for (int i = 0; i < steps; ++i)
        {
            Physics2D.Simulate(Time.fixedDeltaTime);
            launchTime += Time.fixedDeltaTime;
            TheBall.TempPredict(ThisCharacterFirePower);
            FixedCooldowns();
            FireWaypoints[i] = TheBall.transform.position;

        }
        AthletePuzzleController.Get().UpdateTentativeIndicatorTriggers();
        BallGoHome(TheBall);
        TheBall.Fake = false;
        TheBall.name = "RealBall";
        TheBall.TempParticles.Stop();
    }

    private void FixedCooldowns()
    {
        AthletePuzzleController.Get().DoPingerCooldowns();
    }

    public void ReturnToPredictMode()
    {
        dirty = true;
        CurrentPredictState = PredictState.PredictingPath;
    }

    public void SetDirty()
    {
        dirty = true;
    }

    public void JuicyBallReturn()
    {
        TheBall.JuicyReturn();
    }
}
