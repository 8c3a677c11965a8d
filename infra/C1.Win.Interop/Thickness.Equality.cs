// Thickness compared by its four sides (the report's FlexChart field compares its plot margin with the default).
namespace C1.Win.Interop
{
    public partial struct Thickness
    {
        public static bool operator ==(Thickness a, Thickness b)
        {
            return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
        }

        public static bool operator !=(Thickness a, Thickness b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Thickness && this == (Thickness)obj;
        }

        public override int GetHashCode()
        {
            return Left.GetHashCode() ^ (Top.GetHashCode() << 1) ^ (Right.GetHashCode() << 2) ^ (Bottom.GetHashCode() << 3);
        }
    }
}
