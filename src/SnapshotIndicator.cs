using UnityEngine;
using UnityEngine.UI;

// A pip on the UI paired with its snapshot.
public class SnapshotIndicator
{
    /// <summary>
    /// The pip's page object; the controller matches removed pages by this reference.
    /// </summary>
    public GameObject IndicatorObject;
    public Image IndicatorSprite;
    public StateSnapshot TheSnapshot;

    /// <summary>
    /// The sprite parameter comes last, unlike the field order.
    /// </summary>
    public SnapshotIndicator(GameObject indicatorObject, StateSnapshot theSnapshot, Image newIndicatorSprite)
    {
        this.IndicatorObject = indicatorObject;
        this.TheSnapshot = theSnapshot;
        this.IndicatorSprite = newIndicatorSprite;
    }
}
