/*
 * Wraps one value and gives it value-based equality, hashing and a parenthesised string form.
 */
using System.Diagnostics;

internal sealed class ValueHolder<T0>
{
    private readonly T0 _value;

    [DebuggerHidden]
    public ValueHolder(T0 value)
    {
        _value = value;
    }

    public T0 Value => _value;

    [DebuggerHidden]
    public override bool Equals(object other)
    {
        // Equal to itself, or to another ValueHolder<T0> whose value the default comparer deems
        // equal.
        return this == other || other is ValueHolder<T0> holder && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(_value, holder._value);
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        // A fixed constant plus the value's hash, so equal values hash alike. A null value gives
        // just the constant.
        return unchecked(-1521134295 * 1385738049) + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(_value);
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // A value of 5 gives "(5)", and null gives "()".
        return string.Format(null, "({0})", _value);
    }
}
