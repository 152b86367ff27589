/*
 * Base for sprite entry effects; by default the flash apex shows OriginalSprite again.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public abstract class EntryEffectBase : MonoBehaviour
{
	public SpriteRenderer OriginalSprite;
	
	public abstract void DoIt();
	
	public virtual void  WhiteApexHit()
	{
		OriginalSprite.enabled = true;
	}

}
