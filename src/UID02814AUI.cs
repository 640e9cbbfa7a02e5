/*
 * Runs one screen's request: OnInit loads the view UID02814AV from the HTTP context and copies its
 * database name, event arguments, status and logon id. Process opens a writeable StreamContext on
 * that database, gives it to the business object UID02814AM and then calls base.Process, and
 * Render has the view write the page. Each On* handler passes the view's entity to the matching
 * UID02814AM call and adopts the returned entity, status and stage only on success. OnDefault,
 * OnUpdate, OnAddNew and OnDelete commit before adopting. Any exception thrown in Process becomes
 * a LogisticException on the view and rolls back, and a finally block closes the transaction.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	public class UID02814AUI : BaseAction
	{
		/// <summary>
		/// Tag passed with every ZZTrace call in this class.
		/// </summary>
		private const String ZFILE_NAME = "UID02814AC";
		private const String IXLELIN_EDITION = "MIN";

		/// <summary>
		/// Fields set on this, such as UDEF_CODE and Data entries, are not cleared between calls on
		/// the same instance.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02814AM _UID02814AM = new UID02814AM();
		/// <summary>
		/// These hold the lookup text and chosen column. LOOKUP reads them, and ACTIVETAB writes
		/// them back from the saved panel values.
		/// </summary>
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02814AV _UID02814AV = new UID02814AV();

		public UID02814AUI () {
		}
		/// <summary>
		/// Sets up the request according to cDefined_Code, then calls Retrieves. Any other code,
		/// such as the "NEXT" sent by OnDelete, skips every setup branch and retrieves with the
		/// view's entity as it stands.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code) {
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02814AE _Entity = _UID02814AV.Entity;
			Spliter _Spliter;
			// Saves the lookup text and column under panel UID02814A so ACTIVETAB can restore
			// them.
			if ( cDefined_Code == "LOOKUP" ) {
				if ( objWebOption.Text != "" ) {
					if ( objWebOption.Text !=  "ZZLOOKUP_ANY_COLUMN" ) {
						_UID02814AV.ZZPanels["UID02814A", "lookup"]	= objWebLookup.Text;
						_UID02814AV.ZZPanels["UID02814A", "column"]	= objWebOption.Text;
					}
					else {
						_UID02814AV.ZZPanels["UID02814A", "lookup"]	= objWebLookup.Text;
						_UID02814AV.ZZPanels["UID02814A", "column"]	= "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else {
					// With no column chosen, an empty column is stored, so a later ACTIVETAB
					// restores no column choice.
					_UID02814AV.ZZPanels["UID02814A", "lookup"]	= objWebLookup.Text;
					_UID02814AV.ZZPanels["UID02814A", "column"]	= "";
				}
				// The saved column becomes the key of the search value: lookup "ABC" with column
				// "COMP_CODE" gives Data["COMP_CODE"] = "ABC".
				_XEventArgs.Data[_UID02814AV.ZZPanels["UID02814A", "column"]] = _UID02814AV.ZZPanels["UID02814A", "lookup"];
			}
			else if ( cDefined_Code == "PICKUP" ) {
				// Only the UDT_NO entry is taken from ZZEventOpts, so any other pairs in it are
				// ignored.
				_Spliter	= new Spliter(_UID02814AV.ZZEventOpts);
				_Spliter.Separator	=	'|';
				_Spliter.Separatorb	=	'=';
				_Spliter.DecodeBase64		=	true;
				_Spliter.Split();
				_Entity.UDT_NO = _Spliter["UDT_NO"];
			}
			else if ( cDefined_Code == "ACTIVETAB" ) {
				// Restores the saved lookup, column, stage and view status, and takes UDT_NO from
				// the XUDT_NO entry, so returning to the tab retrieves the same record again.
				objWebLookup.Text	=	_UID02814AV.ZZPanels["UID02814A", "lookup"];
				objWebOption.Text	=	_UID02814AV.ZZPanels["UID02814A", "column"];
				_UID02814AV.ZZEventStage		=	_UID02814AV.ZZPanels["UID02814A", "stage"];
				oWebWxfPanel.VIEW_STATUS		=	_UID02814AV.ZZPanels.getVContexts("UID02814A", "view_status");
				_Entity.UDT_NO = _UID02814AV.ZZPanels["UID02814A", "XUDT_NO"];
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );
			// Runs for every cDefined_Code, even when no setup branch above ran.
			UID02814AE _UID02814AE = _UID02814AM.Retrieves(_XEventArgs, _Entity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _UID02814AE.DATA_STATUS_CODE );
			foreach ( LogisticException _Exception in _UID02814AE.Exceptions )
			{
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + _Exception.Name + " - " + _Exception.Logistic + " - " + _Exception.Refx);
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + _UID02814AE.Exceptions.Count);
			ZZTrace.Debug( ZFILE_NAME, _UID02814AE.UDT_NO);
			// In either branch, a result that is not Verified leaves the view's entity, status and
			// stage untouched.
			if ( cDefined_Code == "LOOKUP" ) {
				if ( _UID02814AE.DATA_STATUS_CODE == "Verified" ) {
					_UID02814AV.Entity = _UID02814AE;
					_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
					_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
				}
			}
			else {
				if ( _UID02814AE.DATA_STATUS_CODE == "Verified" ) {
					_UID02814AV.Entity = _UID02814AE;
					_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
					_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
				}
			}
			// Assigned whether or not the record was adopted, so the view still shows the problems
			// from a failed retrieve.
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// On any exception this method neither commits nor changes the view's entity, status or
		/// stage, and Process still closes the transaction.
		/// </summary>
		public override void OnDefault() {
			UID02814AE _UID02814AE = _UID02814AM.Default(_UID02814AV.Entity);
			if ( _UID02814AE.Exceptions.Count == 0 ) {
				Trans.Commit();
				_UID02814AV.Entity = _UID02814AE;
				_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
				_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
			}
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// Follows the same success rule as OnDefault, and the trace lines run whether or not the
		/// update succeeded.
		/// </summary>
		public override void OnUpdate() {
			UID02814AE _UID02814AE = _UID02814AM.Update(_UID02814AV.Entity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _UID02814AE.DATA_STATUS_CODE );
			foreach ( LogisticException _Exception in _UID02814AE.Exceptions )
			{
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + _Exception.Name + " - " + _Exception.Logistic + " - " + _Exception.Refx);
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + _UID02814AE.Exceptions.Count);
			if ( _UID02814AE.Exceptions.Count == 0 ) {
				Trans.Commit();
				_UID02814AV.Entity = _UID02814AE;
				_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
				_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
			}
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// On success the view shows the entity AddNew returns, not the one it passed in.
		/// </summary>
		public override void OnAddNew() {
			UID02814AE _UID02814AE = _UID02814AM.AddNew(_UID02814AV.Entity);
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _UID02814AE.DATA_STATUS_CODE );
			foreach ( LogisticException _Exception in _UID02814AE.Exceptions )
			{
				ZZTrace.Debug( ZFILE_NAME, "...123456...Exceptions " + _Exception.Name + " - " + _Exception.Logistic + " - " + _Exception.Refx);
			}
			ZZTrace.Debug( ZFILE_NAME, "...123456...Count " + _UID02814AE.Exceptions.Count);
			if ( _UID02814AE.Exceptions.Count == 0 ) {
				Trans.Commit();
				_UID02814AV.Entity = _UID02814AE;
				_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
				_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
			}
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// After a clean delete it commits and then retrieves with "NEXT", which runs no setup
		/// branch in OnRetrieve.
		/// </summary>
		public override void OnDelete() {
			UID02814AE _UID02814AE = _UID02814AM.Delete(_UID02814AV.Entity);
			if ( _UID02814AE.Exceptions.Count == 0 ) {
				Trans.Commit();
				// OnRetrieve sets the view's exceptions from the retrieve. The line below this block
				// sets the delete result, the same entity, so they are still shown.
				OnRetrieve("NEXT");
				_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
				_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
			}
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// Sends the action code, defined code, current view status and sender "UID02814A" to
		/// UserDefine. Unlike the writing handlers, it does not call Trans.Commit itself.
		/// </summary>
		public override void OnUserDef(String cAction_Code, String cDefined_Code) {
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02814AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02814A";
			UID02814AE _UID02814AE = _UID02814AM.UserDefine(_XEventArgs, _UID02814AV.Entity);
			if ( _UID02814AE.Exceptions.Count == 0 ) {
				_UID02814AV.Entity = _UID02814AE;
				_UID02814AV.ZZVIEW_STATUS_CODE	=	_UID02814AV.ZZEventStatus;
				_UID02814AV.ZZVIEW_STAGEU_CODE		=	_UID02814AV.ZZEventStage;
				ZZTrace.Debug( ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02814AV.Exceptions = _UID02814AE.Exceptions;
		}
		/// <summary>
		/// Trans must exist and be handed to UID02814AM with the view's ZZLiveBlock before
		/// Initialize and base.Process, because the handlers use both.
		/// </summary>
		public override void Process() {
			try {
				Trans		= new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02814AM.Trans		= Trans;
				_UID02814AM.ZZLiveBlock	= _UID02814AV.ZZLiveBlock;
				_UID02814AM.Initialize();
				base.Process();
				ZZTrace.Debug( ZFILE_NAME, "Process");
			} 
			catch (LogisticException logex) {
				// This is all we need to trap if our code in the busines layer
				// uses the throw New LogisticException syntax.
				_UID02814AV.Exceptions.Add(logex);
				ZZTrace.Error( ZFILE_NAME, logex );
				// A failing rollback is only logged, so the exception already added to the view
				// stays the one reported.
				try { Trans.RollBack(); } catch (Exception ex) { ZZTrace.Error( ZFILE_NAME, ex ); }
			}
			catch (Exception ex) {
				// Other code and built-in .Net code can throw exceptions, so we
				// trap those as a normal exception.
				_UID02814AV.Exceptions.Add(new LogisticException("UID02814A", "SystemError", ex.Message));
				ZZTrace.Error( ZFILE_NAME, ex );
				try { Trans.RollBack(); } catch {}
			}
			finally {	// Finally always executes, regardless of an exception being thrown or not.
				// This also runs when a handler reported exceptions without throwing, and in that
				// case the handler committed nothing.
				Trans.Close();
				ZZTrace.Debug( ZFILE_NAME, "Finally");
			}
		}
		/// <summary>
		/// Process opens the database named by DbName, which is set only here, so OnInit has to run
		/// first.
		/// </summary>
		public override void OnInit( HttpContext objHttpContext ) {
			_UID02814AV.OnInit( objHttpContext );
			DbName		= _UID02814AV.DbName;
			ZZEventArgs	= _UID02814AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE	= _UID02814AV.ZZVIEW_STATUS_CODE;
			_UID02814AM.ZZLOGON_ID	= _UID02814AV.ZZLOGON_ID;
			_UID02814AV.setValue();
		}
		public override void Render ( HtmlTextWriter objTextWriter ){
			_UID02814AV.getValue();
			_UID02814AV.Render(objTextWriter);
		}
	}
}
