/*
 * A grid cell at X,Y drawn with an underlay sprite and an overlay sprite. When closed it shows
 * only a dimmed grey overlay; when open it shows only an underlay that is invisible at first.
 * FailFlash pulses the underlay red, and ResetUnderlayTo puts back a saved colour, the same kind
 * of value snapshots keep per square in SquareStates.
 */
using DG.Tweening;
using UnityEngine;



public class JournalistSquare : MonoBehaviour
{
    public int X = 0;
    public int Y = 0;
   
    public SpriteRenderer UnderlaySprite;
    public SpriteRenderer OverlaySprite;
    public JournalistBaseTileType identity;

    private Vector3 startObjectPosition=Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
       // The underlay starts transparent, so it is invisible until a flash or a restored colour
       // gives it alpha.
       UnderlaySprite.SetA(0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoGreenUnderlay()
    {
    }

    public void GoRedUnderlay()
    {
    }

    public void DisplayAsClosed()
    {
        UnderlaySprite.enabled = false;
        OverlaySprite.enabled = true;
        OverlaySprite.color=new Color(0.6f,0.6f,0.6f,0.6f);
    }
    
    public void DisplayAsOpen()
    {
        OverlaySprite.enabled = false;
        UnderlaySprite.enabled = true;
        // Alpha 0 keeps the enabled underlay invisible.
        UnderlaySprite.color=new Color(0.8f,0.8f,0.8f,0.0f);
    }
    
    /// <summary>
    /// All six tweens are queued at once and staggered by their delays. There are three pulses,
    /// starting at 0, 0.5 and 1.0s. Each rises to 0.8 alpha red in 0.2s and falls back to 0 in
    /// 0.3s, so the sequence ends transparent red at 1.5s.
    /// </summary>
    public void FailFlash()
    {
        var obj = this;
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.8f), 0.2f).SetEase(Ease.OutSine);
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.0f), 0.3f).SetEase(Ease.InSine).SetDelay(0.2f);
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.8f), 0.2f).SetEase(Ease.OutSine).SetDelay(0.5f);
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.0f), 0.3f).SetEase(Ease.InSine).SetDelay(0.7f);
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.8f), 0.2f).SetEase(Ease.OutSine).SetDelay(1f);
        obj.UnderlaySprite.DOColor(new Color(1,0,0,0.0f), 0.3f).SetEase(Ease.InSine).SetDelay(1.2f);
    }

    public void ResetUnderlayTo(Color savedState)
    {
        this.UnderlaySprite.color = savedState;
    }
}
