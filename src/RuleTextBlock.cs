/*
 * TextBlock that keeps the storyboard started while hovered.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BlackBoxWPF
{
    public class RuleTextBlock : TextBlock
    {
        public Storyboard storyboard;
    }
}
