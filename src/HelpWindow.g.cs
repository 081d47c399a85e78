using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;


namespace BlackBoxWPF {
    /// <summary>
    /// HelpWindow
    /// </summary>
    public partial class HelpWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Window Name Field
        /// </summary>
        internal BlackBoxWPF.HelpWindow Window;
        
        
        #line 38 "HelpWindow.xaml"
        internal System.Windows.Media.Animation.BeginStoryboard ShowGameRules_BeginStoryboard;
        
        #line default
        #line hidden
        
        
        #line 39 "HelpWindow.xaml"
        internal System.Windows.Media.Animation.BeginStoryboard ShowGamePlay_BeginStoryboard;
        
        #line default
        #line hidden
        
        
        #line 40 "HelpWindow.xaml"
        internal System.Windows.Media.Animation.BeginStoryboard ShowGameField_BeginStoryboard;
        
        #line default
        #line hidden
        
        
        #line 41 "HelpWindow.xaml"
        internal System.Windows.Media.Animation.BeginStoryboard ShowGameAbout_BeginStoryboard;
        
        #line default
        #line hidden
        
        
        #line 42 "HelpWindow.xaml"
        internal System.Windows.Media.Animation.BeginStoryboard ShowGameSet_BeginStoryboard;
        
        #line default
        #line hidden
        
        
        #line 47 "HelpWindow.xaml"
        internal System.Windows.Controls.Grid LayoutRoot;
        
        #line default
        #line hidden
        
        /// <summary>
        /// HelpCanvas Name Field
        /// </summary>
        
        #line 48 "HelpWindow.xaml"
        internal System.Windows.Controls.Canvas HelpCanvas;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot1 Name Field
        /// </summary>
        
        #line 65 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot1;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot2 Name Field
        /// </summary>
        
        #line 66 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot2;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot3 Name Field
        /// </summary>
        
        #line 67 "HelpWindow.xaml"
        internal System.Windows.Shapes.Path Spot3;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot3_ Name Field
        /// </summary>
        
        #line 68 "HelpWindow.xaml"
        internal System.Windows.Shapes.Path Spot3_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot4 Name Field
        /// </summary>
        
        #line 69 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot4;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot5 Name Field
        /// </summary>
        
        #line 70 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot5;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot6 Name Field
        /// </summary>
        
        #line 71 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot6;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot6_ Name Field
        /// </summary>
        
        #line 72 "HelpWindow.xaml"
        internal System.Windows.Shapes.Path Spot6_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot7 Name Field
        /// </summary>
        
        #line 73 "HelpWindow.xaml"
        internal System.Windows.Shapes.Path Spot7;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot11 Name Field
        /// </summary>
        
        #line 74 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot11;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot11_ Name Field
        /// </summary>
        
        #line 75 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot11_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot12 Name Field
        /// </summary>
        
        #line 76 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot12;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot12_ Name Field
        /// </summary>
        
        #line 77 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot12_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot14 Name Field
        /// </summary>
        
        #line 78 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot14;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot14_ Name Field
        /// </summary>
        
        #line 79 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot14_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot15 Name Field
        /// </summary>
        
        #line 80 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot15;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot16 Name Field
        /// </summary>
        
        #line 81 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot16;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot17 Name Field
        /// </summary>
        
        #line 82 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot17;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot18 Name Field
        /// </summary>
        
        #line 83 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot18;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot19 Name Field
        /// </summary>
        
        #line 84 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot19;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot20 Name Field
        /// </summary>
        
        #line 85 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot20;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot21 Name Field
        /// </summary>
        
        #line 86 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot21;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot21_ Name Field
        /// </summary>
        
        #line 87 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot21_;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Spot21__ Name Field
        /// </summary>
        
        #line 88 "HelpWindow.xaml"
        internal System.Windows.Shapes.Rectangle Spot21__;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameRulesLink Name Field
        /// </summary>
        
        #line 89 "HelpWindow.xaml"
        internal System.Windows.Controls.RadioButton GameRulesLink;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GamePlayLink Name Field
        /// </summary>
        
        #line 90 "HelpWindow.xaml"
        internal System.Windows.Controls.RadioButton GamePlayLink;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameFieldLink Name Field
        /// </summary>
        
        #line 91 "HelpWindow.xaml"
        internal System.Windows.Controls.RadioButton GameFieldLink;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameSetLink Name Field
        /// </summary>
        
        #line 92 "HelpWindow.xaml"
        internal System.Windows.Controls.RadioButton GameSetLink;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameAboutLink Name Field
        /// </summary>
        
        #line 93 "HelpWindow.xaml"
        internal System.Windows.Controls.RadioButton GameAboutLink;
        
        #line default
        #line hidden
        
        /// <summary>
        /// HelpClose Name Field
        /// </summary>
        
        #line 94 "HelpWindow.xaml"
        internal System.Windows.Controls.Button HelpClose;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameRulesText Name Field
        /// </summary>
        
        #line 129 "HelpWindow.xaml"
        internal System.Windows.Controls.StackPanel GameRulesText;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GamePlayText Name Field
        /// </summary>
        
        #line 169 "HelpWindow.xaml"
        internal System.Windows.Controls.StackPanel GamePlayText;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameFieldText Name Field
        /// </summary>
        
        #line 206 "HelpWindow.xaml"
        internal System.Windows.Controls.StackPanel GameFieldText;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameSetText Name Field
        /// </summary>
        
        #line 215 "HelpWindow.xaml"
        internal System.Windows.Controls.StackPanel GameSetText;
        
        #line default
        #line hidden
        
        /// <summary>
        /// FieldSizeSlider Name Field
        /// </summary>
        
        #line 229 "HelpWindow.xaml"
        internal System.Windows.Controls.Slider FieldSizeSlider;
        
        #line default
        #line hidden
        
        /// <summary>
        /// LanguageComboBox Name Field
        /// </summary>
        
        #line 234 "HelpWindow.xaml"
        internal System.Windows.Controls.ComboBox LanguageComboBox;
        
        #line default
        #line hidden
        
        /// <summary>
        /// GameAboutText Name Field
        /// </summary>
        
        #line 259 "HelpWindow.xaml"
        internal System.Windows.Controls.StackPanel GameAboutText;
        
        #line default
        #line hidden
        
        /// <summary>
        /// linkHomepage Name Field
        /// </summary>
        
        #line 268 "HelpWindow.xaml"
        internal System.Windows.Documents.Hyperlink linkHomepage;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/BlackBoxWPF;component/helpwindow.xaml", System.UriKind.Relative);
            
            #line 1 "HelpWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1807:AvoidUnnecessaryStringCreation")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Window = ((BlackBoxWPF.HelpWindow)(target));
            return;
            case 2:
            this.ShowGameRules_BeginStoryboard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 3:
            this.ShowGamePlay_BeginStoryboard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 4:
            this.ShowGameField_BeginStoryboard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 5:
            this.ShowGameAbout_BeginStoryboard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 6:
            this.ShowGameSet_BeginStoryboard = ((System.Windows.Media.Animation.BeginStoryboard)(target));
            return;
            case 7:
            this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
            return;
            case 8:
            this.HelpCanvas = ((System.Windows.Controls.Canvas)(target));
            return;
            case 9:
            this.Spot1 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 10:
            this.Spot2 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 11:
            this.Spot3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 12:
            this.Spot3_ = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Spot4 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 14:
            this.Spot5 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 15:
            this.Spot6 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 16:
            this.Spot6_ = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.Spot7 = ((System.Windows.Shapes.Path)(target));
            return;
            case 18:
            this.Spot11 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 19:
            this.Spot11_ = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 20:
            this.Spot12 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 21:
            this.Spot12_ = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 22:
            this.Spot14 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 23:
            this.Spot14_ = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 24:
            this.Spot15 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 25:
            this.Spot16 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 26:
            this.Spot17 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 27:
            this.Spot18 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 28:
            this.Spot19 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 29:
            this.Spot20 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 30:
            this.Spot21 = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 31:
            this.Spot21_ = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 32:
            this.Spot21__ = ((System.Windows.Shapes.Rectangle)(target));
            return;
            case 33:
            this.GameRulesLink = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 34:
            this.GamePlayLink = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 35:
            this.GameFieldLink = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 36:
            this.GameSetLink = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 37:
            this.GameAboutLink = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 38:
            this.HelpClose = ((System.Windows.Controls.Button)(target));
            
            #line 94 "HelpWindow.xaml"
            this.HelpClose.Click += new System.Windows.RoutedEventHandler(this.HelpClose_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            this.GameRulesText = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 40:
            this.GamePlayText = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 41:
            this.GameFieldText = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 42:
            this.GameSetText = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 43:
            this.FieldSizeSlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 44:
            this.LanguageComboBox = ((System.Windows.Controls.ComboBox)(target));
            
            #line 234 "HelpWindow.xaml"
            this.LanguageComboBox.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.LanguageComboBox_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 45:
            this.GameAboutText = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 46:
            
            #line 263 "HelpWindow.xaml"
            ((System.Windows.Documents.Hyperlink)(target)).Click += new System.Windows.RoutedEventHandler(this.MyHyperlink_Click);
            
            #line default
            #line hidden
            return;
            case 47:
            this.linkHomepage = ((System.Windows.Documents.Hyperlink)(target));
            
            #line 268 "HelpWindow.xaml"
            this.linkHomepage.Click += new System.Windows.RoutedEventHandler(this.MyHyperlink_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}
