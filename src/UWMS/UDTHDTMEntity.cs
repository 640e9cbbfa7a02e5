/*
 * Holds one header row of the UDTHDTM table as an EntityObject, with every property tied by its
 * AttributeMapping to a table and column of the same name. Each string property starts as "" and
 * each DateTime as DateTime.MinValue, so a new instance holds no nulls, and ZSECURITY_RIGHT, the
 * one Int32, starts at 0.
 */
using System;
using Dot.StreamObject;
namespace Ixlelin.Entity.UWMS
{
	/// <summary>
	/// One row of UDTHDTM, the opening-balance transfer document header.
	/// </summary>
	public class UDTHDTMEntity : EntityObject
	{
		/// <summary>
		/// UDTDTLMEntity maps a column of this same name, UDT_NO, and adds a SEQ_NO column beside
		/// it.
		/// </summary>
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="UDT_NO")]
		public String UDT_NO { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="COMP_CODE")]
		public String COMP_CODE { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_CODE")]
		public String ODTP_CODE { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_STATUS")]
		public String ODTP_STATUS { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="REFX_NO")]
		public String REFX_NO { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ODTP_RMKS")]
		public String ODTP_RMKS { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="TRANS_UDF11")]
		public String TRANS_UDF11 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="UDT_RMKS")]
		public String UDT_RMKS { get; set; } = "";
		/// <summary>
		/// Until it is set, the value is DateTime.MinValue rather than a real time, and the same
		/// holds for ZCHG_DATE below.
		/// </summary>
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZADD_DATE")]
		public DateTime ZADD_DATE { get; set; } = DateTime.MinValue;
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZADD_USER")]
		public String ZADD_USER { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZCHG_DATE")]
		public DateTime ZCHG_DATE { get; set; } = DateTime.MinValue;
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZCHG_USER")]
		public String ZCHG_USER { get; set; } = "";
		/// <summary>
		/// The six ZSECURITY_CODE columns, numbered 1 to 6, each map to their own property.
		/// </summary>
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE1")]
		public String ZSECURITY_CODE1 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE2")]
		public String ZSECURITY_CODE2 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE3")]
		public String ZSECURITY_CODE3 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE4")]
		public String ZSECURITY_CODE4 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE5")]
		public String ZSECURITY_CODE5 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_CODE6")]
		public String ZSECURITY_CODE6 { get; set; } = "";
		[ AttributeMapping(TableName="UDTHDTM", ColumnName="ZSECURITY_RIGHT")]
		public Int32 ZSECURITY_RIGHT { get; set; }
	}
}
