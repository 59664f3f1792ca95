/*
 * Fills the shared statics from appSettings, opening the DataFile setting beside the executable,
 * before running the change-mode list form, whose code reads them.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client
{
	/// <summary>
	/// 程序入口
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			StaticVariable.sZENLEREXWebService=new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,ConfigurationManager.AppSettings["DataFile"]));
			StaticVariable.MessageBoxTitle=ConfigurationManager.AppSettings["MessageBoxTitle"];
			StaticVariable.UserRights=ConfigurationManager.AppSettings["UserRights"];
			Application.Run(new ZENLEREX.Client.Dev.Dev_ChangeModeList());
		}
	}
}
