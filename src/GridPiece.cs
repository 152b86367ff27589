using UnityEngine;

/// <summary>
/// The Alchemist or Cleo on the board. Identity is preset on each piece prefab; CurrentX and
/// CurrentY are the square the board logic has it on.
/// </summary>
public class GridPiece : MonoBehaviour
{
    public GridPieceIdentity Identity;
    public int CurrentX;
    public int CurrentY;
    /// <summary>
    /// Set when a death tile takes the piece; the controller shows it and rolls the board back.
    /// </summary>
    public bool perished;
    public SpriteRenderer PieceSprite;
    /// <summary>
    /// The trail the piece leaves as it slides.
    /// </summary>
    public ParticleSystem TrailParticles;

    public void Perish()
    {
        perished = true;
    }

    /// <summary>
    /// True while the piece is put straight back on a square (an undo): the trail is held off and
    /// cleared so the jump leaves none. False lets it emit again.
    /// </summary>
    public void EnableParticles(bool teleporting)
    {
        if (TrailParticles == null)
        {
            return;
        }
        var emission = TrailParticles.emission;
        emission.enabled = !teleporting;
        if (teleporting)
        {
            TrailParticles.Clear();
        }
    }
}
