/*
 * A button whose state, held in a dependency property, can be set from code and read by styles and
 * triggers.
 */
using System.Windows;
using System.Windows.Controls;

namespace BlackBoxWPF
{
    public enum CmdCellStates
    {
        NeedMoreBalls,
        AllCorrect,
        SomeIncorrect,
        FinishSad,
        FinishSmile,
    }

    public class CmdCell : Button
    {
        public CmdCellStates CmdCellState
        {
            set { SetValue( CmdCellStateProperty, value ); }
            get { return (CmdCellStates)GetValue( CmdCellStateProperty ); }
        }
        
        /// <summary>
        /// Default metadata makes every new command cell begin in NeedMoreBalls until code assigns
        /// another state.
        /// </summary>
        public static readonly DependencyProperty CmdCellStateProperty =
           DependencyProperty.Register(
            "CmdCellState",
            typeof( CmdCellStates ),
            typeof( CmdCell ),
            new FrameworkPropertyMetadata( CmdCellStates.NeedMoreBalls ) );
    }
}
