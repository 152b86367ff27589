using System.Collections.Generic;

/// <summary>
/// A last-in first-out stack.
/// </summary>
public class eeStack<T>
{
    private readonly Stack<T> items = new Stack<T>();

    public void Clear()
    {
        items.Clear();
    }
}
