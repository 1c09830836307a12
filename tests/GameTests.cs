/*
 * Tests the shared static Game state: its board of optional marks, the current mark, alternateMark
 * and winningLine. A static constructor records Game as it first stood, before any test changes
 * it. Each instance constructor then clears the board so every test begins with empty cells. Place
 * and Line build boards from cell triples, and winningLine results are checked against those
 * triples cell by cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using TicTacToe;
using Xunit;

namespace Tests
{
  /// <summary>
  /// Game keeps its state in statics shared by every caller, so all tests that touch it stay in
  /// this one class, which xunit runs one test at a time, and each starts on a cleared board.
  /// </summary>
  public class GameTests
  {
    private static readonly Mark firstMark;
    private static readonly bool emptyAtStart;

    static GameTests()
    {
      // The static constructor runs before the first instance constructor, so these reads see Game
      // before any Array.Clear or test move changes it.
      firstMark = Game.mark;
      emptyAtStart = Game.board.Cast<FSharpOption<Mark>>().All(cell => cell == null);
    }

    public GameTests()
    {
      // Clearing sets each cell to null, which is how an empty (None) cell is represented, but it
      // leaves Game.mark as the previous test set it.
      Array.Clear(Game.board);
    }

    private static void Place(Mark mark, params Tuple<int,int>[] cells)
    {
      foreach (Tuple<int,int> cell in cells)
      {
        Game.board[cell.Item1, cell.Item2] = FSharpOption<Mark>.Some(mark);
      }
    }

    private static Tuple<int,int>[] Line(int x0, int y0, int x1, int y1, int x2, int y2)
    {
      return new[] { Tuple.Create(x0, y0), Tuple.Create(x1, y1), Tuple.Create(x2, y2) };
    }

    [Fact]
    public void XMovesFirstOnAnEmptyBoard()
    {
      Assert.Equal(Mark.X, firstMark);
      Assert.True(emptyAtStart);
    }

    [Fact]
    public void AlternateMarkSwapsThePlayer()
    {
      Game.mark = Mark.O;
      Game.alternateMark();
      Assert.True(Game.mark.IsX);
      Game.alternateMark();
      Assert.True(Game.mark.IsO);
    }

    [Fact]
    public void AMoveOnTheBoardIsSeenByLaterReaders()
    {
      Game.mark = Mark.O;
      Game.board[2, 1] = FSharpOption<Mark>.Some(Game.mark);
      Assert.Equal(Mark.O, Game.board[2, 1].Value);
      Assert.Equal(1, Game.board.Cast<FSharpOption<Mark>>().Count(cell => cell != null));
    }

    [Fact]
    public void WinningLineFindsACompleteLineOfTheCurrentMark()
    {
      Game.mark = Mark.X;
      Place(Mark.X, Line(0, 0, 0, 1, 0, 2));
      Place(Mark.O, Line(1, 1, 2, 2, 2, 0));
      // Only X's column (0,0),(0,1),(0,2) is complete; O's three cells form no line, so X's triple
      // comes back.
      Assert.Equal(Line(0, 0, 0, 1, 0, 2), Game.winningLine().Value);
    }

    [Fact]
    public void WinningLineIgnoresGapsAndTheOtherPlayersLine()
    {
      Game.mark = Mark.X;
      Place(Mark.X, Line(0, 0, 1, 1, 1, 0));
      Place(Mark.O, Line(0, 2, 1, 2, 2, 2));
      // O's cells make a full line, but the current mark is X, and X's cells leave a gap, so null
      // comes back.
      Assert.Null(Game.winningLine());
    }

    [Fact]
    public void WinningLineFindsEachOfTheEightLinesInOrder()
    {
      List<Tuple<int,int>[]> lines = new List<Tuple<int,int>[]>();
      for (int i = 0; i < 3; i++)
      {
        lines.Add(Line(i, 0, i, 1, i, 2));
        lines.Add(Line(0, i, 1, i, 2, i));
      }
      lines.Add(Line(0, 0, 1, 1, 2, 2));
      lines.Add(Line(0, 2, 1, 1, 2, 0));
      Game.mark = Mark.O;
      foreach (Tuple<int,int>[] line in lines)
      {
        Array.Clear(Game.board);
        Place(Mark.O, line);
        Assert.Equal(line, Game.winningLine().Value);
      }
      // With all eight lines filled at once, the first in the order built above,
      // (0,0),(0,1),(0,2), must be returned.
      Place(Mark.O, lines.SelectMany(line => line).ToArray());
      Assert.Equal(lines[0], Game.winningLine().Value);
    }

    [Fact]
    public void MarksCompareAndHashByTag()
    {
      Assert.True(Mark.O.Equals((object)Mark.O));
      Assert.False(Mark.O.Equals(Mark.X));
      Assert.False(Mark.X.Equals("X"));
      Assert.False(Mark.X.Equals((object)null));
      Assert.Equal(0, Mark.O.GetHashCode());
      Assert.Equal(1, Mark.X.GetHashCode());
      Assert.Equal(-1, Mark.O.CompareTo(Mark.X));
      Assert.Equal(1, Mark.X.CompareTo((object)Mark.O));
      Assert.Equal(0, Mark.X.CompareTo(Mark.X));
      // A null Mark sorts below both marks, so comparing O to null gives 1.
      Assert.Equal(1, Mark.O.CompareTo((Mark)null));
      Assert.Equal(new[] { Mark.O, Mark.X }, new[] { Mark.X, Mark.O }.OrderBy(mark => mark));
    }
  }
}
