// Stand-in for Unity's UnityEngine.EventSystems (EventSystem, UIBehaviour, MoveDirection): own code, written from the documented behaviour.
namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    /// <summary>Base of the UI components.</summary>
    public class UIBehaviour : MonoBehaviour { }

    /// <summary>Gate for UI input: the host's click, slider, dropdown and scroll-snap drags act only while an enabled one is active.</summary>
    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold = 10;

        /// <summary>The active, enabled event system, or null.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem e in FindObjectsOfType<EventSystem>())
                    if (e.isActiveAndEnabled) return e;
                return null;
            }
        }
    }
}
