using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;

/// <summary>
/// One round of the final choice in the mirror room. The round's question is shown, and the player
/// answers by tapping one of the characters on the stepper; the character under a pressed finger
/// swells a little, and a tap beside every character picks nobody. The pick is handed to
/// MirrorRoomController.NotifyChoiceWinner, which moves that character one step up and makes the
/// next round; this round fades and removes itself before that.
/// </summary>
public class FinalChoice : MonoBehaviour
{
    public TextMeshPro QuestionText;

    private MirrorRoomSlot HeldSlot;

    /// <summary>
    /// The scale the stepper gives every character.
    /// </summary>
    private const float CharacterScale = 5f;

    /// <summary>
    /// Input has been blocked since the mirror room moved into the choice (or since the last pick);
    /// it opens once the question is up.
    /// </summary>
    public void GoWith(FinalChoiceDataPackage package)
    {
        QuestionText.SetTerm(package.QuestionTerm);
        QuestionText.SetA(0f);
        QuestionText.DOFade(1f, 0.5f);
        Jukebox.Get().Play("smooth_rollover02");
        InputDefender.Get().LowerTotalBlock();
    }

    public void Filtered_TouchStart(Gesture gesture)
    {
        Hold(GetSlotUnder(gesture));
    }

    public void Filtered_Touchdown(Gesture gesture)
    {
        MirrorRoomSlot slot = GetSlotUnder(gesture);
        if (slot != HeldSlot)
        {
            Hold(slot);
        }
    }

    public void Filtered_TouchUp(Gesture gesture)
    {
        Hold(null);
    }

    public void Filtered_SimpleTap(Gesture gesture)
    {
        MirrorRoomSlot slot = GetSlotUnder(gesture);
        if (slot != null)
        {
            Choose(slot);
        }
    }

    /// <summary>
    /// Swells the character under the finger (null: none), putting the last one back to size.
    /// </summary>
    private void Hold(MirrorRoomSlot slot)
    {
        if (HeldSlot != null)
        {
            HeldSlot.CharacterSprite.transform.DOScale(Vector3.one * CharacterScale, 0.1f);
        }
        if (slot != null)
        {
            slot.CharacterSprite.transform.DOScale(Vector3.one * CharacterScale * 1.1f, 0.1f);
            Jukebox.Get().Play("rollover23");
        }
        HeldSlot = slot;
    }

    private void Choose(MirrorRoomSlot slot)
    {
        InputDefender.Get().RaiseTotalBlock();
        Jukebox.Get().Play("BigFlash");
        slot.CharacterSprite.transform.DOScale(Vector3.one * CharacterScale, 0.3f).SetEase(Ease.OutBack);
        QuestionText.DOFade(0f, 1f);
        MirrorRoomController.Get().NotifyChoiceWinner(slot.Identity);
        Destroy(gameObject, 1f);
    }

    /// <summary>
    /// The character whose sprite lies under the finger; where two overlap, the one found last wins.
    /// </summary>
    private MirrorRoomSlot GetSlotUnder(Gesture gesture)
    {
        Vector3 point = gesture.GetTouchToWorldPoint(0);
        MirrorRoomSlot found = null;
        foreach (MirrorRoomSlot slot in MirrorRoomController.Get().SlotLookup.Values)
        {
            Bounds bounds = slot.CharacterSprite.bounds;
            point.z = bounds.center.z;
            if (bounds.Contains(point))
            {
                found = slot;
            }
        }
        return found;
    }
}
