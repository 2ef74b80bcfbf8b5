/// <summary>
/// Represents a signed 128-bit integer in two's complement, with high as the signed upper 64 bits
/// and low as the unsigned lower 64 bits. Comparisons check high first, addition carries from low
/// into high, subtraction adds the negation, and the double conversion weights high by 2^64.
/// </summary>
internal struct WideInteger
{
    private long high;
    private ulong low;

    public WideInteger(long value)
    {
        low = (ulong)value;
        // Sign-extends the value: -5 becomes high -1 and low 2^64 - 5.
        if (value < 0L)
        {
            high = -1L;
            return;
        }
        high = 0L;
    }

    public WideInteger(long high, ulong low)
    {
        this.low = low;
        this.high = high;
    }

    public WideInteger(WideInteger value)
    {
        high = value.high;
        low = value.low;
    }

    public static bool operator ==(WideInteger left, WideInteger right)
    {
        return left.high == right.high && left.low == right.low;
    }

    public static bool operator !=(WideInteger left, WideInteger right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is WideInteger))
        {
            return false;
        }
        WideInteger other = (WideInteger)obj;
        return other.high == high && other.low == low;
    }

    public override int GetHashCode()
    {
        return high.GetHashCode() ^ low.GetHashCode();
    }

    public static bool operator >(WideInteger left, WideInteger right)
    {
        if (left.high != right.high)
        {
            return left.high > right.high;
        }
        return left.low > right.low;
    }

    public static bool operator <(WideInteger left, WideInteger right)
    {
        if (left.high != right.high)
        {
            return left.high < right.high;
        }
        return left.low < right.low;
    }

    public static WideInteger operator +(WideInteger left, WideInteger right)
    {
        left.high += right.high;
        left.low += right.low;
        // The low sum has wrapped past 2^64 exactly when it ends up smaller than an addend. For
        // example, 2^64 - 1 plus 1 gives 0, so one is carried into high.
        if (left.low < right.low)
        {
            left.high++;
        }
        return left;
    }

    public static WideInteger operator -(WideInteger left, WideInteger right)
    {
        return left + -right;
    }

    public static WideInteger operator -(WideInteger value)
    {
        // A zero low word negates to zero with no borrow, so only high changes. Otherwise ~low + 1
        // cannot overflow, and high is just inverted.
        if (value.low == 0ul)
        {
            return new WideInteger(-value.high, 0ul);
        }
        return new WideInteger(~value.high, ~value.low + 1ul);
    }

    public static explicit operator double(WideInteger value)
    {
        // 2^64, the weight of the high word.
        const double shift64 = 18446744073709551616.0;
        if (value.high < 0L)
        {
            if (value.low == 0ul)
            {
                // With low at zero, the value is exactly high times 2^64.
                return value.high * shift64;
            }
            // Negative values are converted through their magnitude (ones' complement plus one)
            // and then negated.
            return -(double)((~value.low + 1ul) + ~value.high * shift64);
        }
        return (double)(value.low + value.high * shift64);
    }
}
