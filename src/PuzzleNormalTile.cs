/*
 * Floor tile that gives feedback when a piece walks off it: the integer Range(2, 5) emits 2 to 4
 * particles, and a short downward bob plays.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleNormalTile : PuzzleTileBase {
    public ParticleSystem WalkoverParticles;
    private bool punching;

    public override void GridPieceLeaving(GridPiece g) {
        //now we need to spawn a bunch of particles..
        WalkoverParticles.Emit(UnityEngine.Random.Range(2, 5));
        // The flag blocks a new punch until the running one completes, so quick exits don't stack
        // offsets.
        if(!punching) {
            punching = true;
            transform.DOPunchPosition(Vector3.down * UnityEngine.Random.Range(0.02f, 0.04f), UnityEngine.Random.Range(0.05f, 0.1f), 10, 1f, false).OnComplete(() => { punching = false; });
        }
    }
}
