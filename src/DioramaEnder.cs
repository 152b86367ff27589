using UnityEngine;

/// <summary>
/// Base of each story's ending cinematic, which the game state starts after the story's last puzzle.
/// </summary>
public class DioramaEnder : MonoBehaviour
{
    public virtual void BeginTheEnd()
    {
    }
}
