using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using TicTacToe;

namespace Example
{
  /// <summary>
  /// Plays the moves given as arguments, such as 0,0 1,1 0,1, each as [x, y] for the player to
  /// move, and stops at the first win.
  /// </summary>
  internal static class Program
  {
    private static string Name(Mark mark)
    {
      return mark.IsX ? "X" : "O";
    }

    private static void Main(string[] args)
    {
      FSharpOption<FSharpList<Tuple<int,int>>> line = null;
      foreach (string move in args)
      {
        string[] xy = move.Split(',');
        Game.board[int.Parse(xy[0]), int.Parse(xy[1])] = FSharpOption<Mark>.Some(Game.mark);
        line = Game.winningLine();
        if (line != null) break;
        Game.alternateMark();
      }
      for (int x = 0; x < 3; x++)
      {
        Console.WriteLine(string.Join(" ", Enumerable.Range(0, 3).Select(y => Game.board[x, y] == null ? "." : Name(Game.board[x, y].Value))));
      }
      if (line == null)
      {
        Console.WriteLine("Nobody has won.");
      }
      else
      {
        Console.WriteLine(Name(Game.mark) + " wins on " + string.Join(" ", line.Value.Select(cell => $"({cell.Item1},{cell.Item2})")));
      }
    }
  }
}
