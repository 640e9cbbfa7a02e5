/*
 * Drives the screen through new, save, update, delete and a user action, then checks the returned
 * page and the rows in UDTHDTM, UDTDTLM and ZZHDKEYTM. Errors arrive as field, code and value, and
 * a failed save keeps the page in its status with the typed values.
 */
using System;
using Xunit;

public class WriteTests {
	/// <summary>
	/// Reads one value from the header row with the given number; cColumns may be a || expression,
	/// so several columns compare as one joined string.
	/// </summary>
	private static String Header(String cColumns, String cUDT_NO) {
		return Page.Scalar("SELECT " + cColumns + " FROM UDTHDTM WHERE UDT_NO = '" + cUDT_NO + "'");
	}

	[Fact]
	public void NewShowsTheDefaultsEditableInAddNew() {
		Page.Reset();
		// ADDNEW fills company and document type from defaults and leaves the number empty until
		// save.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DEFAULT", "ADDNEW");
		Assert.Equal("ADDNEW", objPage["ZZVIEW_STATUS_CODE"]);
		Assert.Equal("C01", objPage["Txt_UDTHDTM_COMP_CODE"]);
		Assert.Equal("UDT", objPage["Txt_UDTHDTM_ODTP_CODE"]);
		Assert.Equal("", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("", objPage["Txt_UDTHDTM_REFX_NO"]);
		Assert.True(objPage.Editable("Txt_UDTHDTM_COMP_CODE"));
		Assert.False(objPage.Editable("Txt_UDTHDTM_UDT_NO"));
	}

	[Fact]
	public void SaveInAddNewStoresANumberedDraftWithStampsAndSecurityCodes() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DEFAULT", "ADDNEW").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=REF-NEW", "Txt_UDTHDTM_ODTP_RMKS=New one");
		Assert.Empty(objPage.Errors);
		// The number is the document type plus the counter padded to nine digits: LAST_NO for
		// C01/UDT goes from 3 to 4, giving UDT000000004.
		Assert.Equal("UDT000000004", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("VIEW", objPage["ZZVIEW_STATUS_CODE"]);
		// The row is stored as Draft with the adding user, security code HQ and a security right
		// of 90.
		Assert.Equal("C01|UDT|Draft|REF-NEW|New one|ADMIN|HQ|90", Header("COMP_CODE || '|' || ODTP_CODE || '|' || ODTP_STATUS || '|' || REFX_NO || '|' || ODTP_RMKS || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT", "UDT000000004"));
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Header("substr(ZADD_DATE, 1, 10)", "UDT000000004"));
		Assert.Equal("4", Page.Scalar("SELECT LAST_NO FROM ZZHDKEYTM WHERE COMP_CODE = 'C01' AND ODTP_CODE = 'UDT'"));
	}

	[Fact]
	public void CodesTypedInAnotherCaseAreStoredAsTheMasterTableHoldsThem() {
		Page.Reset();
		// Lower-case c02 and udb are matched to their master rows and stored as C02 and UDB; the
		// C02/UDB counter ends at 2, giving UDB000000002.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DEFAULT", "ADDNEW").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_COMP_CODE=c02", "Txt_UDTHDTM_ODTP_CODE=udb", "Txt_UDTHDTM_REFX_NO=R-1");
		Assert.Empty(objPage.Errors);
		Assert.Equal("UDB000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("C02", objPage["Txt_UDTHDTM_COMP_CODE"]);
		Assert.Equal("UDB", objPage["Txt_UDTHDTM_ODTP_CODE"]);
		Assert.Equal("C02|UDB", Header("COMP_CODE || '|' || ODTP_CODE", "UDB000000002"));
		Assert.Equal("2", Page.Scalar("SELECT LAST_NO FROM ZZHDKEYTM WHERE COMP_CODE = 'C02' AND ODTP_CODE = 'UDB'"));
	}

	[Theory]
	[InlineData("", "", "", "COMP_CODE DataMiss |ODTP_CODE DataMiss |REFX_NO DataMiss ")]
	[InlineData("C09", "UDX", "R", "COMP_CODE DataNotFd C09|ODTP_CODE DataNotFd UDX")]
	public void AFailedAddKeepsTheTypedValuesAndUsesUpNoNumber(String cCOMP_CODE, String cODTP_CODE, String cREFX_NO, String cErrors) {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DEFAULT", "ADDNEW").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_COMP_CODE=" + cCOMP_CODE, "Txt_UDTHDTM_ODTP_CODE=" + cODTP_CODE, "Txt_UDTHDTM_REFX_NO=" + cREFX_NO);
		Assert.Equal(cErrors, String.Join("|", objPage.Errors));
		Assert.Equal("ADDNEW", objPage["ZZVIEW_STATUS_CODE"]);
		Assert.Equal(cCOMP_CODE, objPage["Txt_UDTHDTM_COMP_CODE"]);
		// Four headers and a C01/UDT counter still at 3 show that no row and no number was used.
		Assert.Equal("4", Page.Scalar("SELECT COUNT(*) FROM UDTHDTM"));
		Assert.Equal("3", Page.Scalar("SELECT LAST_NO FROM ZZHDKEYTM WHERE COMP_CODE = 'C01' AND ODTP_CODE = 'UDT'"));
	}

	[Fact]
	public void AGeneratedNumberThatStandsGivesDataExistAndSavesNothing() {
		// Counter 3 would produce UDT000000004, so a row with that number is added first to force
		// the clash.
		Page.Reset("INSERT INTO UDTHDTM (UDT_NO, REFX_NO) VALUES ('UDT000000004', 'OLD')");
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DEFAULT", "ADDNEW").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=REF-NEW");
		Assert.Equal(new[] { "UDT_NO DataExist UDT000000004" }, objPage.Errors);
		// The existing row keeps OLD, and the counter at 3 shows the clash did not advance it.
		Assert.Equal("OLD", Header("REFX_NO", "UDT000000004"));
		Assert.Equal("3", Page.Scalar("SELECT LAST_NO FROM ZZHDKEYTM WHERE COMP_CODE = 'C01' AND ODTP_CODE = 'UDT'"));
	}

	[Fact]
	public void SaveInUpdateStoresTheChangesWithTheChangeStamp() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:ACTIVETAB", "UPDATE").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=REF-9", "Txt_UDTHDTM_ODTP_RMKS=Changed");
		Assert.Empty(objPage.Errors);
		Assert.Equal("VIEW", objPage["ZZVIEW_STATUS_CODE"]);
		// The change stamp takes the user, while the add stamp and security code keep their seeded
		// values.
		Assert.Equal("REF-9|Changed|ADMIN|2026-01-05 09:00:00|ADMIN|HQ", Header("REFX_NO || '|' || ODTP_RMKS || '|' || ZCHG_USER || '|' || ZADD_DATE || '|' || ZADD_USER || '|' || ZSECURITY_CODE1", "UDT000000001"));
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Header("substr(ZCHG_DATE, 1, 10)", "UDT000000001"));
	}

	[Fact]
	public void UpdateOfAPostedMissingOrForbiddenDocumentChangesNothing() {
		Page.Reset();
		// The lnk_ parameter opens UDT000000002, which is posted, so saving it reports Posted.
		Page objPage = Page.Open("ZZLiveBlock=DEMO&lnk_UDTHDTM_UDT_NO=UDT000000002").Post("RETRIEVE:ACTIVETAB", "UPDATE");
		Assert.Equal(new[] { "UDT_NO Posted UDT000000002" }, objPage.Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=X").Errors);
		Assert.Equal(new[] { "UDT_NO DataNotFd NOPE" }, objPage.Post("SAVE", "VIEW", "", "Txt_UDTHDTM_UDT_NO=NOPE").Errors);
		Assert.Equal("REF-002", Header("REFX_NO", "UDT000000002"));
		// UDB000000001 with its own company and type still reports DataNotFd, without a value, and
		// keeps REF-004.
		Assert.Equal(new[] { "UDT_NO DataNotFd " }, objPage.Post("SAVE", "VIEW", "", "Txt_UDTHDTM_UDT_NO=UDB000000001", "Txt_UDTHDTM_COMP_CODE=C02", "Txt_UDTHDTM_ODTP_CODE=UDB").Errors);
		Assert.Equal("REF-004", Header("REFX_NO", "UDB000000001"));
	}

	[Fact]
	public void DeleteRemovesTheDocumentAndItsLinesAndShowsTheNext() {
		Page.Reset();
		// DELETE removes the current document with its UDTDTLM lines and shows UDT000000002, whose
		// line remains.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("DELETE", "VIEW");
		Assert.Empty(objPage.Errors);
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("0", Page.Scalar("SELECT COUNT(*) FROM UDTHDTM WHERE UDT_NO = 'UDT000000001'"));
		Assert.Equal("0", Page.Scalar("SELECT COUNT(*) FROM UDTDTLM WHERE UDT_NO = 'UDT000000001'"));
		Assert.Equal("1", Page.Scalar("SELECT COUNT(*) FROM UDTDTLM WHERE UDT_NO = 'UDT000000002'"));
	}

	[Fact]
	public void AUserDefinedActionReturnsTheDocumentUnchanged() {
		Page.Reset();
		// The PRINT action with the screen code returns the same document and writes nothing.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("PRINT:UID02814A", "VIEW");
		Assert.Empty(objPage.Errors);
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("REF-001", Header("REFX_NO", "UDT000000001"));
	}

	[Fact]
	public void WithoutTheRightsAddUpdateAndDeleteWriteNothing() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=CLERK");
		// CLERK lacks the add, update and delete rights, so each save or delete reports the screen
		// code with the missing right and an empty value.
		Assert.Equal(new[] { "UID02814A NotAddnewRight " }, objPage.Post("DEFAULT", "ADDNEW").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=R").Errors);
		Assert.Equal(new[] { "UID02814A NotUpdateRight " }, objPage.Post("RETRIEVE:ACTIVETAB", "UPDATE").Post("SAVE", "VIEW", "", "Txt_UDTHDTM_REFX_NO=R").Errors);
		Assert.Equal(new[] { "UID02814A NotDeleteRight " }, objPage.Post("DELETE", "VIEW").Errors);
		// One query reads the header count and UDB000000001's reference; 4 and REF-004 show that
		// nothing was written.
		Assert.Equal("4|REF-004", Page.Scalar("SELECT COUNT(*) || '|' || (SELECT REFX_NO FROM UDTHDTM WHERE UDT_NO = 'UDB000000001') FROM UDTHDTM"));
	}
}
