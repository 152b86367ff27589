using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;

/// <summary>
/// One round of the final choice in the mirror room. The round's question is shown, and the player
/// answers by resting a finger on one of the characters on the stepper until the lock fills
/// (LockTime, the same 2 seconds as the slot lock), with the shutter track running and the held
/// character swelling. Lifting the finger or sliding off the character drops the lock. The pick is
/// handed to MirrorRoomController.NotifyChoiceWinner, which moves that character one step up and
/// makes the next round; this round fades and removes itself before that.
/// </summary>
public class FinalChoice : MonoBehaviour
{
    public TextMeshPro QuestionText;

    private MirrorRoomSlot HeldSlot;
    private float HoldProgress;

    private const float LockTime = 2f;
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
        if (HeldSlot == null)
        {
            return;
        }
        HoldProgress += Time.deltaTime;
        float fill = Mathf.Clamp01(HoldProgress / LockTime);
        HeldSlot.CharacterSprite.transform.localScale = Vector3.one * CharacterScale * (1f + 0.1f * Curves.easeOutSine(0f, 1f, fill));
        Jukebox.Get().StartShutterTrack();
        if (fill >= 1f)
        {
            Choose(HeldSlot);
        }
    }

    public void Filtered_TouchUp(Gesture gesture)
    {
        Hold(null);
    }

    /// <summary>
    /// A tap is too short to choose; the tapped character bounces to show it can be held.
    /// </summary>
    public void Filtered_SimpleTap(Gesture gesture)
    {
        MirrorRoomSlot slot = GetSlotUnder(gesture);
        if (slot == null)
        {
            return;
        }
        Transform character = slot.CharacterSprite.transform;
        character.DOKill();
        character.localScale = Vector3.one * CharacterScale;
        character.DOPunchScale(Vector3.one * 0.5f, 0.3f).OnComplete(() =>
        {
            character.localScale = Vector3.one * CharacterScale;
        });
        Jukebox.Get().Play("rollover23");
    }

    /// <summary>
    /// Starts the lock over on the given character (null: none), putting the last one back to size.
    /// </summary>
    private void Hold(MirrorRoomSlot slot)
    {
        if (HeldSlot != null)
        {
            HeldSlot.CharacterSprite.transform.localScale = Vector3.one * CharacterScale;
        }
        if (slot == null)
        {
            Jukebox.Get().StopShutterTrack();
        }
        else if (slot != HeldSlot)
        {
            slot.CharacterSprite.transform.DOKill();
            Jukebox.Get().Play("rollover23");
        }
        HeldSlot = slot;
        HoldProgress = 0f;
    }

    private void Choose(MirrorRoomSlot slot)
    {
        InputDefender.Get().RaiseTotalBlock();
        Jukebox.Get().StopShutterTrack();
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
