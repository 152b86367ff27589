/*
 * A walkable tile that kills any non-Alchemist piece entering it unless it is neutered. An
 * Alchemist entering neuters it, and on arrival plays a cut-away animation on the overlay if it is
 * still visible. Leaving emits a few particles and gives the tile a small downward shake. ForceSet
 * puts the tile directly into either state and resets the overlay to match.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleDeathTile : PuzzleTileBase
{
	public bool IsNeutered;
	public SpriteRenderer DeathOverlaySprite;
	public ParticleSystem WalkoverParticles;

	public void Start()
	{
		// Draws the overlay just above the tile background.
		DeathOverlaySprite.sortingOrder = TileBack.sortingOrder + 1;
	}

	public override bool IsPassable()
	{
		return true;
	}

	public override void GridPieceIncoming(GridPiece g, HistoricalMove historyRef, bool inReverse)
	{
		if (g.Identity == GridPieceIdentity.Alchemist)
		{
			// The Alchemist never perishes here; entering disarms the tile for later pieces.
			IsNeutered = true;
		}
		else
		{
			if (IsNeutered) return;
			g.Perish();
		}
	}

	public override void GridPieceLeaving(GridPiece g)
	{
		// The integer Range excludes its maximum, so 2 to 4 particles.
		WalkoverParticles.Emit(Random.Range(2, 5));
		transform.DOPunchPosition(Vector3.down * Random.Range(0.02f, 0.04f),
			Random.Range(0.05f, 0.1f), 10, 1, false);
	}

	public override void GridPieceArrival(GridPiece g, HistoricalMove historyRef, bool inReverse)
	{
		if (g.Identity == GridPieceIdentity.Alchemist)
		{
			// The alpha check plays the cut only while the overlay is visible, not again after it
			// has faded.
			if (DeathOverlaySprite.color.a >= 0.9f)
			{
				Jukebox.Get().Play("LeafCut");
				DeathOverlaySprite.sortingLayerName = "PuzzlePhotographParticles";
				DeathOverlaySprite.transform.DOLocalMoveY(0.6f, 2f);
				DeathOverlaySprite.transform.DOPunchScale(Vector3.one, 0.6f);
				DeathOverlaySprite.DOFade(0f, 0.8f).SetDelay(0.2f);
			}
		}
		else
		{
			if (IsNeutered) return;
		}
	}

	public void ForceSet(bool neuterState)
	{
		IsNeutered = neuterState;
		if (!IsNeutered)
		{
			// Running tweens are killed first, so a half-played cut animation cannot overwrite the
			// restored alpha, scale and position.
			DeathOverlaySprite.DOKill();
			DeathOverlaySprite.transform.DOKill();
			DeathOverlaySprite.enabled = true;
			DeathOverlaySprite.SetA(1f);
			DeathOverlaySprite.transform.localScale = Vector3.one;
			DeathOverlaySprite.transform.localPosition = Vector3.zero;
		}
		else
		{
			DeathOverlaySprite.enabled = false;
		}
	}
}
