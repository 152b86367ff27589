/*
 * Single-use tile. The first piece moving onto it activates it, after which it is impassable, and
 * the arrival plays the roots sound and animation. ForceSet sets either state directly, showing
 * the expanded end or the retracted clip.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleOnetimeTile : PuzzleTileBase {

    public bool HasActivated;

    public Animator RootsAnimator;
    private SpriteRenderer RootsRenderer;

    void Start() {
        // The roots sit 104 above the already raised background. For example, a background of 0
        // becomes 103 and the roots get 207.
        TileBack.sortingOrder += 103;
        RootsRenderer = RootsAnimator.GetComponent<SpriteRenderer>();
        RootsRenderer.sortingOrder = TileBack.sortingOrder + 104;
    }

    public override bool IsPassable() {
        return !HasActivated;
    }

    public override void GridPieceIncoming(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        HasActivated = true;
    }

    public override void GridPieceLeaving(GridPiece g) {
        transform.DOPunchPosition(Vector3.down * UnityEngine.Random.Range(0.02f, 0.04f), UnityEngine.Random.Range(0.05f, 0.1f), 10, 1f, false);
    }

    public override void GridPieceArrival(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        AlchemistJukebox.Get().PlayRoots();
        RootsAnimator.Play("RootsExpand");
    }

    public void ForceSet(bool onetimeState) {
        RootsAnimator.StopPlayback();
        HasActivated = onetimeState;
        if(HasActivated) {
            // Normalized time 1 on the default layer shows the end of the expand clip without
            // replaying it.
            RootsAnimator.Play("RootsExpand", -1, 1f);
            RootsRenderer.sprite = SpriteLocator.Get().GetSpriteByName("Roots8");
        }else { 
            RootsAnimator.Play("RootsRetracted");
        }
       
    }
}
