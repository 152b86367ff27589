using UnityEngine;

/// <summary>
/// Hit-stop: dips Time.timeScale along a curve (its time axis running 0..1 over the duration),
/// counted in unscaled time, then puts it back to 1. A request of lower priority than the dip
/// running is ignored.
/// </summary>
public class Fricter : MonoBehaviour
{
    public static Fricter instance = null;

    public static Fricter Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Fricter>();
        }
        return instance;
    }

    private AnimationCurve curve;
    private float duration;
    private float elapsed;
    private JuicePriority priority;
    private bool running;

    public void RequestFriction(AnimationCurve frictionCurve, float frictionDuration, JuicePriority frictionPriority)
    {
        if (running && frictionPriority < priority)
        {
            return;
        }
        curve = frictionCurve;
        duration = frictionDuration;
        priority = frictionPriority;
        elapsed = 0f;
        running = true;
        Time.timeScale = curve.Evaluate(0f);
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= duration)
        {
            running = false;
            Time.timeScale = 1f;
            return;
        }
        Time.timeScale = curve.Evaluate(elapsed / duration);
    }
}
