/*
 * Base component for live puzzle pieces: InitTo stores the piece definition, and subclasses may
 * override the stepped-on and progress hooks, which do nothing here.
 */
using UnityEngine;

public class JournalistLivePieceBase : MonoBehaviour
{
    public JournalistPuzzlePieceDefinition definition;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void SteppedOnStateChanged(bool WasSteppedOn)
    {
    }

    public virtual void InitTo(JournalistPuzzlePieceDefinition pieceToBuild)
    {
        definition = pieceToBuild;
    }

    public virtual void UpdateProgress(bool Forward)
    {
    }
}
