// Stand-in for Dot.StreamObject, the entity/SQL layer: entities whose properties carry
// AttributeMapping are read and written on a SQLite file through Mono.Data.Sqlite. Key columns
// come from the tables' primary keys; every value goes as a parameter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	public class EntityObject {
		public Boolean Verified { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute {
		public String TableName { get; set; }
		public String ColumnName { get; set; }
		public String Name { get; set; }
	}

	public class LogisticException : Exception {
		public LogisticException(String cName, String cLogistic, String cRefx) : base(cName + " " + cLogistic + " " + cRefx) {
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
		public String Name { get; private set; }
		public String Logistic { get; private set; }
		public String Refx { get; private set; }
	}

	public static class ZZTrace {
		public static Boolean IXLELIN_DEBUG_LOG = false;
		public static void Debug(String cFile, String cText) {
			if (IXLELIN_DEBUG_LOG)
				Write(cFile, cText);
		}
		public static void Error(String cFile, Exception ex) {
			Write(cFile, ex.ToString());
		}
		private static void Write(String cFile, String cText) {
			try { File.AppendAllText(Path.Combine(Path.GetTempPath(), "ixlelin-" + cFile + ".log"), DateTime.Now.ToString("s") + " " + cText + Environment.NewLine); }
			catch (IOException) {}
		}
	}

	/// <summary>The mapped properties of an entity type and the table they belong to.</summary>
	internal class EntityMap {
		private static Dictionary<Type, EntityMap> _Maps = new Dictionary<Type, EntityMap>();
		public String Table = "";
		public List<PropertyInfo> Properties = new List<PropertyInfo>();
		public List<String> Columns = new List<String>();

		public static EntityMap Of(Type objType) {
			lock (_Maps) {
				EntityMap objMap;
				if (_Maps.TryGetValue(objType, out objMap))
					return objMap;
				objMap = new EntityMap();
				foreach (PropertyInfo objProperty in objType.GetProperties()) {
					AttributeMapping objMapping = (AttributeMapping)Attribute.GetCustomAttribute(objProperty, typeof(AttributeMapping));
					if (objMapping == null)
						continue;
					objMap.Table = objMapping.TableName;
					objMap.Properties.Add(objProperty);
					objMap.Columns.Add(objMapping.ColumnName);
				}
				_Maps[objType] = objMap;
				return objMap;
			}
		}
		/// <summary>"TABLE.X" or "X" when X is a mapped column, else null.</summary>
		public String Column(String cName) {
			String cColumn = cName.StartsWith(Table + ".") ? cName.Substring(Table.Length + 1) : cName;
			return Columns.Contains(cColumn) ? cColumn : null;
		}
	}

	public class StreamContext {
		private static Dictionary<String, List<String>> _Keys = new Dictionary<String, List<String>>();
		private String _DbName;
		private SqliteConnection _Conn;
		private SqliteTransaction _Tx;
		/// <summary>Values of the parameters that ZZQLite put into statements run on this context.</summary>
		internal Dictionary<String, Object> Parameters = new Dictionary<String, Object>();

		public StreamContext(String cDbName) {
			_DbName = cDbName;
		}
		/// <summary>True keeps one connection with a transaction open until Close; otherwise each
		/// call opens and closes its own connection, so a reader never holds the file.</summary>
		public Boolean Writeable {
			get { return _Tx != null; }
			set {
				if (value && _Tx == null) {
					_Conn = Open();
					_Tx = _Conn.BeginTransaction();
				}
			}
		}
		public void Commit() {
			if (_Tx == null)
				return;
			_Tx.Commit();
			_Tx = _Conn.BeginTransaction();
		}
		public void RollBack() {
			if (_Tx == null)
				return;
			_Tx.Rollback();
			_Tx = _Conn.BeginTransaction();
		}
		public void Close() {
			if (_Tx != null)
				_Tx.Dispose();
			if (_Conn != null)
				_Conn.Dispose();
			_Tx = null;
			_Conn = null;
		}

		private SqliteConnection Open() {
			SqliteConnection objConn = new SqliteConnection("Data Source=" + _DbName);
			objConn.Open();
			return objConn;
		}
		internal T Command<T>(String cSQL, IDictionary<String, Object> objArgs, Func<SqliteCommand, T> fnRun) {
			SqliteConnection objConn = _Conn ?? Open();
			try {
				using (SqliteCommand objCmd = objConn.CreateCommand()) {
					objCmd.CommandText = cSQL;
					objCmd.Transaction = _Tx;
					foreach (KeyValuePair<String, Object> objArg in objArgs)
						objCmd.Parameters.AddWithValue(objArg.Key, ToColumn(objArg.Value));
					return fnRun(objCmd);
				}
			}
			finally {
				if (objConn != _Conn)
					objConn.Dispose();
			}
		}
		/// <summary>Rows of a statement whose values are @0, @1, ... in order.</summary>
		internal List<Dictionary<String, Object>> Rows(String cSQL, params Object[] objArgs) {
			return Rows(cSQL, Numbered(objArgs), 0);
		}
		internal Int32 Execute(String cSQL, params Object[] objArgs) {
			return Command(cSQL, Numbered(objArgs), objCmd => objCmd.ExecuteNonQuery());
		}
		internal List<Dictionary<String, Object>> Rows(String cSQL, IDictionary<String, Object> objArgs, Int32 iTop) {
			return Command(cSQL, objArgs, objCmd => {
				List<Dictionary<String, Object>> objRows = new List<Dictionary<String, Object>>();
				using (SqliteDataReader objReader = objCmd.ExecuteReader()) {
					while ((iTop <= 0 || objRows.Count < iTop) && objReader.Read()) {
						Dictionary<String, Object> objRow = new Dictionary<String, Object>();
						for (Int32 i = 0; i < objReader.FieldCount; i++)
							objRow[objReader.GetName(i)] = objReader.IsDBNull(i) ? null : objReader.GetValue(i);
						objRows.Add(objRow);
					}
				}
				return objRows;
			});
		}
		/// <summary>The query's columns in order, each with its output name and real table and column;
		/// the statement is prepared, not run.</summary>
		internal List<AttributeMapping> Mappings(String cSQL) {
			return Command(cSQL, QueryParameters(cSQL), objCmd => {
				List<AttributeMapping> objMappings = new List<AttributeMapping>();
				using (SqliteDataReader objReader = objCmd.ExecuteReader(System.Data.CommandBehavior.SchemaOnly))
					foreach (System.Data.DataRow objRow in objReader.GetSchemaTable().Rows)
						objMappings.Add(new AttributeMapping { Name = Convert.ToString(objRow["ColumnName"]), TableName = Convert.ToString(objRow["BaseTableName"]), ColumnName = Convert.ToString(objRow["BaseColumnName"]) });
				return objMappings;
			});
		}
		/// <summary>The stored parameters that the statement names.</summary>
		internal Dictionary<String, Object> QueryParameters(String cSQL) {
			Dictionary<String, Object> objArgs = new Dictionary<String, Object>();
			foreach (Match objMatch in Regex.Matches(cSQL, @"@\w+"))
				if (Parameters.ContainsKey(objMatch.Value))
					objArgs[objMatch.Value] = Parameters[objMatch.Value];
			return objArgs;
		}
		private static Dictionary<String, Object> Numbered(Object[] objArgs) {
			Dictionary<String, Object> objNamed = new Dictionary<String, Object>();
			for (Int32 i = 0; i < objArgs.Length; i++)
				objNamed["@" + i] = objArgs[i];
			return objNamed;
		}
		internal List<String> Keys(String cTable) {
			lock (_Keys) {
				List<String> objKeys;
				if (!_Keys.TryGetValue(cTable, out objKeys)) {
					SortedList<Int64, String> objSorted = new SortedList<Int64, String>();
					foreach (Dictionary<String, Object> objRow in Rows("SELECT name, pk FROM pragma_table_info(@0)", cTable))
						if (Convert.ToInt64(objRow["pk"]) > 0)
							objSorted.Add(Convert.ToInt64(objRow["pk"]), (String)objRow["name"]);
					objKeys = new List<String>(objSorted.Values);
					if (objKeys.Count > 0)
						_Keys[cTable] = objKeys;
				}
				return objKeys;
			}
		}

		internal static Object ToColumn(Object value) {
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
			return value;
		}
		private static Object ToProperty(Type objType, Object value) {
			if (objType == typeof(DateTime))
				return value == null || Convert.ToString(value) == "" ? DateTime.MinValue : Convert.ToDateTime(value);
			if (objType == typeof(Int32))
				return value == null ? 0 : Convert.ToInt32(value);
			return value == null ? "" : Convert.ToString(value);
		}
		private static void Fill(EntityObject objEntity, EntityMap objMap, Dictionary<String, Object> objRow) {
			for (Int32 i = 0; i < objMap.Columns.Count; i++)
				if (objRow.ContainsKey(objMap.Columns[i]))
					objMap.Properties[i].SetValue(objEntity, ToProperty(objMap.Properties[i].PropertyType, objRow[objMap.Columns[i]]));
			objEntity.Verified = true;
		}
		/// <summary>"K1 = @c0 AND ..." over the table's key, with the entity's values in objArgs.</summary>
		private String KeyWhere(EntityObject objEntity, EntityMap objMap, Dictionary<String, Object> objArgs) {
			List<String> objWhere = new List<String>();
			foreach (String cKey in Keys(objMap.Table)) {
				Int32 i = objMap.Columns.IndexOf(cKey);
				objArgs["@c" + i] = objMap.Properties[i].GetValue(objEntity);
				objWhere.Add(cKey + " = @c" + i);
			}
			return String.Join(" AND ", objWhere);
		}

		/// <summary>Reads the row with the entity's key into it; Verified tells whether it stands.</summary>
		public EntityObject RetrieveEntity(EntityObject objEntity) {
			EntityMap objMap = EntityMap.Of(objEntity.GetType());
			Dictionary<String, Object> objArgs = new Dictionary<String, Object>();
			List<Dictionary<String, Object>> objRows = Rows("SELECT * FROM " + objMap.Table + " WHERE " + KeyWhere(objEntity, objMap, objArgs), objArgs, 1);
			objEntity.Verified = false;
			if (objRows.Count > 0)
				Fill(objEntity, objMap, objRows[0]);
			return objEntity;
		}
		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria) {
			List<EntityObject> objEntitys = RetrieveEntitys(objCriteria);
			return objEntitys.Count > 0 ? objEntitys[0] : null;
		}
		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria) {
			return RetrieveEntitys<EntityObject>(objCriteria);
		}
		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject {
			EntityMap objMap = EntityMap.Of(objCriteria.EntityType);
			Dictionary<String, Object> objArgs = new Dictionary<String, Object>();
			List<T> objEntitys = new List<T>();
			foreach (Dictionary<String, Object> objRow in Rows(objCriteria.SQL(objMap, objArgs), objArgs, 0)) {
				T objEntity = (T)Activator.CreateInstance(objCriteria.EntityType);
				Fill(objEntity, objMap, objRow);
				objEntitys.Add(objEntity);
			}
			return objEntitys;
		}
		/// <summary>Updates the row by key when the entity was read or saved, else inserts it.</summary>
		public void SaveChanges(EntityObject objEntity) {
			EntityMap objMap = EntityMap.Of(objEntity.GetType());
			Dictionary<String, Object> objArgs = new Dictionary<String, Object>();
			List<String> objNames = new List<String>();
			for (Int32 i = 0; i < objMap.Columns.Count; i++) {
				objArgs["@c" + i] = objMap.Properties[i].GetValue(objEntity);
				objNames.Add("@c" + i);
			}
			if (objEntity.Verified) {
				List<String> objSets = new List<String>();
				for (Int32 i = 0; i < objMap.Columns.Count; i++)
					objSets.Add(objMap.Columns[i] + " = " + objNames[i]);
				Command("UPDATE " + objMap.Table + " SET " + String.Join(", ", objSets) + " WHERE " + KeyWhere(objEntity, objMap, objArgs), objArgs, objCmd => objCmd.ExecuteNonQuery());
			}
			else
				Command("INSERT INTO " + objMap.Table + " (" + String.Join(", ", objMap.Columns) + ") VALUES (" + String.Join(", ", objNames) + ")", objArgs, objCmd => objCmd.ExecuteNonQuery());
			objEntity.Verified = true;
		}
		public void DeleteEntity(EntityObject objEntity) {
			EntityMap objMap = EntityMap.Of(objEntity.GetType());
			Dictionary<String, Object> objArgs = new Dictionary<String, Object>();
			Command("DELETE FROM " + objMap.Table + " WHERE " + KeyWhere(objEntity, objMap, objArgs), objArgs, objCmd => objCmd.ExecuteNonQuery());
		}
	}

	public class CriteriaRetrieve {
		internal Type EntityType;
		private Condition _Root;
		private List<String> _Orders = new List<String>();
		public CriteriaRetrieve(Type objType) {
			EntityType = objType;
		}
		/// <summary>0 reads every row.</summary>
		public Int32 Top { get; set; }
		public Condition NewCondition() {
			if (_Root == null)
				_Root = new Condition(EntityMap.Of(EntityType));
			return _Root;
		}
		public void OrderBy(String cColumn, Boolean bAsc) {
			_Orders.Add(cColumn + (bAsc ? " ASC" : " DESC"));
		}
		internal String SQL(EntityMap objMap, Dictionary<String, Object> objArgs) {
			String cSQL = "SELECT * FROM " + objMap.Table;
			String cWhere = _Root == null ? "" : _Root.SQL(objArgs);
			if (cWhere != "")
				cSQL += " WHERE " + cWhere;
			if (_Orders.Count > 0)
				cSQL += " ORDER BY " + String.Join(", ", _Orders);
			if (Top > 0)
				cSQL += " LIMIT " + Top;
			return cSQL;
		}
	}

	/// <summary>Parts and sub-conditions, all ANDed. A part is SQL with {0} for its value.</summary>
	public class Condition {
		internal EntityMap Map;
		private List<Object> _Parts = new List<Object>();
		internal Condition(EntityMap objMap) {
			Map = objMap;
		}
		public void Equals(String cColumn, Object value) {
			_Parts.Add(new KeyValuePair<String, Object>(cColumn + " = {0}", value));
		}
		public void GreaterThan(String cColumn, Object value) {
			_Parts.Add(new KeyValuePair<String, Object>(cColumn + " > {0}", value));
		}
		public void LessThan(String cColumn, Object value) {
			_Parts.Add(new KeyValuePair<String, Object>(cColumn + " < {0}", value));
		}
		/// <summary>Rows whose column contains the text; a name that is no column of the entity
		/// matches the text in any mapped column.</summary>
		public void Expression(String cName, String cText) {
			String cColumn = Map.Column(cName);
			List<String> objColumns = cColumn != null ? new List<String> { cColumn } : Map.Columns;
			_Parts.Add(new KeyValuePair<String, Object>("(" + String.Join(" OR ", objColumns.ConvertAll(c => c + " LIKE {0}")) + ")", "%" + cText + "%"));
		}
		public Condition NewCondition() {
			Condition objCondition = new Condition(Map);
			_Parts.Add(objCondition);
			return objCondition;
		}
		internal String SQL(Dictionary<String, Object> objArgs) {
			List<String> objSQL = new List<String>();
			foreach (Object objPart in _Parts) {
				if (objPart is Condition) {
					String cSub = ((Condition)objPart).SQL(objArgs);
					if (cSub != "")
						objSQL.Add("(" + cSub + ")");
					continue;
				}
				KeyValuePair<String, Object> objPair = (KeyValuePair<String, Object>)objPart;
				String cName = "@w" + objArgs.Count;
				objArgs[cName] = objPair.Value;
				objSQL.Add(String.Format(objPair.Key, cName));
			}
			return String.Join(" AND ", objSQL);
		}
	}

	/// <summary>Runs CommandText on the context, with the parameters ZZQLite stored there, and
	/// keeps at most Top rows.</summary>
	public class QueryRows {
		private StreamContext _Trans;
		private List<Object[]> _Rows = new List<Object[]>();
		private Int32 _Row;
		public QueryRows(StreamContext objTrans) {
			_Trans = objTrans;
		}
		public String CommandText { get; set; }
		public Int32 Top { get; set; }
		public void Open() {
			_Rows = _Trans.Command(CommandText, _Trans.QueryParameters(CommandText), objCmd => {
				List<Object[]> objRows = new List<Object[]>();
				using (SqliteDataReader objReader = objCmd.ExecuteReader()) {
					while ((Top <= 0 || objRows.Count < Top) && objReader.Read()) {
						Object[] objValues = new Object[objReader.FieldCount];
						objReader.GetValues(objValues);
						objRows.Add(objValues);
					}
				}
				return objRows;
			});
			_Row = 0;
		}
		public Boolean EOF {
			get { return _Row >= _Rows.Count; }
		}
		public Object this[Int32 iColumn] {
			get { return _Rows[_Row][iColumn]; }
		}
		public void MoveNext() {
			_Row++;
		}
		public void Close() {
			_Rows.Clear();
		}
	}
}
