using DG.Tweening;
using UnityEngine;

/// <summary>
/// The cell highlight that follows the spell being aimed. It tints white on a cell where the drop
/// is allowed, red where it is not, and cyan for an allowed portal target.
/// </summary>
public class PreventerGridTargetter : MonoBehaviour
{
    public SpriteRenderer TargetSprite;
    public bool IsValid;
    public bool PortalMode;

    private const float ShownAlpha = 0.8f;

    void Awake()
    {
        TargetSprite.SetA(0f);
    }

    /// <summary>
    /// A new aim starts invalid until its first cell has been checked.
    /// </summary>
    public void FadeIn()
    {
        IsValid = false;
        ShowColour();
        TargetSprite.DOKill();
        TargetSprite.SetA(0f);
        TargetSprite.DOFade(ShownAlpha, 0.1f);
    }

    public void FadeAway()
    {
        TargetSprite.DOKill();
        TargetSprite.DOFade(0f, 0.1f);
    }

    public void SetPortalMode(bool portalMode)
    {
        PortalMode = portalMode;
        ShowColour();
    }

    public void YouAreValid(bool valid)
    {
        IsValid = valid;
        ShowColour();
    }

    public void SetToLocation(Vector3 localPosition)
    {
        transform.localPosition = localPosition;
    }

    private void ShowColour()
    {
        Color tint = Color.red;
        if (IsValid)
        {
            tint = PortalMode ? Color.cyan : Color.white;
        }
        tint.a = TargetSprite.color.a;
        TargetSprite.color = tint;
    }
}
