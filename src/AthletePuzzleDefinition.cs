/*
 * Holds a puzzle's characters, pieces, scroll-matcher point lists and upgrade events, and answers
 * per-character queries by scanning LiveCharacters for the first match. The lookups by order or
 * identity return null when nothing matches, while the power queries throw.
 */
using System;
using System.Collections.Generic;

public class AthletePuzzleDefinition : PuzzleDefinitionBase {
	public List<CharacterStats> LiveCharacters = new List<CharacterStats>();
	public List<AthletePuzzlePiece> PuzzlePieces;
	public List<List<IntVector2>> ScrollMatcherPositions = new List<List<IntVector2>>();

	public List<AthleteUpgradeEvent> UpgradeEvents;
	public bool AllJaneOverride;

	/// <summary>
	/// Matches on the Order field, not on list position.
	/// </summary>
	public CharacterStats GetStatsForCompetitorWithIndex(int currentCompetitorIndex) {
		foreach(var stats in this.LiveCharacters) {
			if (stats.Order == currentCompetitorIndex) {
				return stats;
			}
		}
		return null;
	}

	public CharacterStats GetStatsForIdentity(AthleteCharacterIdentity id) {
		foreach(var stats in this.LiveCharacters) {
			if (stats.Identity == id) {
				return stats;
			}
		}
		return null;
		
	}

	public float GetStartPowerFor(AthleteCharacterIdentity id) {
		foreach(var stats in this.LiveCharacters) {
			if (stats.Identity == id) {
				return stats.StartPower;
			}
		}
		throw new ArgumentOutOfRangeException($"No live character with id: {id}");
	}

	/// <summary>
	/// The result is the largest of the start power and every matching NewPower, so start 2 with
	/// upgrades to 3 and 1 gives 3. An unknown id throws via GetStartPowerFor.
	/// </summary>
	public float GetFinalUpgradeFor(AthleteCharacterIdentity id) {
		float result = GetStartPowerFor(id);

		if (this.UpgradeEvents != null) {
			foreach(var upgradeEvent in this.UpgradeEvents) {
				if (upgradeEvent.CharacterToUpgrade == id) {
					if (upgradeEvent.NewPower > result) {
						result = upgradeEvent.NewPower;
					}
				}
			}
		}
		return result;
	}
}
