/*
 * Defines the two-valued Mark type and a Game module that reads and writes the state held in
 * GameState.BoardState: the current mark and the 3×3 board. alternateMark flips the turn between O
 * and X. winningLine builds all eight three-cell lines lazily through a resumable generator and
 * turns them into a list. It then returns the first line whose every cell holds the current mark,
 * or None. Because the check uses whichever mark is current, it tests the player whose mark is
 * current at the time of the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Collections;

namespace TicTacToe
{
  /// <summary>
  /// A tictactoe mark, one of two choices: O or X.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class Mark : IEquatable<Mark>, IStructuralEquatable, IComparable<Mark>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// Case tag: 0 for O and 1 for X. Equality, ordering and hashing all compare only this value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;

    /// <summary>
    /// Internal, so code outside the assembly can get marks only through the X and O properties.
    /// </summary>
    [DebuggerNonUserCode]
    internal Mark(int _tag)
    {
        this._tag = _tag;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public static Mark X
    {
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        get
        {
            return _unique_X;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsX { [DebuggerNonUserCode] get { return this.Tag == 1; } }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Mark _unique_X = new Mark(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public static Mark O
    {
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        get
        {
            return _unique_O;
        }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsO { [DebuggerNonUserCode] get { return this.Tag == 0; } }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Mark _unique_O = new Mark(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag { [DebuggerNonUserCode] get { return this._tag; } }
    /// <summary>
    /// Debugger display text, formatted with the %+0.8A structured-print pattern.
    /// </summary>
    [SpecialName]
    [DebuggerNonUserCode]
    internal Object __DebugDisplay()
    {
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Mark,String>>(new PrintfFormat<FSharpFunc<Mark,String>,Unit,String,String,String>("%+0.8A")).Invoke(this);
    }
    /// <summary>
    /// Orders by tag difference, so O sorts before X: X.CompareTo(O) gives 1 - 0 = 1. A null
    /// argument sorts below any mark.
    /// </summary>
    public int CompareTo(Mark obj)
    {
      if(this != null) if(obj != null) {
        if((this._tag == obj._tag)) {
          return 0;
        } else {
          return this._tag-obj._tag;
        }
      } else {
        return 1;
      } else if(obj != null) {
        return -1;
      } else {
        return 0;
      }
    }
    public int CompareTo(Object obj)
    {
      return this.CompareTo((Mark)obj);
    }
    /// <summary>
    /// Same ordering as CompareTo(Mark), and the comparer is not consulted. A non-Mark argument
    /// makes the cast throw InvalidCastException.
    /// </summary>
    public int CompareTo(Object obj, IComparer comp)
    {
      Mark other = (Mark)obj;
      if(this != null) if(other != null) {
        if((this._tag == other._tag)) {
          return 0;
        } else {
          return this._tag-other._tag;
        }
      } else {
        return 1;
      } else if(other != null) {
        return -1;
      } else {
        return 0;
      }
    }
    /// <summary>
    /// The hash equals the tag, 0 for O and 1 for X, so marks that are Equal hash alike.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      int hashCode;
      if(this != null) {
        hashCode = 0;
        if((this.Tag == 0)) {
          hashCode = 0;
        } else {
          hashCode = 1;
        }
      } else {
        hashCode = 0;
      }
      return hashCode;
    }
    sealed public override int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }
    /// <summary>
    /// True only when obj is a Mark with the same tag. Any other object, or null, gives false.
    /// </summary>
    public bool Equals(Object obj, IEqualityComparer comp)
    {
      bool result;
      if(this != null) {
        Mark other = obj as Mark;
        if(other != null) {
          result = (this._tag == other._tag);
        } else {
          result = false;
        }
      } else {
        result = (obj == null);
      }
      return result;
    }
    public bool Equals(Mark obj)
    {
      bool result;
      if(this != null) {
        if(obj != null) {
          result = (this._tag == obj._tag);
        } else {
          result = false;
        }
      } else {
        result = (obj == null);
      }
      return result;
    }
    sealed public override bool Equals(Object obj)
    {
      Mark other = obj as Mark;
      bool result;
      if(other != null) {
        result = this.Equals(other);
      } else {
        result = false;
      }
      return result;
    }
  }

  [CompilationMapping(SourceConstructFlags.Module)]
  [AutoOpen]
  public static class Game
  {
    /// <summary>
    /// The current mark lives in BoardState, so every caller reads and writes one shared value,
    /// which starts as X.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static Mark mark
    {
      get
      {
        return GameState.BoardState.currentMark;
      }
      set
      {
        GameState.BoardState.currentMark = value;
      }
    }
    /// <summary>
    /// O becomes X and any other value becomes O, so starting from X the turns run X, O, X, and so
    /// on.
    /// </summary>
    public static void alternateMark()
    {
      Mark current = mark;
      Mark next;
      if(current.Equals(Mark.O,LanguagePrimitives.GenericEqualityComparer)) {
        next = Mark.X;
      } else {
        next = Mark.O;
      }
      mark = next;
    }
    /// <summary>
    /// Returns the shared array itself, so writes through this property change the cells that
    /// winningLine reads.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static FSharpOption<Mark>[,] board
    {
      get
      {
        return GameState.BoardState.cells;
      }
    }
    /// <summary>
    /// Example: with X current and X in (1,0), (1,1) and (1,2), the list begins with the (0,0..2)
    /// line, then the (0..2,0) line, then (1,0..2). TryFind returns that third line, the first that
    /// matches.
    /// </summary>
    public static FSharpOption<FSharpList<Tuple<int,int>>> winningLine()
    {
      return ListModule.TryFind(new Game.IsWinningLine(),SeqModule.ToList<FSharpList<Tuple<int,int>>>(new Game.WinningLineSequence(0, null, 0, null)));
    }
    /// <summary>
    /// Supplies each new cell's starting value. Null is how FSharpOption represents None, so every
    /// cell starts empty.
    /// </summary>
    [Serializable]
    internal class EmptyCellFactory : OptimizedClosures.FSharpFunc<int,int,FSharpOption<Mark>>
    {
      internal EmptyCellFactory() { }
      public override FSharpOption<Mark> Invoke(int x, int y)
      {
        return null;
      }
    }
    [Serializable]
    internal class CellHasCurrentMark : FSharpFunc<Tuple<int,int>,bool>
    {
      internal CellHasCurrentMark() { }
      /// <summary>
      /// An empty cell holds None, which never equals Some(mark), so empty cells never count toward
      /// a line.
      /// </summary>
      public override bool Invoke(Tuple<int,int> tupledArg)
      {
        int x = tupledArg.Item1;
        int y = tupledArg.Item2;
        return LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<Mark>>(Game.board[x, y],FSharpOption<Mark>.Some(Game.mark));
      }
    }
    [Serializable]
    internal class IsWinningLine : FSharpFunc<FSharpList<Tuple<int,int>>,bool>
    {
      internal IsWinningLine() { }
      /// <summary>
      /// True when all three cells of the line hold the current mark.
      /// </summary>
      public override bool Invoke(FSharpList<Tuple<int,int>> line)
      {
        return ListModule.ForAll(new Game.CellHasCurrentMark(),line);
      }
    }
    /// <summary>
    /// Resumable generator of the eight winning lines. stateIndex records where the next call
    /// resumes, and current holds the last line produced.
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class WinningLineSequence : GeneratedSequenceBase<FSharpList<Tuple<int,int>>>
    {
      /// <summary>
      /// Index shared by a pair of lines: first it is the fixed first coordinate, then the fixed
      /// second coordinate.
      /// </summary>
      public int fixedCoordinate;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IEnumerator<int> @enum;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int stateIndex;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpList<Tuple<int,int>> current;
      public WinningLineSequence(int fixedCoordinate, IEnumerator<int> @enum, int stateIndex, FSharpList<Tuple<int,int>> current)
      {
        this.fixedCoordinate = fixedCoordinate;
        this.@enum = @enum;
        this.stateIndex = stateIndex;
        this.current = current;
      }
      /// <summary>
      /// Each call stores one line in current and returns 1, or returns 0 when finished. The order
      /// is (i,0..2) then (0..2,i) for i = 0, 1, 2, then the main diagonal, then the anti-diagonal:
      /// eight lines in all.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<FSharpList<Tuple<int,int>>> next)
      {
        switch (stateIndex)
        {
          case 2:
            return NextDiagonal();
          case 3:
            stateIndex = 4;
            current = FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(0, fixedCoordinate),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(1, fixedCoordinate),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(2, fixedCoordinate),FSharpList<Tuple<int,int>>.Empty)));
            return 1;
          // The second-coordinate line for this index is done. NextRow overwrites fixedCoordinate
          // with the enumerator's next value, or moves on to the diagonals.
          case 4:
            fixedCoordinate = 0;
            return NextRow();
          case 5:
            stateIndex = 6;
            current = FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(0, 2),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(1, 1),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(2, 0),FSharpList<Tuple<int,int>>.Empty)));
            return 1;
          // Both diagonals are out. State 7 marks the generator finished, so later calls keep
          // returning 0.
          case 6:
            stateIndex = 7;
            current = null;
            return 0;
          case 7:
            current = null;
            return 0;
          // State 0, a fresh generator: create the 0..2 enumerator before producing the first
          // line.
          default:
            @enum = Operators.OperatorIntrinsics.RangeInt32(0, 1, 2).GetEnumerator();
            stateIndex = 2;
            return NextRow();
        }
      }
      /// <summary>
      /// Produces the line whose first coordinate is the next enumerator value and sets state 3, so
      /// the matching second-coordinate line comes next. When 0..2 is exhausted it switches to the
      /// diagonals.
      /// </summary>
      private int NextRow()
      {
        if (!@enum.MoveNext())
        {
          return NextDiagonal();
        }
        fixedCoordinate = @enum.Current;
        stateIndex = 3;
        current = FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(fixedCoordinate, 0),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(fixedCoordinate, 1),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(fixedCoordinate, 2),FSharpList<Tuple<int,int>>.Empty)));
        return 1;
      }
      /// <summary>
      /// Releases the index enumerator before yielding the main diagonal. stateIndex is 7 during
      /// the disposal and 5 after it, so the next call yields the anti-diagonal.
      /// </summary>
      private int NextDiagonal()
      {
        stateIndex = 7;
        LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<int>>(@enum);
        @enum = null;
        stateIndex = 5;
        current = FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(0, 0),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(1, 1),FSharpList<Tuple<int,int>>.Cons(new Tuple<int, int>(2, 2),FSharpList<Tuple<int,int>>.Empty)));
        return 1;
      }
      /// <summary>
      /// Early stop: only states 2 to 4 still hold the enumerator, so only they dispose it. Every
      /// path ends in state 7 with current cleared.
      /// </summary>
      public override void Close()
      {
        switch (stateIndex)
        {
          case 2:
          case 3:
          case 4:
            stateIndex = 7;
            LanguagePrimitives.IntrinsicFunctions.Dispose<IEnumerator<int>>(@enum);
            break;
        }
        stateIndex = 7;
        current = null;
      }
      /// <summary>
      /// True while the index enumerator is live, meaning Close has cleanup to do.
      /// </summary>
      public override bool CheckClose
      {
        get
        {
          switch (stateIndex)
          {
            case 2:
            case 3:
            case 4:
              return true;
            default:
              return false;
          }
        }
      }
      [DebuggerNonUserCode]
      public override FSharpList<Tuple<int,int>> LastGenerated
      {
        get
        {
          return this.current;
        }
      }
      /// <summary>
      /// Each enumeration starts from a new generator in state 0, so enumerating again yields all
      /// eight lines from the start.
      /// </summary>
      [DebuggerNonUserCode]
      public override IEnumerator<FSharpList<Tuple<int,int>>> GetFreshEnumerator()
      {
        return new Game.WinningLineSequence(0, null, 0, null);
      }
    }
  }
}
