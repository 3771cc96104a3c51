// Stand-in for DevExpress.DataAccess.ObjectBinding.ObjectDataSource (DevExpress DataAccess): names the object type or
// object a report binds to; a report whose DataSource is one reads its rows from its DataSource.
using System;
using System.ComponentModel;

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, ISupportInitialize
    {
        public ObjectDataSource() { }
        public ObjectDataSource(IContainer container) { container?.Add(this); }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
