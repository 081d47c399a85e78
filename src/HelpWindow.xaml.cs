/*
 * Shows the help and settings window: the constructor loads the given field size into the slider
 * and selects the matching language, and closing through the button copies the slider value back
 * into FieldSize for the caller to read. Choosing a language saves it under the current user's
 * registry key, switches the thread's UI culture and asks LocalizationProvider to update. Hovering
 * a rule text runs a storyboard that reveals and animates dashed outlines of the shapes tied to
 * that rule, and leaving it stops that storyboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.Threading;

namespace BlackBoxWPF
{
    /// <summary>
    /// Interaction logic for HelpWindow.xaml
    /// </summary>
    public partial class HelpWindow : Window
    {
        public int FieldSize { get; set; }
        public string UILanguage { get; set; }

        public HelpWindow(int nFieldSize, string sUILanguage)
        {
            FieldSize = nFieldSize;
            UILanguage = sUILanguage;
            // InitializeComponent must run first, because FieldSizeSlider, LanguageComboBox and
            // HelpCanvas are null until the XAML is loaded.
            InitializeComponent();
            FieldSizeSlider.Value = FieldSize;
            foreach (LanguageName ln in LanguageComboBox.Items)
            {
                if (ln.CodeName == UILanguage)
                {
                    // Setting SelectedItem raises SelectionChanged, so the language handler runs
                    // once here with the current language; if no item matches, the selection is
                    // left as it is.
                    LanguageComboBox.SelectedItem = ln;
                    break;
                }
            }
            // Dash pattern of 3 units drawn and 1 unit gap, shared by every spot shape; spots
            // start hidden and only show while a hover storyboard runs.
            DoubleCollection myDoubleCollection = new DoubleCollection(2);
            myDoubleCollection.Add(3);
            myDoubleCollection.Add(1);
            foreach (UIElement child in HelpCanvas.Children)
            {
                Shape childShape = child as Shape;
                if (childShape != null)
                {
                    if (object.Equals(childShape.Tag, "Spot") || object.Equals(childShape.Tag, "SpotDark"))
                    {
                        childShape.Visibility = Visibility.Hidden;
                        childShape.StrokeDashArray = myDoubleCollection;
                        childShape.Stroke = new SolidColorBrush(object.Equals(childShape.Tag, "SpotDark") ? Colors.DarkBlue : Colors.DeepSkyBlue);
                        childShape.StrokeThickness = 3;
                    }
                }
            }
        }

        public void MyHyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink myHyperlink = sender as Hyperlink;
            if (myHyperlink != null)
            {
                // A hyperlink with its own NavigateUri opens that address; otherwise HomepageUrl
                // is looked up in the localization resources for the current UI culture.
                if (myHyperlink.NavigateUri != null && myHyperlink.NavigateUri.ToString().Length > 0)
                {
                    Process.Start(myHyperlink.NavigateUri.ToString());
                    return;
                }
                ResourceManager rm = new ResourceManager("BlackBoxWPF.LocalizationResource", Assembly.GetExecutingAssembly());
                string homepageString = rm.GetString("HomepageUrl", CultureInfo.CurrentUICulture);
                Process.Start(homepageString);
            }

        }

        private void HelpClose_Click(object sender, RoutedEventArgs e)
        {
            // FieldSize is read back from the slider only here, so closing the window another way
            // leaves the value passed in.
            FieldSize = (int)FieldSizeSlider.Value;
            Close();
        }

        private void RuleText_MouseEnter(object sender, MouseEventArgs e)
        {
            RuleTextBlock rule = sender as RuleTextBlock;
            // The rule's Tag picks the shapes: Tag 21 yields Spot21, then Spot21_ and Spot21__,
            // adding an underscore until FindName finds nothing.
            string spotName = "Spot" + rule.Tag.ToString();
            Storyboard sb = new Storyboard();
            while (this.FindName(spotName) is UIElement)
            {
                // Moving the dash offset from 0 to 4 every 0.3 s, one full dash-and-gap period,
                // makes the outline appear to march.
                DoubleAnimation da = new DoubleAnimation();
                da.From = 0;
                da.To = 4;
                da.Duration = TimeSpan.FromSeconds(0.3);
                da.RepeatBehavior = RepeatBehavior.Forever;
                Storyboard.SetTargetName(da, spotName);
                Storyboard.SetTargetProperty(da, new PropertyPath(Shape.StrokeDashOffsetProperty));
                sb.Children.Add(da);

                ObjectAnimationUsingKeyFrames oa = new ObjectAnimationUsingKeyFrames();
                oa.Duration = TimeSpan.FromSeconds(0.3);
                oa.KeyFrames.Add(
                        new DiscreteObjectKeyFrame(Visibility.Visible, TimeSpan.FromSeconds(0))
                    );
                Storyboard.SetTargetName(oa, spotName);
                Storyboard.SetTargetProperty(oa, new PropertyPath(UIElement.VisibilityProperty));
                sb.Children.Add(oa);
                spotName += "_";
            }
            if (sb.Children.Count > 0)
            {
                rule.storyboard = sb;
                // Starting it as controllable is what lets MouseLeave stop it; stopping removes
                // the animated values, so the shapes fall back to Hidden.
                sb.Begin(this, true);
            }

        }

        private void RuleText_MouseLeave(object sender, MouseEventArgs e)
        {
            RuleTextBlock rule = sender as RuleTextBlock;
            // A rule without any matching spot stored no storyboard, hence the null check.
            if (rule.storyboard != null)
            {
                rule.storyboard.Stop(this);
                rule.storyboard = null;
            }

        }

        private void LanguageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LanguageName selectedLanguage = LanguageComboBox.SelectedItem as LanguageName;
            if (selectedLanguage == null)
                return;
            try
            {
                // Registry failures are ignored, so the language still switches for this session
                // even if it cannot be saved.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\BlackBox");
                rk.SetValue("Language", selectedLanguage.CodeName, RegistryValueKind.String);
                rk.Close();
            }
            catch (Exception)
            {
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(selectedLanguage.CodeName);
            LocalizationProvider.UpdateAllObjects();
        }
    }
}
