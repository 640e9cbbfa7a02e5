/*
 * Holds one record of table UDTHDTM: eight properties carry AttributeMapping to its columns, and
 * the rest hold unmapped state that travels with the record between the screen and the business
 * layer. UID02814AUI passes an instance to each UID02814AM call and gets one back. It treats an
 * empty Exceptions list as success and, after a retrieve, a DATA_STATUS_CODE of "Verified" as a
 * record worth showing. Every string starts as an empty string rather than null, so a fresh
 * instance can be read and concatenated without null checks.
 */
using System;
using System.Web;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
namespace Ixlelin.UserPanel
{
	public class UID02814AE : EntityObject
	{
		public UID02814AE () {}
		/// <summary>
		/// The UI fills this from a PICKUP or an ACTIVETAB restore before retrieving, and PK_DATA
		/// is built from it alone.
		/// </summary>
		private String _UDT_NO = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="UDT_NO")]
		public String UDT_NO {
			get { return _UDT_NO; }
			set { _UDT_NO = value; }
		}

		private String _COMP_CODE = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="COMP_CODE")]
		public String COMP_CODE {
			get { return _COMP_CODE; }
			set { _COMP_CODE = value; }
		}

		private String _ODTP_CODE = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_CODE")]
		public String ODTP_CODE {
			get { return _ODTP_CODE; }
			set { _ODTP_CODE = value; }
		}

		private String _ODTP_STATUS = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_STATUS")]
		public String ODTP_STATUS {
			get { return _ODTP_STATUS; }
			set { _ODTP_STATUS = value; }
		}

		private String _REFX_NO = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="REFX_NO")]
		public String REFX_NO {
			get { return _REFX_NO; }
			set { _REFX_NO = value; }
		}

		private String _ODTP_RMKS = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_RMKS")]
		public String ODTP_RMKS {
			get { return _ODTP_RMKS; }
			set { _ODTP_RMKS = value; }
		}

		private String _TRANS_UDF11 = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="TRANS_UDF11")]
		public String TRANS_UDF11 {
			get { return _TRANS_UDF11; }
			set { _TRANS_UDF11 = value; }
		}

		private String _UDT_RMKS = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="UDT_RMKS")]
		public String UDT_RMKS {
			get { return _UDT_RMKS; }
			set { _UDT_RMKS = value; }
		}

		/// <summary>
		/// This is a public field rather than a property. It starts empty, so a fresh entity counts
		/// as error-free, and the UI hands this same list to its view.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		/// <summary>
		/// From here down no property carries AttributeMapping, so none of them is tied to a
		/// UDTHDTM column.
		/// </summary>
		private String _DATA_ATVT_CODE = "";
		public String DATA_ATVT_CODE {
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value; }
		}
		private String _DATA_STATUS_CODE = "";
		/// <summary>
		/// UID02814AUI adopts a retrieved entity only when this is exactly "Verified".
		/// </summary>
		public String DATA_STATUS_CODE {
			get { return _DATA_STATUS_CODE; }
			set { _DATA_STATUS_CODE = value; }
		}

		private String _ATVT_CODE = "";
		public String ATVT_CODE {
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value; }
		}

		private String _P_DATA = "";
		public String P_DATA {
			get { return _P_DATA; }
			set { _P_DATA = value; }
		}
		private Wxf _Wxf = new Wxf();
		public Wxf Wxf {
			get { return _Wxf; }
			set { _Wxf = value; }
		}

		/// <summary>
		/// Recomputed on each read and never stored: for UDT_NO "A1" it Base64-encodes the text
		/// "UDT_NO=A1". UDT_NO is also the name the PICKUP branch of UID02814AUI looks up after
		/// splitting on '|' and '=' with Base64 decoding.
		/// </summary>
		public String PK_DATA {
			get { return (ZZGeneral.Base64Encoder("UDT_NO=" + UDT_NO)); }
		}

		private String _USECURITY_CODE1 = "";
		public String USECURITY_CODE1 {
			get { return _USECURITY_CODE1; }
			set { _USECURITY_CODE1 = value; }
		}

		private String _USECURITY_CODE2 = "";
		public String USECURITY_CODE2 {
			get { return _USECURITY_CODE2; }
			set { _USECURITY_CODE2 = value; }
		}

		private String _USECURITY_CODE3 = "";
		public String USECURITY_CODE3 {
			get { return _USECURITY_CODE3; }
			set { _USECURITY_CODE3 = value; }
		}

		private String _USECURITY_CODE4 = "";
		public String USECURITY_CODE4 {
			get { return _USECURITY_CODE4; }
			set { _USECURITY_CODE4 = value; }
		}

		private String _USECURITY_CODE5 = "";
		public String USECURITY_CODE5 {
			get { return _USECURITY_CODE5; }
			set { _USECURITY_CODE5 = value; }
		}

		private String _USECURITY_CODE6 = "";
		public String USECURITY_CODE6 {
			get { return _USECURITY_CODE6; }
			set { _USECURITY_CODE6 = value; }
		}

		/// <summary>
		/// Unlike the strings, this defaults to a nonzero value, 50, when it is never set.
		/// </summary>
		private Int32 _USECURITY_RIGHT = 50;
		public Int32 USECURITY_RIGHT {
			get { return _USECURITY_RIGHT; }
			set { _USECURITY_RIGHT = value; }
		}

		private String _UZADD_DATE = "";
		public String UZADD_DATE {
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}

		private String _UZADD_USER = "";
		public String UZADD_USER {
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}

		private String _UZCHG_DATE = "";
		public String UZCHG_DATE {
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}

		private String _UZCHG_USER = "";
		public String UZCHG_USER {
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}
	}
}
