/*
 * Shared client pieces: an operation-state enum, static settings every form reads (set them before
 * any form runs), a message box wrapper, a factory for request DataSets named after a server
 * object code, a rights check against the comma-separated UserRights, and a reader for one style
 * code's rows in a tab-separated file beside the executable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 窗口操作状态
	/// </summary>
	public enum C_AddState
	{
		/// <summary>
		/// Forms store the state as an int, so order matters: browse is 0, insert 1, update 2, and
		/// an unset state means browse.
		/// </summary>
		C_BROWSE,
		C_INSERT,
		C_UPDATE
	}

	/// <summary>
	/// 全局变量
	/// </summary>
	public class StaticVariable
	{
		public static ZENLEREXWebService sZENLEREXWebService;
		public static string MessageBoxTitle;
		/// <summary>
		/// 当前用户的权限，以逗号分隔
		/// </summary>
		public static string UserRights;
	}

	/// <summary>
	/// 消息窗口
	/// </summary>
	public class MessageWindow
	{
		public static DialogResult Show(string Text,string Caption,MessageBoxButtons Buttons,MessageBoxIcon Icon)
		{
			return MessageBox.Show(Text,Caption,Buttons,Icon);
		}
	}

	/// <summary>
	/// 服务器请求数据集
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 创建以服务器操作对象编码命名的请求数据集
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			return new DataSet(ObjectCode);
		}
	}

	/// <summary>
	/// 公共函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 当前用户是否拥有权限，没有时提示用户
		/// </summary>
		public static bool Security(string RightCode)
		{
			// Parts are not trimmed: in "A, B" the second part is " B", so "B" fails.
			if(Array.IndexOf(StaticVariable.UserRights.Split(','),RightCode)>=0)
				return true;
			MessageWindow.Show("您没有此项操作的权限！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
			return false;
		}

		/// <summary>
		/// 输入控件样式：每行为 字段、标题、是否必填
		/// </summary>
		public static List<string[]> InputControlsStyles(string StylesCode)
		{
			List<string[]> Styles=new List<string[]>();
			foreach(string Line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"InputControlsStyles.txt")))
			{
				string[] Fields=Line.Split('\t');
				if(Fields[0]==StylesCode)
					Styles.Add(new string[]{Fields[1],Fields[2],Fields[3]});
			}
			return Styles;
		}
	}
}
