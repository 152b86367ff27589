using UnityEngine;

/// <summary>
/// Gives the final choice round for an order, the number of steps taken so far across all
/// characters. Nobody wins before a third step, so at most 5 x 2 = 10 steps come before the
/// winning pick and the orders run from 0 to 10.
/// </summary>
public class FinalChoiceProvider : MonoBehaviour
{
    public static FinalChoiceProvider instance = null;

    public static FinalChoiceProvider Get()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<FinalChoiceProvider>();
        }
        return instance;
    }

    /// <summary>
    /// Each order has its own question, the term "x_choice_" plus the order, e.g. "x_choice_3".
    /// </summary>
    public FinalChoiceDataPackage GetPackageByOrder(int totalSteps)
    {
        FinalChoiceDataPackage package = new FinalChoiceDataPackage();
        package.QuestionTerm = "x_choice_" + totalSteps;
        return package;
    }
}
