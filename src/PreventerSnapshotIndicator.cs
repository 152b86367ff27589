/*
 * Groups a scene object, its UI image and one preventer state snapshot, storing the values as
 * given without null checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreventerSnapshotIndicator
{
    public GameObject IndicatorObject;
    public Image IndicatorSprite;
    public PreventerStateSnapshot TheSnapshot;

    /// <summary>
    /// The snapshot argument comes before the image, unlike the field order.
    /// </summary>
    public PreventerSnapshotIndicator(GameObject indicatorObject, PreventerStateSnapshot theSnapshot, Image newIndicatorSprite)
    {
        IndicatorObject = indicatorObject;
        TheSnapshot = theSnapshot;
        IndicatorSprite = newIndicatorSprite;
    }
}
