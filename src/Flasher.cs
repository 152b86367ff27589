using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes the whole screen a colour: the overlay jumps to the colour (its alpha is the flash's
/// strength), holds, then fades away. A weaker request does not cut a stronger flash short.
/// </summary>
public class Flasher : MonoBehaviour
{
    public static Flasher instance = null;

    public static Flasher Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Flasher>();
        }
        return instance;
    }

    /// <summary>
    /// A full-screen image on the overlay canvas, clear while no flash runs.
    /// </summary>
    public Image FlashImage;

    private Tween flash;
    private JuicePriority flashPriority;

    public void RequestFlash(Color color, float duration = 0.2f, JuicePriority priority = JuicePriority.Important, float holdTime = 0f)
    {
        if (flash != null && flash.IsActive() && priority < flashPriority)
        {
            return;
        }
        if (flash != null)
        {
            flash.Kill();
        }
        flashPriority = priority;
        FlashImage.enabled = true;
        FlashImage.color = color;
        flash = FlashImage.DOFade(0f, duration).SetDelay(holdTime);
    }
}
