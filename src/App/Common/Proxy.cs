namespace App.Common;

// Perform lazy evaluation on the function until the Reset is called
public class Proxy<T>
{
    private T? _value;
    private readonly Func<T> _function;
    private bool _shouldCompute = true;

    public T Value
    {
        get
        {
            // The flag is cleared before the call. If the function throws, later reads return the
            // previous value and do not retry.
            if (_shouldCompute)
            {
                _shouldCompute = false;
                _value = _function();
            }

            return _value!;
        }
    }

    public Proxy(Func<T> function)
    {
        _function = function;
    }

    /// <summary>
    /// Nothing is computed here; the next Value read recomputes.
    /// </summary>
    public void Reset()
    {
        _shouldCompute = true;
    }
}
