/*
 * When a 2D trigger is entered by an object carrying an AthleteBall whose Fake flag is false, asks
 * the puzzle controller to force a ball reset; all other colliders are ignored.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;
using TMPro;
using System.Security.Cryptography;

public class AthleteEdgeTrigger : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D Other)
    {
        AthleteBall TheBall = Other.GetComponent<AthleteBall>();
        if (TheBall != null)
        {
            if (!TheBall.Fake)
            {
                AthletePuzzleController.Get().ForceBallReset();
            }
        }
    }
}
