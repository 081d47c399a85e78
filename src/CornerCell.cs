/*
 * A templated control that shows either one number or two stacked numbers, and sets
 * CornerCellState to match. On Loaded it finds named text blocks in its template, can restyle the
 * single-number text, and builds a storyboard that bounces the top number while swapping its text.
 * SetTwoText replays that storyboard through the shared key frame, but only once Loaded has run;
 * before that it writes the text directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace BlackBoxWPF
{
    public enum CornerCellStates
    {
        None,
        OneText,
        TwoText,
    }
    public class CornerCell : Control
    {
        /// <summary>
        /// Set by the constructor; when false, Loaded colors the single-number text salmon with an
        /// indigo glow.
        /// </summary>
        private bool            bPoints;
        private Storyboard      topTextAnimationStoryboard;
        /// <summary>
        /// Built in Loaded and null until then, which SetTwoText checks; its Value is rewritten
        /// before each Begin.
        /// </summary>
        private DiscreteStringKeyFrame stringFrame;
        public CornerCellStates CornerCellState
        {
            set { SetValue( CornerCellStateProperty, value ); }
            get { return (CornerCellStates)GetValue( CornerCellStateProperty ); }
        }
        
        public static readonly DependencyProperty CornerCellStateProperty =
           DependencyProperty.Register(
            "CornerCellState",
            typeof( CornerCellStates ),
            typeof( CornerCell ),
            new FrameworkPropertyMetadata( CornerCellStates.None ) );

        public CornerCell()
        {
            bPoints = true;
            Loaded += CornerCell_Loaded;
        }

        public CornerCell( bool isPoints )
        {
            bPoints = isPoints;
            Loaded += CornerCell_Loaded;
        }

        /// <summary>
        /// Runs once the template is applied; it expects TopText, and OneText when bPoints is
        /// false, to exist in the template.
        /// </summary>
        private void CornerCell_Loaded(object sender, RoutedEventArgs e)
        {
            TextBlock topTextBlock = Template.FindName( "TopText", this ) as TextBlock;
            TextBlock bottomTextBlock = Template.FindName( "BottomText", this ) as TextBlock;
            if( !bPoints )
            {
                TextBlock oneTextBlock = Template.FindName( "OneText", this ) as TextBlock;
                oneTextBlock.Foreground = new SolidColorBrush( System.Windows.Media.Colors.Salmon );
                System.Windows.Media.Effects.OuterGlowBitmapEffect outerGlowEffect = new System.Windows.Media.Effects.OuterGlowBitmapEffect();
                outerGlowEffect.GlowColor = System.Windows.Media.Colors.Indigo;
                outerGlowEffect.GlowSize = 3f;
                oneTextBlock.BitmapEffect = outerGlowEffect;
            }
            System.Windows.Media.TranslateTransform animatedTranslateTransform = new System.Windows.Media.TranslateTransform();
            // Storyboards target parts by registered name, so each instance gets a GUID-based
            // name, with dashes replaced so it remains an identifier.
            string sTransformName = "AnimatedTranslateTransform" + Guid.NewGuid().ToString().Replace( '-', '_' );
            RegisterName( sTransformName, animatedTranslateTransform );
            topTextBlock.RenderTransform = animatedTranslateTransform;

            string sTextBlockName = "AnimatedTranslateTransform" + Guid.NewGuid().ToString().Replace( '-', '_' );
            RegisterName( sTextBlockName, topTextBlock );

            // First create a Double animation to move the top text up and down  
            DoubleAnimationUsingKeyFrames moveDoubleAnimation = new DoubleAnimationUsingKeyFrames();

            // Add a SplineDoubleKeyFrame to move to -35 within the first 200ms 
            moveDoubleAnimation.KeyFrames.Add( new SplineDoubleKeyFrame(
                -35, KeyTime.FromTimeSpan( TimeSpan.FromMilliseconds( 200 ) ) ) );
            // Add a DiscreteDoubleKeyFrame to jump to 35 at 200ms  
            moveDoubleAnimation.KeyFrames.Add( new DiscreteDoubleKeyFrame(
                35, KeyTime.FromTimeSpan( TimeSpan.FromMilliseconds( 200 ) ) ) );
            // Add a SplineDoubleKeyFrame to move back to 0 at 400ms  
            moveDoubleAnimation.KeyFrames.Add( new SplineDoubleKeyFrame(
                0, KeyTime.FromTimeSpan( TimeSpan.FromMilliseconds( 400 ) ) ) );

            // Over 400 ms the text moves to -35, jumps to 35 at 200 ms and returns to 0, leaving
            // upward and re-entering from below.
            Storyboard.SetTargetName( moveDoubleAnimation, sTransformName );
            Storyboard.SetTargetProperty( moveDoubleAnimation, new PropertyPath( System.Windows.Media.TranslateTransform.YProperty ) );

            // Next create a String animation to switch the top text to the new value at 200ms  

            stringFrame = new DiscreteStringKeyFrame(
                "", KeyTime.FromTimeSpan( TimeSpan.FromMilliseconds( 200 ) ) );

            // The string frame swaps the text at 200 ms, the same moment as the jump.
            StringAnimationUsingKeyFrames buttonContentStringAnimation = new StringAnimationUsingKeyFrames();
            buttonContentStringAnimation.KeyFrames.Add( stringFrame );

            Storyboard.SetTargetName( buttonContentStringAnimation, sTextBlockName );
            Storyboard.SetTargetProperty( buttonContentStringAnimation, new PropertyPath( TextBlock.TextProperty ) );

            // Now create a storyboard to host these two animations  
            topTextAnimationStoryboard = new Storyboard();
            topTextAnimationStoryboard.Children.Add( moveDoubleAnimation );
            topTextAnimationStoryboard.Children.Add( buttonContentStringAnimation );
        }
        /// <summary>
        /// Unlike SetTwoText this does not call ApplyTemplate, so the template must already be
        /// applied.
        /// </summary>
        public void SetOneText( int iNum )
        {
            TextBlock text = Template.FindName( "OneText", this ) as TextBlock;
            text.Text = iNum.ToString();
            CornerCellState = CornerCellStates.OneText;
        }
        /// <summary>
        /// Example: when TwoText is showing 3, SetTwoText(3, 5) only updates the bottom number,
        /// while SetTwoText(4, 5) writes 4 into the frame and replays the bounce.
        /// </summary>
        public void SetTwoText( int iNumTop, int iNumBottom )
        {
            TextBlock topTextBlock = Template.FindName( "TopText", this ) as TextBlock;
            TextBlock bottomTextBlock = Template.FindName( "BottomText", this ) as TextBlock;
            if( topTextBlock == null || bottomTextBlock == null )
            {
                // Builds the template when it is not yet applied, so the named parts can be found.
                ApplyTemplate();
                topTextBlock = Template.FindName( "TopText", this ) as TextBlock;
                bottomTextBlock = Template.FindName( "BottomText", this ) as TextBlock;
            }
            bottomTextBlock.Text = iNumBottom.ToString();

            // Already showing two numbers and loaded: animate only when the top value really
            // changes, so repeated calls with the same number do not replay the bounce.
            if( CornerCellState == CornerCellStates.TwoText && stringFrame != null )
            {
                if( topTextBlock.Text != iNumTop.ToString() )
                {
                    stringFrame.Value = iNumTop.ToString();
                    // The GUID names were registered on this control, so it is passed as the scope
                    // where Begin resolves them.
                    topTextAnimationStoryboard.Begin( this );
                }
            }
            else
            {
                // When entering TwoText, the text is animated if the storyboard exists; otherwise
                // it is written directly.
                if( stringFrame != null )
                {
                    stringFrame.Value = iNumTop.ToString();
                    topTextAnimationStoryboard.Begin( this );
                }
                else
                {
                    topTextBlock.Text = iNumTop.ToString();
                }
                CornerCellState = CornerCellStates.TwoText;
            }
        }
    }
}
