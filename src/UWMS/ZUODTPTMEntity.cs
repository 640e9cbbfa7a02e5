using System;
using Dot.StreamObject;
namespace Ixlelin.Entity.UWMS
{
	/// <summary>
	/// One order type of ZUODTPTM.
	/// </summary>
	public class ZUODTPTMEntity : EntityObject
	{
		[ AttributeMapping(TableName="ZUODTPTM", ColumnName="ODTP_CODE")]
		public String ODTP_CODE { get; set; } = "";
	}
}
