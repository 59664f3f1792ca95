/*
 * A plain button subclass and a query grid that starts read-only with full-row selection.
 */
namespace ZENLEREX.Win.UserControl.XPButton
{
	/// <summary>
	/// 按钮
	/// </summary>
	public class XPButton : System.Windows.Forms.Button
	{
	}
}

namespace ZENLEREX.Win.UserControl.GridQuery
{
	/// <summary>
	/// 查询表格
	/// </summary>
	public class GridQuery : C1.Win.C1FlexGrid.C1FlexGrid
	{
		public GridQuery()
		{
			ReadOnly=true;
			SelectionMode=System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		}
	}
}
