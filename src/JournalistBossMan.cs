/*
 * Holds scene references to the prefabs and helper objects the journalist puzzle spawns, reached
 * through a static instance that is found on first use.
 */
using UnityEngine;

public class JournalistBossMan : MonoBehaviour
{
    public static JournalistBossMan instance = null;
    public JournalistLine JournalistLinePrefab;
    public JournalistBlotch JournalistBlotchPrefab;
    public JournalistProximityBlotch JournalistProximtyBlotchPrefab;
    public JournalistBasePaper UpliftPuzzleBase;
    public SpriteRenderer ActorIndicatorPrefab;
    public JournalistStaticGeom StaticGeom;
    public JournalistShredder ShredderPrefab;
    public JournalistSquare JournalistSquarePrefab;
    public JournalistActivator JournalistActivatorPrefab;
    
    public JournalistHelperPen JournalistPen;
    public JournalistShredderWaypoint ShredderWaypointPrefab;
    public JournalistPipFader IndicatorPrefab;
    public JournoTutorial1 JournalistTutor1Prefab;
    
    public JournalistShredderWaypoint StraightShredderWaypoint;
    public JournalistShredderWaypoint CornerShredderWaypoint;
    public JournalistShredderWaypoint TerminalShredderWaypoint;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static JournalistBossMan Get()
    {
        // The first call searches the scene with FindObjectOfType and caches the result. If none
        // exists it returns null, and the search runs again on the next call. A destroyed instance
        // also compares equal to null under Unity's overloaded equality, so it is looked up again
        // as well.
        if(instance == null)
        {
            instance = FindObjectOfType<JournalistBossMan>();
        }
        return instance;
    }
    
}
