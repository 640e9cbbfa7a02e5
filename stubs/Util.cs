// Stand-in for Ixlelin.Framework.Util: request values, settings, conversions, key strings
// and the result grid, as the screen calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Configuration;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	public static class ZZGeneral {
		private static String _DbName;
		/// <summary>The DbName setting of web.config (or the test's app.config), from the site root;
		/// read once.</summary>
		public static String DbName() {
			if (_DbName == null) {
				String cName = WebConfigurationManager.AppSettings["DbName"] ?? "";
				_DbName = cName == "" ? "" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cName);
			}
			return _DbName;
		}
		/// <summary>The posted or query value of the current request, or "".</summary>
		public static String XRequest(String cName) {
			HttpContext objContext = HttpContext.Current;
			if (objContext == null || cName == null)
				return "";
			return objContext.Request.Form[cName] ?? objContext.Request.QueryString[cName] ?? "";
		}
		public static String Base64Encoder(String cText) {
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}
	}

	public static class Util {
		public static Boolean IsNullOrEmpty(String cText) {
			return String.IsNullOrEmpty(cText);
		}
	}

	public class XConvert {
		public String ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public String ToString(Object obj) {
			return obj == null ? "" : Convert.ToString(obj);
		}
		public String ToDateTimeString(DateTime objDate) {
			return objDate == DateTime.MinValue ? "" : objDate.ToString("yyyy-MM-dd HH:mm:ss");
		}
	}

	/// <summary>One row of named values.</summary>
	public class VContexts {
		internal Dictionary<String, String> Values;
		public VContexts() : this(new Dictionary<String, String>()) {}
		internal VContexts(Dictionary<String, String> objValues) {
			Values = objValues;
		}
		internal VContexts(Dictionary<String, Object> objRow) : this() {
			foreach (KeyValuePair<String, Object> objPair in objRow)
				Values[objPair.Key] = Convert.ToString(objPair.Value);
		}
		public String getValue(String cName) {
			String cValue;
			return Values.TryGetValue(cName, out cValue) ? cValue : "";
		}
		public Int32 getInteger(String cName) {
			Int32 iValue;
			Int32.TryParse(getValue(cName), out iValue);
			return iValue;
		}
		public Boolean getBoolean(String cName) {
			return getValue(cName) == "YES";
		}
	}

	/// <summary>Splits on Separator, decodes each part when DecodeBase64, then splits name from
	/// value at the first Separatorb.</summary>
	public class Spliter {
		private String _Text;
		internal Dictionary<String, String> Values = new Dictionary<String, String>();
		public Spliter(String cText) {
			_Text = cText ?? "";
		}
		public Char Separator { get; set; }
		public Char Separatorb { get; set; }
		public Boolean DecodeBase64 { get; set; }
		public void Split() {
			foreach (String cPart in _Text.Split(Separator)) {
				if (cPart == "")
					continue;
				String cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				Int32 i = cPair.IndexOf(Separatorb);
				if (i >= 0)
					Values[cPair.Substring(0, i)] = cPair.Substring(i + 1);
			}
		}
		public String this[String cName] {
			get { return new VContexts(Values).getValue(cName); }
		}
	}

	/// <summary>A result grid: declared columns, then rows of values by column name with their key.</summary>
	public class Wxf {
		public List<AttributeMapping> Columns = new List<AttributeMapping>();
		public List<Dictionary<String, Object>> Rows = new List<Dictionary<String, Object>>();
		private Dictionary<String, Object> _Row;
		public void XDeclareStart() {
			Columns.Clear();
			Rows.Clear();
		}
		public void XDeclare(AttributeMapping objColumn) {
			Columns.Add(objColumn);
		}
		public void XDeclareFinal() {}
		public void AddNew() {
			_Row = new Dictionary<String, Object>();
		}
		public Object this[String cName] {
			set { _Row[cName] = value; }
		}
		public String PK_DATA {
			get { return Convert.ToString(_Row["PK_DATA"]); }
			set { _Row["PK_DATA"] = value; }
		}
		public void Update() {
			Rows.Add(_Row);
		}
	}
}
