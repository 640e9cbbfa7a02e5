/*
 * Checks how the rendered screen follows the user's rights, field definitions, view status and
 * lookup setting. Each test searches the page HTML or asks whether an input is editable, and
 * posting an action with a status returns the page in that status.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ViewTests {
	[Fact]
	public void SecurityAndAuditCaptionsShowOnlyWithTheSecurityCodeRight() {
		Page.Reset();
		// DEMO has the security code right and CLERK does not, so only DEMO's page carries the
		// security and audit rows, while CLERK still gets the screen row.
		String cAdmin = Page.Open("ZZLiveBlock=DEMO").Html, cClerk = Page.Open("ZZLiveBlock=CLERK").Html;
		Assert.Contains("<td>Security Code 1</td><td><span id=\"Txt_UDTHDTM_USECURITY_CODE1\">HQ</span>", cAdmin);
		Assert.Contains("<td>Created By</td><td><span id=\"Txt_UDTHDTM_UZADD_USER\">ADMIN</span>", cAdmin);
		Assert.DoesNotContain("Txt_UDTHDTM_USECURITY_CODE1", cClerk);
		Assert.DoesNotContain("Txt_UDTHDTM_UZADD_USER", cClerk);
		Assert.Contains("<td>Screen</td><td><span id=\"Txt_UDTHDTM_XUID_CODE\">UID02814A</span>", cClerk);
	}

	[Fact]
	public void UserDefinedFieldsStandByOrdinalWithTheirKindCaptionAndCompulsory() {
		Page.Reset();
		String cHtml = Page.Open("ZZLiveBlock=DEMO").Html;
		// A compulsory field gets the compulsory class and an asterisk on its caption, and the
		// field's kind picks the input type.
		Assert.Contains("<label for=\"Txt_CDF_COUNT_DATE\" class=\"compulsory\">Count Date *</label></td><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_COUNT_DATE\"", cHtml);
		Assert.Contains("<label for=\"Txt_CDF_RECOUNT\">Recount</label></td><td colspan=\"1\"><input type=\"checkbox\" name=\"Txt_CDF_RECOUNT\"", cHtml);
		String[] cOrder = { "Txt_UDTHDTM_ODTP_STATUS", "Txt_CDF_COUNT_DATE", "Txt_UDTHDTM_REFX_NO", "Txt_UDTHDTM_UDT_RMKS", "Txt_CDF_RECOUNT" };
		// Sorting the names by where each appears must leave them as listed, so user-defined
		// fields sit among header fields by ordinal; a missing name has index -1 and would sort
		// first.
		Assert.Equal(cOrder, cOrder.OrderBy(c => cHtml.IndexOf("name=\"" + c + "\"")));
	}

	[Fact]
	public void FieldsAreEditableOnlyInTheStatusesTheirStatusCodeLists() {
		// Without its caption row, the TRANS_UDF11 label shows the bare label id, as checked
		// further down.
		Page.Reset("DELETE FROM ZZCAPTIONTM WHERE LABEL_ID = 'lbl_TRANS_UDF11'");
		String[] cFields = { "UDT_NO", "COMP_CODE", "ODTP_CODE", "ODTP_STATUS", "REFX_NO", "ODTP_RMKS", "TRANS_UDF11" };
		Page objView = Page.Open("ZZLiveBlock=DEMO");
		Page objAdd = objView.Post("DEFAULT", "ADDNEW");
		Page objUpdate = objView.Post("RETRIEVE:ACTIVETAB", "UPDATE");
		// In VIEW none of the listed fields is editable; ADDNEW locks only the number and status,
		// and UPDATE leaves just the reference and remarks open.
		Assert.Equal(new[] { "UDT_NO", "COMP_CODE", "ODTP_CODE", "ODTP_STATUS", "REFX_NO", "ODTP_RMKS", "TRANS_UDF11" }, cFields.Where(c => !objView.Editable("Txt_UDTHDTM_" + c)));
		Assert.Equal(new[] { "COMP_CODE", "ODTP_CODE", "REFX_NO", "ODTP_RMKS", "TRANS_UDF11" }, cFields.Where(c => objAdd.Editable("Txt_UDTHDTM_" + c)));
		Assert.Equal(new[] { "REFX_NO", "ODTP_RMKS" }, cFields.Where(c => objUpdate.Editable("Txt_UDTHDTM_" + c)));

		// UDT_RMKS and the UXDIR code are rendered as hidden inputs rather than left out.
		Assert.Contains("<input type=\"hidden\" name=\"Txt_UDTHDTM_UDT_RMKS\"", objView.Html);
		Assert.Contains("<input type=\"hidden\" name=\"Txt_DATA_VFS_UXDIR_CODE\"", objView.Html);
		Assert.Contains("class=\"compulsory\">Reference No. *</label>", objView.Html);
		Assert.Contains(">lbl_TRANS_UDF11</label>", objView.Html);
		Assert.Contains("id=\"Txt_UDTHDTM_REFX_NO\" maxlength=\"15\">", objAdd.Html);
		Assert.Contains("<datalist id=\"Txt_UDTHDTM_COMP_CODE_List\"><option value=\"C01\"><option value=\"C02\"></datalist>", objAdd.Html);
		Assert.Contains("<datalist id=\"Txt_UDTHDTM_ODTP_CODE_List\"><option value=\"UDB\"><option value=\"UDT\"></datalist>", objAdd.Html);

		// Joins the btn_ names in page order, so each status is checked for its exact set and
		// sequence of buttons.
		Func<Page, String> fnButtons = p => String.Join(",", Regex.Matches(p.Html, "name=\"btn_(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
		Assert.Equal("First,Prev,Next,Last,New,Edit,Delete,Lookup", fnButtons(objView));
		Assert.Equal("Save,Cancel", fnButtons(objAdd));
		Assert.Equal("Save,Cancel", fnButtons(objUpdate));
	}

	[Fact]
	public void TheLookupColumnBoxIsHiddenUnderAnyColumnAndListsTheColumnsOtherwise() {
		Page.Reset();
		// With ZZLOOKUP_ANY_COLUMN set, the column choice is a hidden input holding that code;
		// once it is NO, a select lists every header column, led by Document No.
		Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", Page.Open("ZZLiveBlock=DEMO").Html);
		Page.Sql("UPDATE ZZSETTM SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
		String cHtml = Page.Open("ZZLiveBlock=DEMO").Html;
		Assert.DoesNotContain("ZZLOOKUP_ANY_COLUMN", cHtml);
		Assert.Equal(new[] { "UDT_NO", "COMP_CODE", "ODTP_CODE", "ODTP_STATUS", "REFX_NO", "ODTP_RMKS", "TRANS_UDF11", "UDT_RMKS" },
			Regex.Matches(cHtml, "<option value=\"UDTHDTM\\.(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
		Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"UDTHDTM.UDT_NO\">Document No.</option>", cHtml);
	}
}
