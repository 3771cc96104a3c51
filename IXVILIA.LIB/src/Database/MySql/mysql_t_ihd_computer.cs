/*
 * Row of table mysql_t_ihd_computer (class name = table name, properties = columns); the models derive
 * from it and the context set mysql_ihoadonEntities.mysql_t_ihd_computer reads and writes it.
 */
using System;

namespace IXVILIA.LIB.Database.MySql
{
    public class mysql_t_ihd_computer
    {
        public string PK_ID { get; set; }
        public string C_COMPUTER_NAME { get; set; }
        public string C_COMPUTER_IP { get; set; }
        public string C_VERSION { get; set; }
        public string C_VERSION_DOTNET { get; set; }
        public string C_VERSION_WINDOW { get; set; }
        public string C_IS_SERVER { get; set; }
        public string C_IS_SYNCHRONOUS { get; set; }
        public string C_IS_UPDATE_FROM_SERVER_LOCAL { get; set; }
        public string C_PATH_FILE_UPDATE { get; set; }
        public string C_STATUS { get; set; }
        public DateTime? C_CREATE_DATE { get; set; }
        public DateTime? C_UPDATE_DATE { get; set; }
    }
}
