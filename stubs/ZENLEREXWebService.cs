// 替身：应用服务器的 Web 服务与数据库无法获得，此处在进程内执行请求，
// 数据表保存在带架构的 DataSet XML 文件中，每次修改都写回该文件。
// 操作对象编码为 表名_操作：QueryAll、QueryOne、Insert、Update、Delete。
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENLEREX.Win.Common
{
	public class ZENLEREXWebService
	{
		private string DataFile;
		private DataSet Data=new DataSet();

		public ZENLEREXWebService(string DataFile)
		{
			this.DataFile=DataFile;
			Data.ReadXml(DataFile);
			Data.AcceptChanges();
		}

		public bool Execute(DataSet InPut,out DataSet OutPut)
		{
			OutPut=new DataSet();
			int Split=InPut.DataSetName.LastIndexOf('_');
			DataTable Table=Data.Tables[InPut.DataSetName.Substring(0,Split)];
			try
			{
				switch(InPut.DataSetName.Substring(Split+1))
				{
					case "QueryAll":
						OutPut.Tables.Add(Table.Copy());
						break;
					case "QueryOne":
						DataTable Result=Table.Clone();
						foreach(DataRow Row in Matching(Table,InPut.Tables["QueryCondition"]))
							Result.ImportRow(Row);
						OutPut.Tables.Add(Result);
						break;
					case "Insert":
						foreach(DataRow Row in InPut.Tables[Table.TableName].Rows)
							Table.Rows.Add(Fill(Table.NewRow(),Row));
						break;
					case "Update":
						foreach(DataRow Row in InPut.Tables[Table.TableName].Rows)
						{
							DataRow Stored=Table.Rows.Find(Row[Table.PrimaryKey[0].ColumnName]);
							if(Stored==null)
								throw new Exception("当前记录已被删除！");
							Fill(Stored,Row);
						}
						break;
					case "Delete":
						List<DataRow> Rows=Matching(Table,InPut.Tables["QueryCondition"]);
						if(Rows.Count==0)
							throw new Exception("当前记录已被删除！");
						foreach(DataRow Row in Rows)
							Row.Delete();
						break;
				}
				if(Data.HasChanges())
				{
					Data.AcceptChanges();
					Data.WriteXml(DataFile,XmlWriteMode.WriteSchema);
				}
				return true;
			}
			catch(Exception Ex)
			{
				Data.RejectChanges();
				OutPut.Tables.Add("Exception").Columns.Add("Message");
				OutPut.Tables["Exception"].Rows.Add(Ex.Message);
				return false;
			}
		}

		private static DataRow Fill(DataRow Stored,DataRow Row)
		{
			foreach(DataColumn Column in Row.Table.Columns)
				Stored[Column.ColumnName]=Row[Column];
			return Stored;
		}

		private static List<DataRow> Matching(DataTable Table,DataTable Condition)
		{
			List<DataRow> Rows=new List<DataRow>();
			foreach(DataRow Row in Table.Rows)
			{
				bool Match=true;
				foreach(DataColumn Column in Condition.Columns)
					Match&=Row[Column.ColumnName].ToString()==Condition.Rows[0][Column].ToString();
				if(Match)
					Rows.Add(Row);
			}
			return Rows;
		}
	}
}
