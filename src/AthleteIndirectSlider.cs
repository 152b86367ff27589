using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using System.Security.Cryptography;
using UnityEngine.UI;
public class AthleteIndirectSlider : MonoBehaviour
{
    public Image FadeMaskImage;
    public Image BackgroundImage;
    /// <summary>
    /// The firer reads this snap's ScrollRect velocity to tell whether the slider has settled.
    /// </summary>
    public UnityEngine.UI.Extensions.VerticalScrollSnap vss;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
