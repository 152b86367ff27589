using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pops its object up, holds it at the top, then drops it past where it started: for score and
/// combo texts. Set the fields right after adding it; it moves from its first frame.
/// </summary>
public class Bouncedown : MonoBehaviour
{
    public float distanceUp = 0.5f;
    public float distanceDown = 1f;
    public float timeToApex = 0.5f;
    public float timeToBottom = 0.5f;
    public float timeAtApex = 0.2f;
    public Ease upEaseType = Ease.OutQuad;
    public Ease downEaseType = Ease.InQuad;

    void Start()
    {
        float startY = transform.position.y;
        Sequence bounce = DOTween.Sequence();
        bounce.Append(transform.DOMoveY(startY + distanceUp, timeToApex).SetEase(upEaseType));
        bounce.AppendInterval(timeAtApex);
        bounce.Append(transform.DOMoveY(startY + distanceUp - distanceDown, timeToBottom).SetEase(downEaseType));
    }
}
