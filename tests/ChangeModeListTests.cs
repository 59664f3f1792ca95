/*
 * xUnit tests that drive the change-mode list form in-process. Each test copies Data.xml to a temp
 * file, points the shared service and settings at it, shows the list, and reaches its hidden grid,
 * toolbar and handlers by reflection. Drive serves the modal windows an operation opens: it
 * records and closes message boxes and hands the edit form scripted steps. Results are checked on
 * the grid and by rereading the file; parallel runs are off because all tests share
 * StaticVariable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Dev;
using ZENLEREX.Win.Common;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

namespace ZENLEREX.Client.Tests
{
	public class ChangeModeListTests : IDisposable
	{
		private const BindingFlags Hidden=BindingFlags.NonPublic|BindingFlags.Instance;
		/// <summary>
		/// GetTempFileName creates the file, so the copy in the constructor must overwrite it.
		/// </summary>
		private string DataFile=Path.GetTempFileName();
		private List<string> Messages=new List<string>();
		private Dev_ChangeModeList List;
		private DataGridView Grid;

		public ChangeModeListTests()
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"Data.xml"),DataFile,true);
			StaticVariable.sZENLEREXWebService=new ZENLEREXWebService(DataFile);
			StaticVariable.MessageBoxTitle="提示";
			StaticVariable.UserRights="Dev_ChangeMode_Edit";
			List=new Dev_ChangeModeList();
			List.Show();
			// Used through its DataGridView base, so row indexes in these tests count data rows
			// only, from 0.
			Grid=(DataGridView)typeof(Dev_ChangeModeList).GetField("gridQuery1",Hidden).GetValue(List);
		}

		public void Dispose()
		{
			List.Dispose();
			File.Delete(DataFile);
		}

		/// <summary>
		/// 执行操作，期间依次以各步骤操作弹出的编辑窗口，并记录、关闭消息窗口
		/// </summary>
		private void Drive(Action Operation,params Action<Dev_ChangeModeEdit>[] Steps)
		{
			// Each time the edit form is on top and idle, the next step runs; once steps run out,
			// "open" is recorded and the form is closed, so "open" means it was still open after
			// the last step.
			int Next=0;
			bool Busy=false;
			// A Windows Forms timer ticks on the UI thread and keeps ticking inside modal dialogs,
			// which pump messages while Operation waits.
			Timer Timer=new Timer();
			Timer.Interval=50;
			Timer.Tick+=delegate
			{
				// Any top form that is neither the edit form nor the list is treated as a message
				// box; its text comes from a private msgbox_text field, or null if the type has
				// none.
				Form Top=Application.OpenForms[Application.OpenForms.Count-1];
				Dev_ChangeModeEdit Edit=Top as Dev_ChangeModeEdit;
				if(Edit==null && Top!=List)
				{
					Messages.Add((string)Top.GetType().GetField("msgbox_text",Hidden)?.GetValue(Top));
					Top.Close();
				}
				else if(Edit!=null && !Busy)
				{
					// 步骤在计时器事件之外执行，其中弹出的消息窗口才能被关闭
					Busy=true;
					Edit.BeginInvoke((MethodInvoker)delegate
					{
						try
						{
							if(Next<Steps.Length)
								Steps[Next++](Edit);
							else
							{
								Messages.Add("open");
								Edit.Close();
							}
						}
						finally
						{
							// Cleared even when a step throws, so later ticks are not blocked.
							Busy=false;
						}
					});
				}
			};
			Timer.Start();
			Operation();
			Timer.Stop();
		}

		private void Click(string Tag)
		{
			ToolBar Bar=(ToolBar)typeof(Dev_ChangeModeList).GetField("toolBarBase",Hidden).GetValue(List);
			// Clicks every button whose Tag equals the string, through the same OnButtonClick a
			// real click uses; no match does nothing.
			foreach(ToolBarButton Button in Bar.Buttons)
				if(Tag.Equals(Button.Tag))
					typeof(ToolBar).GetMethod("OnButtonClick",Hidden).Invoke(Bar,new object[]{new ToolBarButtonClickEventArgs(Button)});
		}

		private void Key(Keys Key)
		{
			// Runs the list's key handling directly, without needing focus.
			typeof(Control).GetMethod("OnKeyDown",Hidden).Invoke(List,new object[]{new KeyEventArgs(Key)});
		}

		private static TextBox Input(Form Edit,string Name)
		{
			return (TextBox)Edit.Controls[Name];
		}

		private static void Save(Form Edit)
		{
			((Button)Edit.Controls["SaveButton"]).PerformClick();
		}

		/// <summary>
		/// Rereads the file to see what was written; Rows.Find on the result works only if the
		/// file's schema defines a primary key.
		/// </summary>
		private DataTable Stored()
		{
			DataSet Data=new DataSet();
			Data.ReadXml(DataFile);
			return Data.Tables["Dev_ChangeMode"];
		}

		private string Cell(int Row,string Column)
		{
			return Grid[Column,Row].Value.ToString();
		}

		[Fact]
		public void StartShowsStoredRows()
		{
			Assert.Equal(4,Grid.RowCount);
			Assert.Equal("编码",Grid.Columns["ChangeModeCode"].HeaderText);
			Assert.Equal("调拨",Cell(1,"ChangeModeName"));
		}

		[Fact]
		public void RefreshQueriesAgain()
		{
			// Inserted straight through the service, so only a requery can show it as the fifth
			// row.
			DataSet InPut=new AccessDataSet().CreatInDataSet("Dev_ChangeMode_Insert");
			InPut.Tables.Add("Dev_ChangeMode").Columns.Add("ChangeModeCode");
			InPut.Tables[0].Rows.Add("09");
			DataSet OutPut;
			StaticVariable.sZENLEREXWebService.Execute(InPut,out OutPut);
			Click("RefreshButton");
			Assert.Equal("09",Cell(4,"ChangeModeCode"));
		}

		[Fact]
		public void AddInsertsAndStaysOpenCleared()
		{
			string Code=null;
			Form Dialog=null;
			// Step one saves; the add form stays open, so step two sees the cleared code, and
			// Drive then records "open" and closes it.
			Drive(()=>Key(Keys.F5),Edit=>{Input(Edit,"ChangeModeCode").Text="05";Input(Edit,"ChangeModeName").Text="报废";Save(Edit);},Edit=>{Code=Input(Edit,"ChangeModeCode").Text;Dialog=Edit;});
			Assert.Equal(new[]{"保存完毕！","open"},Messages);
			Assert.True(Dialog.IsDisposed);
			Assert.Equal("",Code);
			Assert.Equal("报废",Cell(4,"ChangeModeName"));
			Assert.Equal("False",Cell(4,"FixedFlag"));
			Assert.Equal("报废",Stored().Rows.Find("05")["ChangeModeName"]);
		}

		[Fact]
		public void CopyInsertsTheCurrentRowUnderANewCode()
		{
			Grid.CurrentCell=Grid[0,2];
			Drive(()=>Click("CopyButton"),Edit=>{Input(Edit,"ChangeModeCode").Text="06";Save(Edit);});
			Assert.Equal("捐赠",Stored().Rows.Find("06")["ChangeModeName"]);
			Assert.Equal("06",Cell(4,"ChangeModeCode"));
		}

		[Fact]
		public void UpdateSavesShowsAndCloses()
		{
			Form Dialog=null;
			Grid.CurrentCell=Grid[0,2];
			// After an update the form closes itself, so no "open" is recorded.
			Drive(()=>Key(Keys.F3),Edit=>{Input(Edit,"ChangeModeName").Text="受赠";Dialog=Edit;Save(Edit);});
			Assert.Equal(new[]{"保存完毕！"},Messages);
			Assert.True(Dialog.IsDisposed);
			Assert.Equal("受赠",Cell(2,"ChangeModeName"));
			Assert.Equal("受赠",Stored().Rows.Find("03")["ChangeModeName"]);
		}

		[Fact]
		public void BrowseIsReadOnly()
		{
			string Name=null;
			bool ReadOnly=false,CanSave=true;
			Grid.CurrentCell=Grid[0,0];
			// Double-clicking the grid opens the current row in browse mode.
			Drive(()=>typeof(Control).GetMethod("OnDoubleClick",Hidden).Invoke(Grid,new object[]{EventArgs.Empty}),Edit=>{Name=Input(Edit,"ChangeModeName").Text;ReadOnly=Input(Edit,"ChangeModeName").ReadOnly;CanSave=Edit.Controls["SaveButton"].Enabled;});
			Assert.Equal("购置",Name);
			Assert.True(ReadOnly);
			Assert.False(CanSave);
		}

		[Fact]
		public void DeleteRemovesTheCurrentRow()
		{
			Grid.CurrentCell=Grid[0,3];
			Drive(()=>Click("DelButton"));
			Assert.Equal(3,Grid.RowCount);
			Assert.Null(Stored().Rows.Find("04"));
		}

		[Fact]
		public void HelpListsTheButtons()
		{
			Drive(()=>Click("SysHelpButton"));
			Assert.Contains("新增  新增一条记录(F5)",Messages[0]);
		}

		[Fact]
		public void ExitClosesTheWindow()
		{
			Click("ExitButton");
			Assert.True(List.IsDisposed);
		}

		[Fact]
		public void EmptyRequiredFieldIsRefused()
		{
			Drive(()=>Click("AddButton"),Save);
			Assert.Equal(new[]{"编码不能为空！","open"},Messages);
			Assert.Equal(4,Stored().Rows.Count);
		}

		[Fact]
		public void DuplicateCodeIsRefusedWithTheServersMessage()
		{
			Grid.CurrentCell=Grid[0,2];
			// Copies without changing the code, so the insert fails with the server's message.
			Drive(()=>Click("CopyButton"),Save);
			Assert.Contains("03",Messages[0]);
			Assert.Equal("open",Messages[1]);
			Assert.Equal(4,Stored().Rows.Count);
		}

		[Fact]
		public void FixedRowIsNeitherUpdatedNorDeleted()
		{
			Grid.CurrentCell=Grid[0,0];
			Drive(()=>{Click("UpdateButton");Click("DelButton");});
			Assert.Equal(new[]{"系统预设固定项目不能修改！","系统预设固定项目不能删除！"},Messages);
			Assert.NotNull(Stored().Rows.Find("01"));
		}

		[Fact]
		public void WithoutTheRightEditingIsRefused()
		{
			StaticVariable.UserRights="";
			Grid.CurrentCell=Grid[0,2];
			Drive(()=>{Click("CopyButton");Click("AddButton");Click("UpdateButton");Click("DelButton");});
			Assert.Equal(4,Messages.FindAll(Message=>Message=="您没有此项操作的权限！").Count);
			Assert.Equal(4,Messages.Count);
			Assert.Equal(4,Stored().Rows.Count);
		}

		[Fact]
		public void BrowsingARecordDeletedMeanwhileSaysSo()
		{
			bool CanSave=true;
			Grid.CurrentCell=Grid[0,2];
			// Deletes the row behind the list's back, so browsing it finds nothing.
			DataSet InPut=new AccessDataSet().CreatInDataSet("Dev_ChangeMode_Delete");
			InPut.Tables.Add("QueryCondition").Columns.Add("ChangeModeCode");
			InPut.Tables[0].Rows.Add("03");
			DataSet OutPut;
			StaticVariable.sZENLEREXWebService.Execute(InPut,out OutPut);
			Drive(()=>Click("BrowseButton"),Edit=>CanSave=Edit.Controls["SaveButton"].Enabled);
			Assert.Equal("当前记录已被删除！",Messages[0]);
			Assert.False(CanSave);
		}
	}
}
