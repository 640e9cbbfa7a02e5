using System;
using Dot.StreamObject;
namespace Ixlelin.Entity.UWMS
{
	/// <summary>
	/// One detail line of UDTDTLM, by its key.
	/// </summary>
	public class UDTDTLMEntity : EntityObject
	{
		[ AttributeMapping(TableName="UDTDTLM", ColumnName="UDT_NO")]
		public String UDT_NO { get; set; } = "";
		[ AttributeMapping(TableName="UDTDTLM", ColumnName="SEQ_NO")]
		public Int32 SEQ_NO { get; set; }
	}
}
