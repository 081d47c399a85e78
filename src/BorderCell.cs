/*
 * A button for a board border cell that keeps its grid position and a state that styles can read,
 * stored as a dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace BlackBoxWPF
{
    public enum BorderCellStates
    {
        None,
        CorrectShot,
        IncorrectShot
    }

    public class BorderCell : Button
    {
        private PointInt aPos;
        public PointInt Pos
        {
            get { return aPos; }
            set { aPos = value; }
        }
        public BorderCellStates BorderCellState
        {
            set { SetValue( BorderCellStateProperty, value ); }
            get { return (BorderCellStates)GetValue( BorderCellStateProperty ); }
        }

        /// <summary>
        /// New border cells start as None until code assigns CorrectShot or IncorrectShot.
        /// </summary>
        public static readonly DependencyProperty BorderCellStateProperty =
           DependencyProperty.Register(
            "BorderCellState",
            typeof( BorderCellStates ),
            typeof( BorderCell ),
            new FrameworkPropertyMetadata( BorderCellStates.None ) );
    }
}
