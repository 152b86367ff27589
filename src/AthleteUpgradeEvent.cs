/// <summary>
/// Sets a character's power to NewPower; GetFinalUpgradeFor keeps the highest value.
/// </summary>
public class AthleteUpgradeEvent {
	public AthleteCharacterIdentity CharacterToUpgrade;
	public float NewPower;


	public AthleteUpgradeEvent(AthleteCharacterIdentity characterToUpgrade, float newPower) {
		this.CharacterToUpgrade = characterToUpgrade;
		this.NewPower = newPower;
	}
}
