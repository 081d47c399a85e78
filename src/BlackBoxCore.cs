/*
 * Simulates the hidden-balls field: an nSize by nSize grid of bytes where 1 marks a ball,
 * surrounded by a border layer at coordinates -1 and nSize from which beams are fired. Box stays
 * null until ClearBox, Generate or Copy runs, so one of them must come before SetBall, RemoveBall,
 * Fire or BallExists on an in-field cell. Fire reads the grid only through BallExists, which
 * treats everything outside the grid as empty. It returns the exit cell, the entry cell for an
 * instant reflection, or (-1,-1) for absorption, together with the path as BallPoint values.
 */
using System;
using System.Collections.Generic;

namespace BlackBoxWPF
{
    class BlackBoxCore
    {
        int nSize;
        public int LowBorder;
        public int HiBorder;
        byte[,] Box;

        Random rnd = new Random();

        /// <summary>
        /// With nFieldSize 8 the field cells are 0..7 and the border coordinates are -1 and 8.
        /// </summary>
        public BlackBoxCore(int nFieldSize)
        {
            nSize = nFieldSize;
            // Границы поля - внешний слой, "помимо" квадрата
            LowBorder = -1;
            HiBorder = nSize;
        }

        public void ClearBox()
        {
            // A new byte array starts at zero, meaning no balls; the previous grid is replaced
            // rather than cleared in place.
            Box = new byte[nSize, nSize];
            for (int i = 0; i < nSize; i++)
                for (int j = 0; j < nSize; j++)
                    Box[i, j] = 0;
        }

        public void Copy(byte[,] NewBox)
        {
            // Arrays are reference types, so Box becomes the caller's array itself and later
            // changes through either reference are seen by both; it must be nSize by nSize for
            // Fire and BallExists to agree with it.
            Box = NewBox;
        }

        // Поддержка возможности расстановки шаров пользователем 
        public void SetBall(int x, int y)
        {
            // Coordinates must lie in 0..nSize-1; a border value such as -1 throws
            // IndexOutOfRangeException here, unlike BallExists.
            Box[x, y] = 1;
        }
        public void RemoveBall(int x, int y)
        {
            Box[x, y] = 0;
        }

        // Случайная расстановка заданного кол-ва шаров 
        public void Generate(int nBalls)
        {
            // Clearing first guarantees no ball from an earlier layout remains.
            ClearBox();
            for (int i = 0; i < nBalls; i++)
            {
                int x = 0;
                int y = 0;
                do
                {
                    // A flat index in [0, nSize*nSize) is split into row and column: with nSize 8,
                    // n = 19 gives y = 2 and x = 3. Occupied cells are redrawn, so nBalls must not
                    // exceed nSize*nSize or this loop cannot finish.
                    int n = rnd.Next(0, nSize * nSize);
                    y = n / nSize;
                    x = n - y * nSize;
                } while (Box[x, y] == 1);
                Box[x, y] = 1;
            }
        }

        /// <summary>
        /// ballpoint is the exit border cell, the entry cell on instant reflection, or (-1,-1) on
        /// absorption; points is the path and stays empty when the beam is stopped or reflected
        /// before entering.
        /// </summary>
        public struct FireResult
        {
            public BallPoint ballpoint;
            public List<BallPoint> points;
        }

        /// <summary>
        /// The entry must lie on exactly one border side; corners and inner cells throw. On an 8x8
        /// field, Fire(-1, 3) enters from the left moving right (dx = 1), while Fire(-1, -1) is a
        /// corner and throws.
        /// </summary>
        public FireResult Fire(int x, int y)
        {
            FireResult result = new FireResult { points = new List<BallPoint>() };
            BallPoint bp = new BallPoint(x, y);
            // Начальное направление движения единичного пучка 
            int dx = 0;
            int dy = 0;
            if (bp.x == LowBorder) // Движение слева направо 
            {
                dx = 1;
                if (bp.y == LowBorder || bp.y == HiBorder) // Излучение в угловых точках недопустимо! 
                    throw new Exception("Неправильные координаты");
            }
            else if (bp.x == HiBorder) // Справа налево 
            {
                dx = -1;
                if (bp.y == LowBorder || bp.y == HiBorder)
                    throw new Exception("Неправильные координаты");
            }
            else if (bp.y == LowBorder) // Сверху вниз 
            {
                dy = 1;
                if (bp.x == LowBorder || bp.x == HiBorder)
                    throw new Exception("Неправильные координаты");
            }
            else if (bp.y == HiBorder) // Снизу вверх 
            {
                dy = -1;
                if (bp.x == LowBorder || bp.x == HiBorder)
                    throw new Exception("Неправильные координаты");
            }
            else
                throw new Exception("Совсем неправильные координаты");

            // Проверка начальных условий 
            if (dx != 0)
            {
                // Before the beam moves, a ball in the first field cell absorbs it, and a ball
                // beside that cell reflects it straight back out through the entry point.
                if (BallExists(bp.x + dx, bp.y))
                {
                    result.ballpoint = new BallPoint(-1, -1);
                    return result; // Пучок поглощен сразу 
                }
                if (BallExists(bp.x + dx, bp.y - 1) || BallExists(bp.x + dx, bp.y + 1))
                {
                    result.ballpoint = bp;
                    return result; // Мгновенное отражение 
                }
            }
            else
            {
                if (BallExists(bp.x, bp.y + dy))
                {
                    result.ballpoint = new BallPoint(-1, -1);
                    return result; // Пучок поглощен сразу 
                }
                if (BallExists(bp.x - 1, bp.y + dy) || BallExists(bp.x + 1, bp.y + dy))
                {
                    result.ballpoint = bp;
                    return result; // Мгновенное отражение 
                }
            }

            // Путешествие пучка
            result.points.Add(new BallPoint(bp.x, bp.y));
            // The entry cell opens the path and each pass adds one cell, ending with the border
            // cell where the beam leaves. protection counts the passes that reach the turn logic.
            int protection = 0;
            do
            {
                // Выход хотя бы одной координаты за пределы поля 
                bp.x += dx;
                bp.y += dy;
                result.points.Add(new BallPoint(bp.x, bp.y));

                // Анализ только что достигнутой квадратной ячейки 
                if (BallExists(bp.x, bp.y))
                {
                    // Absorption inside the field keeps the cells walked so far in points.
                    result.ballpoint = new BallPoint(-1, -1);
                    return result; // Пучок поглощен шарикиом внутри поля 
                }
                // Looks one step ahead: balls on both front diagonals reverse the beam, one ball
                // turns it away from that ball, e.g. moving right with a ball above-right turns
                // the beam downward (dy = 1). A ball straight ahead absorbs the beam on the next
                // step before any turn, as at the entry cell.
                if (BallExists(bp.x + dx, bp.y + dy))
                    continue;
                if (dx != 0)
                {
                    if (BallExists(bp.x + dx, bp.y - 1) && BallExists(bp.x + dx, bp.y + 1))
                        dx = -dx;
                    else if (BallExists(bp.x + dx, bp.y - 1))
                    {
                        dx = 0;
                        dy = 1;
                    }
                    else if (BallExists(bp.x + dx, bp.y + 1))
                    {
                        dx = 0;
                        dy = -1;
                    }
                }
                else
                {
                    // The vertical case mirrors the horizontal one: moving down (dy = 1) with a
                    // ball at lower-left turns the beam right (dx = 1).
                    if (BallExists(bp.x - 1, bp.y + dy) && BallExists(bp.x + 1, bp.y + dy))
                        dy = -dy;
                    else if (BallExists(bp.x - 1, bp.y + dy))
                    {
                        dx = 1;
                        dy = 0;
                    }
                    else if (BallExists(bp.x + 1, bp.y + dy))
                    {
                        dx = -1;
                        dy = 0;
                    }
                }
                // Beyond 2*nSize*nSize passes (128 on an 8x8 field) the walk stops and the beam is
                // reported as absorbed.
                if (++protection > nSize * nSize * 2)
                {
                    result.ballpoint = new BallPoint(-1, -1);
                    return result;
                }
            }
            while (bp.x != HiBorder && bp.x != LowBorder && bp.y != HiBorder && bp.y != LowBorder);
            // bp now holds the border cell reached: on an empty 8x8 field a beam fired from (-1,3)
            // leaves at (8,3), with points running from (-1,3) to (8,3).
            result.ballpoint = bp;
            return result;
        }

        public bool BallExists(int x, int y)
        {
            // Anything outside 0..nSize-1, including the border, counts as empty, which lets Fire
            // probe neighbours of edge cells without its own range checks.
            if (x < 0 || x > nSize - 1 || y < 0 || y > nSize - 1)
                return false;
            else
                return (Box[x, y] != 0);
        }
    }

    /// <summary>
    /// Mutable coordinate pair; Fire moves one instance along the path and stores fresh copies in
    /// the list, so recorded points do not shift with it.
    /// </summary>
    class BallPoint
    {
        public int x;
        public int y;
        public BallPoint(int _x, int _y)
        {
            x = _x;
            y = _y;
        }

        public static BallPoint FromXY(int x, int y) // Для работы с пользовательскими координатами 
        {
            // Shifts 1-based user coordinates down by one: (1,1) becomes cell (0,0) and (0,4)
            // becomes (-1,3) on the left border.
            return new BallPoint(x - 1, y - 1);
        }

        public bool IsTheSame(BallPoint p)
        {
            // Compares by value, since == on this class would compare references.
            return p.x == x && p.y == y;
        }

    }
}
