using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;

namespace CommonLibrary
{
    public  class DataUtil
    {
        public static int INT_NULL = -1;
        public static int DOUBLE_NULL= -1;

 
		/// <summary>
		/// 將指定的文字轉換成 Int16 的數字，轉換有錯時回傳原值。
		/// </summary>
		/// <param name="val">指定的 Int16 文字</param>
		/// <param name="rep">預設回傳值</param>
		/// <returns>回傳 Int16 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static short ParseShort(string val, short rep)
		{
			short vin = rep;
			try
			{
				if(!IsEmpty(val))
				{
					double vd = System.Double.Parse(val.Trim());
					vin = System.Int16.Parse(System.Math.Round(vd, 0).ToString().Trim());
				}

			} 
			catch
			{
				vin = rep;
			}
			return vin;
		}


		/// <summary>
		/// 將指定的文字轉換成 Int16 的數字，轉換有錯時回傳 -1。
		/// </summary>
		/// <param name="val">指定的 Int16 文字</param>
		/// <returns>回傳 Int16 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static short ParseShort(string val)
		{
			short vin = -1;
			try
			{
				if(!IsEmpty(val))
				{
					double vd = System.Double.Parse(val.Trim());
					vin = System.Int16.Parse(System.Math.Round(vd, 0).ToString().Trim());
				}

			} 
			catch
			{
				vin = -1;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 Int32(int) 的數字，轉換有錯時回傳原值。
		/// </summary>
		/// <param name="val">指定的 Int32 文字</param>
		/// <param name="rep">預設回傳值</param>
		/// <returns>回傳 Int32 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static int ParseInt(string val, int rep)
		{
			int vin = rep;
			try
			{
				if(!IsEmpty(val))
				{
					double vd = System.Double.Parse(val.Trim());
					vin = System.Int32.Parse(System.Math.Round(vd, 0).ToString().Trim());
				}

			} 
			catch
			{
				vin = rep;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 Int32(int) 的數字，轉換有錯時回傳 -1。
		/// </summary>
		/// <param name="val">指定的 Int32 文字</param>
		/// <returns>回傳 Int32 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static int ParseInt(string val)
		{
			int vin = -1;
			try
			{
				if(!IsEmpty(val))
				{
					double vd = System.Double.Parse(val.Trim());
					vin = System.Int32.Parse(System.Math.Round(vd, 0).ToString().Trim());
				}

			} 
			catch
			{
				vin = -1;
			}
			return vin;
		}


		/// <summary>
		/// 將指定的文字轉換成 double 的數字，轉換有錯時回傳原值。
		/// </summary>
		/// <param name="val">指定的 double 文字</param>
		/// <param name="rep">預設回傳值</param>
		/// <returns>回傳 double 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static double ParseDouble(string val, double rep)
		{
			double vin = rep;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Double.Parse(val.Trim());
				}

			} 
			catch
			{
				vin = rep;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 double 的數字，轉換有錯時回傳 -1。
		/// </summary>
		/// <param name="val">指定的 double 文字</param>
		/// <returns>回傳 double 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static double ParseDouble(string val)
		{
			double vin = -1;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Double.Parse(val.Trim());
				}

			} 
			catch
			{
				vin = -1;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 float 的數字，轉換有錯時回傳原值。
		/// </summary>
		/// <param name="val">指定的 float 文字</param>
		/// <param name="rep">預設回傳值</param>
		/// <returns>回傳 float 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static float ParseFloat(string val, float rep)
		{
			float vin = rep;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Single.Parse(val.Trim());
				}

			} 
			catch
			{
				vin = rep;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 float 的數字，轉換有錯時回傳原 -1。
		/// </summary>
		/// <param name="val">指定的 float 文字</param>
		/// <returns>回傳 float 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static float ParseFloat(string val)
		{
			float vin = -1;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Single.Parse(val.Trim());
				}

			} 
			catch
			{
				vin = -1;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 decimal 的數字，轉換有錯時回傳原值。
		/// </summary>
		/// <param name="val">指定的 decimal 文字</param>
		/// <param name="rep">預設回傳值</param>
		/// <returns>回傳 decimal 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static decimal ParseDecimal(string val, decimal rep)
		{
			decimal vin = rep;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Decimal.Parse(val.Trim());

					
				}

			} 
			catch
			{
				vin = rep;
			}
			return vin;
		}

		/// <summary>
		/// 將指定的文字轉換成 decimal的數字，轉換有錯時回傳 -1。
		/// </summary>
		/// <param name="val">指定的 decimal文字</param>
		/// <returns>回傳decimal 數字，無法轉換時傳回指定的預設回傳值</returns>
		public static decimal ParseDecimal(string val)
		{
			decimal vin = -1;
			try
			{
				if(!IsEmpty(val))
				{
					vin = System.Decimal.Parse(val.Trim());
				}

			} 
			catch
			{
				vin = -1;
			}
			return vin;
		}

		/// <summary>
		/// 比對傳入的字串是不是空白值或null(會先執行trim())
		/// </summary>
		/// <param name="val"></param>
		/// <returns>如果是空白值回傳ture</returns>
		public static bool IsEmpty(string val)
		{
			if(val == null)
				return true;
			else
			{
				val = val.Trim();
				if(val.Length == 0)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// 傳入的字串如為空白則給予null(DBNull.Value)
		/// </summary>
		/// <param name="val">比對傳入的字串是不是空白值或null</param>
		/// <returns>回傳處理後的值</returns>
		public static object DbValueSave(string val)
		{
			if(DataUtil.IsEmpty(val))
				return DBNull.Value;
			else
				return val.Trim();
		}

		/// <summary>
		/// 傳入的字串如為空白則給予null(DBNull.Value)
		/// </summary>
		/// <param name="val">比對傳入的字串是不是空白值或null</param>
		/// <returns>回傳處理後的值</returns>
		public static object DbValueSaveInt(string val)
		{
			if(IsEmpty(val))
				return DBNull.Value;
			else
				return int.Parse(val);
		}

		/// <summary>
		/// 傳入的字串如為空白則給予 -1
		/// </summary>
		/// <param name="val">比對傳入的字串是不是空白值或null</param>
		/// <returns>回傳處理後的值</returns>
		public static object DbValueSaveSingle(string val)
		{
			if(IsEmpty(val))
			{
				return float.Parse("-1");
			}
			else
				return float.Parse(val);
		}

		/// <summary>
		/// 傳入的字串如為空白則給予 "-1100000"
		/// </summary>
		/// <param name="val">比對傳入的字串是不是空白值或null</param>
		/// <returns>回傳處理後的值</returns>
		public static string ChangeValue(string val)
		{
			if(IsEmpty(val))
			{
				return "-1100000";
			}
			else
				return val;
		}

		/// <summary>
		/// 傳入的字串如為空白則給予null(NULL)
		/// </summary>
		/// <param name="val">比對傳入的字串是不是空白值或null</param>
		/// <returns>回傳處理後的值</returns>
		public static string DbValueSaveSingleNull(string val)
		{
			if(IsEmpty(val))
			{
				return "NULL";
			}
			else
				return val;
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用) 對應 NULL 於傳值時使用
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <returns></returns>
		public static String Rep(string exp, string var, string rep)
		{
			if(IsEmpty(rep))
				return exp.Replace(var, "NULL");
			else
			{
				rep = rep.Trim();
				return exp.Replace(var,rep);
			}
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用) 對應 NULL 於傳值時使用
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <returns></returns>
		public static String RepSQL(string exp, string var, string rep)
		{
			if(IsEmpty(rep))
				return exp.Replace(var, "NULL");
			else
			{
				rep = rep.Trim();
				return exp.Replace(var,"'" + EstrSql(rep) + "'");
			}
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <returns></returns>
		public static String RepSQLNul(string exp, string var, string rep, string nul)
		{
			if(IsEmpty(rep))
				return exp.Replace(var, "'" + nul + "'");
			else
			{
				rep = rep.Trim();
				return exp.Replace(var,"'" + EstrSql(rep) + "'");
			}
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public static String RepSQL(string exp, string var, int rep)
		{
			return exp.Replace(var,rep.ToString());
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public static String RepSQL(string exp, string var, System.DateTime rep)
		{
			return exp.Replace(var, "convert(datetime,'" + rep.ToString("s") + "',126)");
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public static String RepDateEnd(string exp, string var, System.DateTime rep)
		{
			string rt = "convert(datetime,'" + rep.ToString("s") + "',126)";
			rt = rt.Replace("T00:00:00","T23:59:59");
			return exp.Replace(var, rt);
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public static String RepSQL(string exp, string var, float rep)
		{
			return exp.Replace(var,rep.ToString());
		}

		/// <summary>
		/// 將欄位代換文字(來自xml用)
		/// </summary>
		/// <param name="exp"></param>
		/// <param name="var"></param>
		/// <param name="val"></param>
		/// <returns></returns>
		public static String RepSQL(string exp, string var, double rep)
		{
			return exp.Replace(var,rep.ToString());
		}


		/// <summary>
		/// 過濾檢測字串中是否包含空白元素，如包含則以""取代
		/// </summary>
		/// <param name="exp">檢測字串</param>
		/// <returns></returns>
		public static String CellValue(string exp)
		{
			return exp.Trim().Replace("&nbsp;", "");
		}

		/// <summary>
		/// 過濾檢測字串中是否包含空白元素，如包含則以""取代
		/// </summary>
		/// <param name="exp">檢測字串</param>
		/// <returns></returns>
		public static String CellValueHtml(string exp)
		{
			exp =  exp.Trim().Replace("&nbsp;", "");
			//單引號
			exp = exp.Replace("'", "\\'");
			return exp;
		}

		/// <summary>
		/// 處理特殊字元，以免能SQL Insert/Update
		/// </summary>
		/// <param name="exp"></param>
		/// <returns></returns>
		public static string EstrSql(string exp)
		{
			exp = exp.Replace("'", "''");
			return exp;
		}

		/// <summary>
		/// 檢察將要產生路徑及檔案名稱 是否合乎系統規範
		/// </summary>
		/// <param name="exp"></param>
		/// <returns></returns>
		public static string EstrPath(string exp)
		{
			string rt = @"\/:*?""<>|";

			if(exp == null)
				return "";

			for(int i = 0; i < rt.Length; i++)
				exp = exp.Replace(rt.Substring(i , 1), "_");

			return exp;
		}

		/// <summary>
		/// 將特殊符號換成空白 " " 和 `
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static string Estr(object paramObj)
		{
			if(paramObj == null)
				return "";

			string rt = "";
			string eval = null;
			string parma = paramObj.ToString();
			for(int i = 0; i < parma.Length; i++)
			{
				eval = parma.Substring(i , 1);
				if(eval.Equals("\""))
					rt += "`";
				else if(eval.Equals("'"))
					rt += "`";
				else if(eval.Equals("\r"))
					rt += " ";
				else if(eval.Equals("\n"))
					rt += " ";
				else
					rt += eval;
			}
			return rt.Trim();
		}

		/// <summary>
		/// 防止欄位值為空白時，轉成字串時會變成 "" 的錯誤訊息 
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static string Nvl(object val, string rep)
		{
			if(val == null)
				return rep;
			else
				return val.ToString().Trim();
		}

		/// <summary>
		/// 防止欄位值為空白時，轉成字串時會變成 "" 的錯誤訊息 
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static string GetString(OleDbDataReader rd, int idx, string rep)
		{
			string val = rd.IsDBNull(idx) ? rep : rd.GetString(idx);
			if(val == null)
				return rep;
			else
				return val.Trim();
		}

		/// <summary>
		/// 防止欄位值為空白時，轉成字串時會變成 "" 的錯誤訊息 
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static int GetInt32(OleDbDataReader rd, int idx, int rep)
		{
			return rd.IsDBNull(idx) ? rep : rd.GetInt32(idx);
		}

		/// <summary>
		/// 防止欄位值為空白時，轉成字串時會變成 "" 的錯誤訊息 
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static double GetDouble(OleDbDataReader rd, int idx, double rep)
		{
			return rd.IsDBNull(idx) ? rep : rd.GetDouble(idx);
		}

		/// <summary>
		/// 防止欄位值為空白時，轉成字串時會變成 "" 的錯誤訊息 
		/// </summary>
		/// <param name="paramObj"></param>
		/// <returns></returns>
		public static double GetDecimal(OleDbDataReader rd, int idx, double rep)
		{
			return rd.IsDBNull(idx) ? rep : System.Convert.ToDouble(rd.GetDecimal(idx));
		}

		public static string EstrXML(string param)
		{
			if(param == null)
				return "";

			string rt = "";
			string eval = null;
			for(int i = 0; i < param.Length; i++)
			{
				eval = param.Substring(i , 1);
				if(eval.Equals("&"))
					rt += "&amp;";
				else if(eval.Equals("<"))
					rt += "&lt;";
				else if(eval.Equals(">"))
					rt += "&gt;";
				else if(eval.Equals("'"))
					rt += "&apos;";
				else if(eval.Equals("\""))
					rt += "&quot;";
				else
					rt += eval;
			}
			return rt.Trim();
		}

		/// <summary>
		/// 填寫xml標註值
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="tag"></param>
		/// <param name="val"></param>
		public static void RepFlag(ref string xml, string tag, string val)
		{
			string eTag = "<" + tag + ">";
			int bgn = xml.IndexOf(eTag);
			int end = xml.IndexOf("</" + tag + ">");

			if(bgn > 0 && end > 0)
				xml = xml.Substring(0, bgn + eTag.Length) + val + xml.Substring(end);
			else
			{
				bgn = xml.IndexOf("<" + tag + "/>");
				if(bgn > 0)
				{
					end = bgn + tag.Length + 3;
					xml = xml.Substring(0, bgn + tag.Length + 1) + ">" + val + "</" + tag + ">" + xml.Substring(end);
				}
			}
		}

		/// <summary>
		/// 檢查標註是否已存在
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="tag"></param>
		/// <param name="val"></param>
		public static bool ExistFlag(ref string xml, string tag)
		{
			string eTag = "<" + tag + ">";
			int bgn = xml.IndexOf(eTag);
			int end = xml.IndexOf("</" + tag + ">");

			if(bgn > 0 && end > 0)
				return true;
			else
			{
				bgn = xml.IndexOf("<" + tag + "/>");
				if(bgn > 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// 在指定標籤後方新增標註(搜尋不到指定tag，則完全不作動)
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="tag"></param>
		/// <param name="newTag"></param>
		/// <param name="newVal"></param>
		public static void InsertFlagAfter(ref string xml, string tag, string newTag, string newVal)
		{
			string eTag  = "</" + tag + ">";
			string nTag  = "<" + newTag + ">" + newVal + "</" + newTag + ">";
			int bgn = xml.IndexOf(eTag);
			if(bgn > 0)
				xml = xml.Substring(0, bgn + eTag.Length) + nTag + xml.Substring(bgn + eTag.Length);
			else
			{
                eTag = "<" + tag + "/>";
				bgn = xml.IndexOf(eTag);
				if(bgn > 0)
					xml = xml.Substring(0, bgn + eTag.Length) + nTag + xml.Substring(bgn + eTag.Length);
			}
		}

		/// <summary>
		/// 在指定標籤前方新增標註(搜尋不到指定tag，則完全不作動)
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="tag"></param>
		/// <param name="newTag"></param>
		/// <param name="newVal"></param>
		public static void InsertFlagBefore(ref string xml, string tag, string newTag, string newVal)
		{
			string eTag  = "<" + tag + ">";
			string nTag  = "<" + newTag + ">" + newVal + "</" + newTag + ">";
			int bgn = xml.IndexOf(eTag);
			if(bgn > 0)
				xml = xml.Substring(0, bgn) + nTag + xml.Substring(bgn);
			else
			{
				eTag = "<" + tag + "/>";
				bgn = xml.IndexOf(eTag);
				if(bgn > 0)
					xml = xml.Substring(0, bgn) + nTag + xml.Substring(bgn);
			}
		}

		/// <summary>
		/// 處理日期資料，確保其值能進入資料庫
		/// </summary>
		public static object DbValueSaveDate(System.DateTime dt)
		{
			if(dt.Year < 1753)
				return DBNull.Value;
			return dt;
		}


		/// <summary>
		/// 取得對應標註的數值
		/// </summary>
		/// <param name="xml"></param>
		/// <param name="val"></param>
		public static string GetFlagValue(ref string xml, string tag, string nullVal)
		{
			string bgnTag = "<" + tag + ">";
			string endTag = "</" + tag + ">";

			//先找是否有值
			int bgn = xml.IndexOf(bgnTag);
			int end = 0;
			if(bgn > 0)
			{
				bgn += bgnTag.Length;
				end = xml.IndexOf(endTag);
				if(end - bgn == 0)
					return nullVal;
				else
					return xml.Substring(bgn, end - bgn);
			}
			return nullVal;
		}

		/// <summary>
		/// 取得DataTable的值(若沒找到傳回"")
		/// </summary>
		public static object GetCellValue(DataTable table, string columnName)
		{
			if(table.Columns.Contains(columnName))
			{
				if(table.Rows.Count > 0)
				{
					return table.Rows[0][columnName];
				}
			}
			return "";
		}

		/// <summary>
		/// 取得DataTable的值(若沒找到傳回"")
		/// </summary>
		public static object GetCellValue(DataTable table, int rowNumber, string columnName)
		{
			if(table.Columns.Contains(columnName))
			{
				if(table.Rows.Count > rowNumber)
				{
					return table.Rows[rowNumber][columnName];
				}
			}
			return "";
		}
    }
}
