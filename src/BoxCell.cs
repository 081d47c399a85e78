/*
 * A toggle button for an inner board cell that keeps its grid position.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace BlackBoxWPF
{
    public class BoxCell : ToggleButton
    {
        private PointInt aPos;
        public PointInt Pos
        {
            get { return aPos; }
            set { aPos = value; }
        }
    }
}
