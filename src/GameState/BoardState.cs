/*
 * Holds the shared game state: the mark whose turn it is, which starts as X, and a 3×3 grid of
 * optional marks in which every cell starts empty.
 */
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using TicTacToe;

namespace GameState
{
  internal static class BoardState
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static Mark currentMark;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpOption<Mark>[,] cells;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int moveCount;

    static BoardState()
    {
      currentMark = Mark.X;
      cells = Array2DModule.Initialize<FSharpOption<Mark>>(3, 3, new Game.EmptyCellFactory());
    }
  }
}
