/*
 * Holds one list-type entry keyed by the integer ListTypeId, with code, name, order and status.
 */
using System.Collections.Generic;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Database.MySql;
namespace IXVILIA.LIB.Category
{
    public class objListType
    {
        /// <summary>
        /// Khóa chính bảng t_ListType
        /// </summary>
        public int ListTypeId { get; set; }
        /// <summary>
        /// Mã
        /// </summary>
        public string Code { get; set; }

        public string Name { get; set; }

        public int Order { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// The strings start empty rather than null, so code that compares or displays Code, Name
        /// or Status on a new object needs no null check.
        /// </summary>
        public objListType()
        {
            Code = string.Empty;
            Name = string.Empty;
            Status = string.Empty;
        }

        public static List<objListType> _loadData(objConnectionType oConnectionType)
        {
            List<objListType> list = new List<objListType>();

            switch (oConnectionType.ConnectionType)
            {
                case "MySqlServer":

                    break;

                case "SqlServer":

                    break;
            }



            return list;
        }
    }
}
