/*
 * Sets up one spell button for a magic-scroll caster. LoadToDefinition takes the sprite from the
 * spell type and, for any mana cost other than one, lays a row of cost pips under the button.
 * FadeIn and ShowAsAvailable only tween the spell sprite.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreventerSpellButton : MonoBehaviour
{
    public PreventerMagicScrollCaster owner;
    public PreventerTileType identity;
    public SpriteRenderer SpellSprite;
    public List<SpriteRenderer> CostPips;
    public CasterSpellDefinition definition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadToDefinition(CasterSpellDefinition thisSpellDefinition)
    {
        definition = thisSpellDefinition;
        this.identity = thisSpellDefinition.SpellType;
        string type = PreventerBlock.GetSpriteFor(thisSpellDefinition.SpellType);
        SpellSprite.sprite = SpriteLocator.Get().GetSpriteByName(type);

        // A cost of one shows no pips; a cost of zero also adds none because the loop never runs.
        if (thisSpellDefinition.ManaCost != 1)
        {
            Vector3 StartPos = new Vector3(-0.03f, -0.2f, 0f);
            Vector3 Advance = new Vector3(0.06f, 0f, 0f);
            string pipName = "JewelLargeManaPip";
            // The Jewel pip sprite is used only when the owner's id is "Jewel", otherwise the
            // Annie pip.
            if (owner.id != "Jewel")
            {
                pipName = "AnnieLargeManaPip";
            }
            for (int i = 0; i < thisSpellDefinition.ManaCost; i++)
            {
                SpriteRenderer manaPip = Instantiate(BossMan.Get().BasicSprite);
                manaPip.sprite = SpriteLocator.Get().GetSpriteByName(pipName);
                manaPip.sortingLayerName = "PuzzlePhotographPieces";
                manaPip.sortingOrder = 10;
                manaPip.transform.parent = this.transform;
                manaPip.transform.localScale = Vector3.one;
                // Pips sit 0.06 apart from x = -0.03, so three pips land at -0.03, 0.03 and 0.09.
                manaPip.transform.localPosition = StartPos + (Advance * i);

                // Pips are appended, so a repeated load adds pips without removing earlier ones.
                this.CostPips.Add(manaPip);
            }
        }
    }

    public void FadeIn()
    {
        this.SpellSprite.SetA(0);
        this.SpellSprite.DOFade(1, 0.1f);
    }

    public void ShowAsAvailable(bool available)
    {
        if (available)
        {
            this.SpellSprite.DOColor(Color.white, 0.1f);
        }
        else
        {
            // A grey tint marks the spell as unavailable.
            this.SpellSprite.DOColor(Color.grey, 0.1f);
        }
    }
}
