/*
 * Base list form. QueryOperation sends an empty request under the query object code, binds the
 * first returned table to the grid and sets headers from the style file; DeleteOperation sends the
 * current row's key as a one-row condition under the delete code and requeries on success. A
 * failed call returns an Exception table whose message is shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗口基类
	/// </summary>
	public class FrmList : Form
	{
		protected ToolBar toolBarBase=new ToolBar();
		protected ImageList imageListBase=new ImageList();
		protected Label TitleBar=new Label();
		protected ZENLEREX.Win.UserControl.GridQuery.GridQuery gridQuery1=new ZENLEREX.Win.UserControl.GridQuery.GridQuery();
		/// <summary>
		/// 当前行的查询条件
		/// </summary>
		protected DataTable BrowseRowQueryCondition=new DataTable("QueryCondition");
		public string BrowseQueryConditionColmnsCode;
		public string InputControlsStylesCode;
		public string ServerQueryOperationObjectCode;
		public string ServerDelOperationObjectCode;
		public DataTable QueryReturnTable;

		public FrmList()
		{
			toolBarBase.ImageList=imageListBase;
			TitleBar.Dock=DockStyle.Top;
			gridQuery1.Dock=DockStyle.Fill;
			// The Fill grid goes first because docking runs in reverse z-order, so the bars take
			// the top before the grid fills the rest.
			Controls.AddRange(new Control[]{gridQuery1,TitleBar,toolBarBase});
			// Lets F1 reach OnKeyDown while a child control has focus.
			KeyPreview=true;
		}

		/// <summary>
		/// 查询并在表格中显示
		/// </summary>
		protected void QueryOperation()
		{
			DataSet OutPut;
			if(!Execute(new AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode),out OutPut))
				return;
			QueryReturnTable=OutPut.Tables[0];
			gridQuery1.DataSource=QueryReturnTable;
			foreach(string[] Style in CommonFunction.InputControlsStyles(InputControlsStylesCode))
				gridQuery1.Cols[Style[0]].Caption=Style[1];
		}

		/// <summary>
		/// 删除当前行
		/// </summary>
		protected void DeleteOperation()
		{
			// Stops when the grid holds only fixed rows or the cursor sits on the last fixed row.
			if(gridQuery1.Rows.Count==gridQuery1.Rows.Fixed || gridQuery1.Row==gridQuery1.Rows.Fixed-1)
				return;
			UpdateBrowseRowQueryCondition();
			DataSet InPut=new AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			InPut.Tables.Add(BrowseRowQueryCondition);
			DataSet OutPut;
			bool Flag=Execute(InPut,out OutPut);
			// A DataTable belongs to one DataSet at a time, so the reused condition table is
			// removed before the next call adds it again.
			InPut.Tables.Remove(BrowseRowQueryCondition);
			if(Flag)
				QueryOperation();
		}

		private bool Execute(DataSet InPut,out DataSet OutPut)
		{
			if(StaticVariable.sZENLEREXWebService.Execute(InPut,out OutPut))
				return true;
			MessageWindow.Show(OutPut.Tables["Exception"].Rows[0]["Message"].ToString(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			return false;
		}

		/// <summary>
		/// 以当前行更新查询条件
		/// </summary>
		protected void UpdateBrowseRowQueryCondition()
		{
			BrowseRowQueryCondition.Reset();
			BrowseRowQueryCondition.Columns.Add(BrowseQueryConditionColmnsCode);
			BrowseRowQueryCondition.Rows.Add(gridQuery1[gridQuery1.Row,BrowseQueryConditionColmnsCode]);
		}

		/// <summary>
		/// F1 显示帮助：各按钮的功能
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode==Keys.F1)
			{
				string Help=string.Empty;
				// Buttons without a Tag are skipped; each line is text, two spaces, tooltip.
				foreach(ToolBarButton Button in toolBarBase.Buttons)
					if(Button.Tag!=null)
						Help+=Button.Text+"  "+Button.ToolTipText+"\n";
				MessageWindow.Show(Help,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			base.OnKeyDown(e);
		}
	}
}
