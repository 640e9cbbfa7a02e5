// Stand-in for Ixlelin.Framework.UI: the form controls and the Window that renders the screen
// as one plain HTML form posting back to the page. The host's own script for field
// dependencies and blur refreshes is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
	public class WebTextBox : AComponent {
		public WebBrowser Browser { get; set; }
	}
	public class WebMemoBox : AComponent {}
	public class WebDateBox : AComponent {}
	public class WebCheckBox : AComponent {}
	public class WebFloatBox : AComponent {}
	public class WebHideBox : AComponent {}
	public class WebCaption : AComponent {}

	/// <summary>The values of ACTIVE_FIELD's column ("TABLE.COLUMN") to choose from.</summary>
	public class WebBrowser {
		public String UGET_CODE { get; set; }
		public String Data_Viewer { get; set; }
		public String ACTIVE_FIELD { get; set; }
	}

	public class WebLookup : AComponent {
		public WebLookup() {
			Name = "Txt_Quick_Search";
		}
		public StreamContext Trans { get; set; }
		public String DbName { get; set; }
		public WebOption XWebOption { get; set; }
	}

	/// <summary>The lookup's column choice; HIDDEN posts its first key.</summary>
	public class WebOption : AComponent {
		internal List<KeyValuePair<String, String>> Items = new List<KeyValuePair<String, String>>();
		public WebOption() {
			Name = "Txt_Quick_Field";
		}
		public String VIEW_STATUS_CODE { get; set; }
		public void Add(String cKey, String cCaption) {
			Items.Add(new KeyValuePair<String, String>(cKey, cCaption));
		}
	}

	/// <summary>Named values by panel and key, carried with the page in one hidden input.</summary>
	public class WebPanels {
		internal Dictionary<String, String> Values = new Dictionary<String, String>();
		public String this[String cPanel, String cKey] {
			get { return new VContexts(Values).getValue(cPanel + "." + cKey); }
			set { Values[cPanel + "." + cKey] = value ?? ""; }
		}
		public void setValue(String cPanel, String cKey, VContexts objValues) {
			this[cPanel, cKey] = Encode(objValues.Values);
		}
		public VContexts getVContexts(String cPanel, String cKey) {
			return new VContexts(Decode(this[cPanel, cKey]));
		}
		internal static String Encode(Dictionary<String, String> objValues) {
			return String.Join("|", objValues.Select(objPair => ZZGeneral.Base64Encoder(objPair.Key + "=" + objPair.Value)));
		}
		internal static Dictionary<String, String> Decode(String cText) {
			Spliter objSpliter = new Spliter(cText) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
			objSpliter.Split();
			return objSpliter.Values;
		}
	}

	public class WebBTNS {
		public List<VContexts> Buttons = new List<VContexts>();
	}

	public class XForm {
		internal List<AComponent> Objects = new List<AComponent>();
		internal List<AComponent> Auths = new List<AComponent>();
		internal List<VContexts> Depends = new List<VContexts>();
		public String UID_CODE { get; set; }
		public String DbName { get; set; }
		public void AddObject(AComponent objObject) {
			Objects.Add(objObject);
		}
		public void AuthObject(AComponent objObject) {
			Auths.Add(objObject);
		}
		public void AddXDepend(List<VContexts> objDepends) {
			Depends = objDepends;
		}
	}

	/// <summary>The list: the rows of USQL_CODE's stored query, PageSize a page; a row posts
	/// RETRIEVE:PICKUP with its key (PK_DATA) in ZZEventOpts. The page travels in Name_PAGE.</summary>
	public class WebCellsPanel {
		public String ZZMUKI_EDITION { get; set; }
		public String Name { get; set; }
		public String UID_CODE { get; set; }
		public String USQL_CODE { get; set; }
		public String STATUS_CODE { get; set; }
		public String VIEW_STATUS_CODE { get; set; }
		public String VIEW_STAGEU_CODE { get; set; }
		public Boolean IsRender { get; set; }
		public Boolean WxfLook_Up { get; set; }
		public Int32 PageSize { get; set; }
		public StreamContext Trans { get; set; }
		public VContexts VIEW_STATUS { get; set; }
		public void OnInit(HttpContext objContext) {
			VIEW_STATUS = new VContexts();
			VIEW_STATUS.Values["PAGE"] = ZZGeneral.XRequest(Name + "_PAGE");
		}
		internal void Render(HtmlTextWriter objWriter) {
			if (!IsRender || !Window.Allows(STATUS_CODE, VIEW_STATUS_CODE))
				return;
			Int32 iPage = Math.Max(VIEW_STATUS.getInteger("PAGE"), 0);
			ZZSQLStatement objStatement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, Restrict = (iPage + 1) * PageSize + 1 };
			objStatement.Process(USQL_CODE);
			objStatement.oZZQLite.Make();
			QueryRows objRows = new QueryRows(Trans) { CommandText = objStatement.oZZQLite.SQLStatement, Top = objStatement.Restrict };
			List<AttributeMapping> objColumns = objStatement.oZZQLite.AttributeMappings;
			ZZCOLUMN objKey = new ZZCOLUMN { Trans = Trans };
			Wxf objWxf = new Wxf();
			objColumns.ForEach(objWxf.XDeclare);
			for (objRows.Open(); !objRows.EOF; objRows.MoveNext()) {
				objWxf.AddNew();
				List<String> objPK = new List<String>();
				for (Int32 i = 0; i < objColumns.Count; i++) {
					objWxf[objColumns[i].Name] = objRows[i];
					objKey.getDefault(objColumns[i].TableName, objColumns[i].ColumnName);
					if (objKey.PK_COLUMN_BIT)
						objPK.Add(ZZGeneral.Base64Encoder(objColumns[i].ColumnName + "=" + objRows[i]));
				}
				objWxf.PK_DATA = String.Join("|", objPK);
				objWxf.Update();
			}
			objRows.Close();
			objWriter.Write("<table class=\"list\" id=\"{0}\"><tr>", Name);
			foreach (AttributeMapping objColumn in objWxf.Columns)
				objWriter.Write("<th>{0}</th>", Window.E(objColumn.Name));
			objWriter.Write("</tr>");
			foreach (Dictionary<String, Object> objRow in objWxf.Rows.Skip(iPage * PageSize).Take(PageSize)) {
				objWriter.Write("<tr onclick=\"ZZPost('RETRIEVE:PICKUP','VIEW','{0}',0)\">", objRow["PK_DATA"]);
				foreach (AttributeMapping objColumn in objWxf.Columns)
					objWriter.Write("<td>{0}</td>", Window.E(Convert.ToString(objRow[objColumn.Name])));
				objWriter.Write("</tr>");
			}
			objWriter.Write("</table><input type=\"hidden\" name=\"{0}_PAGE\" value=\"{1}\">", Name, iPage);
			if (iPage > 0)
				objWriter.Write("<button type=\"button\" name=\"{0}_Prev\" onclick=\"ZZPage('{0}',{1})\">&lt;</button>", Name, iPage - 1);
			if (objWxf.Rows.Count > (iPage + 1) * PageSize)
				objWriter.Write("<button type=\"button\" name=\"{0}_Next\" onclick=\"ZZPage('{0}',{1})\">&gt;</button>", Name, iPage + 1);
		}
	}

	/// <summary>The page: status values as hidden inputs, the panels, the exceptions, the toolbar
	/// buttons of the view status, the lookup, the fields in Index order, the authorised captions
	/// and the list.</summary>
	public class Window {
		private const String SCRIPT = "function ZZPost(a,s,o,c){var f=document.getElementById('ZZForm');if(c)for(var i=0;i<f.elements.length;i++){var e=f.elements[i];if(e.name.indexOf('Txt_')==0){if(e.type=='checkbox')e.checked=false;else e.value='';}}f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}"
			+ "function ZZPage(n,p){document.getElementById('ZZForm')[n+'_PAGE'].value=p;ZZPost('RETRIEVE:ACTIVETAB','VIEW','',0);}";
		private WebPanels _Panels;
		private WebLookup _Lookup;
		private XForm _Form = new XForm();
		private WebCellsPanel _List;
		private WebBTNS _Buttons = new WebBTNS();
		public StreamContext Trans { get; set; }
		public String ZZLiveBlock { get; set; }
		public String LOGON_LANG { get; set; }
		public String DbName { get; set; }
		public String VIEW_STATUS_CODE { get; set; }
		public String VIEW_STAGEU_CODE { get; set; }
		public String UID_CODE { get; set; }
		public String Template { get; set; }
		public XStatus WindowsStatus { get; set; }
		public List<LogisticException> Exceptions { get; set; }
		public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
		public void AddLookUp(WebLookup objLookup) { _Lookup = objLookup; }
		public void AddWebForm(XForm objForm) { _Form = objForm; }
		public void AddWxfPanel(WebCellsPanel objList) { _List = objList; }
		public void AddToolBar(WebBTNS objButtons) { _Buttons = objButtons; }
		/// <summary>Restores the panels from the posted page.</summary>
		public void OnInit(HttpContext objContext) {
			if (_Panels != null)
				foreach (KeyValuePair<String, String> objPair in WebPanels.Decode(ZZGeneral.XRequest("WebPanels")))
					_Panels.Values[objPair.Key] = objPair.Value;
		}

		internal static String E(String cText) {
			return HttpUtility.HtmlEncode(cText ?? "");
		}
		/// <summary>Whether a comma-separated status list holds the view status ("" is VIEW).</summary>
		internal static Boolean Allows(String cStatusCodes, String cViewStatus) {
			return (cStatusCodes ?? "").Split(',').Contains(String.IsNullOrEmpty(cViewStatus) ? "VIEW" : cViewStatus);
		}
		private static void Hidden(HtmlTextWriter objWriter, String cName, String cValue) {
			objWriter.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", E(cName), E(cValue));
		}

		public void Render(HtmlTextWriter objWriter) {
			objWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title><script>{1}</script></head><body><form method=\"post\" id=\"ZZForm\">", E(UID_CODE), SCRIPT);
			foreach (KeyValuePair<String, String> objPair in WindowsStatus.Values)
				if (objPair.Key != "IsPostBack" && !objPair.Key.StartsWith("ZZEvent"))
					Hidden(objWriter, objPair.Key, objPair.Value);
			foreach (String cName in new[] { "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage" })
				Hidden(objWriter, cName, "");
			if (_Panels != null)
				Hidden(objWriter, "WebPanels", WebPanels.Encode(_Panels.Values));

			objWriter.Write("<ul class=\"exceptions\">");
			foreach (LogisticException objException in Exceptions ?? new List<LogisticException>())
				objWriter.Write("<li>{0} {1} {2}</li>", E(objException.Name), E(objException.Logistic), E(objException.Refx));
			objWriter.Write("</ul><div class=\"toolbar\">");
			foreach (VContexts objButton in _Buttons.Buttons)
				if (Allows(objButton.getValue("STATUS_CODES"), VIEW_STATUS_CODE))
					objWriter.Write("<button type=\"button\" name=\"btn_{0}\" onclick=\"ZZPost('{1}','{2}','',{3})\">{4}</button>", E(objButton.getValue("BTN_CODE")), E(objButton.getValue("EVENT_ARGS")), E(objButton.getValue("GOTO_STATUS")), objButton.getValue("EVENT_ARGS") == "DEFAULT" ? 1 : 0, E(objButton.getValue("CAPTION")));
			objWriter.Write("</div>");

			if (_Lookup != null && Allows("VIEW", VIEW_STATUS_CODE)) {
				objWriter.Write("<div class=\"lookup\"><input type=\"text\" name=\"{0}\" value=\"{1}\">", _Lookup.Name, E(_Lookup.Text));
				WebOption objOption = _Lookup.XWebOption;
				if (objOption.STATUS_CODE == "HIDDEN")
					Hidden(objWriter, objOption.Name, objOption.Items.Count > 0 ? objOption.Items[0].Key : "");
				else {
					objWriter.Write("<select name=\"{0}\">", objOption.Name);
					foreach (KeyValuePair<String, String> objItem in objOption.Items)
						objWriter.Write("<option value=\"{0}\"{1}>{2}</option>", E(objItem.Key), objItem.Key == objOption.Text ? " selected" : "", E(objItem.Value));
					objWriter.Write("</select>");
				}
				objWriter.Write("<button type=\"button\" name=\"btn_Lookup\" onclick=\"ZZPost('RETRIEVE:LOOKUP','VIEW','',0)\">?</button></div>");
			}

			objWriter.Write("<table class=\"form\"><tr>");
			foreach (AComponent objObject in _Form.Objects.OrderBy(o => o.Index))
				Field(objWriter, objObject);
			objWriter.Write("</tr></table><table class=\"captions\"><tr>");
			foreach (AComponent objObject in _Form.Auths) {
				if (objObject.NEW_LINE)
					objWriter.Write("</tr><tr>");
				objWriter.Write("<td>{0}</td><td><span id=\"{1}\">{2}</span></td>", E(objObject.Caption), E(objObject.Name), E(objObject.Text));
			}
			objWriter.Write("</tr></table>");
			if (_List != null)
				_List.Render(objWriter);
			objWriter.Write("</form></body></html>");
		}

		/// <summary>One field: hidden, or its caption and an input that is editable only when its
		/// STATUS_CODE lists the view status; read-only inputs are still posted.</summary>
		private void Field(HtmlTextWriter objWriter, AComponent objObject) {
			if (objObject is WebHideBox || objObject.STATUS_CODE == "HIDDEN") {
				Hidden(objWriter, objObject.Name, objObject.Text);
				return;
			}
			if (objObject.NEW_LINE)
				objWriter.Write("</tr><tr>");
			Boolean bEdit = Allows(objObject.STATUS_CODE, VIEW_STATUS_CODE);
			objWriter.Write("<td><label for=\"{0}\"{1}>{2}{3}</label></td><td colspan=\"{4}\">", E(objObject.Name), objObject.Compulsory ? " class=\"compulsory\"" : "", E(objObject.Caption), objObject.Compulsory ? " *" : "", Math.Max(objObject.COLSPAN * 2 - 1, 1));
			String cAttributes = " id=\"" + E(objObject.Name) + "\"" + (bEdit ? "" : " readonly") + (objObject.Length > 0 ? " maxlength=\"" + objObject.Length + "\"" : "");
			WebTextBox objTextBox = objObject as WebTextBox;
			if (objObject is WebMemoBox)
				objWriter.Write("<textarea name=\"{0}\"{1}>{2}</textarea>", E(objObject.Name), cAttributes, E(objObject.Text));
			else if (objObject is WebCheckBox)
				objWriter.Write("<input type=\"checkbox\" name=\"{0}\" value=\"YES\"{1}{2}{3}>", E(objObject.Name), cAttributes, objObject.Text == "YES" ? " checked" : "", bEdit ? "" : " onclick=\"return false\"");
			else
				objWriter.Write("<input type=\"{0}\" name=\"{1}\" value=\"{2}\"{3}{4}>", objObject is WebDateBox ? "date" : objObject is WebFloatBox ? "number" : "text", E(objObject.Name), E(objObject.Text), cAttributes, objTextBox != null && objTextBox.Browser != null ? " list=\"" + E(objObject.Name) + "_List\"" : "");
			if (bEdit && objTextBox != null && objTextBox.Browser != null) {
				String[] cField = objTextBox.Browser.ACTIVE_FIELD.Split('.');
				objWriter.Write("<datalist id=\"{0}_List\">", E(objObject.Name));
				foreach (Dictionary<String, Object> objRow in Trans.Rows("SELECT DISTINCT " + cField[1] + " FROM " + cField[0] + " ORDER BY 1"))
					objWriter.Write("<option value=\"{0}\">", E(Convert.ToString(objRow[cField[1]])));
				objWriter.Write("</datalist>");
			}
			objWriter.Write("</td>");
		}
	}
}
