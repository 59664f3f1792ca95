// 替身：C1FlexGrid 表格控件无法获得，此处以 Windows 窗体的 DataGridView 实现调用到的成员。
// 行号从固定行（表头）算起。
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public class C1FlexGrid : DataGridView
	{
		public C1FlexGrid()
		{
			AllowUserToAddRows=false;
			Rows=new RowCollection(this);
			Cols=new ColumnCollection(this);
		}

		public new RowCollection Rows;
		public ColumnCollection Cols;

		/// <summary>
		/// 当前行，没有数据行时为最后一个固定行
		/// </summary>
		public int Row
		{
			get { return CurrentCell==null ? Rows.Fixed-1 : CurrentCell.RowIndex+Rows.Fixed; }
		}

		public object this[int Row,string Col]
		{
			get { return base[Col,Row-Rows.Fixed].Value; }
		}

		public class RowCollection
		{
			private C1FlexGrid Grid;
			public RowCollection(C1FlexGrid Grid)
			{
				this.Grid=Grid;
			}
			public int Fixed
			{
				// Always 1 and cannot be set here, unlike C1FlexGrid, where Rows.Fixed is
				// settable.
				get { return 1; }
			}
			public int Count
			{
				get { return Grid.RowCount+Fixed; }
				set { if(Grid.DataSource==null && Grid.ColumnCount>0) Grid.RowCount=value-Fixed; }
			}
		}

		public class ColumnCollection
		{
			private C1FlexGrid Grid;
			public ColumnCollection(C1FlexGrid Grid)
			{
				this.Grid=Grid;
			}
			public Column this[string Name]
			{
				get { return new Column(Grid.Columns[Name]); }
			}
		}

		public class Column
		{
			private DataGridViewColumn GridColumn;
			public Column(DataGridViewColumn GridColumn)
			{
				this.GridColumn=GridColumn;
			}
			public string Caption
			{
				get { return GridColumn.HeaderText; }
				set { GridColumn.HeaderText=value; }
			}
		}
	}
}
