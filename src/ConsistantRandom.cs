/// <summary>
/// A seeded random number generator that gives the same sequence for the same seed on every
/// client (xorshift32), so that e.g. spray patterns agree across players.
/// </summary>
public class ConsistantRandom
{
    private uint state;

    public ConsistantRandom(int seed)
    {
        state = (uint)seed;
        if (state == 0)
        {
            state = 0x9E3779B9u;
        }
    }

    private uint NextUInt()
    {
        state ^= state << 13;
        state ^= state >> 17;
        state ^= state << 5;
        return state;
    }

    /// <summary>
    /// A number from minValue (inclusive) to maxValue (exclusive); minValue when the range is empty.
    /// </summary>
    public int Next(int minValue, int maxValue)
    {
        if (maxValue <= minValue)
        {
            return minValue;
        }

        long range = (long)maxValue - minValue;
        return (int)(minValue + (long)(NextUInt() % (ulong)range));
    }
}
