/*
 * Plays a shutter effect. DoShutter activates the object and starts a coroutine that eases the
 * blades inward while spinning, waits holdTime, eases them back while spinning the other way, then
 * deactivates the object. Near the end of the closing phase a flash sprite fades in and out, at
 * most once per run because of the triggered flag.
 */
using DG.Tweening;
using UnityEngine;

public class Iriser : MonoBehaviour
{

    public SpriteRenderer[] Blades;
    public SpriteRenderer FlashSprite;

    public float targetDownTime = 1.0f;
    public float targetUpTime = 1.0f;
    public float holdTime = 1.0f;

    public float bladeTarget = 5.0f;


    // Use this for initialization
    void Start()
    {
        // SetBladeRotation negates its argument, so -90 gives each blade a local Z rotation of +90
        // degrees.
        SetBladeRotation(-90);
    }

    private void SetBladeRotation(float f)
    {
        foreach (var blade in Blades)
            blade.transform.localRotation = Quaternion.Euler(0, 0, -f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DoShutter()
    {
        gameObject.SetActive(true);

        StartCoroutine(ReallyDoShutter());
    }

    /// <summary>
    /// Cleared at the start of every run so that TriggerFlash can fire again on the next shutter.
    /// </summary>
    private bool triggered = false;

    private System.Collections.IEnumerator ReallyDoShutter()
    {
        triggered = false;
        float currentDownTime = 0.0f;
        while (currentDownTime < targetDownTime)
        {

            currentDownTime += Time.deltaTime;
            // Progress is elapsed time over targetDownTime, clamped to 0..1. It drives an X offset
            // eased from 0 to -13.4 at a fixed Y of -2.45.
            float progress = currentDownTime / targetDownTime;

            progress = Mathf.Clamp01(progress);

            float newPos = Curves.easeInSine(0, -13.4f, progress);
            SetBladePos(newPos, -2.45f);

            // Turns 180 degrees per second. With the default 1-second phases, the down phase turns
            // about 180 degrees and the up phase turns it back.
            this.transform.Rotate(0, 0, Time.deltaTime * 180);

            yield return 0;

            // This check runs after the yield, so with targetDownTime 1 the flash starts on the
            // frame after about 0.9 seconds have passed.
            if (progress > 0.9f)
            {
                TriggerFlash();
            }

        }

        //waaaaait
        yield return new WaitForSeconds(holdTime);


        float currentUpTime = 0.0f;
        while (currentUpTime < targetUpTime)
        {

            currentUpTime += Time.deltaTime;
            float progress = currentUpTime / targetUpTime;

            progress = Mathf.Clamp01(progress);

            float newPos = Curves.easeOutSine(-13.4f, -0f, progress);
            SetBladePos(newPos, -2.45f);

            this.transform.Rotate(0, 0, -Time.deltaTime * 180);

            yield return 0;

        }

        gameObject.SetActive(false);
    }

    private void SetBladePos(float f, float y)
    {
        foreach (var blade in Blades)
        {
            // Each parent is reset to the origin before Translate so that offsets don't pile up
            // from frame to frame. Translate moves in the parent's own rotated space.
            blade.transform.parent.localPosition = Vector3.zero;

            blade.transform.parent.Translate(f, y, 0);
        }
    }

    private void TriggerFlash()
    {
        if (triggered)
            return;

        triggered = true;

        FlashSprite.enabled = true;

        FlashSprite.SetA(0);

        // Fades to 0.4 alpha over 0.1 s. The second tween waits 0.2 s, fades to zero over 0.2 s,
        // then hides the sprite.
        FlashSprite.DOFade(0.4f, .1f).SetEase(Ease.OutSine);
        FlashSprite.DOFade(0f, 0.2f).SetEase(Ease.OutSine).SetDelay(0.2f).OnComplete(() =>
        {
            FlashSprite.enabled = false;
        });
    }
}
