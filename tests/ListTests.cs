/*
 * Tests the model UID02814AM directly and the paged list on the page. Search turns pairs of column
 * number and value into filter entries. It returns the matching numbers joined by commas, followed
 * by any exception codes, so a refused search gives only the code. Verify and Default are checked
 * over lists of entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

public class ListTests {
	private static UID02814AM Model(String cLOGON_ID) {
		UID02814AM objModel = new UID02814AM { Trans = new StreamContext(ZZGeneral.DbName()), ZZLOGON_ID = cLOGON_ID, ZZLiveBlock = "" };
		// Initialize runs after the transaction and logon are set.
		objModel.Initialize();
		return objModel;
	}
	/// <summary>
	/// cFilters must come in pairs. For example "2", "W01" sets Data["ColumnName2"] to "X" and
	/// Data["Value2"] to "W01". An odd count runs past the array.
	/// </summary>
	private static String Search(String cLOGON_ID, params String[] cFilters) {
		XEventArgs objArgs = new XEventArgs { Top = 10 };
		for (Int32 i = 0; i < cFilters.Length; i += 2) {
			objArgs.Data["ColumnName" + cFilters[i]] = "X";
			objArgs.Data["Value" + cFilters[i]] = cFilters[i + 1];
		}
		UID02814AE objEntity = Model(cLOGON_ID).Search(objArgs, new UID02814AE());
		return String.Join(",", objEntity.Wxf.Rows.Select(objRow => objRow["UDT_NO"])) + String.Join("", objEntity.Exceptions.Select(e => e.Logistic));
	}

	[Fact]
	public void SearchGivesTheStoredQuerysRowsWithEachFilterAndKeysThatPickupReads() {
		Page.Reset();
		Assert.Equal("UDB000000001,UDT000000001,UDT000000002,UDT000000003", Search("ADMIN"));
		Assert.Equal("UDB000000001,UDT000000003", Search("ADMIN", "1", "S02"));
		Assert.Equal("UDT000000001,UDT000000002", Search("ADMIN", "2", "W01"));
		Assert.Equal("UDB000000001,UDT000000001", Search("ADMIN", "3", "E02"));
		// Two pairs combine, leaving only the row both filters keep.
		Assert.Equal("UDT000000003", Search("ADMIN", "2", "W02", "3", "E01"));
		Assert.Equal("NotAccessRight", Search("NOBODY"));

		Wxf objWxf = Model("ADMIN").Search(new XEventArgs { Top = 10 }, new UID02814AE()).Wxf;
		Assert.Equal("UDT_NO UDTHDTM.UDT_NO", objWxf.Columns[0].Name + " " + objWxf.Columns[0].TableName + "." + objWxf.Columns[0].ColumnName);
		// Rows[2] is UDT000000002 in the order above; its PK_DATA is posted as a list row's pick
		// key would be.
		Page objPage = Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:PICKUP", "VIEW", (String)objWxf.Rows[2]["PK_DATA"]);
		Assert.Equal("UDT000000002", objPage["Txt_UDTHDTM_UDT_NO"]);
		Assert.StartsWith("UID02814A SystemError ", Page.Open("ZZLiveBlock=DEMO").Post("RETRIEVE:PICKUP", "VIEW", "not*base64").Errors.Single());

		// Adds UDT000000010 to UDT000000029, 20 rows. With Top 15 the search returns 16, one more
		// than Top, so a caller can tell another page exists.
		Page.Sql("WITH RECURSIVE N(I) AS (SELECT 10 UNION ALL SELECT I + 1 FROM N WHERE I < 29) INSERT INTO UDTHDTM (UDT_NO) SELECT 'UDT0000000' || I FROM N");
		Assert.Equal(16, Model("ADMIN").Search(new XEventArgs { Top = 15 }, new UID02814AE()).Wxf.Rows.Count);
	}

	[Fact]
	public void TheListShowsFifteenRowsAPageWithPaging() {
		// The demo's 4 rows plus 20 give 24, sorted UDB000000001, UDT000000001 to 003, then 010
		// onward. Page 0 shows 15, ending at 020; page 1 shows the other 9.
		Page.Reset("WITH RECURSIVE N(I) AS (SELECT 10 UNION ALL SELECT I + 1 FROM N WHERE I < 29) INSERT INTO UDTHDTM (UDT_NO) SELECT 'UDT0000000' || I FROM N");
		Page objPage = Page.Open("ZZLiveBlock=DEMO");
		Assert.Equal(15, Regex.Matches(objPage.Html, "RETRIEVE:PICKUP").Count);
		Assert.Contains("<td>UDT000000020</td>", objPage.Html);
		Assert.DoesNotContain("<td>UDT000000021</td>", objPage.Html);
		Assert.Contains("name=\"Wxf_Next\"", objPage.Html);

		objPage = objPage.Post("RETRIEVE:ACTIVETAB", "VIEW", "", "Wxf_PAGE=1");
		Assert.Equal(9, Regex.Matches(objPage.Html, "RETRIEVE:PICKUP").Count);
		Assert.Contains("<td>UDT000000021</td>", objPage.Html);
		Assert.Contains("name=\"Wxf_Prev\"", objPage.Html);
		Assert.DoesNotContain("name=\"Wxf_Next\"", objPage.Html);
		Assert.Equal("UDT000000001", objPage["Txt_UDTHDTM_UDT_NO"]);
	}

	[Fact]
	public void VerifyAndDefaultOverAListKeepTheOrderAndEachEntitysErrors() {
		Page.Reset();
		UID02814AM objModel = Model("ADMIN");
		List<UID02814AE> objVerified = objModel.Verify(new List<UID02814AE> {
			new UID02814AE { ATVT_CODE = "ADDNEW", COMP_CODE = "C02", ODTP_CODE = "UDB", REFX_NO = "R1" },
			new UID02814AE { ATVT_CODE = "ADDNEW", COMP_CODE = "C09", ODTP_CODE = "UDB" } });
		// Each entity keeps its own exceptions in input order: the second lacks REFX_NO and has an
		// unknown COMP_CODE.
		Assert.Equal(new[] { "C02:", "C09:REFX_NO DataMiss,COMP_CODE DataNotFd" }, objVerified.Select(e => e.COMP_CODE + ":" + String.Join(",", e.Exceptions.Select(x => x.Name + " " + x.Logistic))));

		List<UID02814AE> objDefaulted = objModel.Default(new List<UID02814AE> { new UID02814AE { REFX_NO = "A" }, new UID02814AE { REFX_NO = "B", COMP_CODE = "C02" } });
		// Default sets C01, UDT and Draft on each entity, replacing the given C02.
		Assert.Equal(new[] { "A C01 UDT Draft", "B C01 UDT Draft" }, objDefaulted.Select(e => e.REFX_NO + " " + e.COMP_CODE + " " + e.ODTP_CODE + " " + e.ODTP_STATUS));
	}
}
