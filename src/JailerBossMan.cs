/*
 * Holds the prefab and tile references for jailer pieces, reached through a scene instance found
 * lazily by Get.
 */
using UnityEngine;

public class JailerBossMan : MonoBehaviour
{


    public static JailerBossMan instance = null;

    public JailerBaseTile JailerFullBlockTile;
    public JailerBaseTile JailerFullAvailableTile;
    public JailerPentomino JailerPentominoPrefab;
    public PentominoPlowBlock JailerPlowBlock;
    public JailerGrowingFoodBlock JailerFlowers;
    public SpriteRenderer WaterPointPrefab;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Caches the first instance found. If there is none, it returns null and searches again on the
    /// next call.
    /// </summary>
    public static JailerBossMan Get()
    {
        if (instance == null)
            instance = GameObject.FindObjectOfType<JailerBossMan>();

        return instance;
    }
}
