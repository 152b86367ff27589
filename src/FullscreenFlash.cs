using DG.Tweening;
using UnityEngine;

/// <summary>
/// A flash over the whole view: the sprite is stretched over the main camera's view, rises to
/// alphaTarget in ColorTarget, fades out again and the object removes itself.
/// </summary>
public class FullscreenFlash : MonoBehaviour
{
    public SpriteRenderer FlashSprite;
    public Color ColorTarget = Color.white;
    public float alphaTarget = 1f;

    /// <summary>
    /// depth is the world z the flash is placed at, in front of the diorama (the callers pass -2).
    /// The flash takes 0.05 s to reach its alpha and 0.4 s to fade out.
    /// </summary>
    public void Flash(float depth)
    {
        Camera cam = Camera.main;
        transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, depth);
        float height = cam.orthographicSize * 2f;
        float width = height * cam.aspect;
        Vector3 spriteSize = FlashSprite.sprite.bounds.size;
        FlashSprite.transform.localScale = new Vector3(width / spriteSize.x, height / spriteSize.y, 1f);

        FlashSprite.color = ColorTarget;
        FlashSprite.SetA(0f);
        Sequence flash = DOTween.Sequence();
        flash.Append(FlashSprite.DOFade(alphaTarget, 0.05f));
        flash.Append(FlashSprite.DOFade(0f, 0.4f));
        flash.OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
