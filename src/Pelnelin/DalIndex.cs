using System;

namespace Pelnelin
{
    /// <summary>
    /// A pair of ints with value equality, usable as a dictionary or set key.
    /// </summary>
    public struct DalIndex : IEquatable<DalIndex>
    {
        public int x;
        public int y;

        public DalIndex(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(DalIndex other)
        {
            return x == other.x && y == other.y;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }
    }
}
