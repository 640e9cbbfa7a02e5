// Test helper: a fresh database from src/schema.sql and stubs/demo.sql, and the requests a
// browser sends to the page, run through UID02814AUI the way the web host runs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One rendered response and the query it came from. Post returns a new Page for the same query, so
/// tests chain posts without changing earlier pages.
/// </summary>
public class Page {
	public readonly String Query, Html;
	private Page(String cQuery, String cHtml) {
		Query = cQuery;
		Html = cHtml;
	}

	/// <summary>
	/// Deletes the database file, then runs schema.sql, demo.sql and the extra statements as one
	/// batch. The two scripts are joined as they are, and the extra ones with ";" between them.
	/// </summary>
	public static void Reset(params String[] cSQL) {
		File.Delete(ZZGeneral.DbName());
		String cDir = AppDomain.CurrentDomain.BaseDirectory;
		Sql(File.ReadAllText(Path.Combine(cDir, "schema.sql")) + File.ReadAllText(Path.Combine(cDir, "demo.sql")) + String.Join(";", cSQL));
	}
	public static void Sql(String cSQL) {
		// Each call opens its own connection to the same file the page's transaction uses.
		using (SqliteConnection objConn = new SqliteConnection("Data Source=" + ZZGeneral.DbName())) {
			objConn.Open();
			using (SqliteCommand objCmd = new SqliteCommand(cSQL, objConn))
				objCmd.ExecuteNonQuery();
		}
	}
	public static String Scalar(String cSQL) {
		using (SqliteConnection objConn = new SqliteConnection("Data Source=" + ZZGeneral.DbName())) {
			objConn.Open();
			using (SqliteCommand objCmd = new SqliteCommand(cSQL, objConn))
				return Convert.ToString(objCmd.ExecuteScalar());
		}
	}

	public static Page Open(String cQuery) {
		// A null body makes the request a GET.
		return new Page(cQuery, Send(cQuery, null));
	}
	/// <summary>What the page's ZZPost sends: every input of the form, with the event, the status
	/// to go to and the options; New (DEFAULT) empties the fields first. Typed are "name=value".</summary>
	public Page Post(String cEvent, String cStatus, String cOpts = "", params String[] cTyped) {
		Dictionary<String, String> objForm = new Dictionary<String, String>();
		// The patterns rely on Window's attribute order (type, name, value). Checkboxes are
		// skipped, hidden inputs are included, and each select posts its first option's value.
		foreach (Match m in Regex.Matches(Html, "<input type=\"(?!checkbox)\\w+\" name=\"([^\"]*)\" value=\"([^\"]*)\""))
			objForm[m.Groups[1].Value] = m.Groups[2].Value;
		foreach (Match m in Regex.Matches(Html, "<textarea name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>"))
			objForm[m.Groups[1].Value] = m.Groups[2].Value;
		foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"><option value=\"([^\"]*)\""))
			objForm[m.Groups[1].Value] = m.Groups[2].Value;
		// Keys are copied first because the dictionary is written inside the loop. Values in the
		// markup are HTML-encoded, so they are decoded before being sent.
		foreach (String cName in new List<String>(objForm.Keys))
			objForm[cName] = cEvent == "DEFAULT" && cName.StartsWith("Txt_") ? "" : HttpUtility.HtmlDecode(objForm[cName]);
		// Set after collecting, so they replace the empty ZZEvent hidden inputs.
		objForm["ZZEventArgs"] = cEvent;
		objForm["ZZEventStatus"] = cStatus;
		objForm["ZZEventOpts"] = cOpts;
		// Typed pairs come last and override collected values; each splits at its first "=", and
		// one without "=" throws.
		foreach (String cPair in cTyped)
			objForm[cPair.Substring(0, cPair.IndexOf('='))] = cPair.Substring(cPair.IndexOf('=') + 1);
		List<String> objBody = new List<String>();
		foreach (KeyValuePair<String, String> objPair in objForm)
			objBody.Add(HttpUtility.UrlEncode(objPair.Key) + "=" + HttpUtility.UrlEncode(objPair.Value));
		return new Page(Query, Send(Query, String.Join("&", objBody)));
	}

	/// <summary>The value of the input or text area named cName, or null when the page has none.</summary>
	public String this[String cName] {
		get {
			// cName goes into the pattern unescaped. Only one alternative matches, so joining both
			// groups yields that match's value.
			Match m = Regex.Match(Html, "name=\"" + cName + "\" value=\"([^\"]*)\"|<textarea name=\"" + cName + "\"[^>]*>([^<]*)<");
			return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value) : null;
		}
	}
	public Boolean Editable(String cName) {
		Match m = Regex.Match(Html, "<(input|textarea)[^>]* name=\"" + cName + "\"[^>]*>");
		// A missing element fails the test instead of counting as readonly.
		Assert.True(m.Success, cName);
		return !m.Value.Contains(" readonly");
	}
	/// <summary>The exceptions shown on the page, "name code reference" each.</summary>
	public List<String> Errors {
		get { return new List<String>(Regex.Matches(Html, "<li>([^<]*)</li>").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value))); }
	}

	private static String Send(String cQuery, String cBody) {
		Request objRequest = new Request(cQuery, cBody);
		// HttpContext.Current is set because ZZGeneral.XRequest reads the request through it. It
		// is cleared after Flush has pushed the output into Request.Output.
		HttpContext objContext = new HttpContext(objRequest);
		HttpContext.Current = objContext;
		new UID02814AUI().ProcessRequest(objContext);
		objContext.Response.Flush();
		HttpContext.Current = null;
		return objRequest.Output.ToString();
	}

	/// <summary>The request as the host hands it over: a GET, or a POST of a form.</summary>
	private class Request : HttpWorkerRequest {
		private String _Query;
		private Byte[] _Body;
		public StringBuilder Output = new StringBuilder();
		public Request(String cQuery, String cBody) {
			_Query = cQuery;
			_Body = cBody == null ? null : Encoding.UTF8.GetBytes(cBody);
		}
		public override String GetUriPath() { return "/UID02814A.aspx"; }
		public override String GetQueryString() { return _Query; }
		public override String GetRawUrl() { return "/UID02814A.aspx?" + _Query; }
		/// <summary>
		/// A POST reports the form content type and length, so the body is parsed as url-encoded
		/// fields.
		/// </summary>
		public override String GetHttpVerbName() { return _Body == null ? "GET" : "POST"; }
		public override String GetHttpVersion() { return "HTTP/1.0"; }
		public override String GetRemoteAddress() { return "127.0.0.1"; }
		public override Int32 GetRemotePort() { return 40000; }
		public override String GetLocalAddress() { return "127.0.0.1"; }
		public override Int32 GetLocalPort() { return 8080; }
		public override String GetKnownRequestHeader(Int32 iHeader) {
			if (_Body == null)
				return null;
			return iHeader == HeaderContentType ? "application/x-www-form-urlencoded" : iHeader == HeaderContentLength ? _Body.Length.ToString() : null;
		}
		public override Byte[] GetPreloadedEntityBody() { return _Body; }
		/// <summary>
		/// The whole body is preloaded, so the runtime reads nothing more.
		/// </summary>
		public override Boolean IsEntireEntityBodyIsPreloaded() { return true; }
		public override void SendResponseFromMemory(Byte[] objData, Int32 iLength) { Output.Append(Encoding.UTF8.GetString(objData, 0, iLength)); }
		/// <summary>
		/// Status and headers are dropped; only body bytes reach Output.
		/// </summary>
		public override void SendStatus(Int32 iCode, String cText) {}
		public override void SendKnownResponseHeader(Int32 iHeader, String cValue) {}
		public override void SendUnknownResponseHeader(String cName, String cValue) {}
		public override void SendResponseFromFile(String cFile, Int64 iOffset, Int64 iLength) {}
		public override void SendResponseFromFile(IntPtr objHandle, Int64 iOffset, Int64 iLength) {}
		public override void FlushResponse(Boolean bFinal) {}
		public override void EndOfRequest() {}
	}
}
