/*
 * Fades and shrinks a text label by its distance from the snapshot controller's current indicator,
 * which is looked up once in Start.
 */
using UnityEngine;

public class JournalistPipFader : MonoBehaviour
{
    private JournalistPuzzleController jpc;
    private Transform home;
    private Vector3 AlignmentOffset = new Vector3(3.4f,0,0);
    public bool SuspendSelfColoring;

    public TMPro.TextMeshProUGUI TheText;

    void Start()
    {
        jpc = JournalistPuzzleController.Get();
        home = jpc.SnapshotController.CurrentIndicator.transform;
    }

    // Update is called once per frame
    void Update()
    {
        var dist = Vector3.Distance(transform.position + AlignmentOffset, home.position);

        // The distance is measured after a 3.4 x offset. Under 0.1 counts as home, and 0.5 or more
        // is the full effect: alpha 0.8 and scale 0.6.
        var prog = Mathf.Clamp(dist / .5f, 0, 1);
        if (dist < .1f) { prog = 0; }

        if (!SuspendSelfColoring) { TheText.SetA(Curves.easeInSine(1f, .8f, prog)); }
        TheText.transform.localScale = Vector3.one * Curves.easeInSine(1f, .6f, prog);
    }

    
}
