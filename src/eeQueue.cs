using System.Collections.Generic;

/// <summary>
/// A first-in first-out queue whose Dequeue gives default(T) (null for objects) when it is empty,
/// so a caller can drain it with while ((x = q.Dequeue()) != null).
/// </summary>
public class eeQueue<T>
{
    private readonly Queue<T> items = new Queue<T>();

    public int Count
    {
        get { return items.Count; }
    }

    public void Enqueue(T item)
    {
        items.Enqueue(item);
    }

    public T Dequeue()
    {
        if (items.Count == 0)
        {
            return default(T);
        }
        return items.Dequeue();
    }
}
