using DG.Tweening;
using UnityEngine;

/// <summary>
/// The scene's colour grade: which look-up table is applied and how strongly. A change of table
/// crossfades: the old one fades out while the new one fades in. No table ("null") means no grade.
/// </summary>
public class LutController : MonoBehaviour
{
    public static LutController instance = null;

    public static LutController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<LutController>();
        }
        return instance;
    }

    public string CurrentLut;
    public float Amount;

    /// <summary>
    /// The table being faded out after a change, and its strength.
    /// </summary>
    public string PreviousLut;
    public float PreviousAmount;

    private Tween currentFade;
    private Tween previousFade;

    public void CrossFadeLut(string lut, float amount, float duration)
    {
        if (lut == "null")
        {
            lut = null;
        }
        if (lut != CurrentLut)
        {
            if (previousFade != null)
            {
                previousFade.Kill();
            }
            PreviousLut = CurrentLut;
            PreviousAmount = Amount;
            CurrentLut = lut;
            Amount = 0f;
            previousFade = DOTween.To(() => PreviousAmount, a => PreviousAmount = a, 0f, duration).OnComplete(() => PreviousLut = null);
        }
        if (currentFade != null)
        {
            currentFade.Kill();
        }
        if (CurrentLut != null)
        {
            currentFade = DOTween.To(() => Amount, a => Amount = a, amount, duration);
        }
    }
}
