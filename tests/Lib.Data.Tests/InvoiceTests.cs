// Invoice jobs against MariaDB: numbering through GetNoInvoice (range and licence counter), read back, search.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using IXVILIA.LIB.Find;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Xunit;

namespace Lib.Data.Tests
{
    public class InvoiceTests
    {
        // Numbers 1 and 2 of a release 1..2 go to two new invoices (lines, process row, used count, licence counter);
        // the third call finds the range used up and writes nothing.
        [Fact]
        public void NumberingCreateReadSearch()
        {
            var s = DataTests._settings();
            s._oSystemPara = new objSystemPara();
            string id = Guid.NewGuid().ToString(), symbol = "C" + id.Substring(0, 5).ToUpper();
            var type = new FormTypeModel { PK_FORM_TYPE = id, C_INVOICE_TYPE = "01GTKT", C_NUMBER_FORM = "01GTKT0/001", C_SYMBOL = symbol, C_CREATE_DATE = DateTime.Now };
            Assert.True(FormTypeModel._update(s, type, false));
            var release = new FormReleaseModel { PK_FORM_RELEASE = id, FK_FORM_TYPE = id, C_FROM_NUMBER = 1, C_TO_NUMBER = 2, C_NUMBER_INVOICE_USED = 0, C_START_DATE = DateTime.Today };
            Assert.True(FormReleaseModel._update(s, release, false));
            Assert.True(GetNoInvoice._createRow(s, release, false));
            var unit = new UnitModel { PK_UNIT = id, C_TAX_CODE = "0101234567", C_NAME = "Đơn vị" };
            var package = new ServicePackageModel { PK_IVAN_SERVICE = id, C_REGISTER_DATE = DateTime.Now };
            Assert.True(ServicePackageModel._update(s, package, unit, false));

            var numbers = new List<int>();
            string message = "";
            for (int i = 0; i < 3; i++)
            {
                var inv = new InvoiceModel
                {
                    PK_INVOICE = Guid.NewGuid().ToString(), FK_FORM_RELEASE = id, C_INVOICE_DATE = DateTime.Today, C_CUSTOMER_NAME = "Khách O'Neil",
                    C_PROCESS_INVOICE_STATUS = "HD_GOC", C_STATUS = "DA_XUAT", C_TOTAL_PAYMENT = 110,
                    _lstSanPham = new List<GoodsRelateInvoiceModel> { new GoodsRelateInvoiceModel { C_GOODS_NAME = "Hàng", C_NUMBER = 1, C_PRICE = 100, C_MONEY = 100, C_VAT = 10 } }
                };
                string idSyn = ""; XmlDocument xml = null;
                numbers.Add(GetNoInvoice._getNoInvoiceAndCreateInv(s, release, inv, unit, package, ref message, false, false, ref idSyn, ref xml, true, null));
            }
            Assert.True(numbers[0] == 1, message);
            Assert.Equal(new[] { 1, 2, 0 }, numbers);
            Assert.Equal("Mẫu hóa đơn này đã hết số !", message);

            var invoices = InvoiceModel._loadDataByTBPH(s, id);
            Assert.Equal(new int?[] { 1, 2 }, invoices.Select(p => p.C_INVOICE_NUMBER).OrderBy(p => p).ToArray());
            var first = InvoiceModel._getInvoiceById(s, invoices[0].PK_INVOICE);
            Assert.Equal("Khách O'Neil", first.C_CUSTOMER_NAME);
            Assert.Single(GoodsRelateInvoiceModel._loadDataByInvoice(s, first));
            Assert.Single(ProcessModel._loadDataByInvoice(s, first.PK_INVOICE));
            Assert.Equal(2, FormReleaseModel._loadDataById(s, id).C_NUMBER_INVOICE_USED);
            Assert.Equal("0101234567~2", Security._base64Decode(ServicePackageModel._loadData(s).Single(p => p.PK_IVAN_SERVICE == id).C_NUMBER_INVOICE_USE));
        }
    }
}
