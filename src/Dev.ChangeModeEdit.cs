/*
 * Edits a single change-mode record: the caller sets OperationState, and for existing records also
 * QueryCondition, Copy and QueryData, before showing the form. On load in browse or update state,
 * or when copying, the record is fetched by the single-record query and shown in the input
 * controls. Save validates the input and fills an insert or update request according to the state,
 * then sends it through the web service. On success it re-queries the record and passes the result
 * to UpdateQueryData, so the caller's list table shows the saved row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl.GridQuery;
using ZENLEREX.Win.UserControl.XPButton;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// Dev_ChangeModeEdit 的摘要说明。
	/// </summary>
	public class Dev_ChangeModeEdit : FrmCommonlyInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public Dev_ChangeModeEdit()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only when called through Dispose(); a finalizer call passes false,
			// so the designer components are not touched then.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.CancelOperationButton.Location = new System.Drawing.Point(303, 14);
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			this.SaveButton.Location = new System.Drawing.Point(221, 14);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(410, 271);
			this.InputControlsStylesCode = "Dev_ChangeModeEdit";
			this.Name = "Dev_ChangeModeEdit";
			this.QueryConditionObjectCode = "ChangeModeCode";
			this.ServerInsertOperationObjectCode = "Dev_ChangeMode_Insert";
			this.ServerQueryOperationObjectCode = "Dev_ChangeMode_QueryOne";
			this.ServerUpdateOperationObjectCode = "Dev_ChangeMode_Update";
			this.Text = "FrmCommonlyInput---新增";
			this.OperationStateChange += new System.EventHandler(this.Dev_ChangeModeEdit_OperationStateChange);
			this.Load += new System.EventHandler(this.Dev_ChangeModeEdit_Load);

		}
		#endregion

		
		/// <summary>
		/// 保存操作
		/// </summary>
		private bool SaveOperation()
		{
			bool Flag=false;
			DataSet ds=null;
			// Validation failure stops before any request is built or sent.
			if(!CommonlyInputDataValidity())
			{
				return false;
			}
			// The request is created from the insert or update object code for the current state,
			// then filled from the input controls.
			if(OperationState==(int)C_AddState.C_INSERT)
			{
				ds=new AccessDataSet().CreatInDataSet(ServerInsertOperationObjectCode);
				CommonlyInputGetData(ds);
			}
			if(OperationState==(int)C_AddState.C_UPDATE)
			{
				ds=new AccessDataSet().CreatInDataSet(ServerUpdateOperationObjectCode);
				CommonlyInputGetData(ds);
			}
			DataSet OutPutDataSet;
			if(StaticVariable.sZENLEREXWebService.Execute(ds,out OutPutDataSet))
			{
                // QueryData is the list form's table, set by the caller; a form opened without it
                // skips the refresh.
                if (QueryData != null)
				{
					UpdateQueryCondition();
					DataSet QueryDataSet;
					if(QueryOperation(ServerQueryOperationObjectCode,out QueryDataSet))
						UpdateQueryData(QueryDataSet.Tables[MainTableName]);
				}
				Flag=true;
				MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
			{
				// A failed call reports the text from the first row of the returned Exception
				// table.
				MessageWindow.Show(OutPutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			return Flag;
		}
		
		/// <summary>
		/// 浏览操作
		/// </summary>
		private bool BrowseOperation()
		{
			DataSet QueryDataSet;
			if(QueryOperation(ServerQueryOperationObjectCode,out QueryDataSet))
			{
				// A query that succeeds but returns no rows means the record is gone; false here
				// makes the load handler clear IsAllowOperation.
				if(QueryDataSet.Tables[MainTableName].Rows.Count==0)
				{
					MessageWindow.Show("当前记录已被删除！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				CommonlyInputBrowseData(QueryDataSet);
				return true;
			}
			return false;
		}
		/// <summary>
		/// 查询操作
		/// </summary>
		/// <param name="ObjectCode"></param>
		/// <param name="OutDataSet"></param>
		/// <returns></returns>
		private bool QueryOperation(string ObjectCode,out DataSet OutDataSet)
		{
			DataSet InPutDataSet=new AccessDataSet().CreatInDataSet(ObjectCode);
			// The shared QueryCondition table is added only for this call and removed on both
			// paths before disposal, because a DataTable can belong to only one DataSet at a time.
			InPutDataSet.Tables.Add(QueryCondition);
			if(StaticVariable.sZENLEREXWebService.Execute(InPutDataSet,out OutDataSet))
			{
				InPutDataSet.Tables.Remove("QueryCondition");
				InPutDataSet.Dispose();
				return true;
			}
			InPutDataSet.Tables.Remove("QueryCondition");
			InPutDataSet.Dispose();
			MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			
			return false;
		}
		private void Dev_ChangeModeEdit_Load(object sender, System.EventArgs e)
		{
			// In copy mode the state is insert, so the Copy check is what loads the source record
			// into the form.
			if((OperationState==(int)C_AddState.C_BROWSE)||(OperationState==(int)C_AddState.C_UPDATE)||Copy==true)
			{
				if(BrowseOperation()==false)
					IsAllowOperation=false;
			}
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// After a successful insert the form stays open and the insert state is assigned
			// again; any other state closes the form.
			if(SaveOperation())
				if(OperationState==(int)C_AddState.C_INSERT)
					OperationState=(int)C_AddState.C_INSERT;
				else
					Close();
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void Dev_ChangeModeEdit_OperationStateChange(object sender, System.EventArgs e)
		{
			// The browse state is read-only, so saving is disabled.
			if(OperationState==(int)C_AddState.C_BROWSE)
			{
				this.SaveButton.Enabled=false;
			}
		}
	}
}
