// Rules the data jobs rest on: the release's number range, amounts read from text, the SQL text built per engine (table names,
// literals), and the escaping of quotes and backslashes in that text.
using System;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Model;
using Xunit;

namespace Lib.Data.Tests
{
    public class RulesTests
    {
        // Release range: the last number from the first one and the count, both shown with 7 digits.
        [Theory]
        [InlineData("1", "50", "0000001", "0000050")]
        [InlineData("1", "1,000", "0000001", "0001000")]
        [InlineData("0", "10", "0", "0000009")]
        public void ReleaseRange(string from, string count, string fromShown, string toShown)
        {
            string to = "";
            FormReleaseModel._tinhDenSo(true, count, ref from, ref to);
            Assert.Equal((fromShown, toShown), (from, to));
        }

        // Amounts read from text (NumberUtils._attemptConvertDecimal): a dot or grouping commas as en-US,
        // a decimal comma as vi-VN.
        [Theory]
        [InlineData("1,234.5", 1234.5)]
        [InlineData("1,234", 1234)]
        [InlineData("1.234,5", 1234.5)]
        [InlineData("1,5", 1.5)]
        [InlineData("1234,56", 1234.56)]
        public void AmountFromText(string text, double amount)
        {
            Assert.Equal((decimal)amount, NumberUtils._attemptConvertDecimal(text));
        }

        // A release 5..6 hands out 5 first (its numbering row starts one below the release start);
        // a release cancelled as a whole (HUY_TOAN_BO) hands out none.
        [Fact]
        public void NumberingStartAndCancelledRelease()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 5 }, InvoiceTests._issue(s, Guid.NewGuid().ToString(), 5, 6, 1, ref message));
            Assert.Equal(new[] { 0 }, InvoiceTests._issue(s, id, 1, 9, 1, ref message, () => Assert.True(ProcessSuppressModel._update(s,
                new ProcessSuppressModel { PK_SUPPRESS = id, FK_FORM_RELEASE = id, C_TYPE = "HUY_TOAN_BO", C_CREATE_DATE = DateTime.Now }, false))));
            Assert.Equal("Mẫu hóa đơn này đã hết số !", message);
        }

        // Numbers 1 and 2 of a release 1..5 cancelled one by one (HUY_THEO_SO): the first invoice gets 3.
        [Fact]
        public void NumberingSkipsCancelledNumbers()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 3 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message, () => Assert.True(ProcessSuppressModel._update(s,
                new ProcessSuppressModel { PK_SUPPRESS = id, FK_FORM_RELEASE = id, C_TYPE = "HUY_THEO_SO", C_SUPPRESS_NUMBER = "1;2", C_CREATE_DATE = DateTime.Now }, false))));
        }

        // Numbers 1 and 3 of a release 1..5 cancelled, 2 issued: the next number is 4, past the cancelled 3.
        [Fact]
        public void NextNumberSkipsCancelledAboveLowerOne()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            Assert.Equal(new[] { 2 }, InvoiceTests._issue(s, id, 1, 5, 1, ref message, () => Assert.True(ProcessSuppressModel._update(s,
                new ProcessSuppressModel { PK_SUPPRESS = id, FK_FORM_RELEASE = id, C_TYPE = "HUY_THEO_SO", C_SUPPRESS_NUMBER = "1;3", C_CREATE_DATE = DateTime.Now }, false))));
            Assert.Equal(4, InvoiceModel._getInvoiceNumber(s, new InvoiceModel { FK_FORM_RELEASE = id }, ref message));
        }

        // The per-form number table on MySQL: a release 5..6 hands out 5 and 6, then none; the reply is saved on the row.
        [Fact]
        public void NumberTablePerForm()
        {
            var s = DataTests._settings();
            string id = Guid.NewGuid().ToString(), message = "";
            InvoiceTests._issue(s, id, 5, 6, 0, ref message);
            var release = FormReleaseModel._loadDataById(s, id);
            var numbers = new int[3];
            for (int i = 0; i < 3; i++)
                numbers[i] = GetNoInvoice._createNoInvoice(s, release, new GetNoInvoice { PK_NO = id.Substring(1) + i, FK_INVOICE = id.Substring(1) + i, C_CREATE_DATE = DateTime.Now }, ref message);
            Assert.Equal(new[] { 5, 6, 0 }, numbers);
            Assert.Equal("Mẫu hóa đơn này đã hết số !", message);
            var type = FormTypeModel._loadDataById(s, id);
            Assert.True(GetNoInvoice._update(s, type, new GetNoInvoice { PK_NO = id.Substring(1) + 0, C_CODE_MESSAGE = "00" }));
            IXVILIA.LIB.Library.Db._execSqlString(s, "drop table " + GetNoInvoice._getTableNo(s, type));
        }

        // The INSERT text per engine: its table, quotes doubled on both, backslashes doubled only on MySQL,
        // and the bit literal of a goods line quoted only on SQL Server.
        [Theory]
        [InlineData("MySqlServer", "mysql_t_", "O''Neil\\\\x", ",False,")]
        [InlineData("SqlServer", "mssql_t_", "O''Neil\\x", ",'False',")]
        public void InsertTextPerEngine(string type, string table, string name, string bit)
        {
            var s = DataTests._settings(type);
            s._oSystemPara = new objSystemPara();
            string invoice = InvoiceModel._queryCreateInvoice(s, new InvoiceModel { PK_INVOICE = "1", C_CUSTOMER_NAME = "O'Neil\\x" }, false);
            Assert.Contains("INSERT INTO " + table + "ihd_invoice", invoice);
            Assert.Contains("'" + name + "'", invoice);
            string line = GoodsRelateInvoiceModel._queryCreate(s, new GoodsRelateInvoiceModel { C_GOODS_NAME = "O'Neil\\x" }, false);
            Assert.Contains(table + "ihd_goods_relate_invoice", line);
            Assert.Contains("'" + name + "'", line);
            Assert.Contains(bit, line);
            Assert.Contains("N'" + name + "'", BuyerAccountModel._queryUpdate(s, new BuyerAccountModel { C_NAME = "O'Neil\\x", C_ORDER = 1 }, false));
        }
    }
}
