using System.Collections.Generic;

/// <summary>
/// A caster on the magic scroll. The id is "Jewel", "Annie" or "Glace": undo restores mana only for
/// those three. Mana is what the caster starts the board with.
/// </summary>
public class CasterDefinition
{
    public string id;
    public int Mana;
    public List<CasterSpellDefinition> Spells = new List<CasterSpellDefinition>();
}
