/*
 * Turns a list of MySQL or SQL Server form-type rows into a new list of FormTypeModel, wrapping
 * each row through the matching constructor. Source order is kept, an empty source gives an empty
 * list, and a null source throws when the loop starts.
 */
using IXVILIA.LIB.Database;
using IXVILIA.LIB.Database.MySql;
using IXVILIA.LIB.Database.SqlServer;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;

namespace IXVILIA.LIB.Model
{
    public partial class FormTypeModel : mysql_t_ihd_form_type, ICloneable
    {
        public static List<FormTypeModel> ConvertIEnumerate(List<mysql_t_ihd_form_type> source)
        {
            List<FormTypeModel> result = new List<FormTypeModel>();
            foreach (var k in source)
            {
                result.Add(new FormTypeModel(k));
            }
            return result;
        }
        /// <summary>
        /// Same loop as the MySQL overload; which one runs is chosen at compile time by the list's
        /// declared element type.
        /// </summary>
        public static List<FormTypeModel> ConvertIEnumerate(List<mssql_t_ihd_form_type> source)
        {
            List<FormTypeModel> result = new List<FormTypeModel>();
            foreach (var k in source)
            {
                result.Add(new FormTypeModel(k));
            }
            return result;
        }
    }
}
