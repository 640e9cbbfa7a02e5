// Stand-in for Ixlelin.Framework.Business: the sign-in sessions, screen and data rights,
// settings, defaults, captions, user-defined fields, document numbers, stored queries and
// button sets, each a table of stubs/demo.sql read through the SQLite stand-in.
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
	internal static class ZZData {
		public static List<VContexts> Select(StreamContext objTrans, String cSQL, params Object[] objArgs) {
			return objTrans.Rows(cSQL, objArgs).ConvertAll(objRow => new VContexts(objRow));
		}
		/// <summary>The first row, or an empty one.</summary>
		public static VContexts First(StreamContext objTrans, String cSQL, params Object[] objArgs) {
			List<VContexts> objRows = Select(objTrans, cSQL, objArgs);
			return objRows.Count > 0 ? objRows[0] : new VContexts();
		}
	}

	public class BLogic {
		public StreamContext Trans { get; set; }
		public String ZZLiveBlock { get; set; }
		public String ZZLOGON_ID { get; set; }
	}

	public class XOption {
		public String UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
	}

	/// <summary>Text to text; a missing key reads "".</summary>
	public class XEventData : Dictionary<String, String> {
		public new String this[String cKey] {
			get { String cValue; return TryGetValue(cKey, out cValue) ? cValue : ""; }
			set { base[cKey] = value; }
		}
	}

	public class XEventArgs {
		public String UDEF_CODE { get; set; }
		public String Events { get; set; }
		public String STATUS_CODE { get; set; }
		public String Sender { get; set; }
		public Int32 Top { get; set; }
		public XEventData Data = new XEventData();
	}

	/// <summary>A form control. Text is the value set, else the posted value of Name.</summary>
	public class AComponent {
		private String _Text;
		public String Name { get; set; }
		public String OnBlurEvents { get; set; }
		public String UGET_CODE { get; set; }
		public String STATUS_CODE { get; set; }
		public String Caption { get; set; }
		public Int32 Length { get; set; }
		public Int32 Height { get; set; }
		public Int32 Decimal_Point { get; set; }
		public Int32 COLSPAN { get; set; }
		public Int32 ROWSPAN { get; set; }
		public Int32 Index { get; set; }
		public Boolean Compulsory { get; set; }
		public Boolean NEW_LINE { get; set; }
		public Boolean NEW_CELL { get; set; }
		public Boolean LINE_REVEAL { get; set; }
		public String Text {
			get { return _Text ?? ZZGeneral.XRequest(Name); }
			set { _Text = value; }
		}
	}

	/// <summary>The request's status values (names starting ZZ, and LOGON_LANG); IsPostBack is
	/// non-empty on a POST.</summary>
	public class XStatus {
		internal Dictionary<String, String> Values = new Dictionary<String, String>();
		public void OnInit(HttpContext objContext) {
			foreach (System.Collections.Specialized.NameValueCollection objValues in new[] { objContext.Request.QueryString, objContext.Request.Form })
				foreach (String cName in objValues.AllKeys)
					if (cName != null && (cName.StartsWith("ZZ") || cName == "LOGON_LANG"))
						Values[cName] = objValues[cName];
			Values["IsPostBack"] = objContext.Request.HttpMethod == "POST" ? "1" : "";
		}
		public String this[String cKey] {
			get { return new VContexts(Values).getValue(cKey); }
			set { Values[cKey] = value ?? ""; }
		}
	}

	/// <summary>Sign-in stand-in: the live sessions table; an unknown block gives "".</summary>
	public class XLiveManagement {
		private static XLiveManagement _Instance = new XLiveManagement();
		public static XLiveManagement getInstance() {
			return _Instance;
		}
		public String DbName { get; set; }
		public String ZZLOGON_ID(String cLiveBlock) {
			return ZZData.First(new StreamContext(DbName), "SELECT LOGON_ID FROM ZZLIVETM WHERE ZZLIVEBLOCK = @0", cLiveBlock).getValue("LOGON_ID");
		}
		public String LOGON_LANG(String cLiveBlock) {
			return ZZData.First(new StreamContext(DbName), "SELECT LOGON_LANG FROM ZZLIVETM WHERE ZZLIVEBLOCK = @0", cLiveBlock).getValue("LOGON_LANG");
		}
	}

	public class ZZDocsPermission {
		public StreamContext Trans { get; set; }
		public String ZZLiveBlock { get; set; }
		/// <summary>Whether the rights table grants the right on the screen to the user.</summary>
		public Boolean AccessRight(String cUID_CODE, String cLOGON_ID, String cRight) {
			return ZZData.Select(Trans, "SELECT 1 FROM ZZDOCSAUTHTM WHERE UID_CODE = @0 AND LOGON_ID = @1 AND RIGHT_CODE = @2", cUID_CODE, cLOGON_ID, cRight).Count > 0;
		}
	}

	public class ZZDataPermission {
		public StreamContext Trans { get; set; }
		public String ZZLiveBlock { get; set; }
		public String TABLE_NAME { get; set; }
		public String ZZLOGON_ID { get; set; }
		public VContexts ACCESS_AUTH = new VContexts();
		private VContexts Auth() {
			return ZZData.First(Trans, "SELECT * FROM ZZDATAAUTHTM WHERE LOGON_ID = @0 AND TABLE_NAME = @1", ZZLOGON_ID, TABLE_NAME);
		}
		public void DataAccessRight() {
			ACCESS_AUTH = Auth();
		}
		/// <summary>For each security code of the user's row for TABLE_NAME, only rows carrying it,
		/// on an entity that has that column.</summary>
		public void AccessCondition(Condition objCondition) {
			VContexts objAuth = Auth();
			for (Int32 i = 1; i <= 6; i++)
				if (objAuth.getValue("SECURITY_CODE" + i) != "" && objCondition.Map.Columns.Contains("ZSECURITY_CODE" + i))
					objCondition.Equals("ZSECURITY_CODE" + i, objAuth.getValue("SECURITY_CODE" + i));
		}
		public void UpdateCondition(Condition objCondition) {
			AccessCondition(objCondition);
		}
		public void DeleteCondition(Condition objCondition) {
			AccessCondition(objCondition);
		}
	}

	public class ZZSetting {
		public StreamContext Trans { get; set; }
		public String ZZLOGON_ID { get; set; }
		/// <summary>The user's value, else the general one (LOGON_ID ''), else the default; YES is true.</summary>
		public Boolean getBoolean(String cCode, String cDefault) {
			List<VContexts> objRows = ZZData.Select(Trans, "SELECT SETTING_VALUE FROM ZZSETTM WHERE SETTING_CODE = @0 AND LOGON_ID IN (@1, '') ORDER BY LOGON_ID DESC", cCode, ZZLOGON_ID ?? "");
			return (objRows.Count > 0 ? objRows[0].getValue("SETTING_VALUE") : cDefault) == "YES";
		}
	}

	public class ZZDefault {
		public String UID_CODE { get; set; }
		public String ZZLiveBlock { get; set; }
		public StreamContext Trans { get; set; }
		public String ZZLOGON_ID { get; set; }
		public String getDefault(String cField, String cValue) {
			List<VContexts> objRows = ZZData.Select(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULTTM WHERE UID_CODE = @0 AND FIELD_NAME = @1", UID_CODE, cField);
			return objRows.Count > 0 ? objRows[0].getValue("DEFAULT_VALUE") : cValue;
		}
	}

	public class ZZCaptions {
		private Dictionary<String, String> _Captions = new Dictionary<String, String>();
		public String DbName { get; set; }
		public void LoadCaption() {
			foreach (VContexts objRow in ZZData.Select(new StreamContext(DbName), "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTIONTM"))
				_Captions[objRow.getValue("UID_CODE") + "|" + objRow.getValue("LABEL_ID")] = objRow.getValue("CAPTION");
		}
		/// <summary>The caption, else the label id.</summary>
		public String Caption(String cUID_CODE, String cLabelId) {
			String cCaption;
			return _Captions.TryGetValue(cUID_CODE + "|" + cLabelId, out cCaption) ? cCaption : cLabelId;
		}
	}

	/// <summary>The screen's user-defined fields, in ORDINAL order.</summary>
	public class ZZCDF {
		public String UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS = new List<VContexts>();
		public void Process() {
			ZZCDFS = ZZData.Select(Trans, "SELECT * FROM ZZCDFTM WHERE UID_CODE = @0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	/// <summary>The screen's field dependencies; acting on them is the host's browser script.</summary>
	public class XDepend {
		public String UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> Depends = new List<VContexts>();
		public void Process() {
			Depends = ZZData.Select(Trans, "SELECT * FROM ZZDEPENDTM WHERE UID_CODE = @0", UID_CODE);
		}
	}

	/// <summary>Document numbers: ODTP_CODE and the next running number of (COMP_CODE, ODTP_CODE,
	/// ODTP_CLASS_CODE), 12 characters; the counter row advances inside the caller's transaction.</summary>
	public class ZZHDKeyLib {
		public StreamContext Trans { get; set; }
		public String COMP_CODE { get; set; }
		public String ODTP_CODE { get; set; }
		public String ODTP_CLASS_CODE { get; set; }
		public String ORD_NO { get; set; }
		public void Process() {
			Int32 iNext = ZZData.First(Trans, "SELECT LAST_NO FROM ZZHDKEYTM WHERE COMP_CODE = @0 AND ODTP_CODE = @1 AND ODTP_CLASS_CODE = @2", COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE).getInteger("LAST_NO") + 1;
			Trans.Execute("INSERT OR REPLACE INTO ZZHDKEYTM (COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE, LAST_NO) VALUES (@0, @1, @2, @3)", COMP_CODE, ODTP_CODE, ODTP_CLASS_CODE, iNext);
			ORD_NO = ODTP_CODE + iNext.ToString().PadLeft(Math.Max(12 - ODTP_CODE.Length, 0), '0');
		}
	}

	/// <summary>Loads a stored query (ZZUSQLTM) into oZZQLite.</summary>
	public class ZZSQLStatement {
		public StreamContext Trans { get; set; }
		public String UID_CODE { get; set; }
		public String ZZLiveBlock { get; set; }
		public Int32 Restrict { get; set; }
		public ZZQLite oZZQLite { get; set; }
		public void Process(String cUSQL_CODE) {
			VContexts objQuery = ZZData.First(Trans, "SELECT SQL_SELECT, SQL_ORDER FROM ZZUSQLTM WHERE USQL_CODE = @0", cUSQL_CODE);
			oZZQLite = new ZZQLite(Trans, objQuery.getValue("SQL_SELECT"), objQuery.getValue("SQL_ORDER"), Restrict);
		}
	}

	/// <summary>A stored query with the WHERE clauses added to it; the filter values are stored on
	/// Trans, where QueryRows binds them.</summary>
	public class ZZQLite {
		private StreamContext _Trans;
		private String _Select, _Order;
		private Int32 _Restrict;
		private List<String> _Where = new List<String>();
		private List<AttributeMapping> _Mappings;
		internal ZZQLite(StreamContext objTrans, String cSelect, String cOrder, Int32 iRestrict) {
			_Trans = objTrans;
			_Select = cSelect;
			_Order = cOrder;
			_Restrict = iRestrict;
		}
		public String SQLStatement { get; private set; }
		/// <summary>Adds "field = value" when a column name is given.</summary>
		public void AddXWhereClause(String cField, String cColumnName, String cValue) {
			if (String.IsNullOrEmpty(cColumnName))
				return;
			String cName = "@zq" + _Trans.Parameters.Count;
			_Trans.Parameters[cName] = cValue;
			_Where.Add(cField + " = " + cName);
		}
		public void Make() {
			SQLStatement = _Select + (_Where.Count > 0 ? " WHERE " + String.Join(" AND ", _Where) : "") + (_Order != "" ? " ORDER BY " + _Order : "") + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
			_Mappings = null;
		}
		public List<AttributeMapping> AttributeMappings {
			get { return _Mappings ?? (_Mappings = _Trans.Mappings(SQLStatement)); }
		}
	}

	public class ZZCOLUMN {
		public StreamContext Trans { get; set; }
		public Boolean PK_COLUMN_BIT { get; private set; }
		public void getDefault(String cTable, String cColumn) {
			PK_COLUMN_BIT = cTable != "" && Trans.Keys(cTable).Contains(cColumn);
		}
	}

	public class dbTab {
		public String UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; private set; }
		public void Create() {
			Panels = new WebPanels();
		}
	}

	/// <summary>The buttons of the sets in BTNS_CODE (separated by ';') of class BTN_CLASS_CODE;
	/// BTNS is null when there are none.</summary>
	public class ZZBTNS {
		public String BTNS_CODE { get; set; }
		public String UID_CODE { get; set; }
		public String BTN_CLASS_CODE { get; set; }
		public String VIEW_STAGEU_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public List<VContexts> BTNS { get; private set; }
		public void Process() {
			List<VContexts> objButtons = new List<VContexts>();
			foreach (String cSet in BTNS_CODE.Split(';'))
				if (cSet != "")
					objButtons.AddRange(ZZData.Select(Trans, "SELECT * FROM ZZBTNSTM WHERE BTNS_CODE = @0 AND (@1 = '' OR BTN_CLASS_CODE = @1) ORDER BY ORDINAL", cSet, BTN_CLASS_CODE ?? ""));
			BTNS = objButtons.Count > 0 ? objButtons : null;
		}
	}

	public class dbToolbar {
		public String BTNS_CODE { get; set; }
		public String UID_CODE { get; set; }
		public StreamContext Trans { get; set; }
		public String DATA_STATUS { get; set; }
		public WebBTNS XWebBTNS { get; private set; }
		public void Process() {
			ZZBTNS objBTNS = new ZZBTNS { BTNS_CODE = BTNS_CODE, UID_CODE = UID_CODE, Trans = Trans };
			objBTNS.Process();
			XWebBTNS = new WebBTNS { Buttons = objBTNS.BTNS ?? new List<VContexts>() };
		}
	}
}
