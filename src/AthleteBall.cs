/*
 * Ball for the athlete puzzles that also serves as the trajectory probe. While Fake, it emits
 * trail particles that shrink and fade along the simulated path. AthleteBallLauncher calls
 * TempPrep before a prediction run and TempPredict once per simulated step, then YoureFired when
 * the ball is launched. SetParticleUpgradeProgress scales the trail size through MultiCurve.
 */
using UnityEngine;
using DG.Tweening;

public class AthleteBall : MonoBehaviour
{
    public Rigidbody2D MyRigidBody;
    public CircleCollider2D MyCollider;

    public ParticleSystem PermenantParticles;
    public ParticleSystem TempParticles;
    public SpriteRenderer Visual;

    public bool Fake;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Makes this ball an invisible ghost on the FakeBall layer and renames it.
    /// </summary>
    public void YouAreFake()
    {
        Fake = true;
        GetComponent<SpriteRenderer>().enabled = false;
        gameObject.layer = LayerMask.NameToLayer("FakeBall");
        gameObject.name = "FAKEBALL";
        GetComponent<SpriteRenderer>().color = Color.magenta;
    }

    public float FadeProgress = 1f;

    private int everyChecker = 0;
    /// <summary>
    /// Only acts while Fake. Each call lowers FadeProgress and sets particle size and alpha from
    /// it, so later path points look smaller and fainter. With a hint below 1 the step is |1 -
    /// hint²| / 60; for example, a hint of 0.5 gives 0.75 / 60 = 0.0125. Puzzles 19 and 20 divide
    /// the step by 10, puzzle 21 multiplies it by 1000, and puzzles 8 and up subtract 0.005. A hint
    /// of 1 or more gives a step of 0. The clamp keeps FadeProgress between 0 and 1.
    /// </summary>
    public void TempPredict(float firepowerHint)
    {
        if (Fake == false)
        {
            return;
        }
        everyChecker += 1;
        if (everyChecker % 1 != 0)
        {
            return;
        }
        int i = AthletePuzzleController.Get().CurrentPuzzleDefinition.PuzzleIndex;
        float commitPercentSub = 0f;
        if(firepowerHint < 1f)
        {
            commitPercentSub = firepowerHint * firepowerHint;
            commitPercentSub = Mathf.Abs(1f - commitPercentSub);
            commitPercentSub = commitPercentSub / 60f;
            if (i == 19)
            {
                commitPercentSub = commitPercentSub / 10f;
            }
            else if (i == 20)
            {
                commitPercentSub = commitPercentSub / 10f;
            }
            else if (i == 21)
            {
                commitPercentSub = commitPercentSub * 1000f;
            }
        }
        int ii = AthletePuzzleController.Get().CurrentPuzzleDefinition.PuzzleIndex;
        if (ii >= 8)
        {
            commitPercentSub -= 0.005f;
        }
        FadeProgress -= commitPercentSub;
        FadeProgress = Mathf.Clamp01(FadeProgress);

        // Particle size is eased between 0 and 0.04 by FadeProgress, then scaled by the upgrade
        // multiplier.
        float currentSize = Curves.easeOutQuint(0f, 0.04f, FadeProgress);

        ParticleSystem.MainModule mainmodule = TempParticles.main;
        mainmodule.startSizeMultiplier = currentSize * upgradeSizeMulti;

        ParticleSystem.MinMaxGradient gradient = mainmodule.startColor;
        gradient.color = new Color(0.15f, 0.25f, 0.85f, Curves.easeOutCirc(0f, 1f, FadeProgress));

        mainmodule.startColor = gradient;

        if (waterNeuter == false)
        {
            TempParticles.Emit(1);
        }
    }

    public void YoureFired()
    {
        TempParticles.Clear();
    }

    /// <summary>
    /// If the system's object is active, it is cleared, stopped and toggled off, so the object is
    /// always re-enabled and the system plays again without old particles.
    /// </summary>
    public void ResetParticles(ParticleSystem systemToModel)
    {
        if (systemToModel.gameObject.activeInHierarchy)
        {
            systemToModel.Clear();
            systemToModel.Stop();
            systemToModel.gameObject.SetActive(false);
        }
        systemToModel.gameObject.SetActive(true);
        systemToModel.Play();
    }

    private bool waterNeuter = false;
    public void TempPrep()
    {
        everyChecker = 0;
        FadeProgress = 1f;
        ResetParticles(TempParticles);
        waterNeuter = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
    }

    public AnimationCurve MultiCurve;
    private float upgradeSizeMulti = 1f;
    /// <summary>
    /// The ball reappears at full scale and invisible, then shrinks to 0.25 while fading in over
    /// 0.2 s.
    /// </summary>
    public void JuicyReturn()
    {
        Visual.transform.localScale = Vector3.one;
        Visual.SetA(0f);
        Visual.transform.DOScale(Vector3.one * 0.25f, 0.2f);
        Visual.DOFade(1f, 0.2f);
    }

    public void SetParticleUpgradeProgress(float progress)
    {
        upgradeSizeMulti = MultiCurve.Evaluate(progress);
    }
}
