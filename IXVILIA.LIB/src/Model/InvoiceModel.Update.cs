/*
 * Writes one InvoiceModel to a MySQL or a SQL Server Entity Framework context, chosen by the
 * configured connection type string. It either inserts a new row or changes the row with the same
 * PK_INVOICE. Before choosing, an empty FK_ACCOUNT is filled from the invoice server
 * configuration's user name. Entity validation errors are folded into a chain of
 * InvalidOperationException and rethrown, while other exceptions pass out unchanged.
 */
using System;
using System.Linq;
using System.Data;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace IXVILIA.LIB.Model
{
    public partial class InvoiceModel : mysql_t_ihd_invoice, ICloneable
    {
        #region static funtion

        public static bool _update(objSettings _objSettings, InvoiceModel _obj, bool _isUpdate)
        {
            #region code
            try
            {
                // When _oServerConfigHoaDon is null, the account is set to an empty string instead
                // of failing here.
                if (vString._getValueToString(_obj.FK_ACCOUNT) == "") _obj.FK_ACCOUNT = vString._getValueToString(_objSettings._oServerConfigHoaDon != null ? _objSettings._oServerConfigHoaDon.UserName : "");
                bool _return = false;
                // A connection type that matches neither case skips both branches and returns
                // false without touching a database.
                switch (_objSettings._oConnectionType.ConnectionType)
                {
                    case "MySqlServer":
                        using (mysql_ihoadonEntities _entities = new mysql_ihoadonEntities(_objSettings._oConnectionType))
                        {

                            mysql_t_ihd_invoice _entitiesItem = new mysql_t_ihd_invoice();
                            // For an insert, a new entity is passed through _modelToEntities and
                            // the result is added, but nothing is written until SaveChanges.
                            if (!_isUpdate)
                            {
                                _entitiesItem = _modelToEntities(_obj, _entitiesItem);
                                _entities.mysql_t_ihd_invoice.Add(_entitiesItem);
                            }
                            else
                            {
                                // For an update, the tracked row is looked up by PK_INVOICE, and
                                // when none exists the MySQL path returns false before saving.
                                _entitiesItem = _entities.mysql_t_ihd_invoice.Where(p => p.PK_INVOICE == _obj.PK_INVOICE).FirstOrDefault();
                                if (_entitiesItem != null) _entitiesItem = _modelToEntities(_obj, _entitiesItem);
                                else return false;
                            }

                            // SaveChanges returns a count of affected rows, which is never
                            // negative, so any save that completes without throwing yields true.
                            if (_entities.SaveChanges() >= 0) _return = true;
                        }
                        break;
                    case "SqlServer":
                        using (mssql_ihoadonEntities _entities = new mssql_ihoadonEntities(_objSettings._oConnectionType))
                        {

                            mssql_t_ihd_invoice _entitiesItem = new mssql_t_ihd_invoice();
                            if (!_isUpdate)
                            {
                                _entitiesItem = _modelToEntities(_obj, _entitiesItem);
                                _entities.mssql_t_ihd_invoice.Add(_entitiesItem);
                            }
                            else
                            {
                                _entitiesItem = _entities.mssql_t_ihd_invoice.Where(p => p.PK_INVOICE == _obj.PK_INVOICE).FirstOrDefault();
                                if (_entitiesItem != null) _entitiesItem = _modelToEntities(_obj, _entitiesItem);
                                else return false;
                            }
                            if (_entities.SaveChanges() >= 0) _return = true;
                        }
                        break;
                }
                return _return;
            }
#if EF6 // Entity Framework validation errors: the working set (Database/vDbContext.cs) does not validate
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // raise starts as the original exception, so that exception ends up at the bottom
                // of the chain.
                Exception raise = ex;

                foreach (var validationErrors in ex.EntityValidationErrors)
                {
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        string message = string.Format("{0}:{1}",
                            validationErrors.Entry.Entity.ToString(),
                            validationError.ErrorMessage);
                        // Each error wraps the one before it: with errors A then B, the thrown
                        // exception's message is B, its inner exception is A, and A's inner
                        // exception is the original.
                        raise = new InvalidOperationException(message, raise);
                    }
                }
                throw raise;
            }
#else
            catch (Exception) { throw; }
#endif
            #endregion
        }
        #endregion

    }
}
