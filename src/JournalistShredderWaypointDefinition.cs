/*
 * Plain data for one shredder waypoint: its grid cell, the channel sprite name that chooses its
 * prefab and rotation, a rotation value and the starting animation flip.
 */
using DG.Tweening;
using UnityEngine;

public class JournalistShredderWaypointDefinition
{
    public int x;
    public int y;
    public string ChannelSpriteName;
    public float rotation;
    public bool initialFlipState;

    /// <summary>
    /// The flip state is false unless one is given.
    /// </summary>
    public JournalistShredderWaypointDefinition(int x, int y, string channelSpriteName, float rotation, bool newInitialFlipState = false)
    {
        this.x = x;
        this.y = y;
        this.ChannelSpriteName = channelSpriteName;
        this.rotation = rotation;
        this.initialFlipState = newInitialFlipState;
    }
}
