/*
 * Exit tile that accepts only its matching piece: the Alchemist exit ignores Cleo, and the Cleo
 * exit ignores the Alchemist. GridPieceIncoming locks the tile in as the right piece starts onto
 * it, and GridPieceArrival then plays the lock-in feedback when the piece lands. IsPassable,
 * HasLockedThemIn and SetLockedInState all read or write that one flag, and SetLockedInState keeps
 * the particle child in step with it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class PuzzleExitTile : PuzzleTileBase {
    /// <summary>
    /// Set on incoming and cleared only through SetLockedInState; while it is true the tile reports
    /// itself impassable.
    /// </summary>
    private bool lockedIn;
    public GameObject LockinParticles;
    public GameObject LockinParticlesPrefab;
    public SpriteRenderer HoleSprite;
    public AnimationCurve LockinCurve;
    public bool ShouldDoLockinFriction = true;

    public override bool IsPassable() {
        return !lockedIn;
    }

    void Start() {
        HoleSprite.sortingOrder = TileBack.sortingOrder + 5;
    }
    public override void GridPieceIncoming(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        // Mismatched pieces return before the flag is set, so the tile stays passable for them.
        if (g.Identity == GridPieceIdentity.Alchemist && TileType == PuzzleSquareType.CleoExit) {
            return;
        }

        if (g.Identity == GridPieceIdentity.Cleo && TileType == PuzzleSquareType.AlchExit) {
            return;
        }
        this.lockedIn = true;
        if(historyRef != null) { 
            historyRef.ReversalActions.Add(() => {
            });
        }
    }

    public override void GridPieceArrival(GridPiece g, HistoricalMove historyRef, bool inReverse) {
        if(TileType == PuzzleSquareType.AlchExit && g.Identity == GridPieceIdentity.Cleo) {
            return;   
        }

        if(TileType == PuzzleSquareType.CleoExit && g.Identity == GridPieceIdentity.Alchemist) {
            return;
        }

        UnityEngine.Debug.Log("arrival..");
        if(lockedIn) {
            Debug.Log("locked in");
            SpawnLockinParticles();
            // The tutorial prefab is created only when the Alchemist locks in while Cleo's exit is
            // still open, and only on puzzle index 2 or 3.
            if(TileType == PuzzleSquareType.AlchExit && g.Identity == GridPieceIdentity.Alchemist) {
                AlchemistPuzzleController apc = AlchemistPuzzleController.Get();
                if(!apc.GetExitFor(GridPieceIdentity.Cleo).lockedIn) {
                    int puzzleIndex = apc.GetDefinition().PuzzleIndex;
                    if(puzzleIndex == 2 || puzzleIndex == 3) {
                        GameObject.Instantiate(AlchemistBossMan.Get().AlchTutor3Prefab);
                    }
                }
            }

            Debug.Log("TEXT");
            if(ShouldDoLockinFriction) {
                Debug.Log("should frict... " + name + "passed checks locking in" + g.name);
             
                if(TileType == PuzzleSquareType.CleoExit) {
                    Jukebox.Get().Play("NewLockin1", SoundType.SoundEffect);
                }
                if(TileType == PuzzleSquareType.AlchExit) {
                    Jukebox.Get().Play("NewLockin2", SoundType.SoundEffect);
                }
                // The curve comes from BossMan, not from this tile's LockinCurve field.
                Fricter.Get().RequestFriction(BossMan.Get().LockinCurve, 0.2f, JuicePriority.Important);
                

            }
            // This runs on every locked-in arrival, whatever the friction switch says: a punch of
            // 2.7 on each axis over 0.2 s with 2 vibrations.
            g.transform.DOPunchScale(Vector3.one * 2.7f, .2f, 2, 10f).SetEase(Ease.OutQuint);
            //punch the grid piece
            
        }
    }

    public bool HasLockedThemIn() {
        return lockedIn;
    }
    
    public void SetLockedInState(bool newState) {
        Debug.Log("got call for lockedinstate particles are " + (LockinParticles != null));
        lockedIn = newState;

        // Turning the state on spawns particles only if none exist. Turning it off destroys them
        // and clears the reference, so a later lock-in can spawn new ones.
        if(newState && LockinParticles == null) {
            SpawnLockinParticles();
        }
        if(!newState && LockinParticles != null) {
            Destroy(LockinParticles);
            LockinParticles = null;
        }
    }

    private void SpawnLockinParticles() {
        LockinParticles = GameObject.Instantiate(LockinParticlesPrefab);
        LockinParticles.transform.parent = this.transform;
        LockinParticles.transform.localPosition = Vector3.zero;
    }
    
}
