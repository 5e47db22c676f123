/*
 * Rows for a station/value list are ListViewItems that also carry a chain index, a station and a
 * value. Each subclass's Set stores the data and, when asked, calls SetText. SetText writes the
 * station, formatted with ComManager.StationMask, as the row text and the overridden ValueString
 * into the second column. Cross-slope values are shown multiplied by 100. Width rows also hold a
 * connection type and an error flag.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WELBEBEX
{
    [ComVisible(false)]
    public class CRoadVertexItem : ListViewItem
    {
        // member variables

        protected short m_iIndex;
        /// <summary>
        /// These fields are assigned only through a subclass's Set. The public properties are
        /// read-only.
        /// </summary>
        protected double m_dStation;
        protected double m_dValue;


        public CRoadVertexItem()
            : base()
        {
        }


        /// <summary>
        /// Writes the station as the row text and the value into the second column; calling Set
        /// again with bUpdateListView true on a filled row replaces the value.
        /// </summary>
        protected void SetText()
        {
            Text = StationString;
            // The first call adds the second-column subitem; later calls overwrite it.
            if(SubItems.Count > 1)
                SubItems[1].Text = ValueString;
            else
                SubItems.Add(ValueString);
        }


        public short ChainIndex
        {
            get { return m_iIndex; }
        }


        public double Station
        {
            get { return m_dStation; }
        }


        public string StationString
        {
            get { return m_dStation.ToString(ComManager.StationMask); }
        }


        public double Value
        {
            get { return m_dValue; }
        }


        public virtual string ValueString
        {
            get { return m_dValue.ToString(); }
        }
    }


    [ComVisible(false)]
    public class CRoadCrossSlopeItem : CRoadVertexItem
    {
        public void Set(short iIndex, double dStation, double dValue, bool bUpdateListView)
        {
            m_iIndex = iIndex;
            m_dStation = dStation;
            m_dValue = dValue;

            // With bUpdateListView false only the fields change, and the row keeps showing its
            // previous strings until SetText runs.
            if(bUpdateListView)
            {
                SetText();
            }
            
        }


        public override string ValueString
        {
            // A stored 0.025 is shown as 2.5, formatted with SlopeMask.
            get { return (m_dValue * 100.0).ToString(ComManager.SlopeMask); }
        }
    }


    [ComVisible(false)]
    public class CRoadWidthItem : CRoadVertexItem
    {
        // members

        private ERoadWidthConnType m_eType;
        private bool m_bError;


        public void Set(short iIndex, double dStation, double dWidth, ERoadWidthConnType eType, bool bError, bool bUpdateListView)
        {
            m_iIndex = iIndex;
            m_dStation = dStation;
            m_dValue = dWidth;
            m_eType = eType;
            m_bError = bError;
            
            if(bUpdateListView)
            {
                SetText();
            }
        }


        public override string ValueString
        {
            get { return m_dValue.ToString(ComManager.WidthMask); }
        }



        public ERoadWidthConnType ConnType
        {
            get { return m_eType; }
            // Changing the type does not touch the row text, which shows only the station and the
            // width.
            set { m_eType = value; }
        }


        public bool Error
        {
            get { return m_bError; }
        }

    }
}
