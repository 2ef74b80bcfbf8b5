/*
 * Stores a 3x3 DE-9IM intersection matrix as nine characters, with rows for the left geometry's
 * interior, boundary and exterior and columns for the right geometry's. The constructor validates
 * a mask string, stores it in upper case and pads it with '*'. The indexer reads and writes one
 * cell, and ToString returns the nine characters in row-major order. UnionWith merges another
 * matrix cell by cell, Transpose swaps the roles of the two geometries, and Satisfies tests a
 * computed matrix against a pattern.
 */
using System;

namespace BrireLix.Spatial.SqlServer
  {
  public sealed class GeometryRelation
    {
    /// <summary>
    /// The values 0, 1 and 2 follow the row and column order of the cells, as the indexer's offsets
    /// show.
    /// </summary>
    public enum Situation
      {
      Interior=0,
      Boundary=1,
      Exterior=2,
      }

    /// <summary>
    /// Row-major layout: cell index is 3*left+right, so index 5 is left Boundary against right
    /// Exterior; the constructor overwrites all nine entries.
    /// </summary>
    char[] cells=new char[]{'F','F','F',
                           'F','F','F',
                           'F','F','F'};

    /// <summary>
    /// A mask shorter than nine characters is padded with '*', so "T*F" becomes "T*F******";
    /// lower-case 't' and 'f' are stored as 'T' and 'F'.
    /// </summary>
    public GeometryRelation(string mask)
      {
      if(mask.Length>9)
        {
        throw new SpatialVUException("Invalid DE-9IM mask, too long: "+mask);
        }
      // The valid characters in each position are 0123TFtf*

      for(int i=0;i<9; ++i)
        {
        if(i<mask.Length)
          {
          if("TF0123*tf".IndexOf(mask[i])<0)
            {
            throw new SpatialVUException("Invalid DE-9IM mask: "+mask);
            }
          cells[i]=char.ToUpper(mask[i]);
          }
        else
          {
          cells[i]='*';
          }
        }
      }

    /// <summary>
    /// Combines this matrix with rhs cell by cell: '*' stays as it is, a digit rises to a larger
    /// rhs digit ('1' with '2' gives '2'), 'T' gives way to any rhs digit, and 'F' gives way to a
    /// digit or 'T'; rhs 'F' or '*' never changes a cell.
    /// </summary>
    public void UnionWith(GeometryRelation rhs)
      {
      for(int i=0;i<cells.GetLength(0); ++i)
        {
        switch(cells[i])
          {
          case '*':
            break;
          // For something numeric, only replace it with something larger
          case '0':
          case '1':
          case '2':
          case '3':
            if(rhs.cells[i]>='0' && rhs.cells[i]<='3')
              {
              // Character codes of '0' to '3' are ordered like the digits, so the larger code is
              // the higher dimension.
              cells[i]=(char)Math.Max((ushort)cells[i],(ushort)rhs.cells[i]);
              }
            break;
          // For T, only replace it with a number
          case 'T':
            if(rhs.cells[i]>='0' && rhs.cells[i]<='3')
              {
              cells[i]=rhs.cells[i];
              }
            break;
          // For F, no matter what we replace it with
          case 'F':
            if(rhs.cells[i]>='0' && rhs.cells[i]<='3')
              {
              cells[i]=rhs.cells[i];
              }
            else if(rhs.cells[i]=='T')
              {
              cells[i]=rhs.cells[i];
              }
            break;
          }
        }
      }

    /// <summary>
    /// Each cell at (row,column) moves to (column,row), so the diagonal cells 0, 4 and 8 keep their
    /// places.
    /// </summary>
    public GeometryRelation Transpose()
      {
      // An empty mask gives nine '*' cells, and each of them is assigned below.
      GeometryRelation m=new GeometryRelation("");
      m.cells[0]=cells[0];
      m.cells[1]=cells[3];
      m.cells[2]=cells[6];
      m.cells[3]=cells[1];
      m.cells[4]=cells[4];
      m.cells[5]=cells[7];
      m.cells[6]=cells[2];
      m.cells[7]=cells[5];
      m.cells[8]=cells[8];
      return m;
      }

    /// <summary>
    /// Maps the pair to index 3*left+right; for example, Exterior and Boundary give 6+1=7.
    /// </summary>
    public char this[Situation left,Situation right]
      {
      get
        {
        int index=0;
        switch(left)
          {
          case Situation.Interior:
            break;
          case Situation.Boundary:
            index+=3;
            break;
          case Situation.Exterior:
            index+=6;
            break;
          }
        switch(right)
          {
          case Situation.Interior:
            break;
          case Situation.Boundary:
            index+=1;
            break;
          case Situation.Exterior:
            index+=2;
            break;
          }
        return cells[index];
        }
      set
        {
        int index=0;
        switch(left)
          {
          case Situation.Interior:
            break;
          case Situation.Boundary:
            index+=3;
            break;
          case Situation.Exterior:
            index+=6;
            break;
          }
        switch(right)
          {
          case Situation.Interior:
            break;
          case Situation.Boundary:
            index+=1;
            break;
          case Situation.Exterior:
            index+=2;
            break;
          }
        // Upper-casing keeps stored cells comparable with the upper-case pattern letters that
        // Satisfies tests.
        cells[index]=char.ToUpper(value);
        }
      }

    /// <summary>
    /// Returns false at the first cell that breaks the pattern and true when all nine pass; for
    /// example, "212101212" against "T*F**F***" fails at cell 2, since '2' is not 'F'.
    /// </summary>
    public bool Satisfies(GeometryRelation test)
      {
      for(int i=0;i<9; ++i)
        {
        // Identical characters always pass, including '*' against '*'.
        if(cells[i]==test.cells[i])
          {
          }
        else
          {
          switch(test.cells[i])
            {
            // This is the case where we don't care what it contains, so we're automatically OK
            case '*':
              break;
            // This is the case where we need the current cell to be non-empty
            case 'T':
              // Only 'F' fails a 'T' test, so a '*' cell in this matrix passes.
              if(cells[i]=='F')
                {
                return false;
                }
              break;
            // This is the case where the cell must be empty
            case 'F':
              if(cells[i]!='F')
                {
                return false;
                }
              break;
            // This is a particular dimensionality, so there must be an exact match
            case '0':
            case '1':
            case '2':
            case '3':
              if(cells[i]!=test.cells[i])
                {
                return false;
                }
              break;
            }
          }
        }
      return true;
      }

    public override string ToString()
      {
      return new string(cells);
      }

    /// <summary>
    /// A negative dimension, meaning an empty intersection, maps to 'F', and any other value maps
    /// to its digit, so 2 gives '2'.
    /// </summary>
    public static char DimensionToChar(int dimension)
      {
      if(dimension<0) return 'F';
      return (char)('0'+dimension);
      }
    }
  }
