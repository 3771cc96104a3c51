/*
 * Logs one suppress action against a release form by a user, with type, strip and suppress numbers
 * kept as text; C_CREATE_DATE is required and defaults to DateTime.MinValue.
 */
using MySql.Data.MySqlClient;
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_process_suppress
    {
        public string PK_SUPPRESS { get; set; }
        public string FK_ACCOUNT { get; set; }
        public string FK_FORM_RELEASE { get; set; }
        public string FK_USER { get; set; }
        public DateTime C_CREATE_DATE { get; set; }
        public string C_DESCRIPTION { get; set; }
        public string C_TYPE { get; set; }
        public string C_STRIP_NUMBER { get; set; }
        public string C_SUPPRESS_NUMBER { get; set; }
        public string C_SWITCH_STATUS { get; set; }
    }
}
