using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Game events the tutorials listen for.
/// </summary>
public class EventPublisher : MonoBehaviour
{
    public static EventPublisher instance = null;

    public static EventPublisher Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<EventPublisher>();
        }
        return instance;
    }

    /// <summary>
    /// A piece in the alchemist puzzle moved one square.
    /// </summary>
    public event EventHandler<EventArgs<MoveDirection>> AlchemistMove;

    /// <summary>
    /// A found photograph is being deposited.
    /// </summary>
    public event EventHandler DepositActivated;

    /// <summary>
    /// The player moved to another pip on a history strip.
    /// </summary>
    public event EventHandler PipChange;

    /// <summary>
    /// The athlete's history strip moved to another pip.
    /// </summary>
    public event EventHandler AthletePipChange;

    public void FireAlchemistMoved(MoveDirection direction)
    {
        if (AlchemistMove != null)
        {
            AlchemistMove(this, new EventArgs<MoveDirection>(direction));
        }
    }

    public void FireDepositingPhoto()
    {
        if (DepositActivated != null)
        {
            DepositActivated(this, EventArgs.Empty);
        }
    }

    public void FirePipChange()
    {
        if (PipChange != null)
        {
            PipChange(this, EventArgs.Empty);
        }
    }

    public void FireAthletePipChange()
    {
        if (AthletePipChange != null)
        {
            AthletePipChange(this, EventArgs.Empty);
        }
    }
}
