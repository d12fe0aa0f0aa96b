/*
 * Value-type pair of side and position with value equality, so it can key dictionaries and sets.
 */
using System;

public struct FighterPosition
{
  public int Side;
  public int Position;

  public FighterPosition(int side, int position)
  {
    this.Side = side;
    this.Position = position;
  }

  public override bool Equals(Object obj)
  {
    if (!(obj is FighterPosition))
    {
      return false;
    }
    FighterPosition other = (FighterPosition)obj;
          
    return this.Side == other.Side && this.Position == other.Position;
  }

  public override int GetHashCode()
  {
    // Since an int's hash is its own value, (1,2) and (2,1) both hash to 3 but are not Equal.
    return this.Side.GetHashCode() ^ this.Position.GetHashCode();
  }

  public override string ToString()
  {
    return "[FighterPosition] side: " + Side + ", position: " + Position;
  }
}
