/*
 * Wobbles the object around the position it had at Start, using two Perlin noise samples scaled by
 * perlinMagnitude times perlinMagMulti. Offset and DioramaOffset are added on top every frame.
 * SpinMagnitudeMultiTo tweens the multiplier.
 */
using DG.Tweening;
using UnityEngine;

public class PerlinWobble : MonoBehaviour
{
    public bool round;
    public float perlinTime = 0.25f;
    private Vector3 HomePosition;
    public float perlinMagnitude = 1f;
    public float perlinMagMulti = 1f;
    public Vector3 Offset = new Vector3(0f, 0f, 0f);
    public Vector3 DioramaOffset = new Vector3(0f, 0f, 0f);

    private void Start()
    {
        // Captured once, so a later move by other code is overwritten on the next Update.
        this.HomePosition = base.transform.position;
        this.perlinMagMulti = 1f;
    }

    private void Update()
    {
        float num = this.perlinTime * Mathf.PerlinNoise(Time.timeSinceLevelLoad, 100f);
        num = this.perlinTime;
        float num2 = this.perlinMagnitude * this.perlinMagMulti;
        float num3 = Mathf.PerlinNoise(Time.timeSinceLevelLoad * num, 0f) * num2;
        float num4 = Mathf.PerlinNoise(0f, Time.timeSinceLevelLoad * num) * num2;
        // PerlinNoise returns roughly 0 to 1, so subtracting half the magnitude centres the wobble
        // on HomePosition; magnitude 1 gives offsets near -0.5 to 0.5.
        num3 -= 0.5f * num2;
        num4 -= 0.5f * num2;
        Vector3 position = this.HomePosition + new Vector3(num3, num4, 0f);
        if (this.round)
        {
            position = position / 0.008f * 0.008f;
        }
        // Writes the world position each frame, overriding any other movement of this transform.
        base.transform.position = position + this.Offset + this.DioramaOffset;
    }

    public void SpinMagnitudeMultiTo(float magMulti, float over = 0.25f)
    {
        // Kills earlier tweens tagged with this component, so a new call replaces a running ramp
        // instead of competing with it.
        DOTween.Kill(this);
        DOTween.To(() => this.perlinMagMulti, x => this.perlinMagMulti = x, magMulti, over).SetId(this);
    }
}
