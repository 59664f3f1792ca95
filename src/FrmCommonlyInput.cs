/*
 * Base form for editing one record. OnLoad builds a label and text box for each style row and
 * keeps the boxes in Inputs in file order. The protected helpers check required fields, copy
 * trimmed input into a request table named MainTableName, fill input from a reply's first row and
 * build a one-row query condition. OperationState clears or locks the boxes and raises
 * OperationStateChange.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl.XPButton;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 输入窗口基类
	/// </summary>
	public class FrmCommonlyInput : Form
	{
		protected XPButton SaveButton=new XPButton();
		protected XPButton CancelOperationButton=new XPButton();
		public string InputControlsStylesCode;
		/// <summary>
		/// 查询条件的字段
		/// </summary>
		public string QueryConditionObjectCode;
		public string ServerInsertOperationObjectCode;
		public string ServerQueryOperationObjectCode;
		public string ServerUpdateOperationObjectCode;
		public bool Copy;
		/// <summary>
		/// 列表的数据，保存后更新
		/// </summary>
		public DataTable QueryData;
		public DataTable QueryCondition;
		public event EventHandler OperationStateChange;
		/// <summary>
		/// Starts at 0, which is C_BROWSE, so boxes built by OnLoad are read-only until a state is
		/// set.
		/// </summary>
		private int operationState;
		private List<TextBox> Inputs=new List<TextBox>();

		public FrmCommonlyInput()
		{
			SaveButton.Text="保存";
			CancelOperationButton.Text="取消";
			Controls.AddRange(new Control[]{SaveButton,CancelOperationButton});
		}

		/// <summary>
		/// 操作状态：新增时清空输入，浏览时只读
		/// </summary>
		public int OperationState
		{
			get { return operationState; }
			set
			{
				operationState=value;
				foreach(TextBox Input in Inputs)
				{
					if(value==(int)C_AddState.C_INSERT)
						Input.Text=string.Empty;
					Input.ReadOnly=value==(int)C_AddState.C_BROWSE;
				}
				if(OperationStateChange!=null)
					OperationStateChange(this,EventArgs.Empty);
			}
		}

		public bool IsAllowOperation
		{
			get { return SaveButton.Enabled; }
			set { SaveButton.Enabled=value; }
		}

		/// <summary>
		/// 主表名：操作对象编码中的表名
		/// </summary>
		public string MainTableName
		{
			// "Dev_ChangeMode_QueryOne" gives "Dev_ChangeMode"; a code with no underscore makes
			// Substring throw.
			get { return ServerQueryOperationObjectCode.Substring(0,ServerQueryOperationObjectCode.LastIndexOf('_')); }
		}

		protected override void OnLoad(EventArgs e)
		{
			foreach(string[] Style in CommonFunction.InputControlsStyles(InputControlsStylesCode))
			{
				Label Caption=new Label();
				Caption.Text=Style[1];
				// Row n puts the label at y 60+30n and its box at 57+30n; Inputs.Count is read
				// before Add, so n starts at 0.
				Caption.Location=new Point(20,60+Inputs.Count*30);
				TextBox Input=new TextBox();
				Input.Name=Style[0];
				Input.Tag=Style;
				Input.Bounds=new Rectangle(130,57+Inputs.Count*30,250,20);
				Input.ReadOnly=OperationState==(int)C_AddState.C_BROWSE;
				Controls.AddRange(new Control[]{Caption,Input});
				Inputs.Add(Input);
			}
			base.OnLoad(e);
		}

		/// <summary>
		/// 必填项不能为空
		/// </summary>
		protected bool CommonlyInputDataValidity()
		{
			foreach(TextBox Input in Inputs)
			{
				string[] Style=(string[])Input.Tag;
				// Only the flag "1" means required; blanks count as empty, and the first failing
				// box in file order gets the message and focus.
				if(Style[2]=="1" && Input.Text.Trim()==string.Empty)
				{
					MessageWindow.Show(Style[1]+"不能为空！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
					Input.Focus();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 把输入加入请求数据集的主表
		/// </summary>
		protected void CommonlyInputGetData(DataSet ds)
		{
			// A second table of this name in the same DataSet throws, so call once per request;
			// columns are strings in Inputs order.
			DataTable Table=ds.Tables.Add(MainTableName);
			foreach(TextBox Input in Inputs)
				Table.Columns.Add(Input.Name);
			Table.Rows.Add(Inputs.ConvertAll(Input=>Input.Text.Trim()).ToArray());
		}

		/// <summary>
		/// 显示查询到的记录
		/// </summary>
		protected void CommonlyInputBrowseData(DataSet ds)
		{
			// Needs at least one row and a column for every input name; DBNull shows as an empty
			// string.
			DataRow Row=ds.Tables[MainTableName].Rows[0];
			foreach(TextBox Input in Inputs)
				Input.Text=Row[Input.Name].ToString();
		}

		/// <summary>
		/// 以输入的条件字段更新查询条件
		/// </summary>
		protected void UpdateQueryCondition()
		{
			QueryCondition=new DataTable("QueryCondition");
			QueryCondition.Columns.Add(QueryConditionObjectCode);
			// Controls must hold a control named after the condition field, or the null lookup
			// throws.
			QueryCondition.Rows.Add(Controls[QueryConditionObjectCode].Text.Trim());
		}

		/// <summary>
		/// 替换或加入列表中键相同的行
		/// </summary>
		protected void UpdateQueryData(DataTable Table)
		{
			// Rows replace those with the same key only when QueryData has a primary key;
			// otherwise Merge appends them.
			QueryData.Merge(Table);
		}
	}
}
