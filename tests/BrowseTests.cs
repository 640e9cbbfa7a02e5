/*
 * Drives the UID02814A page through Page as a browser would. Each test rebuilds the database with
 * its own extra SQL, opens the page as a ZZLiveBlock user, then posts events and reads fields,
 * shown exceptions and readonly marks from the returned HTML. Each Post resends the inputs of the
 * page before it, so the shown document, the status and the panels carry from step to step.
 */
using System;
using System.Text.RegularExpressions;
using Ixlelin.Framework.Util;
using Xunit;

public class BrowseTests {
	[Fact]
	public void FirstPrevNextLastMoveInNumberOrderAndStopAtTheEnds() {
		// With a fifth document added, LAST lands on it. PREV from it returns to UDT000000002, so
		// numbers between them are not in this user's browse order.
		Page.Reset("INSERT INTO UDTHDTM (UDT_NO, ZSECURITY_CODE1) VALUES ('UDT000000005', 'HQ')");
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:NEXT", "VIEW");
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		objPage = objPage.Post("RETRIEVE:LAST", "VIEW");
		Assert.Equal("UDT000000005", objPage["Txt_UDTHDTM_UDT_NO"]);
		objPage = objPage.Post("RETRIEVE:NEXT", "VIEW");
		// Past the last document the page keeps UDT000000005 and shows one exception, in Errors'
		// "name code reference" form; before the first it is DataBOF.
		Assert.Equal(new[] { "UDT_NO DataEOF DataEOF" }, objPage.Errors);
		Assert.Equal("UDT000000005", objPage["Txt_UDTHDTM_UDT_NO"]);
		objPage = objPage.Post("RETRIEVE:PREV", "VIEW");
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		objPage = objPage.Post("RETRIEVE:FIRST", "VIEW").Post("RETRIEVE:PREV", "VIEW");
		Assert.Equal(new[] { "UDT_NO DataBOF DataBOF" }, objPage.Errors);
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
	}

	[Fact]
	public void OrderByAscNoReversesTheOrder() {
		// With ZZOrderByAsc at NO the order turns round: the page opens on UDT000000002 and NEXT
		// goes to 001.
		Page.Reset("INSERT INTO ZZSETTM VALUES ('ZZOrderByAsc', 'ADMIN', 'NO')");
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		objPage = objPage.Post("RETRIEVE:NEXT", "VIEW");
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("UDT000000002", objPage.Post("RETRIEVE:LAST", "VIEW").Post("RETRIEVE:PREV", "VIEW")["Txt_UDTHDTM_UDT_NO"]);
	}

	[Fact]
	public void WithNoDocumentsFirstAndLastShowDataBlank() {
		Page.Reset("DELETE FROM UDTHDTM");
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		Assert.Equal("", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal(new[] { "UDT_NO DataBlank DataBlank" }, objPage.Post("RETRIEVE:FIRST", "VIEW").Errors);
		Assert.Equal(new[] { "UDT_NO DataBlank DataBlank" }, objPage.Post("RETRIEVE:LAST", "VIEW").Errors);
	}

	[Fact]
	public void CancelShowsTheFirstDocumentInView() {
		Page.Reset();
		// For DEFAULT, Post blanks every Txt_ input as the New button's script does. CANCEL then
		// returns to VIEW on the first document, not the 002 shown before New, with fields
		// readonly.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:NEXT", "VIEW").Post("DEFAULT", "ADDNEW").Post("RETRIEVE:CANCEL", "VIEW");
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("VIEW", objPage["ZZVIEW_STATUS_CODE"]);
		Assert.False(objPage.Editable("Txt_UDTHDTM_COMP_CODE"));
	}

	[Fact]
	public void ALinkOpensThatDocument() {
		Page.Reset();
		Assert.Equal("REF-002", Page.Open("ZZLiveBlock=DEMO&lnk_UDTHDTM_UDT_NO=UDT000000002")["Txt_UDTHDTM_REFX_NO"]);
	}

	[Fact]
	public void LookupFindsTheTextInAnyColumnAndKeepsItInThePanels() {
		Page.Reset();
		// The search text and the column used are kept in the WebPanels hidden input as base64
		// "UID02814A.key=value" parts, the form WebPanels.Encode gives each pair.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Search=Posted");
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Contains(ZZGeneral.Base64Encoder("UID02814A.lookup=Posted"), objPage["WebPanels"]);
		Assert.Contains(ZZGeneral.Base64Encoder("UID02814A.column=ZZLOOKUP_ANY_COLUMN"), objPage["WebPanels"]);
	}

	[Fact]
	public void LookupOnAChosenColumnSearchesOnlyThatColumn() {
		// With ZZLOOKUP_ANY_COLUMN at NO the posted Txt_Quick_Field limits the search. "Posted", a
		// hit on 002 over any column, gives UDT000000001 when only REFX_NO is searched.
		Page.Reset("UPDATE ZZSETTM SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		Assert.Equal("UDT000000002", objPage.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Search=002", "Txt_Quick_Field=UDTHDTM.REFX_NO")["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("UDT000000001", objPage.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Search=Posted", "Txt_Quick_Field=UDTHDTM.REFX_NO")["Txt_UDTHDTM_UDT_NO"]);
	}

	[Fact]
	public void EditReadsTheKeptDocumentAgainInUpdate() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:NEXT", "VIEW");
		// The row changes after the page was rendered, yet UPDATE shows CHANGED. Entering edit
		// therefore reads the document again rather than keeping the posted values.
		Page.Sql("UPDATE UDTHDTM SET REFX_NO = 'CHANGED' WHERE UDT_NO = 'UDT000000002'");
		objPage = objPage.Post("RETRIEVE:ACTIVETAB", "UPDATE");
		Assert.Equal("CHANGED", objPage["Txt_UDTHDTM_REFX_NO"]);
		Assert.Equal("UPDATE", objPage["ZZVIEW_STATUS_CODE"]);
		Assert.True(objPage.Editable("Txt_UDTHDTM_REFX_NO"));
	}

	[Fact]
	public void PickingAListRowShowsThatDocument() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		// The key is the third ZZPost argument in the onclick of the list row whose first cell is
		// UDT000000002; PICKUP sends it back in ZZEventOpts.
		String cKey = Regex.Match(objPage.Html, "ZZPost\\('RETRIEVE:PICKUP','VIEW','([^']*)',0\\)\"><td>UDT000000002<").Groups[1].Value;
		Assert.Equal("REF-002", objPage.Post("RETRIEVE:PICKUP", "VIEW", cKey)["Txt_UDTHDTM_REFX_NO"]);
	}

	[Fact]
	public void DataRightsLimitBrowsingLookupAndPickToTheUsersCode() {
		Page.Reset();
		// CLERK's lookups that match other documents yield UDB000000001. The pick key is built as
		// WebCellsPanel builds a one-column key.
		Page objPage = Page.Open("ZZLiveBlock=CLERK");
		Assert.Equal("UDB000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("UDT000000003", objPage.Post("RETRIEVE:LAST", "VIEW")["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("UDB000000001", objPage.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Search=REF-00")["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("UDB000000001", objPage.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Search=Posted")["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("REF-004", objPage.Post("RETRIEVE:PICKUP", "VIEW", ZZGeneral.Base64Encoder("UDT_NO=UDT000000001"))["Txt_UDTHDTM_REFX_NO"]);
	}

	[Fact]
	public void WithoutTheAccessRightThePageShowsNotAccessRightAndNoDocument() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=NOBODY");
		// The reference is empty, hence the trailing space.
		Assert.Equal(new[] { "UID02814A NotAccessRight " }, objPage.Errors);
		Assert.Equal("", objPage["Txt_UDTHDTM_UDT_NO"]);
	}
}
