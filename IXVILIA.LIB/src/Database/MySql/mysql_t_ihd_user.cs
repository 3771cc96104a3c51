/*
 * Holds one application user of an account: login name and password text, personal and department
 * details, ordering, permission group, roles and status, with no logic of its own.
 */
using MySql.Data.MySqlClient;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_user
    {
        public string PK_USER { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string C_USER_NAME { get; set; }
        public string C_PASSWORD { get; set; }
        public string C_NAME { get; set; }
        public string C_POSITION { get; set; }
        public string C_DEPARMENT_CODE { get; set; }
        public string C_DEPARMENT_NAME { get; set; }
        public string C_MOBILE { get; set; }
        public string C_EMAIL { get; set; }
        /// <summary>
        /// C_ORDER is a non-nullable int, so an unset order reads as 0.
        /// </summary>
        public int C_ORDER { get; set; }
        public string C_GROUP_PERMISSION { get; set; }
        public string C_ROLES { get; set; }
        public string C_STATUS { get; set; }
        public string C_NOTE { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
