using DG.Tweening;
using UnityEngine;

/// <summary>
/// Cinematic bars. They rest just outside the top and bottom of the view; GoWithGap slides each
/// one in by gap units over the given seconds.
/// </summary>
public class eeLetterbox : MonoBehaviour
{
    public SpriteRenderer TopBar;
    public SpriteRenderer BottomBar;

    public void GoWithGap(float gap, float time)
    {
        TopBar.transform.DOLocalMoveY(-gap, time).SetRelative();
        BottomBar.transform.DOLocalMoveY(gap, time).SetRelative();
    }
}
