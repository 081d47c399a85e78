/*
 * Tests the beam tracing of the game core on a 5 by 5 board. Each test builds an empty board
 * holding only the listed balls, fires from a border cell and checks the exit cell and the
 * recorded path. Indexes 0 to 4 are inside the board, and -1 or 5 are border cells. An exit of
 * (-1, -1) marks an absorbed beam.
 */
using System;
using System.Linq;
using BlackBoxWPF;
using Xunit;

public class BlackBoxCoreTests
{
    /// <summary>
    /// Clears the new board before placing balls, so each test sees only the balls it lists.
    /// </summary>
    static BlackBoxCore Box(params (int x, int y)[] balls)
    {
        BlackBoxCore core = new BlackBoxCore(5);
        core.ClearBox();
        foreach (var b in balls)
            core.SetBall(b.x, b.y);
        return core;
    }

    static (int, int) Exit(BlackBoxCore.FireResult r) => (r.ballpoint.x, r.ballpoint.y);

    [Fact]
    public void BeamThroughEmptyRowLeavesAtOppositeBorderAlongItsPath()
    {
        // Beam enters at (-1, 2) and runs along row 2 in +x.
        BlackBoxCore.FireResult r = Box().Fire(-1, 2);
        Assert.Equal((5, 2), Exit(r));
        // Range(-1, 7) yields -1 to 5, so the path holds the entry cell, all five inner cells and
        // the exit cell.
        Assert.Equal(Enumerable.Range(-1, 7).Select(x => (x, 2)), r.points.Select(p => (p.x, p.y)));
    }

    [Fact]
    public void BallStraightAheadAbsorbsAtEntryAndFurtherIn()
    {
        // A ball in the first inner cell absorbs the beam with an empty path, while a ball further
        // in ends the path on the ball's own cell.
        BlackBoxCore.FireResult atEntry = Box((0, 2)).Fire(-1, 2);
        Assert.Equal((-1, -1), Exit(atEntry));
        Assert.Empty(atEntry.points);

        BlackBoxCore.FireResult inside = Box((2, 3)).Fire(2, 5);
        Assert.Equal((-1, -1), Exit(inside));
        Assert.Equal((2, 3), (inside.points.Last().x, inside.points.Last().y));

        // As at the entry cell, a ball straight ahead wins over a ball on a front diagonal.
        Assert.Equal((-1, -1), Exit(Box((3, 2), (3, 1)).Fire(-1, 2)));
    }

    [Fact]
    public void BallDiagonallyAheadTurnsBeamAwayFromIt()
    {
        // Moving +x along row 2, the ball at (3, 1) sits on the front diagonal from (2, 2), so the
        // beam turns to +y at column 2 and exits at (2, 5).
        Assert.Equal((2, 5), Exit(Box((3, 1)).Fire(-1, 2)));
        // Fired down column 2 from the top, the ball at (3, 3) turns the beam toward -x along row
        // 2.
        Assert.Equal((-1, 2), Exit(Box((3, 3)).Fire(2, -1)));
    }

    [Fact]
    public void BallsOnBothFrontDiagonalsSendBeamBack()
    {
        BlackBoxCore.FireResult r = Box((3, 1), (3, 3)).Fire(-1, 2);
        Assert.Equal((-1, 2), Exit(r));
        Assert.NotEmpty(r.points);
    }

    [Fact]
    public void BallDiagonalToEntryCellReflectsAtOnce()
    {
        // The first inner cell is (2, 0), and the ball at (1, 0) sits beside it, so the beam
        // returns to its entry cell without a path.
        BlackBoxCore.FireResult r = Box((1, 0)).Fire(2, -1);
        Assert.Equal((2, -1), Exit(r));
        Assert.Empty(r.points);
    }

    [Fact]
    public void FiringFromCornerOrInsideTheBoxThrows()
    {
        BlackBoxCore core = Box();
        // Corners and inner cells are not valid entry points.
        Assert.Throws<Exception>(() => core.Fire(-1, -1));
        Assert.Throws<Exception>(() => core.Fire(5, 5));
        Assert.Throws<Exception>(() => core.Fire(2, 2));
    }

    [Fact]
    public void GeneratePlacesExactlyTheGivenNumberOfBalls()
    {
        BlackBoxCore core = new BlackBoxCore(5);
        core.Generate(7);
        int n = 0;
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
                if (core.BallExists(x, y))
                    n++;
        Assert.Equal(7, n);
    }
}
