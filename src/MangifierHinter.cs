/*
 * Fading hint sprite. Get finds and caches the scene's instance, Go fades the sprite in over 0.4s,
 * and Away fades it out over 0.3s and then disables the renderer, doing nothing unless Go ran
 * first.
 */
using UnityEngine;
using DG.Tweening;

public class MangifierHinter : MonoBehaviour {
    public static MangifierHinter instance = null;

    public SpriteRenderer mySprite;
    public GameObject SearcherFrame;

    private bool live = false;

    /// <summary>
    /// Hidden from Awake onward, so it stays invisible until Go.
    /// </summary>
    void Awake() {
        mySprite.enabled = false;
    }

    void Start() {

    }

    void Update() {
        
    }

    public void Go() {
        live = true;
        mySprite.enabled = true;
        mySprite.SetA(0f);
        mySprite.DOFade(1f, 0.4f);
    }
    public void Away() {
        if (live == false) {
            return;
        }
        live = false;
        mySprite.DOFade(0f, 0.3f).OnComplete(() => {
            mySprite.enabled = false;

        });
    }

    public static MangifierHinter Get() {
        if (MangifierHinter.instance == null) {
            MangifierHinter.instance = FindObjectOfType<MangifierHinter>();
        }
        return MangifierHinter.instance;
    }
}
