/// <summary>
/// One spell button of a caster: the block it drops (or Portal) and the mana it costs.
/// </summary>
public class CasterSpellDefinition
{
    public PreventerTileType SpellType;
    public int ManaCost;
}
