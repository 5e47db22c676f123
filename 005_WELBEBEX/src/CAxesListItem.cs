/*
 * Holds one entry of the axes list box. It keeps the axis data index used to activate the axis and
 * the sort index that fixes its place in the list. Its description is editable and is what the
 * list box shows through ToString.
 */
using System;

namespace WELBEBEX
{
    class CAxesListItem
  {
    private Int16 m_iAxDataIndex;
    private Int32 m_iSortIndex;
    private String m_sDescription;

    public CAxesListItem(Int16 iIndex, Int32 iSortIndex, String sDescription)
    {
      this.m_iAxDataIndex = iIndex;
      this.m_iSortIndex = iSortIndex;
      this.m_sDescription = sDescription;
    }

    public Int16 AxisDataIndex
    {
      get { return m_iAxDataIndex; }
    }

    public Int32 SortIndex
    {
      get { return m_iSortIndex; }
    }

    public String Description
    {
      get { return m_sDescription; }
      set { m_sDescription = value; }
    }

    public override string ToString()
    {
      return m_sDescription;
    }
  }
}
