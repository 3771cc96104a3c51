// Tests of the 007 data layer against the local MariaDB (schema IXVILIA.LIB/Database/ixvilia.sql):
// one per job group, through the models' own public calls, and the rules they rest on.
using System;
using System.Linq;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Xunit;

// The test classes share one database: numbering two invoices at once deadlocks in GetNoInvoice, as the app never does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lib.Data.Tests
{
    public class DataTests
    {
        internal static objSettings _settings(string type = "MySqlServer") => new objSettings
        {
            _oConnectionType = new objConnectionType
            {
                ConnectionType = type, ServerName = "127.0.0.1", Port = "3306", User = "ixvilia", Password = Security._encrypt("ixvilia", true),
                DataBaseName = "ixvilia-ihoadon-0101234567", DataBaseFileName = "ixvilia-ihoadon-file-0101234567"
            },
            _oServerConfigHoaDon = new objServerConfig { UserName = "0101234567" },
            PathFileXml = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "XmlData") + "/",
        };

        static string _id() => Guid.NewGuid().ToString();

        // Customers, goods, groups, warehouses, tax offices: add, read back, change, delete.
        [Fact]
        public void Categories()
        {
            var s = _settings();
            string code = _id().Substring(0, 8);
            var c = new CustomerModel { C_CODE = code, C_NAME = "Công ty O'Neil", C_TAX_CODE = code, C_ORDER = CustomerModel._getOrder(s) };
            Assert.True(CustomerModel._update(s, c));
            Assert.Equal("Công ty O'Neil", CustomerModel._getDataByTaxcode(s, code).C_NAME);
            c.C_NAME = "Khác";
            Assert.True(CustomerModel._update(s, c, true));
            Assert.Equal("Khác", CustomerModel._getDataById(s, c.PK_CUSTOMER).C_NAME);
            Assert.True(CustomerModel._delete(s, c));
            Assert.Null(CustomerModel._getDataById(s, c.PK_CUSTOMER));

            var g = new GroupGoodsModel { PK_GROUP_GOODS = _id(), C_CODE = code, C_NAME = "Nhóm" };
            Assert.True(GroupGoodsModel._update(s, g, false));
            Assert.True(GroupGoodsModel._checkExistCode(s, code));
            Assert.True(GoodsModel._update(s, new GoodsModel { C_GOODS_CODE = code, C_GOODS_NAME = "Hàng", C_GROUP_GOODS = code, C_PRICE = 1.5m }, false));
            Assert.Equal(1.5m, GoodsModel._getDataByCode(s, code).C_PRICE);
            Assert.True(GroupGoodsModel._checkExistInGoods(s, g));

            var w = new WarehouseModel { PK_WAREHOUSE = _id(), C_WAREHOUSE_CODE = code, C_ORDER = WarehouseModel._getOrder(s) };
            Assert.True(WarehouseModel._update(s, w, false));
            Assert.True(WarehouseModel._checkExistCode(s, new WarehouseModel { C_WAREHOUSE_CODE = code }));

            var t = new TaxAuthoritiesModel { PK_TAX_AUTHORITIES = _id(), C_CODE = code, C_NAME = "Chi cục" };
            Assert.True(TaxAuthoritiesModel._update(s, t, false));
            Assert.Equal("Chi cục", TaxAuthoritiesModel._loadDataByCode(s, code).C_NAME);
            Assert.True(TaxAuthoritiesModel._delete(s, t));

            var lt = new CategorysTypeModel { PK_LISTTYPE = _id(), C_CODE = code, C_NAME = "Loại", C_ORDER = 1 };
            Assert.True(CategorysTypeModel._update(s, lt, false));
            Assert.True(CategorysListModel._update(s, new CategorysListModel { PK_LISTTYPE = _id(), FK_LISTTYPE = lt.PK_LISTTYPE, C_CODE = "A", C_NAME = "Mục" }, false));
            Assert.Equal("Mục", CategorysListModel._loadData(s, CategorysTypeModel._loadDataByCode(s, code)).Single().C_NAME);
        }

        // Deleting a category type: its lists and the type row itself go.
        [Fact]
        public void CategoryTypeDelete()
        {
            var s = _settings();
            string code = _id().Substring(0, 8);
            var lt = new CategorysTypeModel { PK_LISTTYPE = _id(), C_CODE = code, C_NAME = "Loại", C_ORDER = 1 };
            Assert.True(CategorysTypeModel._update(s, lt, false));
            Assert.True(CategorysListModel._update(s, new CategorysListModel { PK_LISTTYPE = _id(), FK_LISTTYPE = lt.PK_LISTTYPE, C_CODE = "A", C_NAME = "Mục" }, false));
            Assert.True(CategorysTypeModel._delete(s, lt));
            Assert.Empty(CategorysListModel._loadData(s, lt));
            Assert.False(CategorysTypeModel._checkExistCode(s, lt));
        }

        // Config rows and the system parameters kept as XML in the SYSTEM_PARA_NEW row.
        [Fact]
        public void ConfigAndSystemPara()
        {
            var s = _settings();
            string name = "TEST_" + _id();
            Assert.True(ConfigModel._update(s, new ConfigModel { PK_CONFIG = _id(), C_NAME = name, C_VALUE = "a\\b'c" }, false));
            Assert.Equal("a\\b'c", ConfigModel._loadDataByName(s, name).Single().C_VALUE);
            var para = objSystemPara._getSystemPara(s);
            Assert.Equal(30, para.PageSizeInvoice);
            Assert.StartsWith("SO_LUONG-0;", para.C_STRUCTURE_DECIMAL);
        }

        // Saving by name with no system parameters loaded.
        [Fact]
        public void ConfigUpdateByNameWithoutSystemPara()
        {
            var s = _settings();
            string name = "TEST_" + _id();
            Assert.True(ConfigModel._updateByName(s, new ConfigModel { C_NAME = name, C_VALUE = "1" }));
            Assert.Equal("1", ConfigModel._loadDataByName(s, name).Single().C_VALUE);
        }

        // Moving an entry up, from 5 to 2: the entries from 2 on shift down, no order repeats.
        [Fact]
        public void CategoryListMoveUp()
        {
            var s = _settings();
            var lt = new CategorysTypeModel { PK_LISTTYPE = _id(), C_CODE = _id().Substring(0, 8), C_NAME = "Loại", C_ORDER = 1 };
            Assert.True(CategorysTypeModel._update(s, lt, false));
            var items = Enumerable.Range(1, 5).Select(i => new CategorysListModel { PK_LISTTYPE = _id(), FK_LISTTYPE = lt.PK_LISTTYPE, C_CODE = "M" + i, C_NAME = "Mục " + i, C_ORDER = i }).ToList();
            items.ForEach(p => Assert.True(CategorysListModel._update(s, p, false)));
            CategorysListModel._orderData(s, items[4], 2);
            Assert.True(CategorysListModel._update(s, items[4], true));
            Assert.Equal(new[] { "M1", "M5", "M2", "M3", "M4" }, CategorysListModel._loadData(s, lt).Select(p => p.C_CODE));
            Assert.Equal(5, CategorysListModel._loadData(s, lt).Select(p => p.C_ORDER).Distinct().Count());
        }

        // Moving an entry down, from 2 to 4, both for category types and for the entries of one type: the two below move up.
        [Fact]
        public void CategoryMoveDown()
        {
            var s = _settings();
            int orderBase = new Random().Next(1, 100000000) * 10;
            var types = Enumerable.Range(1, 5).Select(i => new CategorysTypeModel { PK_LISTTYPE = _id(), C_CODE = "L" + i, C_NAME = "Loại " + i, C_ORDER = orderBase + i }).ToList();
            types.ForEach(p => Assert.True(CategorysTypeModel._update(s, p, false)));
            CategorysTypeModel._orderData(s, types[1], orderBase + 4);
            Assert.True(CategorysTypeModel._update(s, types[1], true));
            Assert.Equal(new[] { "L1", "L3", "L4", "L2", "L5" }, CategorysTypeModel._loadData(s).Where(p => types.Any(i => i.PK_LISTTYPE == p.PK_LISTTYPE)).Select(p => p.C_CODE));

            var items = Enumerable.Range(1, 5).Select(i => new CategorysListModel { PK_LISTTYPE = _id(), FK_LISTTYPE = types[0].PK_LISTTYPE, C_CODE = "M" + i, C_NAME = "Mục " + i, C_ORDER = i }).ToList();
            items.ForEach(p => Assert.True(CategorysListModel._update(s, p, false)));
            CategorysListModel._orderData(s, items[1], 4);
            Assert.True(CategorysListModel._update(s, items[1], true));
            Assert.Equal(new[] { "M1", "M3", "M4", "M2", "M5" }, CategorysListModel._loadData(s, types[0]).Select(p => p.C_CODE));
        }

        // Tax offices: a bulk import with a row that has no order, a bulk edit, then moving an entry down, from 2 to 4.
        [Fact]
        public void TaxAuthoritiesImportEditMoveDown()
        {
            var s = _settings();
            int orderBase = new Random().Next(1, 100000000) * 10;
            var items = Enumerable.Range(1, 5).Select(i => new TaxAuthoritiesModel { PK_TAX_AUTHORITIES = _id(), C_CODE = "T" + i, C_NAME = "Chi cục " + i, C_ORDER = orderBase + i }).ToList();
            Exception ex = null;
            string keys = TaxAuthoritiesModel._updates(s, items.Concat(new[] { new TaxAuthoritiesModel { PK_TAX_AUTHORITIES = _id(), C_CODE = "T0" } }).ToList(), false, ref ex);
            items[0].C_NAME = "Chi cục mới";
            TaxAuthoritiesModel._updates(s, items.Take(1).ToList(), true, ref ex);
            TaxAuthoritiesModel._orderData(s, items[1], orderBase + 4);
            Assert.True(TaxAuthoritiesModel._update(s, items[1], true));
            var mine = TaxAuthoritiesModel._loadData(s).Where(p => items.Any(i => i.PK_TAX_AUTHORITIES == p.PK_TAX_AUTHORITIES)).OrderBy(p => p.C_ORDER).ToList();
            Assert.Equal(new[] { "T1", "T3", "T4", "T2", "T5" }, mine.Select(p => p.C_CODE));
            Assert.Equal("Chi cục mới", mine[0].C_NAME);
            Assert.True(TaxAuthoritiesModel._deletes(s, keys));
        }
    }
}
