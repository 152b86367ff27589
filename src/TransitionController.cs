using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base of each story's diorama stages. The diorama's sprites are named "Name@stage"; a subclass
/// fills StateSetters (slot n animates the diorama into state n and calls its callback when done;
/// a null slot changes nothing) and then calls base.Init(). While InitialSetupFlag is set every
/// stage helper applies its end state at once and silently, which is how a saved state is rebuilt.
/// </summary>
public class TransitionController : MonoBehaviour
{
    /// <summary>
    /// Exists before Init, so a subclass can fill it before calling base.Init().
    /// </summary>
    public Dictionary<int, Action<Action>> StateSetters = new Dictionary<int, Action<Action>>();
    /// <summary>
    /// Every sprite of the diorama whose name holds '@', by name.
    /// </summary>
    public Dictionary<string, SpriteRenderer> SpriteLookup = new Dictionary<string, SpriteRenderer>();
    /// <summary>
    /// Each sprite's scale when Init ran, so a bounce or flash always returns it to the same size.
    /// </summary>
    private readonly Dictionary<SpriteRenderer, Vector3> restScales = new Dictionary<SpriteRenderer, Vector3>();

    /// <summary>
    /// The state the diorama shows, which is also the key of the puzzle being played.
    /// </summary>
    public int CurrentState;
    public bool InitialSetupFlag;

    /// <summary>
    /// Collects the sprites of the diorama this sits on, or of the one in the scene.
    /// </summary>
    public virtual void Init()
    {
        PuzzleDiorama diorama = GetComponentInParent<PuzzleDiorama>();
        if (diorama == null)
        {
            diorama = FindObjectOfType<PuzzleDiorama>();
        }
        SpriteLookup.Clear();
        restScales.Clear();
        foreach (SpriteRenderer sprite in diorama.GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (sprite.name.Contains("@"))
            {
                SpriteLookup[sprite.name] = sprite;
                restScales[sprite] = sprite.transform.localScale;
            }
        }
    }

    /// <summary>
    /// Replays the setters of states 0 to state at once, in order, with InitialSetupFlag set. A
    /// setter's callback is not waited for, so one that calls back late or never holds nothing up.
    /// </summary>
    public void SkipToStateAndRemoveSetupFlag(int state)
    {
        InitialSetupFlag = true;
        for (int i = 0; i <= state; i++)
        {
            RunSetter(i, () => { });
        }
        InitialSetupFlag = false;
        CurrentState = state;
    }

    /// <summary>
    /// Moves one state on and plays that state's setter; done is called when it finishes, or at
    /// once when the slot is empty.
    /// </summary>
    public void ProgressToNextState(Action done)
    {
        CurrentState++;
        RunSetter(CurrentState, done);
    }

    void RunSetter(int state, Action done)
    {
        Action<Action> setter;
        if (StateSetters.TryGetValue(state, out setter) && setter != null)
        {
            setter(done);
        }
        else
        {
            done();
        }
    }

    public void ForceMaterial(Material material)
    {
        foreach (SpriteRenderer sprite in SpriteLookup.Values)
        {
            sprite.material = material;
        }
    }

    /// <summary>
    /// The floor-style entrance: the sprite is revealed from the bottom under a flash, then hops.
    /// sortRange widens a local-sort clip by that many sorting orders.
    /// </summary>
    public SpriteRenderer LowerClipIn(string key, float delay, LowerClipInParams settings, string audioClip = null, int sortRange = 0)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return null;
        }
        global::LowerClipIn clip = Effect<global::LowerClipIn>(sprite);
        if (InitialSetupFlag)
        {
            clip.ShowAtOnce();
        }
        else
        {
            clip.Go(delay, settings, audioClip);
        }
        return sprite;
    }

    /// <summary>
    /// Flashes the sprite in and springs it up to its resting scale. The returned effect's
    /// SortingOrderOverride may be set right after the call.
    /// </summary>
    public global::UpBounceFadeIn UpBounceFadeIn(string key, float delay, string audioClip = null, float volume = 1f)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return null;
        }
        global::UpBounceFadeIn bounce = Effect<global::UpBounceFadeIn>(sprite);
        Vector3 rest = RestScale(sprite);
        bounce.TargetXScale = rest.x;
        bounce.TargetYScale = rest.y;
        bounce.SortingOrderOverride = -1;
        if (InitialSetupFlag)
        {
            sprite.transform.localScale = rest;
            sprite.enabled = true;
        }
        else
        {
            bounce.Go(delay, audioClip, volume);
        }
        return bounce;
    }

    /// <summary>
    /// Flashes the sprite away. With skipFlash it is simply hidden after the delay.
    /// </summary>
    public void RapidFlashOut(string key, float delay = 0f, bool skipFlash = false, string audioClip = null)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return;
        }
        if (InitialSetupFlag)
        {
            sprite.enabled = false;
            return;
        }
        if (skipFlash)
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
            {
                if (audioClip != null)
                {
                    Jukebox.Get().Play(audioClip, SoundType.SoundEffect);
                }
                sprite.enabled = false;
            }, delay));
            return;
        }
        global::RapidFlashOut flash = Effect<global::RapidFlashOut>(sprite);
        flash.BaseScale = RestScale(sprite).x;
        flash.Go(delay, audioClip, 1f);
    }

    /// <summary>
    /// A flash in the given colour rises over the sprite, the sprite appears at its peak, and the
    /// flash fades.
    /// </summary>
    public void SimpleFadeIn(string key, float delay, SimpleFadeInParams settings, string audioClip = null, float volume = 1f)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return;
        }
        if (InitialSetupFlag)
        {
            sprite.enabled = true;
            return;
        }
        StartCoroutine(FlashIn(sprite, delay, settings.FadeInTime, settings.FlashHoldTime, settings.FadeOutTime, settings.FlashColor, audioClip, volume));
    }

    /// <summary>
    /// Shows (or hides) the sprite after the delay, with no effect; a sortingOrder other than -1
    /// is applied at the same time.
    /// </summary>
    public void JustShow(string key, float delay, bool show = true, int sortingOrder = -1)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return;
        }
        Action apply = () =>
        {
            sprite.enabled = show;
            if (sortingOrder != -1)
            {
                sprite.sortingOrder = sortingOrder;
            }
        };
        if (InitialSetupFlag || delay <= 0f)
        {
            apply();
        }
        else
        {
            StartCoroutine(Helpers.CallThisMethodInSeconds(apply, delay));
        }
    }

    /// <summary>
    /// The sprite is swept in by its "ALPHARAMP_" ramp under a slow flash (see AlphaRampClipIn).
    /// </summary>
    public void AlphaRampClipIn(string key, float delay, float time, string audioClip, float volume)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return;
        }
        if (InitialSetupFlag)
        {
            sprite.enabled = true;
            return;
        }
        global::AlphaRampClipIn ramp = Effect<global::AlphaRampClipIn>(sprite);
        ramp.Go(delay, time, audioClip, volume);
    }

    /// <summary>
    /// Keeps the follower standing on the top edge of the leader while the leader clips in.
    /// </summary>
    public void AddClipFollower(string followerKey, string leaderKey, float delay, float duration)
    {
        SpriteRenderer follower = FindSprite(followerKey);
        SpriteRenderer leader = FindSprite(leaderKey);
        if (follower == null || leader == null)
        {
            return;
        }
        ClipFollower clipFollower = Effect<ClipFollower>(follower);
        if (InitialSetupFlag)
        {
            // One placement on the leader's final edge.
            clipFollower.Go(0f, 0f, leader);
        }
        else
        {
            clipFollower.Go(delay, duration, leader);
        }
    }

    /// <summary>
    /// The sprite bursts in: after the delay the sound plays, a copy of the explosion prefab goes
    /// off at the sprite's local position plus offset (scaled by explosionScale), and the sprite
    /// flashes in.
    /// </summary>
    public void DoExplosiveFadeIn(string key, float delay, GameObject explosionPrefab, Vector3 offset, string audioClip, float volume, float explosionScale)
    {
        SpriteRenderer sprite = FindSprite(key);
        if (sprite == null)
        {
            return;
        }
        if (InitialSetupFlag)
        {
            sprite.enabled = true;
            return;
        }
        StartCoroutine(Helpers.CallThisMethodInSeconds(() =>
        {
            if (explosionPrefab != null)
            {
                GameObject explosion = Instantiate(explosionPrefab);
                explosion.transform.parent = sprite.transform.parent;
                explosion.transform.localPosition = sprite.transform.localPosition + offset;
                explosion.transform.localScale *= explosionScale;
                Destroy(explosion, 5f);
            }
        }, delay));
        StartCoroutine(FlashIn(sprite, delay, 0.1f, 0.2f, 0.4f, Color.white, audioClip, volume));
    }

    IEnumerator FlashIn(SpriteRenderer sprite, float delay, float fadeIn, float hold, float fadeOut, Color color, string audioClip, float volume)
    {
        yield return new WaitForSeconds(delay);
        if (audioClip != null)
        {
            Jukebox.Get().Play(audioClip, SoundType.SoundEffect, volume);
        }
        SpriteRenderer flash = MakeWhiteout(sprite, color);
        var flashSeq = DOTween.Sequence();
        flashSeq.Append(flash.DOFade(1f, fadeIn).SetEase(Ease.OutSine));
        flashSeq.AppendCallback(() => sprite.enabled = true);
        flashSeq.AppendInterval(hold);
        flashSeq.Append(flash.DOFade(0f, fadeOut).SetEase(Ease.OutSine))
            .OnComplete(() =>
            {
                Destroy(flash.gameObject);
            });
    }

    /// <summary>
    /// A transparent flash silhouette of the sprite in the given colour, laid just above it as its
    /// child (from BossMan's whiteout prefab). The caller fades it and destroys it.
    /// </summary>
    public static SpriteRenderer MakeWhiteout(SpriteRenderer original, Color color)
    {
        SpriteRenderer flash = Instantiate(BossMan.Get().BasicWhiteoutSprite);
        flash.transform.parent = original.transform;
        flash.transform.localPosition = Vector3.zero;
        flash.transform.localScale = Vector3.one;
        flash.sprite = original.sprite;
        flash.flipX = original.flipX;
        flash.flipY = original.flipY;
        flash.sortingLayerName = original.sortingLayerName;
        flash.sortingOrder = original.sortingOrder + 1;
        flash.color = color;
        flash.SetA(0f);
        flash.enabled = true;
        return flash;
    }

    SpriteRenderer FindSprite(string key)
    {
        SpriteRenderer sprite;
        if (!SpriteLookup.TryGetValue(key, out sprite) || sprite == null)
        {
            Debug.LogError("The diorama has no sprite named " + key);
            return null;
        }
        return sprite;
    }

    /// <summary>
    /// The effect component on the sprite's object, added the first time it is used.
    /// </summary>
    static T Effect<T>(Component sprite) where T : Component
    {
        T effect = sprite.GetComponent<T>();
        if (effect == null)
        {
            effect = sprite.gameObject.AddComponent<T>();
        }
        return effect;
    }

    Vector3 RestScale(SpriteRenderer sprite)
    {
        Vector3 scale;
        return restScales.TryGetValue(sprite, out scale) ? scale : sprite.transform.localScale;
    }
}
