/*
 * Builds and renders a single-record entry screen for UDTHDTM data, made of a form, a lookup, a
 * grid panel and a toolbar, all hosted in one Window. OnInit reads the window status, resolves the
 * login and language, and creates one StreamContext that it shares with every collaborator. It
 * then builds the form fields, the custom-defined fields and, when permitted, the security and
 * audit captions, and registers each part on the Window. Render adds the toolbar, writes the view
 * status and stage back into the status data, and renders the Window. setValue and getValue copy
 * values between the form fields and the Entity in opposite directions, and they rely on OnInit
 * having already set up the status data and the converter.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Entity.UWMS;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Summary description for UID02814AV.
	/// </summary>
	public class UID02814AV
	{
		/// <summary>
		/// Used only as the source tag for the ZZTrace.Debug call in OnInit.
		/// </summary>
		private const string ZFILE_NAME = "UID02814AV";
		/// <summary>
		/// Passed to the grid panel as its ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		
		// ==================================== Properties ====================================

		private string _ATVT_CODE = "";

		/// <summary>
		/// Stays null until OnInit creates it, so the form exists only after OnInit has run.
		/// </summary>
		private XForm		oXForm;
		/// <summary>
		/// Record backing the screen: setValue writes field text into it, getValue pushes its
		/// values back into the fields.
		/// </summary>
		private UID02814AE _UID02814AEntity = new UID02814AE();
		/// <summary>
		/// UID_CODE is reassigned to the same value at the start of OnInit. It is the key used for
		/// captions, the tab, options, depends, custom fields and permission checks.
		/// </summary>
		private string UID_CODE = "UID02814A", _DbName = "";
		/// <summary>
		/// Defaults to "NONE" and is handed to the toolbar builder in Render.
		/// </summary>
		private string _DATA_STATUS = "NONE";


		
		/// <summary>
		/// Created in OnInit from DbName, then shared with the converter, permissions, tab, lookup,
		/// window, toolbar builders and grid panel.
		/// </summary>
		private StreamContext Trans;
		/// <summary>
		/// Replaced in OnInit by the panels that dbTab builds. getValue and Render write keyed
		/// values into whichever instance is current.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Window status store. OnInit initialises it and reads event and view values from it,
		/// Render writes the view codes back, and the whole store is then handed to the Window.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		private string _LOGON_LANG = "", _ZZLiveBlock = "", _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "", _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "", _ZZEventStage = "", _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		
		private WebLookup 	objWebLookup = new WebLookup();
		private WebOption 	objWebOption = new WebOption();
		private Window		oWindow = new Window();
		private WebBTNS		objWebBTNS =  new WebBTNS();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();

		/// <summary>
		/// Editable fields. OnInit configures them and adds them to oXForm, and setValue and
		/// getValue read and write their Text.
		/// </summary>
		private WebTextBox objUDTHDTM_UDT_NO = new WebTextBox();
		private WebTextBox objUDTHDTM_COMP_CODE = new WebTextBox();
		/// <summary>
		/// Lookup browser attached to the company code field in OnInit.
		/// </summary>
		private WebBrowser objUDTHDTM_COMP_CODEBrw = new WebBrowser();
		private WebTextBox objUDTHDTM_ODTP_CODE = new WebTextBox();
		private WebBrowser objUDTHDTM_ODTP_CODEBrw = new WebBrowser();
		private WebTextBox objUDTHDTM_ODTP_STATUS = new WebTextBox();
		private WebTextBox objUDTHDTM_REFX_NO = new WebTextBox();
		private WebMemoBox objUDTHDTM_ODTP_RMKS = new WebMemoBox();
		private WebTextBox objUDTHDTM_TRANS_UDF11 = new WebTextBox();
		private WebMemoBox objUDTHDTM_UDT_RMKS = new WebMemoBox();

		/// <summary>
		/// Read-only captions. OnInit adds them to the form through AuthObject only when the
		/// SECURITY_CODE access check passes, and getValue fills them from the entity.
		/// </summary>
		private WebCaption objUDTHDTM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objUDTHDTM_UZADD_DATE = new WebCaption();
		private WebCaption objUDTHDTM_UZADD_USER = new WebCaption();
		private WebCaption objUDTHDTM_UZCHG_DATE = new WebCaption();
		private WebCaption objUDTHDTM_UZCHG_USER = new WebCaption();
		private WebCaption objUDTHDTM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objUDTHDTM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Hidden box for a directory code, placed just after the UDT_NO field.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objUDTHDTM_XUID_CODE = new WebCaption();
		
		
		/// <summary>
		/// Collects every control created for a custom-defined field in OnInit, in the order the
		/// rows arrive.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<Ixlelin.Framework.Business.AComponent>();
		
		#region Entity Interface
			/// <summary>
			/// Exposes the record that setValue fills and getValue reads.
			/// </summary>
			public UID02814AE Entity
			{
				get { return _UID02814AEntity; }
				set { _UID02814AEntity = value; }
			}
		#endregion
        // ==================================== Exceptions  ====================================
		public List<LogisticException> Exceptions = new List<LogisticException>();
        // ==================================== Methods  ====================================

		public void setValue()
		{
			// Copies form input into the entity. On the first request (IsPostBack empty), a
			// non-empty lnk_UDTHDTM_UDT_NO request value replaces the UDT_NO just read from the
			// text box.
			_UID02814AEntity.UDT_NO = _Convert.ToString(objUDTHDTM_UDT_NO.Text);
			//set for link
			if (_STATUS_DATA["IsPostBack"] == "")
				if (ZZGeneral.XRequest("lnk_UDTHDTM_UDT_NO") != "")
					_UID02814AEntity.UDT_NO = ZZGeneral.XRequest("lnk_UDTHDTM_UDT_NO");
			// The remaining editable fields are copied the same way. The security and audit
			// captions are never read back, so they flow from the entity to the screen only.
			_UID02814AEntity.COMP_CODE = _Convert.ToString(objUDTHDTM_COMP_CODE.Text);
			_UID02814AEntity.ODTP_CODE = _Convert.ToString(objUDTHDTM_ODTP_CODE.Text);
			_UID02814AEntity.ODTP_STATUS = _Convert.ToString(objUDTHDTM_ODTP_STATUS.Text);
			_UID02814AEntity.REFX_NO = _Convert.ToString(objUDTHDTM_REFX_NO.Text);
			_UID02814AEntity.ODTP_RMKS = _Convert.ToString(objUDTHDTM_ODTP_RMKS.Text);
			_UID02814AEntity.TRANS_UDF11 = _Convert.ToString(objUDTHDTM_TRANS_UDF11.Text);
			_UID02814AEntity.UDT_RMKS = _Convert.ToString(objUDTHDTM_UDT_RMKS.Text);

		}

		/// <summary>
		/// Pushes entity values into the screen, the reverse of setValue, and also records UDT_NO
		/// in the screen's panel data.
		/// </summary>
		public void getValue()
		{
			// Stored under the key "XUDT_NO" in the UID02814A panel before the text box itself is
			// filled.
			objWebPanels["UID02814A", "XUDT_NO"] = _Convert.ToString(_UID02814AEntity.UDT_NO);
			objUDTHDTM_UDT_NO.Text = _Convert.ToString(_UID02814AEntity.UDT_NO);
			objUDTHDTM_COMP_CODE.Text = _Convert.ToString(_UID02814AEntity.COMP_CODE);
			objUDTHDTM_ODTP_CODE.Text = _Convert.ToString(_UID02814AEntity.ODTP_CODE);
			objUDTHDTM_ODTP_STATUS.Text = _Convert.ToString(_UID02814AEntity.ODTP_STATUS);
			objUDTHDTM_REFX_NO.Text = _Convert.ToString(_UID02814AEntity.REFX_NO);
			objUDTHDTM_ODTP_RMKS.Text = _Convert.ToString(_UID02814AEntity.ODTP_RMKS);
			objUDTHDTM_TRANS_UDF11.Text = _Convert.ToString(_UID02814AEntity.TRANS_UDF11);
			objUDTHDTM_UDT_RMKS.Text = _Convert.ToString(_UID02814AEntity.UDT_RMKS);
			// The caption fields take the entity values directly, without _Convert.
			// USECURITY_RIGHT is the only one passed through ToString.
			objUDTHDTM_USECURITY_CODE1.Text = _UID02814AEntity.USECURITY_CODE1;
			objUDTHDTM_USECURITY_CODE2.Text = _UID02814AEntity.USECURITY_CODE2;
			objUDTHDTM_USECURITY_CODE3.Text = _UID02814AEntity.USECURITY_CODE3;
			objUDTHDTM_USECURITY_CODE4.Text = _UID02814AEntity.USECURITY_CODE4;
			objUDTHDTM_USECURITY_CODE5.Text = _UID02814AEntity.USECURITY_CODE5;
			objUDTHDTM_USECURITY_CODE6.Text = _UID02814AEntity.USECURITY_CODE6;
			objUDTHDTM_USECURITY_RIGHT.Text = _UID02814AEntity.USECURITY_RIGHT.ToString();
			objUDTHDTM_UZADD_DATE.Text = _UID02814AEntity.UZADD_DATE;
			objUDTHDTM_UZADD_USER.Text = _UID02814AEntity.UZADD_USER;
			objUDTHDTM_UZCHG_DATE.Text = _UID02814AEntity.UZCHG_DATE;
			objUDTHDTM_UZCHG_USER.Text = _UID02814AEntity.UZCHG_USER;
		}
		
		public string ATVT_CODE
		{
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}
		
		/// <summary>
		/// Read by Render as the toolbar's DATA_STATUS. It starts as "NONE" unless a caller sets it
		/// first.
		/// </summary>
		public string DATA_STATUS
		{
			get { return _DATA_STATUS; }
			set { _DATA_STATUS = value; }
		}
		
		/// <summary>
		/// Any panels assigned here before OnInit are discarded, because OnInit replaces them with
		/// the dbTab panels.
		/// </summary>
		public WebPanels ZZPanels
        {
            get { return objWebPanels; }
            set { objWebPanels = value; }
        }
        
		/// <summary>
		/// OnInit overwrites this with ZZGeneral.DbName() before creating Trans, so a value set
		/// beforehand does not survive.
		/// </summary>
		public  string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }        
		// ==================================== API ==========================================
        
		/// <summary>
		/// OnInit
		/// </summary>
		/// <param name="objHttpContext"></param>
		public void OnInit(HttpContext objHttpContext)
		{
			
			// Assembles the whole screen in dependency order: status, then Trans, then login,
			// captions, panels, lookup, form fields, custom fields, depends, grid and finally the
			// Window's own OnInit.
			UID_CODE = "UID02814A";
			DbName = ZZGeneral.DbName();
			
			
			// The status store must be initialised from the request context before any of the
			// indexer reads below.
			_STATUS_DATA.OnInit(objHttpContext);
			
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			// QID02814B is the same query code the grid panel receives further down.
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02814B";
			
			// Event and view values come from the window status. Render later writes the two view
			// codes back into it.
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			
			// Created only after DbName is known. Every later collaborator receives this same
			// instance.
			Trans = new StreamContext(DbName);

			ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
			XLiveManagement objXLiveMgt = XLiveManagement.getInstance();
			objXLiveMgt.DbName = DbName;
			// The login ID always comes from the live block. The language is fetched from the live
			// block only when the status data did not supply one.
			ZZLOGON_ID = objXLiveMgt.ZZLOGON_ID(ZZLiveBlock);
			if (LOGON_LANG == "")
				LOGON_LANG = objXLiveMgt.LOGON_LANG(ZZLiveBlock);
			
			
			// The converter needs the live block and Trans because setValue and getValue route
			// every field through it.
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			_DocsPermission.Trans = Trans;
			
			// dbTab builds the panels for this screen code, and those panels become objWebPanels
			// and are registered on the Window.
			dbTab objTab = new dbTab();
			objTab.UID_CODE = UID_CODE;
			objTab.Trans = Trans;
			objTab.Create();
			
			objWebPanels = objTab.Panels;
			oWindow.AddPanels(objWebPanels);
			
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			// Used below only to read the quick-search lookup setting.
			ZZSetting	zSetting = new ZZSetting();
			zSetting.Trans = Trans;
			
			
			#region LookUp
			
			// Captions are loaded here, before the first Caption call below and before any field
			// caption is set.
			_Captions.LoadCaption();
			objWebOption.Name = "Txt_Quick_Field";
			objWebOption.STATUS_CODE = "VIEW";
			objWebOption.VIEW_STATUS_CODE = "VIEW";
			// The setting is read with "YES" as its default. When it is true, an any-column option
			// is added first and the option list's status codes switch from VIEW to HIDDEN.
			Boolean boolQuick_Search = zSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (boolQuick_Search)
			{
				objWebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				objWebOption.STATUS_CODE = "HIDDEN";
				objWebOption.VIEW_STATUS_CODE = "HIDDEN";
			}
			// Lookup options are keyed by table.column and labelled with the same captions the
			// form fields use.
			objWebOption.Add("UDTHDTM.UDT_NO", _Captions.Caption(UID_CODE, "lbl_UDT_NO"));
			objWebOption.Add("UDTHDTM.COMP_CODE", _Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
			objWebOption.Add("UDTHDTM.ODTP_CODE", _Captions.Caption(UID_CODE, "lbl_ODTP_CODE"));
			objWebOption.Add("UDTHDTM.ODTP_STATUS", _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS"));
			objWebOption.Add("UDTHDTM.REFX_NO", _Captions.Caption(UID_CODE, "lbl_REFX_NO"));
			objWebOption.Add("UDTHDTM.ODTP_RMKS", _Captions.Caption(UID_CODE, "lbl_ODTP_RMKS"));
			objWebOption.Add("UDTHDTM.TRANS_UDF11", _Captions.Caption(UID_CODE, "lbl_TRANS_UDF11"));
			objWebOption.Add("UDTHDTM.UDT_RMKS", _Captions.Caption(UID_CODE, "lbl_UDT_RMKS"));

			// The lookup runs query QDD02814A with the option list built above and is then
			// registered on the Window.
			objWebLookup.UGET_CODE = "QDD02814A";
			objWebLookup.Trans = Trans;
			objWebLookup.DbName = DbName;
			objWebLookup.XWebOption = objWebOption;
			oWindow.AddLookUp(objWebLookup);
			
			#endregion LookUp

			#region Option
			
			XOption	objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans = Trans;
			#endregion Option
			
			#region Depend Event
			
			// Configured here but processed only after every form object is added, and its depends
			// are then attached to oXForm.
			XDepend	objXDepend = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;
			#endregion Depend Event

			#region Custom Defined Fields

			// Process fills ZZCDFS, which drives the loop that creates the custom-defined
			// controls.
			ZZCDF objXCDF = new ZZCDF();
			objXCDF.UID_CODE = UID_CODE;
			objXCDF.Trans = Trans;
			#endregion Custom Defined Fields
			
			#region oXForm

			// Each field below is configured and then added to the form. Index values run from
			// 102000 to 112000, and NEW_LINE false places a field on the same line as the previous
			// one.
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;

			// UDT_NO has an empty STATUS_CODE, is not compulsory, and starts the first line.
			objUDTHDTM_UDT_NO.Name = "Txt_UDTHDTM_UDT_NO";
			objUDTHDTM_UDT_NO.OnBlurEvents = "";
			objUDTHDTM_UDT_NO.Length = 12;
			objUDTHDTM_UDT_NO.Height = 0;
			objUDTHDTM_UDT_NO.Decimal_Point = 0;
			objUDTHDTM_UDT_NO.STATUS_CODE = "";
			objUDTHDTM_UDT_NO.Compulsory = false;
			objUDTHDTM_UDT_NO.Caption = _Captions.Caption(UID_CODE, "lbl_UDT_NO");
			objUDTHDTM_UDT_NO.COLSPAN = 1;
			objUDTHDTM_UDT_NO.ROWSPAN = 1;
			objUDTHDTM_UDT_NO.Index = 102000;
			objUDTHDTM_UDT_NO.NEW_LINE = true;
			objUDTHDTM_UDT_NO.NEW_CELL = true;
			objUDTHDTM_UDT_NO.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_UDT_NO);

			// Company code is compulsory, carries the status code "ADDNEW", and shares the first
			// line with UDT_NO.
			objUDTHDTM_COMP_CODE.Name = "Txt_UDTHDTM_COMP_CODE";
			objUDTHDTM_COMP_CODE.OnBlurEvents = "";
			objUDTHDTM_COMP_CODE.Length = 8;
			objUDTHDTM_COMP_CODE.Height = 0;
			objUDTHDTM_COMP_CODE.Decimal_Point = 0;
			objUDTHDTM_COMP_CODE.STATUS_CODE = "ADDNEW";
			objUDTHDTM_COMP_CODE.Compulsory = true;
			objUDTHDTM_COMP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_COMP_CODE");
			objUDTHDTM_COMP_CODE.COLSPAN = 1;
			objUDTHDTM_COMP_CODE.ROWSPAN = 1;
			objUDTHDTM_COMP_CODE.Index = 103000;
			objUDTHDTM_COMP_CODE.NEW_LINE = false;
			objUDTHDTM_COMP_CODE.NEW_CELL = true;
			objUDTHDTM_COMP_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_COMP_CODE);


			// The browser is attached after AddObject, and the empty OnBlurEvents set above is
			// replaced by a RefreshData call that uses the same COMP_CODE code.
			objUDTHDTM_COMP_CODE.Browser = objUDTHDTM_COMP_CODEBrw;
			objUDTHDTM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
			objUDTHDTM_COMP_CODEBrw.Data_Viewer = "";
			objUDTHDTM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
			objUDTHDTM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_UDTHDTM_COMP_CODE');";

			// The field's UGET_CODE matches its browser's code.
			objUDTHDTM_COMP_CODE.UGET_CODE = "COMP_CODE";
			// ODTP_CODE follows the same pattern as company code and starts a new line.
			objUDTHDTM_ODTP_CODE.Name = "Txt_UDTHDTM_ODTP_CODE";
			objUDTHDTM_ODTP_CODE.OnBlurEvents = "";
			objUDTHDTM_ODTP_CODE.Length = 8;
			objUDTHDTM_ODTP_CODE.Height = 0;
			objUDTHDTM_ODTP_CODE.Decimal_Point = 0;
			objUDTHDTM_ODTP_CODE.STATUS_CODE = "ADDNEW";
			objUDTHDTM_ODTP_CODE.Compulsory = true;
			objUDTHDTM_ODTP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_CODE");
			objUDTHDTM_ODTP_CODE.COLSPAN = 1;
			objUDTHDTM_ODTP_CODE.ROWSPAN = 1;
			objUDTHDTM_ODTP_CODE.Index = 104000;
			objUDTHDTM_ODTP_CODE.NEW_LINE = true;
			objUDTHDTM_ODTP_CODE.NEW_CELL = true;
			objUDTHDTM_ODTP_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_ODTP_CODE);


			objUDTHDTM_ODTP_CODE.Browser = objUDTHDTM_ODTP_CODEBrw;
			// The browser uses code UGET0035A with ZUODTPTM.ODTP_CODE as its active field, and the
			// blur refresh uses that same code.
			objUDTHDTM_ODTP_CODEBrw.UGET_CODE = "UGET0035A";
			objUDTHDTM_ODTP_CODEBrw.Data_Viewer = "";
			objUDTHDTM_ODTP_CODEBrw.ACTIVE_FIELD = "ZUODTPTM.ODTP_CODE";
			objUDTHDTM_ODTP_CODE.OnBlurEvents = "RefreshData('UGET0035A','XREF','Txt_UDTHDTM_ODTP_CODE');";

			objUDTHDTM_ODTP_CODE.UGET_CODE = "UGET0035A";
			// ODTP_STATUS has no status code, is optional, and sits on the ODTP_CODE line.
			objUDTHDTM_ODTP_STATUS.Name = "Txt_UDTHDTM_ODTP_STATUS";
			objUDTHDTM_ODTP_STATUS.OnBlurEvents = "";
			objUDTHDTM_ODTP_STATUS.Length = 8;
			objUDTHDTM_ODTP_STATUS.Height = 0;
			objUDTHDTM_ODTP_STATUS.Decimal_Point = 0;
			objUDTHDTM_ODTP_STATUS.STATUS_CODE = "";
			objUDTHDTM_ODTP_STATUS.Compulsory = false;
			objUDTHDTM_ODTP_STATUS.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS");
			objUDTHDTM_ODTP_STATUS.COLSPAN = 1;
			objUDTHDTM_ODTP_STATUS.ROWSPAN = 1;
			objUDTHDTM_ODTP_STATUS.Index = 105000;
			objUDTHDTM_ODTP_STATUS.NEW_LINE = false;
			objUDTHDTM_ODTP_STATUS.NEW_CELL = true;
			objUDTHDTM_ODTP_STATUS.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_ODTP_STATUS);

			// REFX_NO is compulsory and carries "ADDNEW,UPDATE". Its Index jumps from 105000 to
			// 109000.
			objUDTHDTM_REFX_NO.Name = "Txt_UDTHDTM_REFX_NO";
			objUDTHDTM_REFX_NO.OnBlurEvents = "";
			objUDTHDTM_REFX_NO.Length = 15;
			objUDTHDTM_REFX_NO.Height = 0;
			objUDTHDTM_REFX_NO.Decimal_Point = 0;
			objUDTHDTM_REFX_NO.STATUS_CODE = "ADDNEW,UPDATE";
			objUDTHDTM_REFX_NO.Compulsory = true;
			objUDTHDTM_REFX_NO.Caption = _Captions.Caption(UID_CODE, "lbl_REFX_NO");
			objUDTHDTM_REFX_NO.COLSPAN = 1;
			objUDTHDTM_REFX_NO.ROWSPAN = 1;
			objUDTHDTM_REFX_NO.Index = 109000;
			objUDTHDTM_REFX_NO.NEW_LINE = false;
			objUDTHDTM_REFX_NO.NEW_CELL = true;
			objUDTHDTM_REFX_NO.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_REFX_NO);

			// Memo spanning four columns on its own line.
			objUDTHDTM_ODTP_RMKS.Name = "Txt_UDTHDTM_ODTP_RMKS";
			objUDTHDTM_ODTP_RMKS.OnBlurEvents = "";
			objUDTHDTM_ODTP_RMKS.Length = 60;
			objUDTHDTM_ODTP_RMKS.Height = 0;
			objUDTHDTM_ODTP_RMKS.Decimal_Point = 0;
			objUDTHDTM_ODTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
			objUDTHDTM_ODTP_RMKS.Compulsory = false;
			objUDTHDTM_ODTP_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_RMKS");
			objUDTHDTM_ODTP_RMKS.COLSPAN = 4;
			objUDTHDTM_ODTP_RMKS.ROWSPAN = 1;
			objUDTHDTM_ODTP_RMKS.Index = 110000;
			objUDTHDTM_ODTP_RMKS.NEW_LINE = true;
			objUDTHDTM_ODTP_RMKS.NEW_CELL = true;
			objUDTHDTM_ODTP_RMKS.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_ODTP_RMKS);

			// TRANS_UDF11 carries only "ADDNEW".
			objUDTHDTM_TRANS_UDF11.Name = "Txt_UDTHDTM_TRANS_UDF11";
			objUDTHDTM_TRANS_UDF11.OnBlurEvents = "";
			objUDTHDTM_TRANS_UDF11.Length = 12;
			objUDTHDTM_TRANS_UDF11.Height = 0;
			objUDTHDTM_TRANS_UDF11.Decimal_Point = 0;
			objUDTHDTM_TRANS_UDF11.STATUS_CODE = "ADDNEW";
			objUDTHDTM_TRANS_UDF11.Compulsory = false;
			objUDTHDTM_TRANS_UDF11.Caption = _Captions.Caption(UID_CODE, "lbl_TRANS_UDF11");
			objUDTHDTM_TRANS_UDF11.COLSPAN = 1;
			objUDTHDTM_TRANS_UDF11.ROWSPAN = 1;
			objUDTHDTM_TRANS_UDF11.Index = 111000;
			objUDTHDTM_TRANS_UDF11.NEW_LINE = true;
			objUDTHDTM_TRANS_UDF11.NEW_CELL = true;
			objUDTHDTM_TRANS_UDF11.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_TRANS_UDF11);

			// Marked HIDDEN, but setValue and getValue still copy it, so its value round-trips
			// through the entity.
			objUDTHDTM_UDT_RMKS.Name = "Txt_UDTHDTM_UDT_RMKS";
			objUDTHDTM_UDT_RMKS.OnBlurEvents = "";
			objUDTHDTM_UDT_RMKS.Length = 60;
			objUDTHDTM_UDT_RMKS.Height = 0;
			objUDTHDTM_UDT_RMKS.Decimal_Point = 0;
			objUDTHDTM_UDT_RMKS.STATUS_CODE = "HIDDEN";
			objUDTHDTM_UDT_RMKS.Compulsory = false;
			objUDTHDTM_UDT_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_UDT_RMKS");
			objUDTHDTM_UDT_RMKS.COLSPAN = 4;
			objUDTHDTM_UDT_RMKS.ROWSPAN = 1;
			objUDTHDTM_UDT_RMKS.Index = 112000;
			objUDTHDTM_UDT_RMKS.NEW_LINE = true;
			objUDTHDTM_UDT_RMKS.NEW_CELL = true;
			objUDTHDTM_UDT_RMKS.LINE_REVEAL = false;
			oXForm.AddObject(objUDTHDTM_UDT_RMKS);


			// One control per custom-field row, typed by CDF_TP_CODE: D becomes a date box, L a
			// check box, N a float box and any other value a text box.
			objXCDF.Process();
			AComponent objObj;
			foreach (VContexts objRow in objXCDF.ZZCDFS)
			{
				//  WebDateBox
				// WebCheckBox 
				// WebFloatBox
				// WebTextBox
				if (objRow.getValue("CDF_TP_CODE") == "D")
				{
					objObj = new Ixlelin.Framework.UI.WebDateBox();
				}
				else if (objRow.getValue("CDF_TP_CODE") == "L")
				{
					objObj = new Ixlelin.Framework.UI.WebCheckBox();
				}
				else if (objRow.getValue("CDF_TP_CODE") == "N")
				{
					objObj = new Ixlelin.Framework.UI.WebFloatBox();
				}
				else
				{
					objObj = new Ixlelin.Framework.UI.WebTextBox();
				}
				// The name comes from CDF_CODE: a row with CDF_CODE "A" becomes "Txt_CDF_A".
				objObj.Name = "Txt_CDF_" + objRow.getValue("CDF_CODE");
				objObj.Length = objRow.getInteger("CDF_LENGTH");
				objObj.Height = 1;
				objObj.Decimal_Point = objRow.getInteger("DECIMAL_POINT");
				objObj.STATUS_CODE = objRow.getValue("STATUS_CODE");
				// A nullable column gives Compulsory false, and a non-nullable one makes the field
				// compulsory.
				objObj.Compulsory = !objRow.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID is resolved through captions. Otherwise CDF_NAME01 is used
				// as the label text.
				if (objRow.getValue("LABEL_ID") != "")
				{
					objObj.Caption = _Captions.Caption(UID_CODE, objRow.getValue("LABEL_ID"));
				}
				else
				{
					objObj.Caption = objRow.getValue("CDF_NAME01");
				}
				objObj.COLSPAN = 1;
				objObj.ROWSPAN = 1;
				// Index comes from the row's ORDINAL, while the fixed fields use values from
				// 102000 upward.
				objObj.Index = objRow.getInteger("ORDINAL");
				objObj.NEW_LINE = true;
				objObj.NEW_CELL = true;
				objObj.LINE_REVEAL = false;
				// Each control goes into _ZZCDFElect and also into the form.
				_ZZCDFElect.Add(objObj);
				oXForm.AddObject(objObj);
			}

			// The security and audit captions are added only when AccessRight grants SECURITY_CODE
			// to the current login, and they go in through AuthObject rather than AddObject.
			if (_DocsPermission.AccessRight(UID_CODE, _ZZLOGON_ID, "SECURITY_CODE"))
			{

				// NEW_LINE is set on CODE1, CODE3 and CODE5 only, so the six codes fall into
				// pairs.
				objUDTHDTM_USECURITY_CODE1.NEW_LINE = true;
				objUDTHDTM_USECURITY_CODE1.Name = "Txt_UDTHDTM_USECURITY_CODE1";
				objUDTHDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE1);

				objUDTHDTM_USECURITY_CODE2.Name = "Txt_UDTHDTM_USECURITY_CODE2";
				objUDTHDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE2);

				objUDTHDTM_USECURITY_CODE3.NEW_LINE = true;
				objUDTHDTM_USECURITY_CODE3.Name = "Txt_UDTHDTM_USECURITY_CODE3";
				objUDTHDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE3);

				objUDTHDTM_USECURITY_CODE4.Name = "Txt_UDTHDTM_USECURITY_CODE4";
				objUDTHDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE4);

				objUDTHDTM_USECURITY_CODE5.NEW_LINE = true;
				objUDTHDTM_USECURITY_CODE5.Name = "Txt_UDTHDTM_USECURITY_CODE5";
				objUDTHDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE5);

				objUDTHDTM_USECURITY_CODE6.Name = "Txt_UDTHDTM_USECURITY_CODE6";
				objUDTHDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objUDTHDTM_USECURITY_CODE6);

				objUDTHDTM_USECURITY_RIGHT.NEW_LINE = true;
				objUDTHDTM_USECURITY_RIGHT.Name = "Txt_UDTHDTM_USECURITY_RIGHT";
				objUDTHDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objUDTHDTM_USECURITY_RIGHT);

				// Stage shares the line with the security right. Render sets its text from
				// ZZVIEW_STAGEU_CODE.
				objUDTHDTM_USTAGE_CODE.NEW_LINE = false;
				objUDTHDTM_USTAGE_CODE.Name = "Txt_UDTHDTM_USTAGE_CODE";
				objUDTHDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objUDTHDTM_USTAGE_CODE);

				// Add and change audit data each take one line, as a date followed by a user.
				objUDTHDTM_UZADD_DATE.NEW_LINE = true;
				objUDTHDTM_UZADD_DATE.Name = "Txt_UDTHDTM_UZADD_DATE";
				objUDTHDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objUDTHDTM_UZADD_DATE);

				objUDTHDTM_UZADD_USER.Name = "Txt_UDTHDTM_UZADD_USER";
				objUDTHDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objUDTHDTM_UZADD_USER);

				objUDTHDTM_UZCHG_DATE.NEW_LINE = true;
				objUDTHDTM_UZCHG_DATE.Name = "Txt_UDTHDTM_UZCHG_DATE";
				objUDTHDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objUDTHDTM_UZCHG_DATE);

				objUDTHDTM_UZCHG_USER.Name = "Txt_UDTHDTM_UZCHG_USER";
				objUDTHDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objUDTHDTM_UZCHG_USER);
			}


			// Hidden field with Index 102002, placed right after UDT_NO at 102000.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

			// Added regardless of the permission check and shows the screen code itself.
			objUDTHDTM_XUID_CODE.NEW_LINE = true;
			objUDTHDTM_XUID_CODE.Name = "Txt_UDTHDTM_XUID_CODE";
			objUDTHDTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objUDTHDTM_XUID_CODE.Text = UID_CODE;
			oXForm.AuthObject(objUDTHDTM_XUID_CODE);

            // Runs after all fields, including the custom ones, have been added to the form.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);

			oWindow.AddWebForm(oXForm);
			#endregion oXForm
			//= = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = 
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			// Grid panel that runs query QID02814B, showing 15 rows per page in VIEW status.
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02814B";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.PageSize = 15;
			// The grid's own OnInit runs before WxfLook_Up is switched on.
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			// USQL_CODE was set to a non-empty value just above, so the grid is added here.
			if (_WebCellsPanel.USQL_CODE != "")
				oWindow.AddWxfPanel(_WebCellsPanel);
			//= = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = = 
			oWindow.DbName = DbName;
			// The Window's OnInit runs last, once the panels, lookup, form and grid are all
			// attached.
			oWindow.OnInit(objHttpContext);

		}

		/// <summary>
		/// Render
		/// </summary>
		/// <param name="objTextWriter"></param>
		/// <returns></returns>
		public void Render(HtmlTextWriter objTextWriter)
		{
			// The grid's view status and the current stage are written into the panel data before
			// rendering.
			objWebPanels.setValue("UID02814A","view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02814A", "stage"] = ZZVIEW_STAGEU_CODE;

			#region WebToolbar

			// Toolbar buttons come from BASIC_POST, filtered by the current DATA_STATUS, and
			// become the Window's toolbar.
			dbToolbar objToolbar = new dbToolbar();
			objToolbar.BTNS_CODE = "BASIC_POST;";
			objToolbar.UID_CODE = UID_CODE;
			objToolbar.Trans = Trans;
			objToolbar.DATA_STATUS = DATA_STATUS;
			objToolbar.Process();
			objWebBTNS = objToolbar.XWebBTNS;

			ZZBTNS objBTNS = new ZZBTNS();
			objBTNS.BTNS_CODE = "UID02814A_FUNS;Basic_VFS";
			objBTNS.UID_CODE = UID_CODE;
			objBTNS.BTN_CLASS_CODE = "FUNS";
			objBTNS.Trans = Trans;
			objBTNS.Process();
			if (objBTNS.BTNS != null)
			{
			}
			ZZBTNS	objFindBTNS = new ZZBTNS();
			objFindBTNS.BTNS_CODE = "ADVANCE;UID02814A";
			objFindBTNS.UID_CODE = UID_CODE;
			objFindBTNS.BTN_CLASS_CODE = "PRINT";
			objFindBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objFindBTNS.Trans = Trans;
			objFindBTNS.Process();
			if (objFindBTNS.BTNS != null)
			{
			}

			oWindow.AddToolBar(objWebBTNS);
			#endregion WebToolbar
			// The stage caption shows the current stage, and both view codes go back into the
			// status store so the Window carries them forward.
			objUDTHDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			// The grid is given the same Trans and view codes as the Window.
			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

			// The Window receives the status store and the Exceptions list object itself, so
			// anything the Window adds to that list is visible through Exceptions.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = "UID02814A";
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);

		}

		/// <summary>
		/// Filled from the status data in OnInit and used to resolve the login and language and by
		/// the converter.
		/// </summary>
		public string ZZLiveBlock
		{
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}


		/// <summary>
		/// Set in OnInit from the live block and used for the SECURITY_CODE access check.
		/// </summary>
		public string ZZLOGON_ID
		{
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}
		public string ZZEventOpts
		{
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}
		/// <summary>
		/// Read from the status data in OnInit and written back to it in Render.
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}
		
		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}
		public string ZZEventStatus
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}
		public string ZZEventStage
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}
		public string ZZEventArgs
		{
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}
		public string LOGON_LANG
		{
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}

	
	}
}
