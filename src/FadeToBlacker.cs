using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen black cover that fades in to end a scene.
/// </summary>
public class FadeToBlacker : MonoBehaviour
{
    const float FadeTime = 2f;

    public Image Blackout;

    public void Go()
    {
        Blackout.gameObject.SetActive(true);
        Blackout.enabled = true;
        Blackout.SetA(0f);
        Blackout.DOFade(1f, FadeTime);
    }

    public void GoInstant()
    {
        Blackout.gameObject.SetActive(true);
        Blackout.enabled = true;
        Blackout.DOKill();
        Blackout.SetA(1f);
    }
}
