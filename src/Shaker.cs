using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shakes and punches the camera or an object by nudging its local position and taking the nudge
/// back at the end, so moves made meanwhile by others are kept. Each target runs one effect at a
/// time; a request of lower priority than the one running is ignored.
/// </summary>
public class Shaker : MonoBehaviour
{
    public static Shaker instance = null;

    public static Shaker Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Shaker>();
        }
        return instance;
    }

    class Effect
    {
        public Tween tween;
        public JuicePriority priority;
        public Vector3 offset;
    }

    private readonly Dictionary<Transform, Effect> running = new Dictionary<Transform, Effect>();

    /// <summary>
    /// vibrato is the number of jolts a second; each jolt swings to the far side of the last one,
    /// off by up to randomness degrees.
    /// </summary>
    public void RequestCameraShake(Vector3 strength, float duration, JuicePriority priority, int vibrato, float randomness, bool fadeOut = true)
    {
        Shake(Camera.main.transform, strength, duration, priority, vibrato, randomness, fadeOut);
    }

    public void RequestObjectShake(GameObject target, Vector3 strength, float duration, JuicePriority priority, int vibrato, float randomness)
    {
        Shake(target.transform, strength, duration, priority, vibrato, randomness, true);
    }

    /// <summary>
    /// Knocks the object along the punch and lets it spring back, swinging vibrato times; elasticity
    /// (0..1) is how far the swings pass the rest point. The swings die away over the duration.
    /// </summary>
    public void RequestObjectPunch(GameObject target, Vector3 punch, float duration, JuicePriority priority, int vibrato, float elasticity)
    {
        Run(target.transform, duration, priority, progress =>
        {
            float swing = Mathf.Sin(progress * Mathf.PI * (vibrato + 1));
            if (swing < 0f)
            {
                swing *= elasticity;
            }
            return punch * (swing * (1f - progress));
        });
    }

    void Shake(Transform target, Vector3 strength, float duration, JuicePriority priority, int vibrato, float randomness, bool fadeOut)
    {
        int jolt = -1;
        float angle = UnityEngine.Random.Range(0f, 360f);
        Vector3 current = Vector3.zero;
        Run(target, duration, priority, progress =>
        {
            int now = (int)(progress * duration * vibrato);
            if (now != jolt)
            {
                jolt = now;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float radians = angle * Mathf.Deg2Rad;
                current = new Vector3(Mathf.Cos(radians) * strength.x, Mathf.Sin(radians) * strength.y, 0f);
            }
            return fadeOut ? current * (1f - progress) : current;
        });
    }

    void Run(Transform target, float duration, JuicePriority priority, Func<float, Vector3> offsetAt)
    {
        Effect old;
        if (running.TryGetValue(target, out old) && old.tween.IsActive())
        {
            if (old.priority > priority)
            {
                return;
            }
            old.tween.Kill();
        }
        Effect effect = new Effect();
        effect.priority = priority;
        effect.tween = DOTween.To(() => 0f, progress =>
        {
            if (target == null)
            {
                return;
            }
            Vector3 offset = progress >= 1f ? Vector3.zero : offsetAt(progress);
            target.localPosition += offset - effect.offset;
            effect.offset = offset;
        }, 1f, duration).SetEase(Ease.Linear).OnKill(() =>
        {
            if (target != null)
            {
                target.localPosition -= effect.offset;
            }
            effect.offset = Vector3.zero;
        });
        running[target] = effect;
    }
}
