/*
 * Business logic for one header document keyed by UDT_NO, stored in UDTHDTM with detail rows in
 * UDTDTLM: it covers list search, record navigation, field defaults, validation, create, update
 * and delete. Initialize hands Trans, ZZLiveBlock and ZZLOGON_ID to the default, conversion,
 * permission and setting helpers, so it has to run before any other method and after those values
 * are set. Each public action first checks a UID02814A document right, and AddNew and Update both
 * pass through Verify. Most errors come back on the entity's Exceptions list, so callers check
 * Exceptions.Count. A missing or posted header throws instead. The query scratch fields and the
 * permission helper's TABLE_NAME are shared across calls, which is why AddNew and Update reset
 * TABLE_NAME after Verify.
 */
namespace Ixlelin.UserPanel {
    using Dot.StreamObject; //Require Dot.StreamObject.dll
    using Ixlelin.Entity; //Require Ixlelin.Entity.dll
    using Ixlelin.Entity.UWMS;
    using Ixlelin.Framework;

    using Ixlelin.Framework.Business; //Require Ixlelin.Framework.dll
    using Ixlelin.Framework.Util;
    using System.Collections.Generic;
    using System;
    using System.Web;

    /// <summary>
    /// 功能說明：庫存期初轉檔作業
    /// </summary>
    public class UID02814AM : BLogic {

        /// <summary>
        /// Tag passed to the trace call in Retrieves to mark where the debug line came from.
        /// </summary>
        private const string ZFILE_NAME = "UID02814AM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Query scratch state shared by every method. Each lookup overwrites these fields, so
        /// their contents belong only to the call that set them last.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;

        /// <summary>
        /// Supplies the values used by Default. Its UID_CODE is set in the constructor, and its
        /// transaction and logon id are set in Initialize.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// The permission helper keeps a mutable TABLE_NAME. Each method that needs another table
        /// sets it before the permission call, and the last value set stays for later calls on this
        /// instance.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        private XConvert _Convert = new XConvert();

        // 初次使用初始您的類別
        public UID02814AM()
        {
            // The same UID02814A code is used for the document-right checks and for the SQL
            // statement in Search.
            objDefault.UID_CODE = "UID02814A";
        }
        //===================================================================================================================
        public void Initialize()
        {
            // Copies the base-class live block, transaction and logon id into each helper. The
            // helpers keep their own references, so a later change on the base object does not
            // reach them until Initialize runs again.
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            // Points the permission helper at the header table and loads its rights. AddNew
            // repeats this before it reads ACCESS_AUTH.
            _DataPermission.TABLE_NAME = "UDTHDTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;

        } //===================================================================================================================
        /// <summary>
        /// Validates a header entity. Missing required fields and unknown company or document-type
        /// codes are added to Exceptions so the caller sees all of them together, while a missing
        /// or posted header throws. UDT_NO must not be null, because it is trimmed first.
        /// </summary>
        public UID02814AE Verify(UID02814AE _Entity)
        {
            _Entity.UDT_NO = _Entity.UDT_NO.Trim();

            // The three required fields are checked independently, so an entity missing all three
            // gets three DataMiss entries.
            if (Util.IsNullOrEmpty(_Entity.COMP_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.ODTP_CODE))
            {
                _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataMiss", ""));
            }

            if (Util.IsNullOrEmpty(_Entity.REFX_NO))
            {
                _Entity.Exceptions.Add(new LogisticException("REFX_NO", "DataMiss", ""));
            }

            // The company lookup only runs for a non-empty code, so an empty code yields DataMiss
            // but no extra DataNotFd. It fetches at most one row, and the data-permission
            // condition for ZNCOMPTM is applied to the query.
            if (!Util.IsNullOrEmpty(_Entity.COMP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
                // Switches the shared permission helper to the company table. This value stays set
                // after Verify returns.
                _DataPermission.TABLE_NAME = "ZNCOMPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                }
                else
                {
                    ZNCOMPTMEntity objEntity = (ZNCOMPTMEntity)objEntityContainer[0];
                    // A row that comes back but isn't Verified also counts as not found. On
                    // success the stored code replaces the typed one, so the entity carries the
                    // code exactly as the table holds it.
                    if (objEntity.Verified)
                    {
                        _Entity.COMP_CODE = objEntity.COMP_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                    }
                }
            }

            // Same lookup pattern for the document type, against ZUODTPTM. This leaves TABLE_NAME
            // at ZUODTPTM whenever ODTP_CODE is given.
            if (!Util.IsNullOrEmpty(_Entity.ODTP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZUODTPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ODTP_CODE", _Entity.ODTP_CODE);
                _DataPermission.TABLE_NAME = "ZUODTPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                }
                else
                {
                    ZUODTPTMEntity objEntity = (ZUODTPTMEntity)objEntityContainer[0];
                    if (objEntity.Verified)
                    {
                        _Entity.ODTP_CODE = objEntity.ODTP_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                    }
                }
            }

            // For anything other than a new record, the header must already exist and must not be
            // posted. These two cases throw rather than join Exceptions, so they abort the whole
            // call, including the loop in the list overload.
            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                CriteriaRetrieve Criteria = new CriteriaRetrieve(typeof(UDTHDTMEntity));
                objCondition = Criteria.NewCondition();
                objCondition.Equals("UDT_NO", _Entity.UDT_NO);
                EntityObject objEntity = Trans.RetrieveEntity(Criteria);
                if (objEntity != null)
                {
                    UDTHDTMEntity objHDEntity = (UDTHDTMEntity)objEntity;
                    // A header with status C is rejected as Posted. Update and Delete run the same
                    // check.
                    if (objHDEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("UDT_NO", "Posted", _Entity.UDT_NO);
                    }
                }
                else
                {
                    throw new LogisticException("UDT_NO", "DataNotFd", _Entity.UDT_NO);
                }
            }

            return _Entity;
        } //==========================================================================================
        /// <summary>
        /// Verifies each entity in order. Verify returns the object it receives, so the new list
        /// holds the caller's own entities, changed in place. A throw for one entity stops the
        /// loop, and no list is returned.
        /// </summary>
        public List<UID02814AE> Verify(List<UID02814AE> _Entitys)
        {

            List<UID02814AE> _List = new List<UID02814AE>();

            foreach (UID02814AE _Entity in _Entitys)
            {
                _List.Add(Verify(_Entity));
            }

            return _List;

        } //==========================================================================================
        /// <summary>
        /// Passes each editable field, with its current value, to objDefault.getDefault under the
        /// field's name and stores what comes back. Audit and security fields are left alone.
        /// </summary>
        public UID02814AE Default(UID02814AE _Entity)
        {
            _Entity.UDT_NO = objDefault.getDefault("UDT_NO", _Entity.UDT_NO);
            _Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);
            _Entity.ODTP_CODE = objDefault.getDefault("ODTP_CODE", _Entity.ODTP_CODE);
            _Entity.ODTP_STATUS = objDefault.getDefault("ODTP_STATUS", _Entity.ODTP_STATUS);
            _Entity.REFX_NO = objDefault.getDefault("REFX_NO", _Entity.REFX_NO);
            _Entity.ODTP_RMKS = objDefault.getDefault("ODTP_RMKS", _Entity.ODTP_RMKS);
            _Entity.TRANS_UDF11 = objDefault.getDefault("TRANS_UDF11", _Entity.TRANS_UDF11);
            _Entity.UDT_RMKS = objDefault.getDefault("UDT_RMKS", _Entity.UDT_RMKS);
            return _Entity;
        } //==========================================================================================
        /// <summary>
        /// Applies Default to each entity in order. The returned list holds the same objects the
        /// caller passed in.
        /// </summary>
        public List<UID02814AE> Default(List<UID02814AE> _Entitys)
        {

            List<UID02814AE> _List = new List<UID02814AE>();

            foreach (UID02814AE _Entity in _Entitys)
            {
                _List.Add(Default(_Entity));
            }

            return _List;

        } //==========================================================================================
        /// <summary>
        /// Runs list query QID02814B with up to three column filters and returns its rows as a Wxf
        /// table on the entity, each row tagged with an encoded key string. Without the ACCESS
        /// right, the entity comes back with NotAccessRight and no Wxf.
        /// </summary>
        public UID02814AE Search(XEventArgs objEventArgs, UID02814AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02814A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02814A", "NotAccessRight", ""));
				return _Entity;
			}
            
            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = Trans;
            objSQLStatement.UID_CODE = "UID02814A";
            objSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // The statement and the reader both allow Top + 1 rows, so a request for 50 can return
            // 51.
            objSQLStatement.Restrict = objEventArgs.Top + 1;
            objSQLStatement.Process("QID02814B");
            
            ZZQLite objZZQLite = objSQLStatement.oZZQLite;
            // Each filter pairs a fixed database column with a column name and a value taken from
            // the event data under ColumnNameN and ValueN.
            objZZQLite.AddXWhereClause("TRANS_HD.SITE_CODE"     , objEventArgs.Data["ColumnName1"] , objEventArgs.Data["Value1"]);
            objZZQLite.AddXWhereClause("TRANS_DT.WHSE_CODE"     , objEventArgs.Data["ColumnName2"] , objEventArgs.Data["Value2"]);
            objZZQLite.AddXWhereClause("EVTX_TM.EVTX_CODE"      , objEventArgs.Data["ColumnName3"] , objEventArgs.Data["Value3"]);
            objZZQLite.Make();

            int rownum = 0;
            QueryRows Rows = new QueryRows(Trans);
            Rows.CommandText = objZZQLite.SQLStatement;
            Rows.Top = objEventArgs.Top + 1;
            Rows.Open();
            //--------------------------------------------------------------------
            Wxf wxf = new Wxf();
            // Declares one Wxf column per attribute mapping, in mapping order, before any row is
            // added.
            wxf.XDeclareStart();
            foreach (AttributeMapping objColumn in objZZQLite.AttributeMappings)
            {
                wxf.XDeclare(objColumn);
            }
            wxf.XDeclareFinal();
            //---------------------------------------------------------------------------------------
            var defaultConf = new ZZCOLUMN
            {
               Trans = Trans
            };

            // Values in each result row are read by position: the Nth mapping takes column N of
            // the row. The mapping order must therefore match the select list.
            while (!Rows.EOF)
            {
                String PK_DATA = "";
                wxf.AddNew();
                // rownum is reset for every row because it is the column index, not a row count.
                rownum = 0;
                foreach (AttributeMapping objColumn in objZZQLite.AttributeMappings)
                {
                    Object value = Rows[rownum];
                    wxf[objColumn.Name] = value;

                    // The single ZZCOLUMN object is reused for every column. After getDefault runs
                    // for this table and column, PK_COLUMN_BIT decides whether the value joins the
                    // row key.
                    defaultConf.getDefault(objColumn.TableName, objColumn.ColumnName);
                    if (defaultConf.PK_COLUMN_BIT)
                    {
                        // Key parts are joined with a pipe, in mapping order, and each part is the
                        // Base64 of NAME=value. For key columns SITE_CODE = Y and UDT_NO = X this
                        // gives Base64("SITE_CODE=Y")|Base64("UDT_NO=X"). A null value
                        // concatenates as empty, giving NAME=.
                        if (PK_DATA != "")
                        {
                            PK_DATA = PK_DATA + "|";
                        }
                        PK_DATA = PK_DATA + ZZGeneral.Base64Encoder(objColumn.ColumnName + "=" + value);
                    }
                    rownum++;
                }
                // The finished key string is attached to the row before Update stores the row in
                // the table.
                wxf.PK_DATA = PK_DATA;
                wxf.Update();
                Rows.MoveNext();
            }
            Rows.Close();
            _Entity.Wxf = wxf;

            return _Entity;

        } //==========================================================================================
        /// <summary>
        /// Loads one header for record navigation. UDEF_CODE picks FIRST, LAST, NEXT, PREV, CANCEL,
        /// LOOKUP, ACTIVETAB or a default exact match, and the first row returned is copied onto
        /// the entity and marked Verified.
        /// </summary>
        public UID02814AE Retrieves(XEventArgs objEventArgs, UID02814AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02814A", ZZLOGON_ID, "ACCESS"))
			{
				_Entity.Exceptions.Add(new LogisticException("UID02814A", "NotAccessRight", ""));
				return _Entity;
			}

            List<UID02814AE> _List = new List<UID02814AE>();

            CriteriaRetrieve Criteria = new CriteriaRetrieve(typeof(UDTHDTMEntity));
            Criteria.Top = objEventArgs.Top;
            objCondition = Criteria.NewCondition();
            // The sort direction comes from the ZZOrderByAsc setting. Every branch flips its
            // comparison or order from this value, so navigation stays consistent whichever way
            // the list is sorted.
            bool OrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
                // LAST sorts the other way, so the first row returned is the last record in the
                // configured order.
                case "LAST":
                    Criteria.OrderBy("UDT_NO", !OrderByAsc);
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is set, and from the current UDT_NO
                    // otherwise. With ascending order and key A002, it asks for keys above A002
                    // sorted ascending, so the first row is the smallest key after A002.
                    if (_Entity.P_DATA == "")
                    {
                        if (OrderByAsc)
                        {
                            objCondition.GreaterThan("UDT_NO", _Entity.UDT_NO);
                        }
                        else
                        {
                            objCondition.LessThan("UDT_NO", _Entity.UDT_NO);
                        }
                    }
                    else
                    {
                        if (OrderByAsc)
                        {
                            objCondition.GreaterThan("UDT_NO", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("UDT_NO", _Entity.P_DATA);
                        }
                    }
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
                case "PREV":
                    // PREV mirrors NEXT: it takes keys before the current one, sorted in the
                    // opposite direction, so the first row is the nearest predecessor. Unlike
                    // NEXT, it ignores P_DATA.
                    if (OrderByAsc)
                    {
                        objCondition.LessThan("UDT_NO", _Entity.UDT_NO);
                    }
                    else
                    {
                        objCondition.GreaterThan("UDT_NO", _Entity.UDT_NO);
                    }
                    Criteria.OrderBy("UDT_NO", !OrderByAsc);
                    break;
                case "CANCEL":
                    // CANCEL applies no filter, so it returns the first record in the configured
                    // order.
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
                case "LOOKUP":
                    foreach (KeyValuePair<string, string> Pair in objEventArgs.Data)
                    {
                        // When there are several lookup pairs, each one becomes its own
                        // sub-condition under objCondition. A single pair is added to objCondition
                        // directly. Each value is read back through the Data indexer by its key.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition objSubCondition = objCondition.NewCondition();
                            objSubCondition.Expression(Pair.Key, objEventArgs.Data[Pair.Key]);
                        }
                        else
                        {
                            objCondition.Expression(Pair.Key, objEventArgs.Data[Pair.Key]);
                        }
                    }
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
                case "ACTIVETAB":
                    // An empty UDT_NO adds no filter, so the first record in order comes back.
                    if (_Entity.UDT_NO != "")
                    {
                        objCondition.Equals("UDT_NO", _Entity.UDT_NO);
                    }
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
                default:
                    // Any other code behaves like ACTIVETAB.
                    if (_Entity.UDT_NO != "")
                    {
                        objCondition.Equals("UDT_NO", _Entity.UDT_NO);
                    }
                    Criteria.OrderBy("UDT_NO", OrderByAsc);
                    break;
            }

            // The permission condition is applied under whatever TABLE_NAME the helper holds at
            // this point, which is UDTHDTM after Initialize.
            _DataPermission.AccessCondition(objCondition);
            List<UDTHDTMEntity> objUDTHDTMs = Trans.RetrieveEntitys<UDTHDTMEntity>(Criteria);
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objUDTHDTMs.Count);

            // Each kind of empty result maps to its own code: DataEOF for NEXT, DataBOF for PREV,
            // and DataBlank for FIRST or LAST. Each of these returns at once.
            if (objUDTHDTMs.Count == 0 & objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (objUDTHDTMs.Count == 0 & objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (objUDTHDTMs.Count == 0 & (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (objUDTHDTMs.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
            }
            else if (objUDTHDTMs.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (objUDTHDTMs.Count == 0)
            {
                // An empty LOOKUP or ACTIVETAB result is caught by the branches above and leaves
                // the entity unchanged. Of the codes that remain, only CANCEL marks the entity
                // Verified.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is used, even though up to Top rows are fetched.
                UDTHDTMEntity objHDEntity = objUDTHDTMs[0];
                // Turns on the static debug-log switch of ZZTrace. Nothing in this code turns it
                // back off.
                Dot.StreamObject.ZZTrace.IXLELIN_DEBUG_LOG = true;
                
                _Entity.UDT_NO               = objHDEntity.UDT_NO;
                _Entity.COMP_CODE            = objHDEntity.COMP_CODE;
                _Entity.ODTP_CODE            = objHDEntity.ODTP_CODE;
                _Entity.ODTP_STATUS          = objHDEntity.ODTP_STATUS;
                _Entity.REFX_NO              = objHDEntity.REFX_NO;
                _Entity.ODTP_RMKS            = objHDEntity.ODTP_RMKS;
                _Entity.TRANS_UDF11          = objHDEntity.TRANS_UDF11;
                _Entity.UDT_RMKS             = objHDEntity.UDT_RMKS;
                // Dates come back as strings formatted by _Convert, and the six security codes are
                // copied so the caller sees the row's access tags.
                _Entity.UZADD_DATE           = _Convert.ToDateTimeString(objHDEntity.ZADD_DATE);
                _Entity.UZADD_USER           = objHDEntity.ZADD_USER;
                _Entity.UZCHG_DATE           = _Convert.ToDateTimeString(objHDEntity.ZCHG_DATE);
                _Entity.UZCHG_USER           = objHDEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1      = objHDEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2      = objHDEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3      = objHDEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4      = objHDEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5      = objHDEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6      = objHDEntity.ZSECURITY_CODE6;

                _Entity.DATA_STATUS_CODE = "Verified";
            }

            return _Entity;

        } //===================================================================================================================
        /// <summary>
        /// Creates a header: checks the ADDNEW right, validates, takes a new number from
        /// ZZHDKeyLib, stamps audit and security fields, and saves the header as Draft. Any UDT_NO
        /// the caller supplied is replaced.
        /// </summary>
        public UID02814AE AddNew(UID02814AE _Entity)
        {

            if (!_DocsPermission.AccessRight("UID02814A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02814A", "NotAddnewRight", ""));
                return _Entity;
            }
            // Setting ATVT_CODE before Verify makes it skip the existing-header check, which would
            // otherwise throw DataNotFd for a record not yet saved.
            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            UDTHDTMEntity objHDEntity = new UDTHDTMEntity();
            // The number is built from company, document type and class ADJ. Verify has already
            // replaced the first two with their stored forms.
            ZZHDKeyLib objHDKeyLib = new ZZHDKeyLib();
            objHDKeyLib.Trans = Trans;
            objHDKeyLib.COMP_CODE = _Entity.COMP_CODE;
            objHDKeyLib.ODTP_CODE = _Entity.ODTP_CODE;
            objHDKeyLib.ODTP_CLASS_CODE = "ADJ";
            objHDKeyLib.Process();
            _Entity.UDT_NO = objHDKeyLib.ORD_NO;

            objHDEntity.UDT_NO = _Entity.UDT_NO;
            // Loads by the new key into objHDEntity. If a row is found (Verified), the number is
            // already taken, and DataExist is returned without saving.
            Trans.RetrieveEntity(objHDEntity);
            if (objHDEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataExist", _Entity.UDT_NO));
                return _Entity;
            }
            objHDEntity.ZADD_DATE = DateTime.Now;
            objHDEntity.ZADD_USER = ZZLOGON_ID;
            // Verify may have left TABLE_NAME on ZNCOMPTM or ZUODTPTM. It is set back to the
            // header table and the rights are reloaded before the security codes are read.
            _DataPermission.TABLE_NAME = "UDTHDTM";
            _DataPermission.DataAccessRight();
            objHDEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objHDEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objHDEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objHDEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objHDEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objHDEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objHDEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objHDEntity.ZADD_DATE);
            _Entity.UZADD_USER = objHDEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objHDEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = objHDEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objHDEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objHDEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objHDEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objHDEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objHDEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objHDEntity.ZSECURITY_CODE6;

            // The caller's fields are copied last, so they overwrite whatever RetrieveEntity left
            // on the object.
            objHDEntity.UDT_NO               = _Entity.UDT_NO;
            objHDEntity.COMP_CODE            = _Entity.COMP_CODE;
            objHDEntity.ODTP_CODE            = _Entity.ODTP_CODE;
            objHDEntity.ODTP_STATUS          = _Entity.ODTP_STATUS;
            objHDEntity.REFX_NO              = _Entity.REFX_NO;
            objHDEntity.ODTP_RMKS            = _Entity.ODTP_RMKS;
            objHDEntity.TRANS_UDF11          = _Entity.TRANS_UDF11;
            objHDEntity.UDT_RMKS             = _Entity.UDT_RMKS;

            // Status is forced to Draft on both the entity and the header, replacing the
            // ODTP_STATUS copied just above.
            _Entity.ODTP_STATUS = "Draft";
            objHDEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
            Trans.SaveChanges(objHDEntity);

            return _Entity;
        } //===================================================================================================================
        /// <summary>
        /// Saves edits to an existing, unposted header and returns its audit and security fields.
        /// Setting ATVT_CODE to UPDATE means the header check below always runs, and Verify then
        /// runs the same check again.
        /// </summary>
        public UID02814AE Update(UID02814AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02814A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02814A", "NotUpdateRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "UPDATE";

            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                CriteriaRetrieve Criteria = new CriteriaRetrieve(typeof(UDTHDTMEntity));
                objCondition = Criteria.NewCondition();
                objCondition.Equals("UDT_NO", _Entity.UDT_NO);
                EntityObject objEntity = Trans.RetrieveEntity(Criteria);
                if (objEntity != null)
                {
                    UDTHDTMEntity objHDEntity = (UDTHDTMEntity)objEntity;
                    if (objHDEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("UDT_NO", "Posted", _Entity.UDT_NO);
                    }
                }
                else
                {
                    throw new LogisticException("UDT_NO", "DataNotFd", _Entity.UDT_NO);
                }
            }
            // An empty number is recorded here, and Verify then appends its own errors, so both
            // reach the caller together.
            if (_Entity.UDT_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }
            objRetrieveEntity = new CriteriaRetrieve(typeof(UDTHDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("UDT_NO", _Entity.UDT_NO);
            // TABLE_NAME is reset because Verify changed it, and the update condition is added to
            // the key filter before the row is fetched.
            _DataPermission.TABLE_NAME = "UDTHDTM";
            _DataPermission.UpdateCondition(objCondition);
            EntityObject oEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (oEntityObject != null)
            {
                UDTHDTMEntity objHDEntity = (UDTHDTMEntity)oEntityObject;
                if (objHDEntity.Verified)
                {
                    objHDEntity.ZCHG_DATE = DateTime.Now;
                    objHDEntity.ZCHG_USER = ZZLOGON_ID;

                    objHDEntity.UDT_NO               = _Entity.UDT_NO;
                    objHDEntity.COMP_CODE            = _Entity.COMP_CODE;
                    objHDEntity.ODTP_CODE            = _Entity.ODTP_CODE;
                    // Unlike AddNew, Update stores the caller's ODTP_STATUS as given.
                    objHDEntity.ODTP_STATUS          = _Entity.ODTP_STATUS;
                    objHDEntity.REFX_NO              = _Entity.REFX_NO;
                    objHDEntity.ODTP_RMKS            = _Entity.ODTP_RMKS;
                    objHDEntity.TRANS_UDF11          = _Entity.TRANS_UDF11;
                    objHDEntity.UDT_RMKS             = _Entity.UDT_RMKS;

                    Trans.SaveChanges(objHDEntity);

                    // Audit fields are read back after saving, so the caller sees the new change
                    // date and user.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objHDEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objHDEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objHDEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objHDEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objHDEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objHDEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objHDEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objHDEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objHDEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objHDEntity.ZSECURITY_CODE6;
                }
                else
                {
                    // A row that comes back but is not Verified and a missing row both yield
                    // DataNotFd with an empty value.
                    _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataNotFd", ""));
            }

            return _Entity;
        } //===================================================================================================================
        /// <summary>
        /// Deletes a header and then each UDTDTLMEntity detail row with the same UDT_NO, through
        /// the shared transaction. An empty number returns DataMiss, and a missing or posted header
        /// throws.
        /// </summary>
        public UID02814AE Delete(UID02814AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02814A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02814A", "NotDeleteRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";

            if (_Entity.UDT_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataMiss", ""));
                return _Entity;
            }

            if (_Entity.ATVT_CODE != "ADDNEW")
            {
                CriteriaRetrieve Criteria = new CriteriaRetrieve(typeof(UDTHDTMEntity));
                objCondition = Criteria.NewCondition();
                objCondition.Equals("UDT_NO", _Entity.UDT_NO);
                EntityObject objEntity = Trans.RetrieveEntity(Criteria);
                if (objEntity != null)
                {
                    UDTHDTMEntity objHDEntity = (UDTHDTMEntity)objEntity;
                    if (objHDEntity.ODTP_STATUS == "C")
                    {
                        throw new LogisticException("UDT_NO", "Posted", _Entity.UDT_NO);
                    }
                }
                else
                {
                    throw new LogisticException("UDT_NO", "DataNotFd", _Entity.UDT_NO);
                }
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(UDTHDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("UDT_NO", _Entity.UDT_NO);
            // TABLE_NAME is not set here. It keeps the value from Initialize, or from the last
            // method on this instance that changed it.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject oEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (oEntityObject != null)
            {
                if (oEntityObject.Verified)
                {
                    // The header is deleted before its details are fetched, and both deletes go
                    // through the same Trans. A row that is not Verified returns DataNotFd and
                    // leaves the details alone.
                    Trans.DeleteEntity(oEntityObject);
                    CriteriaRetrieve retrieve = new CriteriaRetrieve(typeof(UDTDTLMEntity));
                    objCondition = retrieve.NewCondition();
                    objCondition.Equals("UDT_NO", _Entity.UDT_NO);

                    List<EntityObject> objUDTDTMs = Trans.RetrieveEntitys(retrieve);

                    // With zero detail rows the loop does not run, and only the header is removed.
                    for (int i = 0; i < objUDTDTMs.Count; i++)
                    {
                        Trans.DeleteEntity(objUDTDTMs[i]);
                    }
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("UDT_NO", "DataNotFd", ""));
            }

            return _Entity;
        } //===================================================================================================================
        /// <summary>
        /// Returns the entity unchanged and ignores the event args.
        /// </summary>
        public UID02814AE UserDefine(XEventArgs objEventArgs, UID02814AE _Entity)
        {

            return _Entity;

        } //===================================================================================================================
    }
}
