/*
 * Gate on a puzzle wall whose art is chosen from the definition's Orientation. InitSprite shows
 * the resting frame. ComingThroughLadyWithABaby plays the gate sound at once and starts a
 * coroutine that shows the open frame when the piece is due, then goes back to resting. Definition
 * must be set before either call, since both read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzleGate : MonoBehaviour
{
    public PuzzleWallDefinition Definition;

    public SpriteRenderer GateSprite;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitSprite() {
        GateSprite.sprite = SpriteLocator.Get().GetSpriteByName(GetRestingSpriteNameForDefinition());
    }

    public void ComingThroughLadyWithABaby(float timeToArrival) {
        
        // Only the sprite swap waits for timeToArrival; the sound plays immediately.
        StartCoroutine(HandleGateOpen(timeToArrival));
        Jukebox.Get().Play("OpenGate", SoundType.SoundEffect);
    }

    private IEnumerator HandleGateOpen(float timeToArrival) {
        // For example, with timeToArrival 0.3 the gate shows open from 0.3 s to about 0.4 s after
        // the call, then returns to resting.
        float holdTime = 0.1f;
        yield return new WaitForSeconds(timeToArrival);
        Debug.Log("setting open");
        GateSprite.sprite = SpriteLocator.Get().GetSpriteByName(GetOpenSpriteNameForDefinition());
        yield return new WaitForSeconds(holdTime);
        GateSprite.sprite = SpriteLocator.Get().GetSpriteByName(GetRestingSpriteNameForDefinition());
    }

    private string GetOpenSpriteNameForDefinition() {
        switch(Definition.Orientation) {
            case MoveDirection.Left:
                return "AlchemistGateWest_Open";
            case MoveDirection.Up:
                return "AlchemistGateNorth_Open";
            case MoveDirection.Right:
                return "AlchemistGateEast_Open";
            case MoveDirection.Down:
                return "AlchemistGateSouth_Open";
            // Only the four cardinal orientations have sprite names; None or any other value
            // throws ArgumentOutOfRangeException.
            case MoveDirection.None:
                throw new ArgumentOutOfRangeException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    
    
    private string GetRestingSpriteNameForDefinition() {
        switch(Definition.Orientation) {
            case MoveDirection.Left:
                return "AlchemistGateWest_Resting";
            case MoveDirection.Up:
                return "AlchemistGateNorth_Resting";
            case MoveDirection.Right:
                return "AlchemistGateEast_Resting";
            case MoveDirection.Down:
                return "AlchemistGateSouth_Resting";
            case MoveDirection.None:
                throw new ArgumentOutOfRangeException();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
