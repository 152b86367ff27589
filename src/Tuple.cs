/// <summary>
/// Mutable pair; ToString joins both fields with a comma, printing null for missing ones.
/// </summary>
public class Tuple<T, U>
{
    public T First;
    public U Second;

    public Tuple(T first, U second)
    {
        this.First = first;
        this.Second = second;
    }

    public override string ToString() => (First?.ToString() ?? "null") + "," + (Second?.ToString() ?? "null");
}
