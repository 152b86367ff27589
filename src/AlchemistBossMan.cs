using UnityEngine;

/// <summary>
/// Scene-wide holder of prefab references for the Alchemist puzzles.
/// </summary>
public class AlchemistBossMan : MonoBehaviour
{
    public static AlchemistBossMan instance = null;

    public PuzzleNormalTile PuzzleNormalTile;
    public PuzzleBlockTile PuzzleBlockTile;
    public PuzzleExitTile AlchPuzzleExitTile;
    public PuzzleExitTile CleoPuzzleExitTile;
    public PuzzleOnetimeTile OnetimeBlockPrefab;
    public PuzzleDeathTile DeathTilePrefab;
    public PuzzleMudTile MudTilePrefab;

    public PuzzleWall PuzzleWallSprite;
    public PuzzleGate PuzzleGatePrefab;

    public GridPiece AlchemistGridPiece;
    public GridPiece CleoGridPiece;

    public GameObject AlchTutor1Prefab;
    public GameObject AlchTutor2Prefab;
    public GameObject AlchTutor3Prefab;

    /// <summary>
    /// An undo-strip pip: its first child carries the Image that fades in.
    /// </summary>
    public GameObject IndicatorPrefab;

    public static AlchemistBossMan Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<AlchemistBossMan>();
        }
        return instance;
    }
}
