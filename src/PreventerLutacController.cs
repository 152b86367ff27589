using UnityEngine;

/// <summary>
/// The fire colour grade of the Preventer diorama. SetBase gives the strength the grade should
/// reach (0 = none, up to 0.9); every frame the strength moves toward it by ChangeSpeed per second
/// and is written to the grade material's "_Amount".
/// </summary>
public class PreventerLutacController : MonoBehaviour
{
    public static PreventerLutacController instance = null;

    public Material LutacMaterial;
    public float ChangeSpeed = 1f;
    public float Amount;

    private float BaseAmount;

    public static PreventerLutacController Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<PreventerLutacController>();
        }
        return instance;
    }

    public void SetBase(float baseAmount)
    {
        BaseAmount = baseAmount;
    }

    void Update()
    {
        Amount = Mathf.MoveTowards(Amount, BaseAmount, ChangeSpeed * Time.deltaTime);
        LutacMaterial.SetFloat("_Amount", Amount);
    }
}
