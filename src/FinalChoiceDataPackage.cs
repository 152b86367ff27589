/// <summary>
/// What one round of the final choice shows: the localisation term of its question. All five
/// characters stand on the stepper in every round and any of them can be picked.
/// </summary>
public class FinalChoiceDataPackage
{
    public string QuestionTerm;
}
