using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the current puzzle's riddle, the clue to the photo the player is searching for.
/// </summary>
public class Riddler : MonoBehaviour
{
    const float FadeTime = 0.2f;

    public TMP_Text RiddleText;

    /// <summary>
    /// Shows the riddle of the puzzle. Asked again on every touch of the search, so it only
    /// brings the text back up.
    /// </summary>
    public void RiddleMeThis(PuzzleDefinitionBase puzzle)
    {
        RiddleText.DOKill();
        RiddleText.SetTerm(puzzle.RiddleText);
        RiddleText.DOFade(1f, FadeTime);
    }

    public void FadeOut()
    {
        RiddleText.DOKill();
        RiddleText.DOFade(0f, FadeTime);
    }
}
