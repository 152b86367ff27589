using System;

/// <summary>
/// Event data that carries a single value of type T.
/// </summary>
public class EventArgs<T> : EventArgs {
    private T _theValue;
    public EventArgs(T newValue)
    {
        _theValue = newValue;
    }

    /// <summary>
    /// Read-only, because the value is set only by the constructor.
    /// </summary>
    public T TheValue {
        get {
            return this._theValue;
        }
    }
}
