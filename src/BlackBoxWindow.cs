/*
 * Runs the window of a Black Box puzzle: a square of hidden-ball cells ringed by border cells,
 * where the player fires shots from the border and marks the cells they think hold balls. Two
 * BlackBoxCore instances drive play: bb holds the generated balls, bbb holds the player's marks,
 * and each shot is fired into both so the real exit can be compared with the route through the
 * guess. Field and BoxButtons share one index space, core coordinate plus one, so border cells sit
 * at index 0 and nFieldSize - 1 and the four corners hold the command, counter and help cells.
 * Each shot becomes a ShotInfo with coloured border markers and a Path drawn over MainGrid, and
 * RecalculateShots rebuilds these paths whenever the marks, the window size or the reveal state
 * change. ClearGame has to run before NewGame, because NewGame replaces Field, which ClearGame
 * uses to find old paths; NewGame then advances or ends the ball count and scores rounds against a
 * record kept in the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Resources;
using System.Reflection;
using System.IO;
using Path = System.Windows.Shapes.Path;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;

namespace BlackBoxWPF
{
    /// <summary>
    /// Interaction logic for BlackBoxWindow.xaml
    /// </summary>
    public partial class BlackBoxWindow : Window
    {
        enum BallStatus
        {
            None //не знаю, что тут
                    ,
            Ball //шар
                    ,
            Mark //пометка, что может быть шар
        }
        /// <summary>
        /// State of a shot fired from a border cell: Black when the core reports exit (-1,-1),
        /// Return when it leaves where it entered, Shot for any other exit; None means the cell has
        /// not been fired yet, which BorderCell_Click uses to allow one shot per cell.
        /// </summary>
        enum ShotStatus
        {
            None //не знаю, что тут
                    ,
            Shot //луч
                    ,
            Black //в черную дыру
                    ,
            Return //вернулся в то же место
        }

        /// <summary>
        /// Per-position bookkeeping indexed like BoxButtons; CreateFieldCell leaves the four
        /// corners null, and si is set only on the border cell a shot was fired from, which is what
        /// the hover handlers look up.
        /// </summary>
        class FieldCell
        {
            public int nShot;//current path
            public ShotStatus shot;
            public BallStatus ball;
            /// <summary>
            /// The three lists grow in step: for each shot touching this cell they hold the shot
            /// number, whether the cell was its exit (true) or its entry (false), and a flag that
            /// starts false.
            /// </summary>
            public List<int> aResults; //all shots, that go thru this cell
            public List<bool> aOutput;
            public List<bool> aCorrect;
            public bool bCorrect;
            public ShotInfo si;
        }
        /// <summary>
        /// One fired shot: start and finish in core coordinates (-1 to nSize), its colour, the
        /// route Path on MainGrid, and the border markers with any running pulse storyboards, kept
        /// so MouseLeave can stop them.
        /// </summary>
        class ShotInfo
        {
            public BallPoint start;
            public BallPoint finish;
            public ShotStatus shot;
            /// <summary>
            /// True when firing from start into the player's marks, or into the real box once
            /// revealed, ends at the same finish.
            /// </summary>
            public bool bCorrect;
            public Color color;
            public Path path;
            public Shape startArrow, finishArrow;
            public Storyboard startArrowStoryboard, finishArrowStoryboard;
        }

        /// <summary>
        /// Indexed [x + 1, y + 1] from core coordinates, nFieldSize cells per side.
        /// </summary>
        private FieldCell[,] Field;
        /// <summary>
        /// Every shot of the current round in firing order; cleared by ClearGame.
        /// </summary>
        List<ShotInfo> ShotList;

        /// <summary>
        /// Stroke width of a shot path in pixels.
        /// </summary>
        private const double PathThickness = 3;
        /// <summary>
        /// Segments drawn per second: durations are the segment count divided by this, so a
        /// 7-segment route animates in 0.5 s.
        /// </summary>
        private const double SecondsForAnimation = 14.0;
        /// <summary>
        /// Created in the Loaded handler, not in the constructor.
        /// </summary>
        private ResourceManager rm;

        /// <summary>
        /// Pixel size of one grid cell; overwritten on every resize of MainGrid.
        /// </summary>
        double dCell = 31;

        /// <summary>
        /// Shot colours, picked by nSteps modulo the 42 entries, so they repeat after 42 shots in
        /// one round.
        /// </summary>
        Color[] aColors = new Color[] { Colors.Lavender, Colors.Green, Colors.Yellow
                                        , Colors.HotPink, Colors.Red, Colors.Cyan, Colors.Tomato
                                        , Colors.Gold, Colors.SpringGreen, Colors.LightBlue, Colors.PeachPuff
                                        , Colors.Magenta, Colors.LightGreen, Colors.Orange, Colors.DarkViolet
                                        , Colors.LightGray, Colors.DarkKhaki, Colors.Chocolate, Colors.Teal
                                        , Colors.PaleTurquoise, Colors.Coral, Colors.DeepPink, Colors.GreenYellow
                                        , Colors.Indigo, Colors.CornflowerBlue, Colors.Cornsilk, Colors.Crimson
                                        , Colors.Fuchsia, Colors.Silver, Colors.Plum, Colors.Olive
                                        , Colors.PaleGoldenrod, Colors.MediumVioletRed, Colors.Peru , Colors.PowderBlue 
                                        , Colors.SandyBrown, Colors.SeaGreen, Colors.Sienna, Colors.SkyBlue 
                                        , Colors.SlateBlue , Colors.Tan, Colors.OliveDrab};

        /// <summary>
        /// Top-left of BoxGrid inside MainGrid; paths and dots are children of MainGrid, so their
        /// coordinates need this offset.
        /// </summary>
        Point pointOrigin;
        /// <summary>
        /// Inner cells per side; nFieldSize adds one border cell on each side.
        /// </summary>
        int nSize;
        int nFieldSize;
        /// <summary>
        /// bb holds the balls hidden this round; bbb holds the balls the player has marked.
        /// </summary>
        BlackBoxCore bb;
        BlackBoxCore bbb;

        /// <summary>
        /// True after the round is revealed; shot and ball clicks are then ignored and the command
        /// cell starts the next round.
        /// </summary>
        bool bDrawSolution;
        /// <summary>
        /// Result of the last reveal; NewGame adds a ball only when it is true, otherwise it ends
        /// the game.
        /// </summary>
        bool bSolved;
        int nNextShot;

        /// <summary>
        /// Balls hidden this round, which also counts the rounds, since each solved round adds one.
        /// </summary>
        int nBalls;
        /// <summary>
        /// Balls still to mark, nBalls minus current marks; it goes below zero when too many cells
        /// are marked.
        /// </summary>
        int nRestBalls;
        /// <summary>
        /// Running score: each round adds a bonus, each shot costs nBalls, and a failed reveal
        /// subtracts a penalty.
        /// </summary>
        int nPoints;
        /// <summary>
        /// Score after each solved round, each followed by '|', for example "140|330|"; stored as
        /// MaxPath when it sets a record.
        /// </summary>
        string sPoints;
        /// <summary>
        /// Same format for the record game of this field size, read from the registry; SetCounters
        /// shows its score at the current round.
        /// </summary>
        string sMaxPoints;
        /// <summary>
        /// Shots fired this round; it also picks the shot colour and lowers the failure penalty.
        /// </summary>
        int nSteps;

        /// <summary>
        /// Created once and reused when the field is rebuilt at another size.
        /// </summary>
        CmdCell cmdButton;
        CornerCell ctrlPoints;
        CornerCell ctrlRecord;

        /// <summary>
        /// Same indexing as Field; the help corner holds its button, the other three corners stay
        /// null.
        /// </summary>
        ButtonBase[,] BoxButtons;
 
        public BlackBoxWindow()
        {
            // Defaults kept when the registry key or its values are missing or unreadable.
            int nBlackBoxSize = 10;
            string language = "";
            try
            {
                // CreateSubKey opens the key, creating it if absent; a value of another type makes
                // the cast throw, and the empty catch keeps the values read so far.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BlackBox");
                nBlackBoxSize = (int)key.GetValue("FieldSize", 10);
                language = (string)key.GetValue("Language", "");
                key.Close();
            }
            catch (Exception)
            {
            }
            // An empty or unknown language name keeps the thread's current culture.
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
            if (language.Length > 0)
            {
                try
                {
                    cultureInfo = new CultureInfo(language);
                }
                catch
                {
                }
            }
            // Set before InitializeComponent and before the ResourceManager exists, so localized
            // strings follow this culture.
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            InitializeComponent();

            // Builds the grid now; the round itself starts in the Loaded handler, once templates
            // and rm exist.
            InitBlackBoxWindow(nBlackBoxSize);

            Loaded += new RoutedEventHandler(BlackBoxWindow_Loaded);
            Closing += new System.ComponentModel.CancelEventHandler(BlackBoxWindow_Closing);
            btnClose.Click += new RoutedEventHandler(btnMessageClose_Click);
            MainGrid.SizeChanged += new SizeChangedEventHandler(MainGrid_SizeChanged);
        }

        /// <summary>
        /// Rebuilds all state and the BoxGrid children for nBlackBoxSize inner cells; score and
        /// ball count restart at zero, and bSolved is set so the NewGame that follows starts a
        /// fresh one-ball round.
        /// </summary>
        public void InitBlackBoxWindow(int nBlackBoxSize)
        {
            nSize = nBlackBoxSize;
            // Example: size 10 gives a 12 x 12 grid whose indices 0 and 11 are the border ring.
            nFieldSize = nSize + 2;
            pointOrigin = new Point(0, 0);
            bb = new BlackBoxCore(nSize);
            bbb = new BlackBoxCore(nSize);
            Field = new FieldCell[nFieldSize, nFieldSize];
            ShotList = new List<ShotInfo>();

            nBalls = 0;
            nRestBalls = 0;
            nPoints = 0;
            sPoints = "";
            sMaxPoints = "";
            try
            {
                // Records are kept per field size, under a subkey named by the size.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BlackBox\" + nSize.ToString());
                sMaxPoints = (string)key.GetValue("MaxPath", "");
                key.Close();
            }
            catch (Exception)
            {
            }

            nSteps = 0;
            // Lets NewGame treat the start as a solved round, which moves nBalls from 0 to 1
            // without ending the game.
            bSolved = true;

            BoxButtons = new ButtonBase[nFieldSize, nFieldSize]; 

            // The reused corner controls must leave the grid before being added again, since an
            // element can have only one parent.
            BoxGrid.Children.Clear();

            BoxGrid.Columns = nFieldSize;
            BoxGrid.Rows = nFieldSize;
            //Когда меняется кол-во строк/столбцов
            //  Игра перезапускается: кол-во шаров сбрасывается 
            for (int j = 0; j < nFieldSize; j++)
            {
                // BoxGrid lays children out in insertion order, row by row, so j is the row and i
                // the column, and this loop order puts each child at (i, j).
                for (int i = 0; i < nFieldSize; i++)
                {
                    // Corners: (0,0) is the command button, top-right the points counter,
                    // bottom-left the record counter, bottom-right the help button; the rest of
                    // the ring is border cells and the inside is ball cells.
                    if (i == 0 && j == 0)
                    {
                        if (cmdButton == null)
                        {
                            cmdButton = new CmdCell();
                            cmdButton.Style = ((Style)(Resources["CmdCellStyle"]));
                            cmdButton.Margin = new Thickness(0, 0, 0, 0);
                            cmdButton.Click += new RoutedEventHandler(cmdButton_Click);
                        }
                        BoxGrid.Children.Add(cmdButton);
                    }
                    else if (IsBorderAB(i) && j == 0)
                    {
                        if (ctrlPoints == null)
                        {
                            ctrlPoints = new CornerCell(true);
                            ctrlPoints.Style = ((Style)(Resources["CornerCellStyle"]));
                        }
                        BoxGrid.Children.Add(ctrlPoints);
                        ctrlPoints.IsEnabled = false;
                        BoxButtons[i, j] = null;
                    }
                    else if (IsBorderAB(j) && i == 0)
                    {
                        if (ctrlRecord == null)
                        {
                            ctrlRecord = new CornerCell(false);
                            ctrlRecord.Style = ((Style)(Resources["CornerCellStyle"]));
                        }
                        BoxGrid.Children.Add(ctrlRecord);
                        ctrlRecord.IsEnabled = false;
                        BoxButtons[i, j] = null;
                    }
                    else if (IsBorderAB(i) && IsBorderAB(j))
                    {
                        Button btn = new Button();
                        btn.Style = ((Style)(Resources["HelpCellStyle"]));
                        BoxGrid.Children.Add(btn);
                        btn.Click += new RoutedEventHandler(HelpCell_Click);
                        BoxButtons[i, j] = btn;
                    }
                    else if (IsBorderAB(i) || IsBorderAB(j))
                    {
                        // Pos stores the grid index; handlers subtract one to get core
                        // coordinates.
                        BorderCell btn = new BorderCell();
                        btn.Style = ((Style)(Resources["BorderCellStyle"]));
                        BoxGrid.Children.Add(btn);
                        btn.Pos = new PointInt(i, j);
                        btn.Click += new RoutedEventHandler(BorderCell_Click);
                        btn.MouseEnter += new MouseEventHandler(BorderCell_MouseEnter);
                        btn.MouseLeave += new MouseEventHandler(BorderCell_MouseLeave);
                        BoxButtons[i, j] = btn;
                    }
                    else
                    {
                        BoxCell cell = new BoxCell();
                        cell.IsChecked = false;
                        cell.Style = ((Style)(Resources["BoxCellStyle"]));
                        cell.Click += new RoutedEventHandler(BoxCell_Click);
                        // Toggles on mouse down rather than on release.
                        cell.ClickMode = ClickMode.Press;
                        cell.Pos = new PointInt(i, j);
                        BoxGrid.Children.Add(cell);
                        BoxButtons[i, j] = cell;
                    }
                }
            }
        }

        /// <summary>
        /// The help dialog can also change the field size; a new size is saved and the whole field
        /// rebuilt.
        /// </summary>
        private void HelpCell_Click(object sender, RoutedEventArgs e)
        {
            HelpWindow help = new HelpWindow(nSize, CultureInfo.CurrentUICulture.Name);
            help.ShowDialog();
            if (help.FieldSize != nSize)
            {
                try
                {
                    RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BlackBox");
                    key.SetValue("FieldSize", help.FieldSize, RegistryValueKind.DWord);
                    key.Close();
                }
                catch (Exception)
                {
                }
                // Clears while the old Field and BoxGrid still exist, so the old shot paths leave
                // MainGrid.
                ClearGame();
                InitBlackBoxWindow(help.FieldSize);
                // Recomputes dCell and pointOrigin for the new cell count, since MainGrid itself
                // has not changed size.
                MainGrid_SizeChanged(null, null);
                // The second clear runs on the fresh cells, resetting ball fills and border grids
                // before the new round.
                ClearGame();
                NewGame();
            }
        }

        /// <summary>
        /// Closing while a round is revealed still checks the score against the stored record for
        /// this size, using nBalls - 1 as the ball count.
        /// </summary>
        private void BlackBoxWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (bDrawSolution)
            {
                try
                {
                    RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BlackBox\" + nSize.ToString());
                    int nMaxPoints = (int)key.GetValue("MaxPoints", 0);
                    int nMaxBalls = (int)key.GetValue("MaxBalls", 0);
                    if (nMaxPoints < nPoints)
                    {
                        // A plain MessageBox is shown here instead of ShowMessage, whose panel
                        // only flies in by animation inside this window.
                        MessageBox.Show(string.Format(GetCorrectNumString(nBalls - 1, "FinalStringPoints", "FinalStringText"), nPoints, nBalls - 1) + "\r\n" + rm.GetString("NewRecordText"), rm.GetString("NewRecordTitle"));
                        key.SetValue("MaxPoints", nPoints, RegistryValueKind.DWord);
                        key.SetValue("MaxBalls", nBalls - 1, RegistryValueKind.DWord);
                        key.SetValue("MaxPath", sPoints, RegistryValueKind.String);
                        sMaxPoints = sPoints;
                    }
                    key.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fits the square BoxGrid into the shorter side of MainGrid. Example: 600 x 480 with 12
        /// cells gives a side of 480, dCell 40 and pointOrigin (60, 0).
        /// </summary>
        void MainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (MainGrid.ActualHeight > MainGrid.ActualWidth)
            {
                BoxGrid.Height = BoxGrid.Width = MainGrid.ActualWidth;
                BoxGrid.VerticalAlignment = VerticalAlignment.Center;
                BoxGrid.HorizontalAlignment = HorizontalAlignment.Left;
            }
            else
            {
                BoxGrid.Height = BoxGrid.Width = MainGrid.ActualHeight;
                BoxGrid.VerticalAlignment = VerticalAlignment.Top;
                BoxGrid.HorizontalAlignment = HorizontalAlignment.Center;
            }
            dCell = BoxGrid.Height / nFieldSize;
            // Centred offset on both axes; the axis already filled gives 0.
            pointOrigin = new Point((MainGrid.ActualWidth - BoxGrid.Width) / 2, (MainGrid.ActualHeight - BoxGrid.Height) / 2);

            // Paths are built in pixels, so they are rebuilt at the new scale.
            RecalculateShots();
        }

        private void BlackBoxWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Resource base name inside this assembly; lookups use the UI culture set in the
            // constructor.
            rm = new ResourceManager("BlackBoxWPF.LocalizationResource", Assembly.GetExecutingAssembly());
            ClearGame();
            NewGame();
            SetCounters();
        }

        /// <summary>
        /// Hovering a cell that started a shot replays its travelling dot when the route is correct
        /// and pulses its markers; a cell that was only an exit has no si.
        /// </summary>
        private void BorderCell_MouseEnter(object sender, MouseEventArgs e)
        {
            BorderCell btn = sender as BorderCell;
            // Pos is a grid index; x and y are core coordinates, shifted back by one to index
            // Field.
            int x = btn.Pos.X - 1;
            int y = btn.Pos.Y - 1;
            FieldCell cell = Field[x + 1, y + 1];
            if (cell == null)
            {
                return;
            }
            if (cell.si != null)
            {
                if (cell.si.path != null && cell.si.bCorrect)
                {
                    AnimatePathDot(cell.si.path, cell.si.color);
                }
                if (cell.si.shot != ShotStatus.None)
                {
                    AnimateStartArrow(cell.si);
                }
                if (cell.si.shot == ShotStatus.Shot)
                {
                    AnimateFinishArrow(cell.si);
                }
            }
        }

        /// <summary>
        /// Pulses a marker forever by swinging its margin from (-dx, -dy) to (dx, dy) and back, 0.2
        /// s each way; with uniform stretch this changes the room the polygon is drawn in. It is
        /// begun as controllable on this window so Stop(this) can end it later.
        /// </summary>
        private Storyboard AnimateArrow(Shape shapeArrow, int dx, int dy)
        {
            // Storyboards find targets by name, so each marker is registered under a unique name
            // built from a GUID with '-' replaced by '_'.
            string strArrow = "Arrow" + Guid.NewGuid().ToString().Replace('-', '_');
            RegisterName(strArrow, shapeArrow);

            ThicknessAnimation a3 = new ThicknessAnimation();
            a3.BeginTime = TimeSpan.FromSeconds(0);
            a3.Duration = TimeSpan.FromSeconds(0.2);
            a3.From = new Thickness(-dx, -dy, -dx, -dy);
            a3.To = new Thickness(dx, dy, dx, dy);
            Storyboard.SetTargetName(a3, strArrow);
            Storyboard.SetTargetProperty(a3, new PropertyPath(FrameworkElement.MarginProperty));

            ThicknessAnimation a4 = new ThicknessAnimation();
            a4.BeginTime = TimeSpan.FromSeconds(0.2);
            a4.Duration = TimeSpan.FromSeconds(0.2);
            a4.From = new Thickness(dx, dy, dx, dy);
            a4.To = new Thickness(-dx, -dy, -dx, -dy);
            Storyboard.SetTargetName(a4, strArrow);
            Storyboard.SetTargetProperty(a4, new PropertyPath(FrameworkElement.MarginProperty));

            Storyboard s = new Storyboard();
            s.Children.Add(a3);
            s.Children.Add(a4);
            s.RepeatBehavior = RepeatBehavior.Forever;
            s.Begin(this, true);
            return s;
        }

        /// <summary>
        /// Pulses along the axis facing the box: x for an exit on the left or right border (-1 or
        /// nSize, as nFieldSize - 2 equals nSize), y for top or bottom.
        /// </summary>
        private void AnimateFinishArrow(ShotInfo si)
        {
            int a = 0, b = 0;
            if (si.finish.x == -1 || si.finish.x == nFieldSize - 2)
            {
                a = 5;
            }
            if (si.finish.y == -1 || si.finish.y == nFieldSize - 2)
            {
                b = 5;
            }
            si.finishArrowStoryboard = AnimateArrow(si.finishArrow, a, b);
        }

        /// <summary>
        /// Return and absorbed markers pulse half as far, 5 / 2 giving 2 in integer division.
        /// </summary>
        private void AnimateStartArrow(ShotInfo si)
        {
            int a = 0, b = 0;
            if (si.start.x == -1 || si.start.x == nFieldSize - 2)
            {
                a = 5;
            }
            if (si.start.y == -1 || si.start.y == nFieldSize - 2)
            {
                b = 5;
            }
            if (si.shot != ShotStatus.Shot)
            {
                a /= 2;
                b /= 2;
            }
            si.startArrowStoryboard = AnimateArrow(si.startArrow, a, b);
        }

        /// <summary>
        /// Stops the pulses started on enter or by the click; nulling them keeps a later leave from
        /// stopping them again.
        /// </summary>
        private void BorderCell_MouseLeave(object sender, MouseEventArgs e)
        {
            BorderCell btn = sender as BorderCell;
            int x = btn.Pos.X - 1;
            int y = btn.Pos.Y - 1;
            FieldCell cell = Field[x + 1, y + 1];
            if (cell == null)
            {
                return;
            }
            if (cell.si != null)
            {
                if (cell.si.finishArrowStoryboard != null)
                {
                    cell.si.finishArrowStoryboard.Stop(this);
                    cell.si.finishArrowStoryboard = null;
                }
                if (cell.si.startArrowStoryboard != null)
                {
                    cell.si.startArrowStoryboard.Stop(this);
                    cell.si.startArrowStoryboard = null;
                }
            }
        }

        /// <summary>
        /// Fires one shot from a border cell: scores it, records a ShotInfo, draws markers, and
        /// checks it against the player's marks.
        /// </summary>
        private void BorderCell_Click(object sender, RoutedEventArgs e)
        {
            if (bDrawSolution)
            {
                return;
            }
            BorderCell btn = sender as BorderCell;
            int x = btn.Pos.X - 1;
            int y = btn.Pos.Y - 1;

            // Core coordinates run from -1 to nSize; anything outside throws.
            if (x < -1 || y < -1)
            {
                throw new Exception("");
            }
            if (x >= nSize + 1 || y >= nSize + 1)
            {
                throw new Exception("");
            }
            FieldCell cell = Field[x + 1, y + 1];
            // Corner indices have no FieldCell.
            if (cell == null)
            {
                return;
            }
            // Each border cell can be fired from once per round.
            if (cell.shot != ShotStatus.None)
            {
                return;
            }
            // Fires into the hidden box; ballpoint is the exit, (-1,-1) when absorbed, or the
            // entry point itself when the shot comes back.
            BlackBoxCore.FireResult result = bb.Fire(x, y);
            BallPoint p1 = result.ballpoint;
            nSteps++;

            // Each shot costs the current ball count, for example 3 points per shot in a
            // three-ball round.
            nPoints -= nBalls;

            //result.points - путь
            BlackBoxCore.FireResult resultGuess = bbb.Fire(x, y);
            if (bDrawSolution)
            {
                resultGuess = result;
            }

            // A record is made for every accepted shot, absorbed and returning ones included.
            ShotInfo si = new ShotInfo();
            si.start = new BallPoint(x, y);
            si.finish = new BallPoint(p1.x, p1.y);
            si.bCorrect = false;
            si.color = Colors.Wheat;
            // nSteps is already counted, so the first shot of a round takes index 1, Green.
            si.color = aColors[nSteps % aColors.Length];
            ShotList.Add(si);
            // Only the start cell remembers the shot; the hover handlers rely on that.
            cell.si = si;

            BorderCell btn1 = (BorderCell)BoxButtons[si.start.x + 1, si.start.y + 1];
            btn1.BorderCellState = si.bCorrect ? BorderCellStates.CorrectShot : BorderCellStates.IncorrectShot;

            // Correct when the same shot fired into the player's marks (bbb) leaves at the same
            // border point.
            si.bCorrect = p1.IsTheSame(resultGuess.ballpoint);

            // The route drawn is the one through the player's marks, visible only when it matches
            // the real exit.
            si.path = CreatePath(resultGuess.points, si.color);
            if (si.path != null)
            {
                si.path.Visibility = si.bCorrect ? Visibility.Visible : Visibility.Hidden;
            }

            btn.BorderCellState = si.bCorrect ? BorderCellStates.CorrectShot : BorderCellStates.IncorrectShot;
            // With every ball marked, the command cell shows whether all shots agree; an empty
            // shot list does not count as all correct.
            if (nRestBalls == 0)
            {
                bool bAllCorrect = ShotList.Count > 0;
                foreach (ShotInfo shot in ShotList)
                {
                    if (!shot.bCorrect)
                    {
                        bAllCorrect = false;
                        break;
                    }
                }
                cmdButton.CmdCellState = bAllCorrect ? CmdCellStates.AllCorrect : CmdCellStates.SomeIncorrect;
            }
            else
            {
                cmdButton.CmdCellState = CmdCellStates.NeedMoreBalls;
            }
            // Absorbed shots get a square and returning shots a U-turn mark; only a real exit gets
            // a second arrow at the exit cell and is entered in both cells' lists.
            if (p1.x == -1 && p1.y == -1)
            {
                cell.shot = ShotStatus.Black;
                si.shot = ShotStatus.Black;
                si.startArrow = AddBlackBox(btn, btn.Pos, si.color);
            }
            else if (p1.x == x && p1.y == y)
            {
                cell.shot = ShotStatus.Return;
                si.shot = ShotStatus.Return;
                si.startArrow = AddReturnArrow(btn, btn.Pos, si.color);
            }
            else
            {
                cell.shot = ShotStatus.Shot;

                si.startArrow = AddArrow(btn, btn.Pos, si.color, false);
                // p1 is in core coordinates, so +1 indexes the exit's button.
                si.finishArrow = AddArrow(BoxButtons[p1.x + 1, p1.y + 1] as Button, new PointInt(p1.x + 1, p1.y + 1), si.color, true);

                nNextShot++;
                cell.nShot = nSteps;
                cell.aResults.Add(nSteps);
                cell.aOutput.Add(false);
                cell.aCorrect.Add(false);
                si.shot = ShotStatus.Shot;

                FieldCell fc = Field[p1.x + 1, p1.y + 1];
                fc.aResults.Add(nSteps);
                fc.aOutput.Add(true);
                fc.aCorrect.Add(false);
            }
            // The route draws itself while a dot runs along it, and AnimatePath hides the exit
            // arrow until the line arrives.
            if (si.bCorrect)
            {
                AnimatePath(si.path, si.finishArrow);
                AnimatePathDot(si.path, si.color);
            }
            // The exit arrow pulses at once; the pointer is over the start cell, so its MouseLeave
            // will stop it.
            if (cell.si.shot ==ShotStatus.Shot)
            {
                AnimateFinishArrow(cell.si);
            }
            SetCounters();
        }

        /// <summary>
        /// One button with three jobs: after a reveal it starts the next round, with every ball
        /// marked it reveals, otherwise it does nothing.
        /// </summary>
        private void cmdButton_Click(object sender, RoutedEventArgs e)
        {
            if (bDrawSolution)
            {
                ClearGame();
                NewGame();
                return;
            }
            if (nRestBalls == 0)
            {
                bSolved = true;
                //показываем, где ошибки, где есть шар
                foreach (UIElement element in BoxGrid.Children)
                {
                    BoxCell btn = element as BoxCell;
                    if (btn != null)
                    {
                        int x = btn.Pos.X - 1;
                        int y = btn.Pos.Y - 1;
                        bool bBall = bb.BallExists(x, y);
                        // IsChecked is the player's mark for this cell.
                        bool bCorrect = btn.IsChecked.Value == bBall;
                        if (!bCorrect)
                        {
                            bSolved = false;
                        }
                        // A cell never shown may have no applied template yet, so it is applied
                        // and searched again.
                        Ellipse ell = btn.Template.FindName("ballCircle", btn) as Ellipse;
                        if (ell == null)
                        {
                            btn.ApplyTemplate();
                            ell = btn.Template.FindName("ballCircle", btn) as Ellipse;
                        }
                        if (ell != null)
                        {
                            Color c;
                            // Lime for a found ball, no change for a correct empty cell, DimGray
                            // for a wrong mark, Red for a missed ball, which is also checked so
                            // its circle shows.
                            if (bCorrect && bBall)
                            {
                                c = Colors.Lime;
                            }
                            else if (bCorrect)
                            {
                                c = Colors.Transparent;
                            }
                            else if (!bBall)
                            {
                                c = Colors.DimGray;
                            }
                            else
                            {
                                c = Colors.Red;
                                btn.IsChecked = true;
                            }

                            if (c != Colors.Transparent)
                            {
                                ColorAnimation ca = new ColorAnimation(c, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                                string gs = "GradientStop2"+Guid.NewGuid().ToString().Replace('-', '_');
                                // Animates the second stop of the gradient brush that ClearGame
                                // gave the ellipse, registered under a unique name in the
                                // ellipse's scope so the storyboard can reach it.
                                ell.RegisterName(gs, ((LinearGradientBrush)ell.Fill).GradientStops[1]);
                                Storyboard.SetTargetName(ca, gs);
                                Storyboard.SetTargetProperty(ca, new PropertyPath(GradientStop.ColorProperty));
                                Storyboard sb = new Storyboard();
                                sb.Children.Add(ca);
                                sb.Begin(ell);
                            }
                        }
                    }
                }

                bDrawSolution = true;
                if (!bSolved)
                {
                    // This penalty plus the shots already paid cancels the round's bonus exactly.
                    // Example: size 10, 2 balls, 5 shots: bonus 280, shots cost 10, penalty 2*100
                    // + (40 - 5)*2 = 270.
                    nPoints -= nBalls * (nSize * nSize) + (4 * nSize - nSteps) * nBalls;
                    cmdButton.CmdCellState = CmdCellStates.FinishSad;
                }
                else
                {
                    cmdButton.CmdCellState = CmdCellStates.FinishSmile;
                }
                // With bDrawSolution set, every route is refired through the real box and shown
                // that way.
                RecalculateShots();
            }
        }

        /// <summary>
        /// The toggle has already happened when Click is raised, so IsChecked holds the new state.
        /// </summary>
        private void BoxCell_Click(object sender, RoutedEventArgs e)
        {
            if (bDrawSolution)
            {
                return;
            }
            BoxCell btn = sender as BoxCell;
            int x = btn.Pos.X - 1;
            int y = btn.Pos.Y - 1;

            if (btn.IsChecked.Value)
            {
                // Marking more than nBalls drives this below zero, and the reveal stays blocked
                // until a mark is removed.
                nRestBalls--;
                bbb.SetBall(x, y);
            }
            else
            {
                nRestBalls++;
                bbb.RemoveBall(x, y);
            }
            SetCounters();
            // Every shot is refired through the changed marks, so paths and border states follow
            // the guess.
            RecalculateShots();

            if (nRestBalls == 0)
            {
                bool bAllCorrect = ShotList.Count > 0;
                foreach (ShotInfo shot in ShotList)
                {
                    if (!shot.bCorrect)
                    {
                        bAllCorrect = false;
                        break;
                    }
                }
                cmdButton.CmdCellState = bAllCorrect ? CmdCellStates.AllCorrect : CmdCellStates.SomeIncorrect;
            }
            else
            {
                cmdButton.CmdCellState = CmdCellStates.NeedMoreBalls;
            }
        }

        /// <summary>
        /// Resets the visuals of a round: ball fills and marks, border markers, route paths and
        /// ShotList; Field and the counters are left for NewGame.
        /// </summary>
        private void ClearGame()
        {
            foreach (UIElement element in BoxGrid.Children)
            {
                BoxCell btn = element as BoxCell;
                if (btn != null)
                {
                    Ellipse ell = btn.Template.FindName("ballCircle", btn) as Ellipse;
                    if (ell == null)
                    {
                        btn.ApplyTemplate();
                        ell = btn.Template.FindName("ballCircle", btn) as Ellipse;
                    }
                    if (ell != null)
                    {
                        // A fresh brush each round, so the colours animated at the last reveal do
                        // not carry over.
                        ell.Fill = new LinearGradientBrush(Colors.WhiteSmoke, Colors.Orange, 45);
                    }
                    if (btn.IsChecked != null)
                    {
                        if (btn.IsChecked.Value)
                        {
                            btn.IsChecked = false;
                        }
                    }
                }
                BorderCell btn1 = element as BorderCell;
                if (btn1 != null)
                {
                    // Clearing the template grid's children, rows and columns drops every marker
                    // added by AddArrow, AddReturnArrow and AddBlackBox.
                    Grid grid = btn1.Template.FindName("Grid", btn1) as Grid;
                    if (grid != null)
                    {
                        btn1.BorderCellState = BorderCellStates.None;
                        grid.Children.Clear();
                        grid.ColumnDefinitions.Clear();
                        grid.RowDefinitions.Clear();
                    }
                }
            }
            // Route paths live on MainGrid, outside BoxGrid, so they are reached through the
            // FieldCell links; this must run before NewGame replaces Field.
            for (int i = 0; i < nFieldSize; i++)
            {
                for (int j = 0; j < nFieldSize; j++)
                {
                    if (Field[j, i] != null)
                    {
                        FieldCell cell = Field[j, i];
                        if (cell.si != null && cell.si.path != null)
                        {
                            MainGrid.Children.Remove(cell.si.path);
                        }
                    }
                }
            }
            ShotList.Clear();
        }

        /// <summary>
        /// Recreates Field, then either adds a ball after a solved round or ends the game, shows
        /// the result and restarts at one ball; finally it hides the new balls in bb and empties
        /// bbb.
        /// </summary>
        private void NewGame()
        {
            for (int i = 0; i < nFieldSize; i++)
            {
                for (int j = 0; j < nFieldSize; j++)
                {
                    CreateFieldCell(j, i);
                }
            }

            bDrawSolution = false;
            if (bSolved)
            {
                if (nBalls > 0)
                {
                    // Records the score of the round just solved before the next round's bonus is
                    // added; at the very start nBalls is 0 and nothing is written.
                    sPoints = sPoints + nPoints.ToString() + "|";
                }
                nBalls++;
                // Round bonus: for size 10, 1 ball gives 100 + 40 = 140, 2 balls give 200 + 80 =
                // 280.
                nPoints += nBalls * (nSize * nSize) + ((nSize * 4) * nBalls);
                nSteps = 0;
                nRestBalls = nBalls;
                SetCounters();
            }
            // The game ends after a failed round or once the ball count passes the cell count, for
            // example at 101 balls on a 10 x 10 field.
            if (!bSolved || nBalls > nSize * nSize)
            {
                ctrlPoints.CornerCellState = CornerCellStates.None;
                ctrlRecord.CornerCellState = CornerCellStates.None;
                try
                {
                    RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BlackBox\" + nSize.ToString());
                    int nMaxPoints = (int)key.GetValue("MaxPoints", 0);
                    int nMaxBalls = (int)key.GetValue("MaxBalls", 0);
                    // A higher score than the stored one replaces MaxPoints, MaxBalls and the
                    // per-round MaxPath together, and sMaxPoints follows at once.
                    if (nMaxPoints < nPoints)
                    {
                        ShowMessage(string.Format(GetCorrectNumString(nBalls - 1, "FinalStringPoints", "FinalStringText"), nPoints, nBalls - 1), 
                                    rm.GetString("NewRecordText"), 
                                    rm.GetString("NewRecordTitle"));
                        key.SetValue("MaxPoints", nPoints, RegistryValueKind.DWord);
                        key.SetValue("MaxBalls", nBalls - 1, RegistryValueKind.DWord);
                        key.SetValue("MaxPath", sPoints, RegistryValueKind.String);
                        sMaxPoints = sPoints;
                    }
                    else
                    {
                        // GetCorrectNumString picks wording that fits each count, here for the new
                        // total and for the stored record.
                        ShowMessage(string.Format(GetCorrectNumString(nBalls - 1, "FinalStringPoints", "FinalStringText"), nPoints, nBalls - 1), 
                            string.Format(GetCorrectNumString(nMaxBalls, "PrevRecordPoints", "PrevRecordText"), nMaxPoints, nMaxBalls),
                            rm.GetString("GameOverTitle"));
                    }
                    key.Close();
                }
                catch (Exception)
                {
                }

                // Restart values match a first round: one ball, its bonus, and an empty score
                // path.
                nBalls = 1;
                nSteps = 0;
                nRestBalls = nBalls;
                nPoints = 0;
                nPoints += nBalls * (nSize * nSize) + ((nSize * 4) * nBalls);
                sPoints = "";
            }

            // Hides the balls for the new round.
            bb.Generate(nBalls);
            nNextShot = 0;

            // The player's marks start empty; ClearGame has already unchecked the cells.
            bbb.ClearBox();

            cmdButton.CmdCellState = CmdCellStates.NeedMoreBalls;
        }

        /// <summary>
        /// The points counter shows the ball count when all are marked, otherwise marked and total;
        /// the record counter adds the record game's score at this round when sMaxPoints has one.
        /// </summary>
        private void SetCounters()
        {
            if (nRestBalls == 0)
            {
                ctrlPoints.SetOneText(nBalls);
            }
            else
            {
                ctrlPoints.SetTwoText(nBalls - nRestBalls, nBalls);
            }
            if (sMaxPoints.Length > 0)
            { 
                string[] values = sMaxPoints.Split('|');
                // The trailing '|' leaves an empty last entry, so "140|330|" splits into 3 values:
                // rounds 1 and 2 show a record score, round 3 does not, as 3 > 3 fails.
                if (values.Length > nBalls)
                {
                    ctrlRecord.SetTwoText(nPoints, Int32.Parse(values[nBalls - 1]));
                }
                else
                {
                    ctrlRecord.SetOneText(nPoints);
                }
            }
            else
            {
                ctrlRecord.SetOneText(nPoints);
            }
        }

        /// <summary>
        /// Both resources are '|' lists of equal length; the text paired with the first threshold
        /// above num is returned. Example with thresholds "2|5|1000": num 1 gives the first text,
        /// num 4 the second, and a num at or past every threshold throws.
        /// </summary>
        string GetCorrectNumString(int num, string ResourcePoints, string ResourceText)
        {
            string resPoints = rm.GetString(ResourcePoints);
            string resText = rm.GetString(ResourceText);
            string[] points = resPoints.Split('|');
            string[] text = resText.Split('|');
            if (points.Length != text.Length)
            {
                throw new Exception("The number of strings in '" + resPoints + "' and '" + resText + "' is different");
            }

            for (int i = 0; i < points.Length; i++)
            {
                if (num < Int32.Parse(points[i]))
                {
                    return text[i];
                }
            }
            throw new Exception("The number '" + num.ToString() + "' is too large for strings in '" + resPoints + "' and '" + resText + "'");
        }

        private void ShowMessage(string sText1, string sTitle)
        {
            ShowMessage(sText1, "", sTitle);
        }
        /// <summary>
        /// Shows the result panel through its fly-in storyboard and disables the field until Close
        /// is pressed.
        /// </summary>
        private void ShowMessage(string sText1, string sText2, string sTitle)
        {
            BoxGrid.IsEnabled = false;
            btnClose.Content = rm.GetString("Close");
            txtFinalMessage.Text = sText1;
            // Setting Text replaced any earlier content; a second line is appended as a separate
            // run after a line break.
            if (sText2.Length > 0)
            {
                txtFinalMessage.Inlines.Add(new LineBreak());
                txtFinalMessage.Inlines.Add(new Run(sText2));
            }
            // The second keyframe of the first animation is set so the panel stops centred in
            // MainGrid, less its left margin.
            Storyboard s = (Storyboard)this.FindResource("MsgBoxFlyIn");
            ((DoubleAnimationUsingKeyFrames)s.Children[0]).KeyFrames[1].Value = (MainGrid.ActualWidth - dockPanel.ActualWidth) / 2 - dockPanel.Margin.Left;
            // The storyboard finds its target by name, so dockPanel is registered once when
            // missing.
            if (FindName("dockPanel") == null)
            {
                RegisterName("dockPanel", dockPanel);
            }
            BeginStoryboard(s);
            btnClose.Focus();
        }

        /// <summary>
        /// Flies the panel out from the same centred position, then re-enables the field and
        /// refreshes the counters.
        /// </summary>
        private void btnMessageClose_Click(object sender, RoutedEventArgs e)
        {
            Storyboard s = (Storyboard)this.FindResource("MsgBoxFlyOut");
            ((DoubleAnimationUsingKeyFrames)s.Children[0]).KeyFrames[0].Value = (MainGrid.ActualWidth - dockPanel.ActualWidth) / 2 - dockPanel.Margin.Left;
            BeginStoryboard(s);

            BoxGrid.IsEnabled = true;
            cmdButton.Focus();

            SetCounters();
        }

        /// <summary>
        /// Corners get no cell, leaving Field null there; every other position starts unfired with
        /// empty lists.
        /// </summary>
        private void CreateFieldCell(int a, int b)
        {
            if (IsBorderAB(a) && IsBorderAB(b))
            {
                return;
            }
            FieldCell cell = new FieldCell();
            Field[a, b] = cell;
            cell.ball = BallStatus.None;
            cell.nShot = 0;
            cell.shot = ShotStatus.None;
            cell.aResults = new List<int>();
            cell.aOutput = new List<bool>();
            cell.aCorrect = new List<bool>();
            cell.bCorrect = false;
            cell.si = null;
        }

        /// <summary>
        /// Border test in core coordinates, -1 and nSize.
        /// </summary>
        private bool IsBorderXY(int x)
        {
            return (x == -1 || x == nSize);
        }

        /// <summary>
        /// Border test in grid indices, 0 and nFieldSize - 1.
        /// </summary>
        private bool IsBorderAB(int a)
        {
            return (a == 0 || a == nFieldSize - 1);
        }

        /// <summary>
        /// Turns a route from the core into a figure: pnt walks along midpoints of cell edges,
        /// starting where the entry border cell meets the box. Each inner point adds a segment
        /// chosen by the directions into and out of it; the last point adds none, so routes of one
        /// or two points give a bare start point, and an empty route gives null.
        /// </summary>
        Path CreatePath(List<BallPoint> points, Color color)
        {
            if (points.Count == 0)
            {
                return null;
            }
            PathGeometry pg = new PathGeometry();
            int x = points[0].x;
            int y = points[0].y;

            // BorderXYtoPoint gives the edge midpoint between the entry border cell and the box.
            Point pnt = BorderXYtoPoint(x, y);
            pg.Figures = new PathFigureCollection();
            PathFigure pfigure = new PathFigure();
            pfigure.Segments = new PathSegmentCollection();

            pfigure.StartPoint = pnt;

            pg.Figures.Add(pfigure);
            for (int i = 1; i < points.Count - 1; i++)
            {
                int dx1 = points[i].x - points[i - 1].x;
                int dy1 = points[i].y - points[i - 1].y;

                int dx2 = points[i + 1].x - points[i].x;
                int dy2 = points[i + 1].y - points[i].y;

                // Reversal, where the points on both sides are equal: two arcs go 3/4 of a cell
                // ahead and back, drawing a loop that leaves pnt where it was; the vertical and
                // horizontal cases differ only in arc rotation.
                if (points[i - 1].x == points[i + 1].x && points[i - 1].y == points[i + 1].y && dy1 != 0)
                {
                    pfigure.Segments.Add(new ArcSegment(new Point((int)(pnt.X + dx1 * dCell * 3 / 4), (int)(pnt.Y + dy1 * dCell * 3 / 4)), new Size(dCell / 2, dCell / 3), 130, false, SweepDirection.Counterclockwise, true));
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 3), 50, false, SweepDirection.Counterclockwise, true));
                }
                else if (points[i - 1].x == points[i + 1].x && points[i - 1].y == points[i + 1].y && dx1 != 0)
                {
                    pfigure.Segments.Add(new ArcSegment(new Point((int)(pnt.X + dx1 * dCell * 3 / 4), (int)(pnt.Y + dy1 * dCell * 3 / 4)), new Size(dCell / 2, dCell / 3), 40, false, SweepDirection.Counterclockwise, true));
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 3), 140, false, SweepDirection.Counterclockwise, true));
                }
                else if (dx1 == dx2 && dx1 != 0)
                {
                    // Straight through: one cell on to the next edge.
                    pnt.X += dx2 * dCell;
                    pfigure.Segments.Add(new LineSegment(pnt, true));
                }
                else if (dy1 == dy2 && dy1 != 0)
                {
                    pnt.Y += dy2 * dCell;
                    pfigure.Segments.Add(new LineSegment(pnt, true));
                }
                else if (dy1 == 0 && dx2 == 0 && dx1 == dy2)
                {
                    // Turn from horizontal to vertical: pnt moves half a cell each way to a side
                    // edge over a quarter circle of radius dCell/2. Screen y grows downward, so +x
                    // then +y is a clockwise turn.
                    pnt.X += dx1 * dCell / 2;
                    pnt.Y += dy2 * dCell / 2;
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 2), 0, false, SweepDirection.Clockwise, true));
                }
                else if (dy1 == 0 && dx2 == 0 && dx1 != dy2)
                {
                    pnt.X += dx1 * dCell / 2;
                    pnt.Y += dy2 * dCell / 2;
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 2), 0, false, SweepDirection.Counterclockwise, true));
                }
                else if (dx1 == 0 && dy2 == 0 && dy1 == dx2)
                {
                    pnt.X += dx2 * dCell / 2;
                    pnt.Y += dy1 * dCell / 2;
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 2), 0, false, SweepDirection.Counterclockwise, true));
                }
                else if (dx1 == 0 && dy2 == 0 && dy1 != dx2)
                {
                    pnt.X += dx2 * dCell / 2;
                    pnt.Y += dy1 * dCell / 2;
                    pfigure.Segments.Add(new ArcSegment(new Point(pnt.X, pnt.Y), new Size(dCell / 2, dCell / 2), 0, false, SweepDirection.Clockwise, true));
                }
                else
                {
                    // Any other step, such as a diagonal or a repeated point, has no drawing and
                    // throws.
                    throw new Exception("wrong algorithm");
                }
            }

            Path p = new Path();
            p.Stroke = new SolidColorBrush(color);
            p.Fill = null;
            p.StrokeThickness = PathThickness;
            p.HorizontalAlignment = HorizontalAlignment.Left;
            p.VerticalAlignment = VerticalAlignment.Top;
            p.Data = pg;
            p.Margin = new Thickness(0);
            // The path must not catch clicks meant for the cells beneath it.
            p.IsHitTestVisible = false;

            // Added to MainGrid; callers remove it from there when rebuilding or clearing.
            MainGrid.Children.Add(p);
            return p;
        }

        private Point XYtoPoint(int x, int y)
        {
            return new Point((x + 1) * dCell + dCell / 2, (y + 1) * dCell + dCell / 2);
        }

        /// <summary>
        /// Example with dCell 40 and origin (0,0): x = -1, y = 3 gives (41, 181), the right edge of
        /// the left border cell, halfway down its row, plus one pixel.
        /// </summary>
        private Point BorderXYtoPoint(int x, int y)
        {
            Point p = new Point((x + 1) * dCell + 1 + pointOrigin.X, (y + 1) * dCell + 1 + pointOrigin.Y);
            if (IsBorderXY(x))
            {
                if (x == -1)
                {
                    // On the left border the point moves to the cell's inner (right) edge; on the
                    // right border the left edge already faces the box.
                    p.X += dCell;
                }
                p.Y += dCell / 2;
            } 
            else
            {
                if (y == -1)
                {
                    p.Y += dCell;
                }
                p.X += dCell / 2;
            }
            return p;
        }

        /// <summary>
        /// The polygon is stretched uniformly, so the 10-unit template only gives the shape. It is
        /// mirrored with nShapeSize - x or transposed to point into or out of the box on each side.
        /// Every arrow gets its own row or column, so several markers in one border cell stack
        /// instead of overlapping.
        /// </summary>
        private Shape AddArrow(Button btn, PointInt pos, Color color, bool isExit)
        {
            // The border cell's template must hold a Grid named "Grid"; markers are stacked in it.
            Grid panel = btn.Template.FindName("Grid", btn) as Grid;

            Polygon poly = new Polygon();
            poly.Points = new PointCollection();
            poly.Stroke = Brushes.Black;
            poly.StrokeThickness = 0.5;
            poly.Margin = new Thickness(0.5);
            poly.Fill = new SolidColorBrush(color);
            poly.Stretch = Stretch.Uniform;

            // Template arrow with its tip at x = 0: the head spans x 0 to 5, the shaft y 2 to 4
            // out to x 10.
            int[] aShapeY = { 0, 3, 6, 4, 4, 2, 2, 0 };
            int[] aShapeX = { 5, 0, 5, 5, 10, 10, 5, 5 };
            int nShapeSize = 10;
            if (IsBorderAB(pos.X))
            {
                // Mirrored, it points right: into the box from the left border, or away from it as
                // an exit on the right border; otherwise it points left.
                if (pos.X == 0 && !isExit || pos.X != 0 && isExit == true)
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(nShapeSize - aShapeX[i], aShapeY[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeX[i], aShapeY[i]));
                    }
                }
                poly.VerticalAlignment = VerticalAlignment.Center;
                // Sits against the box side of the border cell.
                poly.HorizontalAlignment = pos.X == 0 ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                // Each marker gets a new row, so several markers share one cell.
                panel.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(poly, panel.RowDefinitions.Count - 1);
            }
            else
            {
                // Transposed the tip points up, and mirrored down: into the box from the top, or
                // away from it as an exit at the bottom.
                if (pos.Y == 0 && !isExit || pos.Y != 0 && isExit == true)
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeY[i], nShapeSize - aShapeX[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeY[i], aShapeX[i]));
                    }
                }
                poly.VerticalAlignment = pos.Y == 0 ? VerticalAlignment.Bottom : VerticalAlignment.Top;
                poly.HorizontalAlignment = HorizontalAlignment.Center;
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                Grid.SetColumn(poly, panel.ColumnDefinitions.Count - 1);
            }
            TranslateTransform tr = new TranslateTransform(0, 0);
            poly.RenderTransform = tr;

            BevelBitmapEffect bevel = new BevelBitmapEffect();
            bevel.BevelWidth = 1;
            bevel.Smoothness = 0;
            bevel.Relief = 0.2;
            poly.BitmapEffect = bevel;


            panel.Children.Add(poly);
            return poly;
        }

        private Shape AddReturnArrow(Button btn, PointInt pos, Color color)
        {
            Grid panel = btn.Template.FindName("Grid", btn) as Grid;

            Polygon poly = new Polygon();
            poly.Points = new PointCollection();
            poly.Stroke = Brushes.Black;
            poly.StrokeThickness = 0.5;
            poly.Margin = new Thickness(0);
            poly.Fill = new SolidColorBrush(color);
            poly.Stretch = Stretch.Uniform;

            // U-turn template with its head tip at x = 0; it stays unmirrored on the left and top
            // borders and is mirrored on the right and bottom, so the head points away from the
            // box on every side.
            int[] aShapeY = { 0, 2, 4, 3, 3, 6, 6, 8, 8, 1, 1, 0 };
            int[] aShapeX = { 5, 0, 5, 5, 7, 7, 1, 1, 10, 10, 5, 5 };
            int nShapeSize = 10;
            if (IsBorderAB(pos.X))
            {
                if (pos.X == 0)
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeX[i], aShapeY[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(nShapeSize - aShapeX[i], aShapeY[i]));
                    }
                }
                poly.VerticalAlignment = VerticalAlignment.Center;
                poly.HorizontalAlignment = pos.X == 0 ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                panel.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(poly, panel.RowDefinitions.Count - 1);
            }
            else
            {
                if (pos.Y == 0)
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeY[i], aShapeX[i]));
                    }
                }
                else
                {
                    for (int i = 0; i < aShapeY.Length; i++)
                    {
                        poly.Points.Add(new Point(aShapeY[i], nShapeSize - aShapeX[i]));
                    }
                }
                poly.VerticalAlignment = pos.Y == 0 ? VerticalAlignment.Bottom : VerticalAlignment.Top;
                poly.HorizontalAlignment = HorizontalAlignment.Center;
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                Grid.SetColumn(poly, panel.ColumnDefinitions.Count - 1);
            }

            BevelBitmapEffect bevel = new BevelBitmapEffect();
            bevel.BevelWidth = 1;
            bevel.Smoothness = 0;
            bevel.Relief = 0.2;
            poly.BitmapEffect = bevel;


            panel.Children.Add(poly);
            return poly;
        }

        private Shape AddBlackBox(Button btn, PointInt pos, Color color)
        {
            Grid panel = btn.Template.FindName("Grid", btn) as Grid;

            Polygon poly = new Polygon();
            poly.Points = new PointCollection();
            poly.Stroke = Brushes.Black;
            poly.StrokeThickness = 0.5;
            poly.Margin = new Thickness(0);
            poly.Fill = new SolidColorBrush(color);
            poly.Stretch = Stretch.Uniform;
            poly.MinWidth = 4;
            poly.MinHeight = 4;

            // A square placed in a 1:5:1 star grid, so it takes 5/7 of the marker's width and
            // height, at least 4 pixels.
            int[] aShapeY = { 0, 4, 4, 0, 0 };
            int[] aShapeX = { 0, 0, 4, 4, 0 };
            for (int i = 0; i < aShapeY.Length; i++)
            {
                poly.Points.Add(new Point(aShapeX[i], aShapeY[i]));
            }

            Grid grid = new Grid();
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(cd);
            cd = new ColumnDefinition();
            cd.Width = new GridLength(5, GridUnitType.Star);
            grid.ColumnDefinitions.Add(cd);
            cd = new ColumnDefinition();
            cd.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(cd);

            RowDefinition rd = new RowDefinition();
            rd.Height = new GridLength(1, GridUnitType.Star);
            grid.RowDefinitions.Add(rd);
            rd = new RowDefinition();
            rd.Height = new GridLength(5, GridUnitType.Star);
            grid.RowDefinitions.Add(rd);
            rd = new RowDefinition();
            rd.Height = new GridLength(1, GridUnitType.Star);
            grid.RowDefinitions.Add(rd);

            Grid.SetRow(poly, 1);
            Grid.SetColumn(poly, 1);
            grid.Children.Add(poly);
            // The inner grid, not the square, gets the border cell's new row or column.
            panel.Children.Add(grid);
            if (IsBorderAB(pos.X))
            {
                poly.VerticalAlignment = VerticalAlignment.Center;
                poly.HorizontalAlignment = HorizontalAlignment.Center;
                panel.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(grid, panel.RowDefinitions.Count - 1);
            }
            else
            {
                poly.VerticalAlignment = VerticalAlignment.Center;
                poly.HorizontalAlignment = HorizontalAlignment.Center;
                panel.ColumnDefinitions.Add(new ColumnDefinition());
                Grid.SetColumn(grid, panel.ColumnDefinitions.Count - 1);
            }

            BevelBitmapEffect bevel = new BevelBitmapEffect();
            bevel.BevelWidth = 1;
            bevel.Smoothness = 0;
            bevel.Relief = 0.2;
            poly.BitmapEffect = bevel;


            return poly;
        }

        /// <summary>
        /// Refires each shot through the player's marks, or through the real box after a reveal,
        /// and updates correctness, the start cell's state, the path and the marker fills.
        /// </summary>
        private void RecalculateShots()
        {
            foreach (ShotInfo si in ShotList)
            {
                BlackBoxCore.FireResult res = bDrawSolution ? bb.Fire(si.start.x, si.start.y) : bbb.Fire(si.start.x, si.start.y);
                bool bWasCorrect = si.bCorrect;
                si.bCorrect = si.finish.IsTheSame(res.ballpoint);
                BorderCell btn1 = (BorderCell)BoxButtons[si.start.x + 1, si.start.y + 1];
                btn1.BorderCellState = si.bCorrect ? BorderCellStates.CorrectShot : BorderCellStates.IncorrectShot;

                // Segment counts before and after show whether the route changed shape; a route
                // that was and stays correct with the same count is not replayed.
                int i1 = 0;

                if (si.path != null)
                {
                    PathGeometry pg = (PathGeometry)si.path.Data;
                    i1 = pg.Figures[0].Segments.Count;
                    MainGrid.Children.Remove(si.path);
                }
                si.path = CreatePath(res.points, si.color);
                int i2 = 0;
                if (si.path != null)
                {
                    PathGeometry pg = (PathGeometry)si.path.Data;
                    i2 = pg.Figures[0].Segments.Count;
                    si.path.Visibility = si.bCorrect ? Visibility.Visible : Visibility.Hidden;
                }
                if (si.bCorrect && (!bWasCorrect || (i2 != i1)))
                {
                    AnimatePath(si.path, null);
                    AnimatePathDot(si.path, si.color);
                }
                if (si.startArrow != null)
                {
                    si.startArrow.Fill = new LinearGradientBrush(Colors.WhiteSmoke, si.color, 45);
                }
                if (si.finishArrow != null)
                {
                    si.finishArrow.Fill = new LinearGradientBrush(Colors.WhiteSmoke, si.color, 45);
                }
            }
        }

        /// <summary>
        /// Draws the path progressively with a dash trick and, when given, shows shapeArrow only
        /// once the line arrives.
        /// </summary>
        void AnimatePath(Path path, Shape shapeArrow)
        {
            if (path == null)
            {
                return;
            }
            PathGeometry pg = (PathGeometry)path.Data;
            // Segment count over 14, so 7 segments run 0.5 s.
            double dSeconds = pg.Figures[0].Segments.Count / SecondsForAnimation;

            Storyboard sb = new Storyboard();

            DoubleCollection scl = new DoubleCollection(2);
            // Dash lengths count in multiples of StrokeThickness (3), so dividing by 3 makes the
            // dash about one dCell per segment in pixels; the huge gap leaves the rest blank.
            scl.Add(dCell * pg.Figures[0].Segments.Count / 3);
            scl.Add(100000);
            path.StrokeDashArray = scl;

            // Offsetting by the dash length starts the path in the gap, so nothing shows;
            // animating the offset to 0 slides the dash in from the start.
            path.StrokeDashOffset = path.StrokeDashArray[0];

            string strPath = "ShapePath" + Guid.NewGuid().ToString("D").Replace('-', '_');
            RegisterName(strPath, path);

            DoubleAnimation a1 = new DoubleAnimation();
            a1.From = path.StrokeDashArray[0];
            a1.To = 0;
            a1.Duration = TimeSpan.FromSeconds(dSeconds);
            a1.AutoReverse = false;
            Storyboard.SetTargetName(a1, strPath);
            Storyboard.SetTargetProperty(a1, new PropertyPath(Shape.StrokeDashOffsetProperty));
            sb.Children.Add(a1);

            if (shapeArrow != null)
            {
                // Hidden until the keyframe at the end sets it Visible.
                shapeArrow.Visibility = Visibility.Collapsed;

                ObjectAnimationUsingKeyFrames a2 = new ObjectAnimationUsingKeyFrames();
                a2.Duration = TimeSpan.FromSeconds(dSeconds);
                a2.KeyFrames.Add(new DiscreteObjectKeyFrame(Visibility.Visible, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(dSeconds))));
                string strShapes = "ShapeArrow" + Guid.NewGuid().ToString("D").Replace('-', '_');
                RegisterName(strShapes, shapeArrow);
                Storyboard.SetTargetName(a2, strShapes);
                Storyboard.SetTargetProperty(a2, new PropertyPath(UIElement.VisibilityProperty));
                sb.Children.Add(a2);
            }

            // Begun on this window, whose name scope holds the registered names.
            sb.Begin(this, true);
        }

        /// <summary>
        /// Storyboard that carries the dot it moves, so the Completed handler can remove that dot;
        /// the override keeps the reference in copies, since Freezable cloning copies dependency
        /// properties but not plain fields.
        /// </summary>
        class MyStoryboard : Storyboard
        {
            private UIElement aTargetElement;

            public UIElement TargetElement
            {
                get { return aTargetElement; }
                set { aTargetElement = value; }
            }

            protected override Freezable CreateInstanceCore()
            {
                MyStoryboard instance = new MyStoryboard();
                instance.TargetElement = TargetElement;
                return instance;
            }
        }

        /// <summary>
        /// Runs a glowing 8-pixel dot once along the path, then removes it.
        /// </summary>
        void AnimatePathDot(Path path, Color color)
        {
            if (path == null)
            {
                return;
            }
            PathGeometry pg = (PathGeometry)path.Data;

            double dSeconds = pg.Figures[0].Segments.Count / SecondsForAnimation;

            NameScope.SetNameScope(pg, new NameScope());
            
            OuterGlowBitmapEffect gl = new OuterGlowBitmapEffect();
            gl.GlowColor = color;
            gl.GlowSize = 8;

            Ellipse ell = new Ellipse();
            ell.Width = 8;
            ell.Height = 8;
            ell.Fill = new SolidColorBrush(color);
            ell.Stroke = new SolidColorBrush(color);
            ell.StrokeThickness = 3;
            ell.BitmapEffect = gl;
            ell.ClipToBounds = false;
            ell.HorizontalAlignment = HorizontalAlignment.Left;
            ell.VerticalAlignment = VerticalAlignment.Top;
            // Negative margins of half its size centre the dot on the translated point; like the
            // path, it is aligned top-left in MainGrid.
            ell.Margin = new Thickness(-ell.Width / 2, -ell.Height / 2,0,0);
            ell.IsHitTestVisible = false;

            TranslateTransform ttr = new TranslateTransform();

            string strId = "AnimatedTranslateTransform" + Guid.NewGuid().ToString("D").Replace('-', '_');
            RegisterName(strId, ttr);

            ell.RenderTransform = ttr;

            MainGrid.Children.Add(ell);

            // Two path animations read X and Y of the geometry's progress and drive the transform,
            // so the dot follows the route at the same pace as AnimatePath.
            DoubleAnimationUsingPath myDoubleAnimationUsingPath = new DoubleAnimationUsingPath();
            myDoubleAnimationUsingPath.PathGeometry = pg;
            myDoubleAnimationUsingPath.Duration = TimeSpan.FromSeconds(dSeconds);
            myDoubleAnimationUsingPath.Source = PathAnimationSource.X;
            Storyboard.SetTargetName(myDoubleAnimationUsingPath, strId);
            Storyboard.SetTargetProperty(myDoubleAnimationUsingPath, new PropertyPath(TranslateTransform.XProperty));

            DoubleAnimationUsingPath myDoubleAnimationUsingPath2 = new DoubleAnimationUsingPath();
            myDoubleAnimationUsingPath2.PathGeometry = pg;
            myDoubleAnimationUsingPath2.Duration = TimeSpan.FromSeconds(dSeconds);
            myDoubleAnimationUsingPath2.Source = PathAnimationSource.Y;
            Storyboard.SetTargetName(myDoubleAnimationUsingPath2, strId);
            Storyboard.SetTargetProperty(myDoubleAnimationUsingPath2, new PropertyPath(TranslateTransform.YProperty));

            MyStoryboard pathAnimationStoryboard = new MyStoryboard();
            pathAnimationStoryboard.TargetElement = ell;

            // With Stop the animated values are dropped when the timeline ends, and the dot is
            // removed in Completed.
            pathAnimationStoryboard.FillBehavior = FillBehavior.Stop;
            pathAnimationStoryboard.Children.Add(myDoubleAnimationUsingPath);
            pathAnimationStoryboard.Children.Add(myDoubleAnimationUsingPath2);
            pathAnimationStoryboard.Completed += new EventHandler(pathAnimationStoryboard_Completed);
            // Begun only after the dot has loaded into MainGrid.
            ell.Loaded += delegate(object sender, RoutedEventArgs e)
            {            // Begins the storyboard
                pathAnimationStoryboard.Begin(this);
            };
        }

        /// <summary>
        /// The sender is the storyboard's clock; its Timeline is a MyStoryboard, possibly a copy,
        /// whose TargetElement is the dot to remove.
        /// </summary>
        void pathAnimationStoryboard_Completed(object sender, EventArgs e)
        {
            Clock c = (Clock)sender;
            MyStoryboard pathAnimationStoryboard = c.Timeline as MyStoryboard;
            if (pathAnimationStoryboard != null)
            {
                if (pathAnimationStoryboard.TargetElement != null)
                {
                    MainGrid.Children.Remove(pathAnimationStoryboard.TargetElement);
                }
            }
        }
    }
}
