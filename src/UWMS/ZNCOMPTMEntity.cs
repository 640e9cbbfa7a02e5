using System;
using Dot.StreamObject;
namespace Ixlelin.Entity.UWMS
{
	/// <summary>
	/// One company of ZNCOMPTM.
	/// </summary>
	public class ZNCOMPTMEntity : EntityObject
	{
		[ AttributeMapping(TableName="ZNCOMPTM", ColumnName="COMP_CODE")]
		public String COMP_CODE { get; set; } = "";
	}
}
