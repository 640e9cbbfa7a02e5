/*
 * Opens the screen as the DEMO user and checks the first document's values, a caption, the Next
 * button, the quick-search box and a list row of another document, with no errors.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void OpeningTheScreenShowsTheFirstDocumentWithCaptionsToolbarLookupAndList() {
		Page.Reset();
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.Equal("REF-001", objPage["Txt_UDTHDTM_REFX_NO"]);
		Assert.Equal("Main store opening", objPage["Txt_UDTHDTM_ODTP_RMKS"]);
		Assert.Contains(">Document No.</label>", objPage.Html);
		Assert.Contains("name=\"btn_Next\"", objPage.Html);
		Assert.Contains("name=\"Txt_Quick_Search\"", objPage.Html);
		Assert.Contains("<td>REF-002</td>", objPage.Html);
		Assert.Empty(objPage.Errors);
	}
}
