/*
 * Gates player input through one scene instance found by Get. Raising the total block disables the
 * UI EventSystem and rejects every gesture, and lowering it restores both.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.EventSystems;

public class InputDefender : MonoBehaviour {

    public EventSystem InputEventHandler;

    public static InputDefender instance = null;

    public bool TotalBlock = false;

	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RaiseTotalBlock()
    {
        Debug.Log("raising total block..");
        TotalBlock = true;
        InputEventHandler.enabled = false;
    }

    public void LowerTotalBlock()
    {
        Debug.Log("lowering");
        TotalBlock = false;
        InputEventHandler.enabled = true;
    }


    /// <summary>
    /// Returns false while the block is raised, and also for any finger other than index 0, so only
    /// the first touch drives gestures.
    /// </summary>
    public bool ShouldProcessGesture(Gesture gesture)
    {
        if (TotalBlock)
            return false;

        if (gesture.fingerIndex != 0)
            return false;

        return true;
    }

    /// <summary>
    /// Caches the first InputDefender found in the scene. If none exists it returns null and
    /// searches again on the next call.
    /// </summary>
    public static InputDefender Get()
    {
        if (instance == null)
            instance = GameObject.FindObjectOfType<InputDefender>();

        return instance;
    }


}
