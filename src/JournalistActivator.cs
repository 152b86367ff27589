/*
 * Runs a floor switch in the journalist puzzle. Stepping on or off it swaps its red/green sprite
 * and asks the puzzle controller to turn the named receiver red or green, passing its own grid
 * position. InitTo must run first: it stores the definition and receiver name that the handlers
 * read, and it orients and colors the sprite from words in the template name. What pressing and
 * releasing do depends on the controller's red mode, which is read fresh on every call.
 * ForceSetToState repeats the same sprite choice without any sound or controller call.
 */
using System;
using Assets.Scripts;
using static Assets.Scripts.Helpers;
using TMPro;
using UnityEngine;

public class JournalistActivator : JournalistLivePieceBase
{
    public bool InitialModeIsRed;
    public bool CurrentModeIsRed;
    public bool IsActive;
    public SpriteRenderer MySprite;
    public string ReceiverName;
    
    public override void InitTo(JournalistPuzzlePieceDefinition toBuild)
    {
        definition = toBuild;
        ReceiverName = toBuild.Target;
        
        // Each direction check is independent, so a name holding several directions ends with the
        // last match. West also mirrors the sprite horizontally.
        if (toBuild.TemplateName.Contains("North"))
        {
            MySprite.transform.rotation = Quaternion.Euler(0,0,0);
        }
        if (toBuild.TemplateName.Contains("East"))
        {
            MySprite.transform.rotation = Quaternion.Euler(0,0,270);
        }

        if (toBuild.TemplateName.Contains("South"))
        {
            MySprite.transform.rotation = Quaternion.Euler(0, 0, 180);
        }

        if (toBuild.TemplateName.Contains("West"))
        {
            MySprite.transform.rotation = Quaternion.Euler(0, 0, 90);
            MySprite.flipX = true;
        }

        // Red is tested before Green, so a name with both counts as red. A name with neither
        // leaves the sprite and both mode flags unchanged.
        if (toBuild.TemplateName.Contains("Red"))
        {
            MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorRed");
            InitialModeIsRed = true;
            CurrentModeIsRed = true;
        }
        else if (toBuild.TemplateName.Contains("Green"))
        {
            MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorGreen");
            InitialModeIsRed = false;
            CurrentModeIsRed = false;
        }
    }

    public override void SteppedOnStateChanged(bool WasSteppedOn)
    {
        var red = JournalistPuzzleController.Get().IsRedMode();
        // Only transitions act. A repeated report of the state the switch is already in does
        // nothing, so sounds and controller calls fire once per press and once per release.
        if (WasSteppedOn && !IsActive)
        {
            IsActive = true;
            Jukebox.Get().PlayWithPitch("QuickSplosh",1,1);
            // In red mode pressing sends GoRed and releasing sends GoGreen; in green mode the pair
            // is swapped.
            if(red)
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorRed");
                JournalistPuzzleController.Get().GoRed(ReceiverName,definition.xLoc,definition.yLoc);
            }
            else
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorGreen");
                JournalistPuzzleController.Get().GoGreen(ReceiverName,definition.xLoc,definition.yLoc);
            }
        }

        if (!WasSteppedOn && IsActive)
        {
            IsActive = false;
            // Release plays at pitch 0.9, press at 1.
            Jukebox.Get().PlayWithPitch("QuickSplosh",0.9f,1);
            if(red)
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorGreen");
                JournalistPuzzleController.Get().GoGreen(ReceiverName,definition.xLoc,definition.yLoc);
            }
            else
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorRed");
                JournalistPuzzleController.Get().GoRed(ReceiverName,definition.xLoc,definition.yLoc);
            }
        }
    }

    public void ForceSetToState(bool activatorActivationState)
    {
        IsActive = activatorActivationState;
        var red = JournalistPuzzleController.Get().IsRedMode();
        if (red)
        {
            if (IsActive)
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorRed");
            }
            else
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorGreen");
            }
        }
        else
        {
            if (IsActive)
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorGreen");
            }
            else
            {
                MySprite.sprite = SpriteLocator.Get().GetSpriteByName("ProximityActivatorRed");
            }
        }
        

    }
}
