/*
 * Holds one area as a flat list of X,Y coordinates plus a list of vertex indices, and draws it
 * through the display control's GetGraphX/GetGraphY mapping. Paint draws the polyline, closed back
 * to the first vertex when _bClosed is set. For the active area it also draws a marker at
 * (_dX,_dY) and a cross over each vertex whose stored index equals _iSelectedVert.
 * UpdateVertexListView lists the same pairs with their indices, the GetMin/GetMax methods give the
 * area's extent, and StoreData writes the type back through the area interface. _pDisplay must be
 * set and _aVerts filled before Paint is called.
 */
#region Imports Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using System.Collections;using Microsoft.VisualBasic.CompilerServices;


using Microsoft.VisualBasic;
#endregion

namespace OBDEREL
{
  public class C123AreaContainer
	{
#region Constants 
    /// <summary>
    /// Radius in pixels of the circle drawn at (_dX,_dY) for a closed active area; its bounding box
    /// is 4 by 4 pixels.
    /// </summary>
    public const int C123AC_CIRCLE_RADIUS = 2;
    public const int C123AC_CENTER_LINE_HALF_LENGTH = 24;
    /// <summary>
    /// Half size in pixels of each diagonal of the selected-vertex cross, so the cross covers 10 by
    /// 10 pixels.
    /// </summary>
    public const int C123AC_VERTEX_LINE_HALF_LENGTH = 5;
    #endregion

    #region Variables
    public string _strName;
    public string _strType;
    /// <summary>
    /// When false, Paint must not be called with bActive true, and StoreData writes nothing.
    /// </summary>
    public bool _bReal;
    public double _dValue;
    public double _dX;
    public double _dY;
    public bool _bClosed;
    /// <summary>
    /// Element 2i holds the X and element 2i+1 the Y of vertex i.
    /// </summary>
    public ArrayList _aVerts; // ArrayList for the vertices of the area
    /// <summary>
    /// Element i belongs to the pair at 2i and 2i+1 in _aVerts, so this list holds half as many
    /// entries.
    /// </summary>
    public ArrayList _aVIndices; // ArrayList for the indexes of the vertices in the area, indexes used with File
    public Color _cActive;
    public Color _cInactive;
    /// <summary>
    /// Compared with the entries of _aVIndices, not with list positions; -1 means no vertex is
    /// marked. The constructor does not set it, so it starts at 0.
    /// </summary>
    public int _iSelectedVert;
    public UsrCtrlAreaDisplay _pDisplay;
    #endregion

    /// <summary>
    /// _bReal, _bClosed, the colours and _pDisplay keep their default values until the caller sets
    /// them.
    /// </summary>
    public C123AreaContainer()
    {
      _strName = null;
      _strType = null;
      _dValue = 0;
      _dX = 0;
      _dY = 0;
      _aVerts = new ArrayList();
      _aVIndices = new ArrayList();
    }

    /// <summary>
    /// The colour set on pPen here is still on it when the method returns.
    /// </summary>
    public void Paint(Graphics pGraph, Pen pPen, bool bActive)
    {
      int i;
      int X, Y;
      int NewX, NewY;
      double dLocX, dLocY;
      int Count;
      int Index;

      // Only a real area may be drawn as active.
      Debug.Assert(((_bReal == true)) | bActive == false);

      if(bActive == true)
      {
        pPen.Color = _cActive;
      }
      else
      {
        pPen.Color = _cInactive;
      }

      // Vertex count from the coordinate pairs; for example, 8 elements give 4 vertices.
      Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      // Reads elements 0 and 1 without a check, so an empty vertex list throws here.
      X = _pDisplay.GetGraphX(Conversions.ToDouble(_aVerts[0]));
      Y = _pDisplay.GetGraphY(Conversions.ToDouble(_aVerts[1]));
      // Each pass draws a segment from the previous screen point to vertex i, so 4 vertices give 3
      // segments before the optional closing one.
      for(i = 1; i <= Count - 1; i++)
      {
        dLocX = Conversions.ToDouble(_aVerts[i * 2]);
        dLocY = Conversions.ToDouble(_aVerts[(i * 2) + 1]);
        NewX = _pDisplay.GetGraphX(dLocX);
        NewY = _pDisplay.GetGraphY(dLocY);
        pGraph.DrawLine(pPen, X, Y, NewX, NewY);
        X = NewX;
        Y = NewY;
      }

      // The closing segment runs from the last drawn point back to the first vertex.
      if(_bClosed)
        pGraph.DrawLine(pPen, X, Y, _pDisplay.GetGraphX(Conversions.ToDouble(_aVerts[0])), _pDisplay.GetGraphY(Conversions.ToDouble(_aVerts[1])));

      if(bActive == true)
      {
        X= _pDisplay.GetGraphX(_dX);
        Y = _pDisplay.GetGraphY(_dY);

        // The centre marker uses the Cross colour class, whatever colour the area itself uses.
        pPen.Color = DEF.GetColor(eCls.Cross);

        if(_bClosed == true)
        {
          pGraph.DrawEllipse(pPen, checked(X - C123AC_CIRCLE_RADIUS), checked(Y - C123AC_CIRCLE_RADIUS), checked(C123AC_CIRCLE_RADIUS * 2), checked(C123AC_CIRCLE_RADIUS * 2));
        }
        else
        {
          pGraph.DrawLine(pPen, X, checked(Y - C123AC_CENTER_LINE_HALF_LENGTH), X, checked(Y + C123AC_CENTER_LINE_HALF_LENGTH));
        }

        // Every entry of _aVIndices equal to the selected index gets a cross drawn from its own
        // coordinate pair.
        if(_iSelectedVert >= 0)
        {
          for(i = 0; i <= Count - 1; i++)
          {
            Index = Conversions.ToInteger(_aVIndices[i]);
            if(Index == _iSelectedVert)
            {
              dLocX = Conversions.ToDouble(_aVerts[i * 2]);
              dLocY = Conversions.ToDouble(_aVerts[(i * 2) + 1]);
              X = _pDisplay.GetGraphX(dLocX);
              Y = _pDisplay.GetGraphY(dLocY);
              pPen.Color = DEF.GetColor(eCls.Err);
              pGraph.DrawLine(pPen, checked(X - C123AC_VERTEX_LINE_HALF_LENGTH), checked(Y - C123AC_VERTEX_LINE_HALF_LENGTH), checked(X + C123AC_VERTEX_LINE_HALF_LENGTH), checked(Y + C123AC_VERTEX_LINE_HALF_LENGTH));
              pGraph.DrawLine(pPen, checked(X + C123AC_VERTEX_LINE_HALF_LENGTH), checked(Y - C123AC_VERTEX_LINE_HALF_LENGTH), checked(X - C123AC_VERTEX_LINE_HALF_LENGTH), checked(Y + C123AC_VERTEX_LINE_HALF_LENGTH));
            }
          }
        }
      }
    }

    public void UpdateVertexListView(ListView lv)
    {
      lv.Items.Clear();
      int Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      // Both lists must describe the same number of vertices.
      Debug.Assert(Count == _aVIndices.Count);
      int I;
      double X;
      double Y;
      int Index;
      ListViewItem Item;
      for(I = 0; I<= Count - 1; I++)
      {
        X = Conversions.ToDouble(_aVerts[I * 2]);
        Y = Conversions.ToDouble(_aVerts[(I * 2) + 1]);
        Index = Conversions.ToInteger(_aVIndices[I]);
        Item = new ListViewItem();
        Item.Text = Index.ToString();
        Item.SubItems.Add(String.Format("{0:n3}", X));
        Item.SubItems.Add(String.Format("{0:n3}", Y));
        lv.Items.Add(Item);
      }
    }

    /// <summary>
    /// With no vertices the loop never runs and Double.MinValue is returned.
    /// </summary>
    public double GetMaxX()
    {
      double Max;
      double X;
      int Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      Max = Double.MinValue;
      int I;

      for(I = 0; I <= Count - 1; I++)
      {
        X = Conversions.ToDouble(_aVerts[I * 2]);
        if(X > Max)
          Max = X;
      }

      return Max;
    }
    /// <summary>
    /// With no vertices the loop never runs and Double.MaxValue is returned.
    /// </summary>
    public double GetMinX()
    {
      double Min;
      double X;
      int Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      Min = Double.MaxValue;
      int I;

      for(I = 0; I <= Count - 1; I++)
      {
        X = Conversions.ToDouble(_aVerts[I * 2]);
        if(X < Min)
          Min = X;
      }

      return Min;
    }
    /// <summary>
    /// Reads the odd elements; with no vertices it returns Double.MinValue.
    /// </summary>
    public double GetMaxY()
    {
      double Max;
      double Y;
      int Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      Max = Double.MinValue;
      int I ;

      for(I = 0; I <= Count - 1; I++)
      {
        Y = Conversions.ToDouble(_aVerts[(I * 2) + 1]);
        if(Y > Max)
          Max = Y;
      }

      return Max;
    }
    /// <summary>
    /// Reads the odd elements; with no vertices it returns Double.MaxValue.
    /// </summary>
    public double GetMinY()
    {
      double Min;
      double Y;
      int Count = (int)(System.Math.Round(_aVerts.Count / 2d));
      Min= Double.MaxValue;
      int I;

      for(I = 0; I <= Count - 1; I++)
      {
        Y = Conversions.ToDouble(_aVerts[(I * 2) + 1]);
        if(Y < Min)
          Min = Y;
      }

      return Min;
    }

    public void UnselectVertex()
    {
      _iSelectedVert = -1;
    }

    public void AddVertex()
    {
    }
	
    /// <summary>
    /// Writes the area type back to the area of this name.
    /// </summary>
    public void StoreData(Interop.C123YardXRXLib.I123QSectArea itfArea)
    {
      if(!_bReal)
        return;
      // Selects the area by name first, so that AreaType below reads and writes that area.
      itfArea.SetActiveArea(_strName);
      // Compares in binary mode, so a change that differs only in case is also written.
      if(Operators.CompareString(itfArea.AreaType, _strType, false) != 0)
        itfArea.AreaType = _strType;
    }
}

  /// <summary>
  /// Display colour classes of the area preview (indices of DEF.GetColor).
  /// </summary>
  internal static class eCls
  {
    public const int Cross = Def_Display_Color.CENTER;
    public const int Err = Def_Display_Color.SELECTED_VERTEX;
  }
}
