/*
 * Loads four grid settings for inserting several cross sections from stored defaults when
 * constructed. ShowDialog passes them to a grid dialog. On OK, it writes the edited values both to
 * the ComManager's IQSectMultiInsert object and back to the defaults store. The fields keep the
 * last accepted values, so a later ShowDialog starts from them. Cancelling leaves the fields, the
 * defaults and IQSectMultiInsert untouched.
 */
using System;
using System.Windows.Forms;

namespace WELBEBEX
{
	public class C123DA66IMPORT
	{
		/// <summary>
		/// Shared with the dialog and target of the accepted values.
		/// </summary>
		ComManager m_pComMgr;
		C123Defaults m_Default;
		bool m_bFillRowsFirst;
		Int16 m_iMaxRowsCols;
		double m_dRowDistance;
		double m_dColumnDistance;

		public C123DA66IMPORT(ComManager pComMgr)
		{
			m_pComMgr = pComMgr;

			m_Default = new C123Defaults();
			m_Default.Key = CDlg123QS_.C123_QSECT_REG_KEY;

			m_bFillRowsFirst = m_Default.Boolean(CDlg123QS_.C123_RN_QSECT_MI_FILL_ROWS_FIRST);
			m_iMaxRowsCols = (Int16)m_Default.Int(CDlg123QS_.C123_RN_QSECT_MI_MAX_ROW_COLUMN);
			m_dRowDistance = m_Default.Double(CDlg123QS_.C123_RN_QSECT_MI_ROW_DISTANCE);
			m_dColumnDistance = m_Default.Double(CDlg123QS_.C123_RN_QSECT_MI_COLUMN_DISTANCE);			
		}

		public DialogResult ShowDialog()
		{
			CDlg123QS_Grid Dlg = new CDlg123QS_Grid(m_pComMgr, m_bFillRowsFirst, m_iMaxRowsCols, m_dRowDistance, m_dColumnDistance);
			DialogResult retVal = Dlg.ShowDialog();
			
			if(retVal == DialogResult.OK)
			{
				Dlg.GetData(out m_bFillRowsFirst, out m_iMaxRowsCols, out m_dRowDistance, out m_dColumnDistance);
				// FillRowsFirst takes an Int16 flag, so true becomes 1 and false becomes 0.
				m_pComMgr.IQSectMultiInsert.FillRowsFirst = (Int16)(m_bFillRowsFirst == true ? 1 : 0);
				m_Default.SetBoolean(CDlg123QS_.C123_RN_QSECT_MI_FILL_ROWS_FIRST, m_bFillRowsFirst);				
				m_pComMgr.IQSectMultiInsert.RowColSize = m_iMaxRowsCols;
				m_Default.SetInteger(CDlg123QS_.C123_RN_QSECT_MI_MAX_ROW_COLUMN, m_iMaxRowsCols);
				m_pComMgr.IQSectMultiInsert.RowDistance = m_dRowDistance;
				m_Default.SetDouble(CDlg123QS_.C123_RN_QSECT_MI_ROW_DISTANCE, m_dRowDistance);
				m_pComMgr.IQSectMultiInsert.ColumnDistance = m_dColumnDistance;
				m_Default.SetDouble(CDlg123QS_.C123_RN_QSECT_MI_COLUMN_DISTANCE, m_dColumnDistance);
			}

			return retVal;
		}
	}
}
