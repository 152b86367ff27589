/*
 * Pairs one pip on the history strip with the snapshot it restores and its label text. The
 * snapshot controller builds one of these for each added state.
 */
using TMPro;

[System.Serializable]
public class JournalistSnapshotIndicator
{
    public JournalistPipFader IndicatorObject;
    public TextMeshProUGUI IndicatorSprite;
    public JournalistStateSnapshot TheSnapshot;

    public JournalistSnapshotIndicator(JournalistPipFader indicatorObject, JournalistStateSnapshot theSnapshot, TextMeshProUGUI newIndicatorSprite)
    {
        IndicatorObject = indicatorObject;
        TheSnapshot = theSnapshot;
        IndicatorSprite = newIndicatorSprite;
    }
}
