/*
 * Lists change-mode records in a grid and runs the query-all operation on load and on Refresh.
 * Toolbar clicks are dispatched by each button's Tag string, and F5, F3 and Ctrl+C mirror the add,
 * update and copy buttons; every action first passes SecurityOperation. Add, copy, update and
 * browse open Dev_ChangeModeEdit as a modal dialog, passing the list's table and, except for add,
 * the selected row's condition. Rows whose FixedFlag column is true cannot be updated or deleted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.UserControl.GridQuery;
using ZENLEREX.Win.UserControl.XPButton;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Client.Dev
{
	/// <summary>
	/// Dev_ChangeModeList 的摘要说明。
	/// </summary>
	public class Dev_ChangeModeList : ZENLEREX.Win.Frm.FrmList
	{
		/// <summary>
		/// The Tag set on each button in InitializeComponent is the key used by the click switch
		/// and by the permission check.
		/// </summary>
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		// 必需的设计器变量。
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public Dev_ChangeModeList()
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
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Dev_ChangeModeList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridBaseSetQuery_DoubleClick);
			// 
			// toolBarBase
			//
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                            this.BrowseButton,
                                                                                            this.CopyButton,
																							this.AddButton,
																							this.UpdateButton,
																							this.DelButton,
																							this.toolBarButton5,
																							this.RefreshButton,
																							this.toolBarButton4,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.BaseSettoolBar_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// CopyButton
			//
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag="CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag="AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一条记录(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag="UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag="DelButton";
			this.DelButton.Text = "删除";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag="RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// toolBarButton4
			//
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag="SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag="ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag="BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
			// 
			// Dev_ChangeModeList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "ChangeModeCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "Dev_ChangeModeList";
			this.Name = "Dev_ChangeModeList";
			this.ServerDelOperationObjectCode = "Dev_ChangeMode_Delete";
			this.ServerQueryOperationObjectCode = "Dev_ChangeMode_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Dev_ChangeModeList_KeyDown);
			this.Load += new System.EventHandler(this.Dev_ChangeModeList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();

		}
		#endregion
		#region 新增操作
		/// <summary>
		/// A new record needs no query condition; the list table is passed so the dialog can add
		/// the saved row to it.
		/// </summary>
		private void AddRowOperation()
		{
			Dev_ChangeModeEdit Form=new Dev_ChangeModeEdit();
			Form.QueryData=QueryReturnTable;
			Form.OperationState=(int)C_AddState.C_INSERT;
			Form.ShowDialog();
			Form.Dispose();
		}
		#endregion
		#region 浏览操作
		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			// Nothing is selected when the grid holds only fixed header rows, for example Count 1
			// with Fixed 1, or when the cursor is on the last header row.
			if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
				return;

			if(OperationState==(int)C_AddState.C_UPDATE)
			{
				// Code 2 picks the cannot-modify message; browse and copy skip the fixed-row
				// check.
				if(!ValiCheck(2))
					return;
			}
			// The condition is rebuilt from the current row before it is handed to the dialog.
			UpdateBrowseRowQueryCondition();
			Dev_ChangeModeEdit Form=new Dev_ChangeModeEdit();
			Form.Copy=Copy;
			Form.QueryCondition=BrowseRowQueryCondition;
			Form.OperationState=OperationState;
			Form.QueryData=QueryReturnTable;
			Form.ShowDialog();
			Form.Dispose();
		}
		#endregion
		#region 删除按钮操作
		private void DeleteButtonOperation()
		{
			// Code 1 picks the cannot-delete message.
			if(!ValiCheck(1))
				return;
			DeleteOperation();
		}
		#endregion
		#region 窗口加载事件
		private void Dev_ChangeModeList_Load(object sender, System.EventArgs e)
		{
			QueryOperation();
		}
		#endregion

		
		#region 双击表格操作
		private void gridBaseSetQuery_DoubleClick(object sender, System.EventArgs e)
		{
			BrowseRowOperation((int)C_AddState.C_BROWSE,false);
		}
		#endregion

		#region 按钮操作
		private void BaseSettoolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons have no Tag and are ignored.
			if(e.Button.Tag==null)
				return;
			if(!SecurityOperation(sender,e.Button.Tag.ToString()))
				return;
			switch(e.Button.Tag.ToString())
			{
				case "CopyButton":
					BrowseRowOperation((int)C_AddState.C_INSERT,true);
					break;
				case "AddButton":
					AddRowOperation();
					break;
				case "UpdateButton":
					BrowseRowOperation((int)C_AddState.C_UPDATE,false);
					break;
				case "BrowseButton":
					BrowseRowOperation((int)C_AddState.C_BROWSE,false);
					break;
				case "DelButton":
					DeleteButtonOperation();
					break;
				case "RefreshButton":
					QueryOperation();
					break;
				case "SysHelpButton":
					// Help is raised by passing F1 to the window's key handling instead of opening it directly.
					OnKeyDown(new KeyEventArgs(Keys.F1));
					break;
				case "ExitButton":
					Close();
					break;
			}
		}
		#endregion

		#region 快捷按钮操作
		private void Dev_ChangeModeList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F5:
					// Shortcuts honor the button's Enabled state and the same permission check as
					// the toolbar.
					if(AddButton.Enabled)
					{
						if(!SecurityOperation(sender,AddButton.Tag.ToString()))
							return;
						AddRowOperation();
					}
					break;
				case Keys.F3:
					if(UpdateButton.Enabled)
					{
						if(!SecurityOperation(sender,UpdateButton.Tag.ToString()))
							return;
						BrowseRowOperation((int)C_AddState.C_UPDATE,false);
					}
					break;
				case Keys.C:
					// Plain C is ignored; ModifierKeys reads the keys held at this moment.
					if((ModifierKeys & Keys.Control)==Keys.Control)
					{
						if(CopyButton.Enabled)
						{
							if(!SecurityOperation(sender,CopyButton.Tag.ToString()))
								return;
							BrowseRowOperation((int)C_AddState.C_INSERT,true);
						}
					}
					break;
				case Keys.F4:
					break;
			}
		}
		#endregion

		#region 权限控制
		private bool SecurityOperation(object sender,string KeyString)
		{
			// An empty key needs no permission.
			if(KeyString.Trim()=="")
				return true;
			// All guarded actions share one permission code.
			string Tag="Dev_ChangeMode_Edit";
			switch(KeyString)
			{
				case "CopyButton":
					return CommonFunction.Security(Tag);
				case "AddButton":
					return CommonFunction.Security(Tag);
				case "UpdateButton":
					// With no data row selected the check is skipped and true returned, so no
					// permission call is made.
					if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
						return true;
					return CommonFunction.Security(Tag);
				case "DelButton":
					if(this.gridQuery1.Rows.Count==this.gridQuery1.Rows.Fixed || this.gridQuery1.Row==this.gridQuery1.Rows.Fixed-1)
						return true;
					return CommonFunction.Security(Tag);
				default:
					return true;
			}
		}
		private bool ValiCheck(int OperFlag)
		{
			// Header rows are not checked; for a data row, FixedFlag text that parses as true
			// blocks the action, and other text makes bool.Parse throw.
			if(this.gridQuery1.Row>=this.gridQuery1.Rows.Fixed)
			{
				string Mess=string.Empty;
				if(OperFlag==1)
					Mess="系统预设固定项目不能删除！";
				else
					Mess="系统预设固定项目不能修改！";
				if(bool.Parse(this.gridQuery1[this.gridQuery1.Row,"FixedFlag"].ToString()))
				{
					MessageWindow.Show(Mess,StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}
		#endregion
	
	}
}
