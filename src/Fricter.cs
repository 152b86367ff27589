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
    private float written;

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
        Time.timeScale = written = curve.Evaluate(0f);
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        // Something else (the settings screen's pause) set the time scale: leave it to them.
        if (Time.timeScale != written)
        {
            running = false;
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        if (elapsed >= duration)
        {
            running = false;
            Time.timeScale = 1f;
            return;
        }
        Time.timeScale = written = curve.Evaluate(elapsed / duration);
    }
}
