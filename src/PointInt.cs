/*
 * A mutable integer X and Y pair used for cell positions.
 */
namespace BlackBoxWPF
{
    public class PointInt
    {
        public int X;
        public int Y;

        public PointInt( int _x, int _y )
        {
            X = _x;
            Y = _y;
        }
    }
}
