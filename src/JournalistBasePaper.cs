using DG.Tweening;
using TMPro;
using UnityEngine;

public class JournalistBasePaper : MonoBehaviour
{
    public SpriteRenderer PaperSprite;
    public SpriteRenderer PaperNameSprite;
    public TextMeshPro HeadlineText;
    public SpriteRenderer BoundsHelper;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Alpha zero instead of disabling, so DoFadeIn can tween the same renderers back to visible.
    /// </summary>
    public void HideSprites()
    {
        BoundsHelper.enabled = false;
        PaperSprite.SetA(0);
        PaperNameSprite.SetA(0);
        HeadlineText.SetA(0);
    }

    /// <summary>
    /// BoundsHelper stays disabled; only the three visible parts fade in over 0.2 seconds.
    /// </summary>
    public void DoFadeIn()
    {
        PaperSprite.DOFade(1,0.2f);
        PaperNameSprite.DOFade(1,0.2f);
        HeadlineText.DOFade(1,0.2f);
    }
}
