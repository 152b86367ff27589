using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A caster on the magic scroll: a portrait with one mana pip per point of mana left, and the
/// caster's spell buttons as children. Casting runs in three steps: Precast greys the pips the
/// spell would spend while it is aimed, then AbortCast gives them back or CompleteCast spends them.
/// </summary>
public class PreventerMagicScrollCaster : MonoBehaviour
{
    public string id;
    public int CurrentMana;
    public SpriteRenderer CasterSprite;

    private List<SpriteRenderer> ManaPips = new List<SpriteRenderer>();
    private int PendingCost;

    private static readonly Vector3 PipStart = new Vector3(-0.2f, -0.35f, 0f);
    private static readonly Vector3 PipAdvance = new Vector3(0.1f, 0f, 0f);

    public void LoadTo(CasterDefinition definition)
    {
        id = definition.id;
        CasterSprite.sprite = SpriteLocator.Get().GetSpriteByName("Preventer" + id + "Portrait");
        ForceSetMana(definition.Mana);
    }

    public void FadeIn()
    {
        CasterSprite.SetA(0f);
        CasterSprite.DOFade(1f, 0.1f);
        foreach (SpriteRenderer pip in ManaPips)
        {
            pip.SetA(0f);
            pip.DOFade(1f, 0.1f);
        }
    }

    public bool CanCast(CasterSpellDefinition spell)
    {
        return CurrentMana >= spell.ManaCost;
    }

    public void Precast(CasterSpellDefinition spell)
    {
        PendingCost = spell.ManaCost;
        ShowPips();
    }

    public void AbortCast(CasterSpellDefinition spell)
    {
        PendingCost = 0;
        ShowPips();
    }

    /// <summary>
    /// The spent pips shrink away from the end of the row.
    /// </summary>
    public void CompleteCast(CasterSpellDefinition spell)
    {
        PendingCost = 0;
        CurrentMana -= spell.ManaCost;
        while (ManaPips.Count > CurrentMana)
        {
            SpriteRenderer spent = ManaPips[ManaPips.Count - 1];
            ManaPips.RemoveAt(ManaPips.Count - 1);
            spent.transform.DOScale(Vector3.one * 0.01f, 0.2f).SetEase(Ease.InBack);
            Destroy(spent.gameObject, 0.25f);
        }
        ShowPips();
    }

    /// <summary>
    /// Sets the mana outright (undo) and rebuilds the pip row to match.
    /// </summary>
    public void ForceSetMana(int mana)
    {
        CurrentMana = mana;
        PendingCost = 0;
        while (ManaPips.Count > CurrentMana)
        {
            Destroy(ManaPips[ManaPips.Count - 1].gameObject);
            ManaPips.RemoveAt(ManaPips.Count - 1);
        }
        // Pips use the same art as the spell cost pips: Jewel's own, Annie's for everyone else.
        string pipName = id == "Jewel" ? "JewelLargeManaPip" : "AnnieLargeManaPip";
        while (ManaPips.Count < CurrentMana)
        {
            SpriteRenderer pip = Instantiate(BossMan.Get().BasicSprite);
            pip.sprite = SpriteLocator.Get().GetSpriteByName(pipName);
            pip.sortingLayerName = "PuzzlePhotographPieces";
            pip.sortingOrder = 10;
            pip.transform.parent = transform;
            pip.transform.localScale = Vector3.one;
            pip.transform.localPosition = PipStart + PipAdvance * ManaPips.Count;
            ManaPips.Add(pip);
        }
        ShowPips();
    }

    /// <summary>
    /// Full pips are white; the last PendingCost pips, the ones the aimed spell would spend, are grey.
    /// </summary>
    private void ShowPips()
    {
        for (int i = 0; i < ManaPips.Count; i++)
        {
            bool pending = i >= ManaPips.Count - PendingCost;
            ManaPips[i].color = pending ? Color.grey : Color.white;
        }
    }
}
