/*
 * Recycles Preventer tiles through a queue. Init must run before GetBlock; it fills the pool with
 * 30 block prefabs parented under it. GetBlock adds 10 more whenever the queue is empty.
 * ReturnBlock strips per-use effects, stops any movement and parks the block back in the queue for
 * reuse.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D.TopDownShooter;

public class PreventerBlockPool : MonoBehaviour
{
    public eeQueue<PreventerBlock> ThePool;

    public Material defaultSpriteMaterial;

    public static PreventerBlockPool instance = null;

    public void Init()
    {
        ThePool = new eeQueue<PreventerBlock>();
        CreatePool(30);
    }

    private void CreatePool(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            var newND = GameObject.Instantiate(NewPreventerBossMan.Get().BlockPrefab);
            newND.transform.parent = transform;
            ThePool.Enqueue(newND);
        }
    }

    public PreventerBlock GetBlock()
    {
        if (ThePool.Count == 0)
        {
            Debug.LogError("Pool dry! Emergency create");
            CreatePool(10);
        }

        PreventerBlock x = ThePool.Dequeue();
        return x;
    }

    public void ReturnBlock(PreventerBlock point)
    {
        //Remove standard effects
        _2dxFX_ColorRGB col = point.BlockSprite.GetComponent<_2dxFX_ColorRGB>();
        // Destroy takes effect at the end of the frame, so the component still exists for the rest
        // of this call.
        if (col != null)
        {
            GameObject.Destroy(col);
        }

        ObjectRotate rota = point.gameObject.GetComponent<ObjectRotate>();
        if (rota != null)
        {
            GameObject.Destroy(rota);
        }

        // Material, sprite offset, rotation, parent and enabled flag go back to their pooled
        // values. The block is parked at (200, 200, 200), with a matching HomePosition.
        point.BlockSprite.material = defaultSpriteMaterial;

        point.BlockSprite.transform.localPosition = Vector3.zero;
        point.DeAcquire();
        point.transform.rotation = Quaternion.identity;
        point.transform.position = new Vector3(200f, 200f, 200f);
        point.HomePosition = new Vector3(200f, 200f, 200f);
        point.transform.parent = transform;
        point.enabled = true;
        // Each block should be returned once; a second return would put it in the queue twice.
        ThePool.Enqueue(point);
    }

    public static PreventerBlockPool Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerBlockPool>();
        }

        return instance;
    }
}
