// Stand-in for Ixlelin.Framework.BaseAction, the handler the web host calls for a screen:
// OnInit, Process (which dispatches ZZEventArgs to the On* events), Render.
using System;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
	public class BaseAction : IHttpHandler {
		public StreamContext Trans { get; set; }
		public String DbName { get; set; }
		public String ZZEventArgs { get; set; }
		public String ZZVIEW_STATUS_CODE { get; set; }
		public Boolean IsReusable {
			get { return false; }
		}
		public void ProcessRequest(HttpContext objHttpContext) {
			OnInit(objHttpContext);
			Process();
			objHttpContext.Response.ContentType = "text/html";
			HtmlTextWriter objWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objWriter);
			objWriter.Flush();
		}
		public virtual void OnInit(HttpContext objHttpContext) {}
		/// <summary>"" and "RETRIEVE:code" retrieve; DEFAULT; SAVE adds in ADDNEW view status and
		/// updates in UPDATE; DELETE; any other "action:code" is a user-defined event.</summary>
		public virtual void Process() {
			String[] cParts = (ZZEventArgs ?? "").Split(new[] { ':' }, 2);
			String cCode = cParts.Length > 1 ? cParts[1] : "";
			switch (cParts[0]) {
				case "":
				case "RETRIEVE":
					OnRetrieve(cCode);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "SAVE":
					if (ZZVIEW_STATUS_CODE == "ADDNEW")
						OnAddNew();
					else if (ZZVIEW_STATUS_CODE == "UPDATE")
						OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				default:
					OnUserDef(cParts[0], cCode);
					break;
			}
		}
		public virtual void OnRetrieve(String cDefined_Code) {}
		public virtual void OnDefault() {}
		public virtual void OnAddNew() {}
		public virtual void OnUpdate() {}
		public virtual void OnDelete() {}
		public virtual void OnUserDef(String cAction_Code, String cDefined_Code) {}
		public virtual void Render(HtmlTextWriter objTextWriter) {}
	}
}
