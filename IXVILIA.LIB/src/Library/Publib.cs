/*
 * Static helpers shared across the invoice app: folder properties under the startup directory that
 * create missing folders on access, modal message dialogs, number-to-words readers, report page
 * numbering, file signing and verification, decimal-format config merging, HTML-to-image preview
 * rendering, and certificate revocation checks. The revocation path runs VerifyOcspCertXml →
 * _getPathCerIssuer → _query → _postData → _processOcspResponse and reports small integer codes
 * instead of throwing. The preview path stores paper_size and isMauVeMayBayTH in static fields
 * before conversion, and the EvoPdf page events read them back, so two preview renders must not
 * run at the same time. The decimal-format helpers keep "NAME-digits;" strings in _objSettings and
 * in the config table in step with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IXVILIA.LIB.Model;
using System.Drawing;
using System.IO;
using IXVILIA.LIB.Library;
using IXVILIA.LIB.Message;

using Microsoft.VisualBasic.Devices;
using IXVILIA.LIB.Signer;

using System.Globalization;
using System.Runtime.InteropServices;
using System.Net;
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using System.Data;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text;
using Org.BouncyCastle.Ocsp;
using System.Management;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Parameters;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1;
using System.Net.NetworkInformation;
using CAG360.ClientWS;
using System.Security.Cryptography.Pkcs;
using System.Diagnostics;






namespace IXVILIA.LIB.Library
{
    /// <summary>
    /// All members are static; the mutable shared state is the group of public static fields at the
    /// end of the class, which, like BufferSize and EmptyStrings, are initialised in textual order
    /// when the type is first used.
    /// </summary>
    public static class Publib
    {
        #region Kiểm tra kết nối Internet
        /// <summary>
        /// Win32 call from wininet.dll; true means Windows reports some connection, not that a
        /// given host answers, and connection flags are written to description.
        /// _checkConnectionInternet passes 0 as the reserved argument.
        /// </summary>
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int description, int reservedValue);
        #endregion


        #region Define variable for path application
        /// <summary>
        /// Folder of the running executable with no trailing separator, so every path below appends
        /// a segment that starts with a backslash.
        /// </summary>
        public static string PathRootApplication
        {
            get { return Application.StartupPath.ToString(); }
        }

        /// <summary>
        /// This and the other folder properties recreate the folder on every read if it is missing,
        /// so callers can write into the returned path at once; each returned folder path ends with
        /// a backslash, ready for a file name.
        /// </summary>
        public static string PathFileAdmin
        {
            get
            {
                string strPath = PathRootApplication + "\\Admin\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathXMLList
        {
            get
            {
                string strPath = PathRootApplication + "\\xml\\list\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathXMLDataList
        {
            get
            {
                string strPath = PathRootApplication + "\\xml\\XmlData\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathFileTempt
        {
            get
            {
                // Resolves to the same folder as PathDataFilesTempt.
                string strPath = PathRootApplication + "\\DataFiles\\Tempt\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathFileTeamview
        {
            get
            {
                // Executable paths like this one are only built from the startup folder; nothing
                // checks that the file exists.
                return PathRootApplication + "\\DataFiles\\Teamview\\Teamview.exe";
            }
        }

        public static string PathFileUltraViewer
        {
            get
            {
                return PathRootApplication + "\\DataFiles\\UltraViewer\\UltraViewer_setup_5.0_vi.exe";
            }
        }

        public static string PathFilePDFCompressor
        {
            get
            {
                return PathRootApplication + "\\DataFiles\\PDFCompressor\\free-pdf-compressor.exe";
            }
        }

        public static string PathCache
        {
            get
            {
                string strPath = PathRootApplication + "\\Cache\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathVersion
        {
            get
            {
                string strPath = PathRootApplication + "\\Version\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file thực thi tiên trình GetVersion
        public static string PathApplicationGetVersion
        {
            // Full path of a helper executable beside the main program; existence is not checked.
            get { return PathRootApplication + "\\IXVILIA-GETVERSION.exe"; }
        }

        //Đường dẫn file thực thi tiên trình IXVILIA-SYNCHRONOUS
        public static string PathAppSyn
        {
            // Paired with AppSynName: the file name without .exe is the process name of the
            // running helper.
            get { return PathRootApplication + "\\IXVILIA-SYNCHRONOUS.exe"; }
        }

        //Tên functtion tiến trình đồng bộ cache
        public static string AppSynName
        {
            // Bare process name without an extension, the form Process.GetProcessesByName expects,
            // so it can be passed to _closeProcess to stop the synchronising process.
            get { return "IXVILIA-SYNCHRONOUS"; }
        }

        //Đường dẫn file thực thi tiên trình IXVILIA-AUTO-EXPORT-INVOICE
        public static string PathAppAutoExport
        {
            get { return PathRootApplication + "\\IXVILIA.AUTO.EXPORT.INVOICE.exe"; }
        }

        //Tên functtion tiến trình IXVILIA-AUTO-EXPORT-INVOIC
        public static string AppAutoExportName
        {
            // Process name matching the file in PathAppAutoExport, usable with _closeProcess in
            // the same way as AppSynName.
            get { return "IXVILIA.AUTO.EXPORT.INVOICE"; }
        }

        //Đường dẫn file Templace Import/Export
        public static string PathDataFilesTemplace
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\ImportExport\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file FormType A4
        public static string PathDataFilesFormTypeA4
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\FormType\\A4\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file FormType
        public static string PathDataFilesFormType
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\FormType\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file temptTT78 View
        public static string PathDataFilesTemptView
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\FormType\\TemptView\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file Hóa đơn giá trị gia tăng
        public static string Path01GTKT
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\FormType\\01GTKT\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file Hóa đơn bán hàng
        public static string Path02GTTT
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Templace\\FormType\\02GTTT\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file Templace
        public static string PathDataFilesTempt
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Tempt\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathDB
        {
            get
            {
                string strPath = PathRootApplication + "\\DB\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathImage
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Images\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        public static string PathVideo
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Video\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        //Đường dẫn file đính kèm kết quả
        public static string PathDataFilesAttach
        {
            get
            {
                string strPath = PathRootApplication + "\\DataFiles\\Attach-Files\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;
            }
        }

        #endregion
        #region Get Version Current
        public static string VersionCurrent
        {
            get
            {
                string Version = "";
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Reads the file version resource of the main executable in the startup folder,
                // not this library's assembly version; FileVersionInfo.GetVersionInfo throws
                // FileNotFoundException when that file is absent.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(Publib.PathRootApplication + @"\IXVILIA.IHOADON.exe");
                Version = fileVersion.FileVersion;
                return Version;
            }
        }
        #endregion
        #region Color cho textBox,dataGrid,combox Box
        /// <summary>
        /// Red (237, 23, 36), built as a new Color value on each read.
        /// </summary>
        public static System.Drawing.Color BackgroundColorError { get { return System.Drawing.Color.FromArgb(237, 23, 36); } }

        #endregion

        #region Function Support
        public static string _replaceBadChar(string spString)
        {
            string sOut;
            // An already doubled escape is collapsed back to a bare ampersand first, so the next
            // step does not escape it again; "A &amp;#x26; B" becomes "A & B" and then "A &#x26;
            // B".
            sOut = spString.Replace("&amp;#x26;", "&");
            sOut = sOut.Replace("&#x0;", "");
            // Every remaining ampersand, including one that starts another entity, becomes the
            // numeric entity; spString must not be null.
            sOut = sOut.Replace("&", "&#x26;"); //ky tu &
            return sOut;
        }

        public static string _replaceBadXML(string spString)
        {
            string sOut;
            // Turns numeric character references back into literal characters; order matters
            // because &#x26; is decoded before &amp;, so "a&#x26;amp;b" becomes "a&amp;b" and then
            // "a&b". spString must not be null.
            sOut = spString.Replace("&#x3B;", ";");//key tu ;
            sOut = sOut.Replace("&#x26;", "&"); //ky tu &
            sOut = sOut.Replace("&amp;", "&"); //ky tu &
            sOut = sOut.Replace("&#x22;", "\""); //key tu "
            sOut = sOut.Replace("&#x27;", "'");// key tu '
            sOut = sOut.Replace("&#x2F;", "/");// key tu /
            sOut = sOut.Replace("&#x3C;", "<");// ky tu <
            sOut = sOut.Replace("&#x3E;", ">");//key tu >
            sOut = sOut.Replace("&#x5C;", "\\");//key tu \
            sOut = sOut.Replace("&#x2D;", "-");//key tu -
            return sOut;
        }

        /// <summary>
        /// Yes/no delete question naming the item in the text; true only for Yes.
        /// </summary>
        public static bool _acceptDelete(string sMessage)
        {
            vWaiForm._closeWaiForm();
            string sQuestion = "Bạn có đồng ý xóa " + sMessage + " không ?";
            string sCaption = "Xác nhận lại hành động";
            // Button2 (No) is the default, so pressing Enter does not confirm a deletion.
            DialogResult dr = System.Windows.Forms.MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
                return true;
            return false;
        }

        /// <summary>
        /// Same prompt as the overload above without naming the item.
        /// </summary>
        public static bool _acceptDelete()
        {
            vWaiForm._closeWaiForm();
            string sQuestion = "Bạn có đồng ý xóa không ?";
            string sCaption = "Xác nhận lại hành động";
            DialogResult dr = System.Windows.Forms.MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
                return true;
            return false;
        }

        public static bool _configQuestion(string sQuestion)
        {
            vWaiForm._closeWaiForm();
            string sCaption = "Xác nhận lại hành động";
            // Unlike the delete prompts, Yes is the default button here, so Enter accepts.
            DialogResult dr = System.Windows.Forms.MessageBox.Show(sQuestion, sCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dr == DialogResult.Yes)
                return true;
            return false;
        }

        public static void _showSuccess1(string strMessage, string strCaption)
        {
            // Every dialog helper closes the wait form before its modal box, since ShowDialog
            // blocks the caller until the user dismisses it.
            vWaiForm._closeWaiForm();
            MessageBoxSucess frm = new MessageBoxSucess(strMessage, strCaption);
            // BringToFront and Activate run before ShowDialog so the success box opens on top.
            frm.BringToFront();
            frm.Activate();
            frm.ShowDialog();
        }

        public static void _showSuccess(Form owner, string strMessage, string strCaption)
        {
            vWaiForm._closeWaiForm();
            MessageBoxSucess frm = new MessageBoxSucess(strMessage, strCaption);
            // The owner overload hands the box to vWaiForm._showDialog with the given owner
            // instead of an ownerless ShowDialog.
            vWaiForm._showDialog(owner, frm);
        }

        public static void _showSuccess(string strMessage, string strCaption, int width, int height)
        {
            vWaiForm._closeWaiForm();
            // Same as _showSuccess1 but passes the box size to the MessageBoxSucess constructor.
            MessageBoxSucess frm = new MessageBoxSucess(strMessage, strCaption, width, height);
            frm.BringToFront();
            frm.Activate();
            frm.ShowDialog();
        }

        public static void _showError(string strMessage, string strCaption)
        {
            vWaiForm._closeWaiForm();
            // When the text contains one of these exception markers, only the message that follows
            // the marker is shown instead of the whole text.
            string strMessageSqlException = "(System.Data.SqlClient.SqlException:";
            string strMessageSystemException = "(System.Exception:";

            string strMessageLineBreak = System.Environment.NewLine;
            string s = strMessage.Trim();
            if (s.IndexOf(strMessageSqlException) >= 0)
            {
                s = s.Substring(s.IndexOf(strMessageSqlException));
                // Takes the text from just after the first colon up to the first line break after
                // the marker. Example: "x (System.Exception: Bad value\r\n at ..." is cut to start
                // at the marker, the colon sits at index 17, the line break at 28, and
                // Substring(18, 11) trims to "Bad value".
                s = s.Substring(s.IndexOf(":") + 1, (s.IndexOf(strMessageLineBreak) < 0 ? s.Length - 1 : s.IndexOf(strMessageLineBreak)) - s.IndexOf(":"));
                System.Windows.Forms.MessageBox.Show(s.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (s.IndexOf(strMessageSystemException) >= 0)
            {
                s = s.Substring(s.IndexOf(strMessageSystemException));
                s = s.Substring(s.IndexOf(":") + 1, (s.IndexOf(strMessageLineBreak) < 0 ? s.Length - 1 : s.IndexOf(strMessageLineBreak)) - s.IndexOf(":"));
                System.Windows.Forms.MessageBox.Show(s.Trim(), strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                System.Windows.Forms.MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static void _showError(Exception ex)
        {
            vWaiForm._closeWaiForm();
            // The exception object goes to MessageBoxError, which decides what is displayed.
            MessageBoxError frm = new MessageBoxError(ex);
            frm.BringToFront();
            frm.Activate();
            frm.ShowDialog();
        }
        public static void _showError(string Message, Exception ex)
        {
            vWaiForm._closeWaiForm();
            MessageBoxError frm = new MessageBoxError(Message, ex);
            frm.BringToFront();
            frm.Activate();
            frm.ShowDialog();
        }

        public static void _showErrorDetails(string Message, string MessageDetails)
        {
            vWaiForm._closeWaiForm();
            MessageBoxError frm = new MessageBoxError(Message, MessageDetails);
            frm.BringToFront();
            frm.Activate();
            frm.ShowDialog();
        }

        public static bool _IsDecimal(Decimal? input)
        {
            // Any remainder after dividing by 1 means a fractional part: 12.50 leaves 0.50 and
            // returns true, 12.00 leaves 0 and returns false; null returns false.
            int oDecimalData = 1;
            bool bOut = false;
            if (input != null)
            {
                if (input % oDecimalData == 0)
                {
                    bOut = false;
                }
                else
                {
                    bOut = true;
                }
            }
            return bOut;
        }

        public static bool _checkExistsCharBad(String input)
        {
            bool bOut = false;

            // Returns true as soon as any of these six characters appears anywhere in input; input
            // must not be null.
            string[] chars_bad = { "`", "~", "@", "#", "%", "^" };
            for (int i = 0; i < chars_bad.Length; ++i)
            {
                if (input.Contains(chars_bad[i]))
                {
                    bOut = true;
                    break;
                }
            }

            return bOut;
        }
        #region Dọc tiền bằng chữ
        /// <summary>
        /// Reads the integer digits of number in Vietnamese by walking three-digit groups from the
        /// right and prepending words to KetQua. For the digits 1234 the units group gives "hai
        /// trăm ba mươi bốn" first, then "một nghìn" is prepended, ending as "một nghìn hai trăm ba
        /// mươi bốn", or with "tư" for the last four when IsReadMoneyFour converts to false. A lone
        /// 0 digit adds no word, so zero reads as an empty string.
        /// </summary>
        public static string _docTienBangChu(Decimal number, objSettings _objSettings)
        {
            string result = "";
            // ClearCachedData refreshes cached culture information so the name check below sees
            // the current regional settings.
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            // Under vi-VN one ConvertObject formatter is used, otherwise the other; both round by
            // vChargeMoney._lamTronTien, and commas are removed before the digits are read one at
            // a time.
            if (ci.Name == "vi-VN")
                result = ConvertObject._convertDecimalToStringN("", number, vChargeMoney._lamTronTien).Replace(",", "");
            else
                result = ConvertObject._convertDecimalDisplayInvoice("", number, vChargeMoney._lamTronTien).Replace(",", "");

            // Digit words indexed by digit value; ChuSo[0] supplies "không" for "không trăm" and
            // for an empty string.
            string[] ChuSo = new string[] { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };
            // Scale words by group position: units, thousand, million, billion.
            string[] Tien = new string[] { "", "nghìn", "triệu", "tỷ" };
            int lan, i, so;
            string KetQua = " ";
            bool isNegative = false;
            Decimal tmp;
            tmp = 0;
            try
            {
                // Parsing only serves the sign test below; if it fails, tmp stays 0 and result is
                // read as it is.
                tmp = System.Convert.ToDecimal(result.ToString());
            }
            catch { }

            // A negative amount is read from its absolute value, re-rendered with ToString, and
            // gets the "Âm " prefix at the end.
            if (tmp < 0)
            {
                tmp = -tmp;
                result = tmp.ToString();
                isNegative = true;
            }

            lan = result.Length;      // kiểm tra số lenght
            // An empty digit string reads as "không".
            if (lan == 0)
                KetQua = ChuSo[0] + KetQua;
            else
            {
                int viTri = 0;
                int j = 0;
                int dem = 0;
                // Each pass consumes one group of up to three digits from the right: so is the
                // units digit, i the tens and j the hundreds, with -1 marking a digit beyond the
                // left end of the number.
                while (lan > 0)
                {
                    dem++;
                    so = System.Convert.ToInt32(result.Substring(lan - 1, 1));
                    lan--;
                    if (lan > 0)
                        i = System.Convert.ToInt32(result.Substring(lan - 1, 1));  //So hang chuc
                    else
                        i = -1;

                    lan--;
                    if (lan > 0)
                        j = System.Convert.ToInt32(result.Substring(lan - 1, 1));  //So hang tram
                    else
                        j = -1;

                    // lan now points just past the group, at the next group's units digit.
                    lan--;       // Don vi hang nghin
                    // A scale word is prepended only for a group with a nonzero digit, except that
                    // "tỷ" at position 3 is always written, so 1,000,000,000,000 reads "một nghìn
                    // tỷ".
                    if ((so > 0) || (i > 0) || (j > 0) || (viTri == 3))
                        KetQua = Tien[viTri] + KetQua;
                    viTri++;
                    // After "tỷ" the positions cycle back to "nghìn", which is how the fifth group
                    // from the right becomes "nghìn" before the "tỷ" already written.
                    if (viTri > 3) viTri = 1;
                    // A units 1 after a tens digit of 2 or more reads "mốt": 21 gives "hai mươi
                    // mốt".
                    if ((so == 1) && (i > 1))
                        KetQua = "mốt " + KetQua;
                    else
                    {
                        // A units 5 after any nonzero tens reads "lăm" (15 gives "mười lăm"); the
                        // next test reads a 4 after tens of 2 or more as "tư" only when
                        // IsReadMoneyFour converts to false, and dem == 1 limits it to the
                        // rightmost group.
                        if ((so == 5) && (i > 0))
                            KetQua = "lăm " + KetQua;
                        else
                            if ((!NumberUtils._attemptConvertBool(_objSettings._oSystemPara.IsReadMoneyFour)) && dem == 1 && so == 4 && i > 1)
                                KetQua = "tư " + KetQua;
                            else
                                if (so > 0)
                                    KetQua = ChuSo[so] + " " + KetQua;
                    }
                    // A one-digit leftmost group ends the number here.
                    if (i < 0) break;
                    // Zero tens before a nonzero units digit reads "linh": 105 gives "một trăm
                    // linh năm".
                    if ((i == 0) && (so > 0)) KetQua = "linh " + KetQua;
                    if (i == 1)
                        KetQua = "mười " + KetQua;
                    if (i > 1) KetQua = ChuSo[i] + " mươi " + KetQua;
                    // A two-digit leftmost group ends here without a hundreds word.
                    if (j < 0) break;
                    // Hundreds are written whenever the group is not all zero, so the inner group
                    // 005 of 1005 reads "không trăm linh năm", giving "một nghìn không trăm linh
                    // năm".
                    if ((j > 0) || (i > 0) || (so > 0))
                        KetQua = ChuSo[j] + " trăm " + KetQua;
                    // The leading space separates this group's words from the scale word the next
                    // pass prepends.
                    KetQua = " " + KetQua;
                }
            }
            if (isNegative == true)
                KetQua = "Âm " + KetQua;
            // Trim removes the padding spaces built up between groups.
            return KetQua.Trim();
        }

        /// <summary>
        /// Same three-digit group walk as _docTienBangChu with English words. For the digits 1234
        /// the units group gives "two hundred thirty four", then "one thousand" is prepended,
        /// giving "one thousand two hundred thirty four".
        /// </summary>
        public static string _docTienBangChuTiengAnh(Decimal number, objSettings _objSettings)
        {
            string result = "";
            Thread.CurrentThread.CurrentCulture.ClearCachedData();
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            if (ci.Name == "vi-VN")
                result = ConvertObject._convertDecimalToStringN("", number, vChargeMoney._lamTronTien).Replace(",", "");
            else
                result = ConvertObject._convertDecimalDisplayInvoice("", number, vChargeMoney._lamTronTien).Replace(",", "");

            // Index 0 is empty, so zero digits add no word and zero reads as an empty string.
            string[] ChuSo = new string[] { "", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
            string[] Tien = new string[] { "", "thousand", "million", "billion" };
            int lan, i, so;
            string KetQua = " ";
            bool isNegative = false;
            Decimal tmp;
            tmp = 0;
            try
            {
                tmp = System.Convert.ToDecimal(result.ToString());
            }
            catch
            {
            }

            // Negative amounts get the same "Âm " prefix as the Vietnamese reader.
            if (tmp < 0)
            {
                tmp = -tmp;
                result = tmp.ToString();
                isNegative = true;
            }
            lan = result.Length;      // kiểm tra số lenght
            if (lan == 0)
                KetQua = ChuSo[0] + KetQua;
            else
            {
                int viTri = 0;
                int j = 0;
                while (lan > 0)
                {
                    so = System.Convert.ToInt32(result.Substring(lan - 1, 1));
                    lan--;
                    if (lan > 0)
                        i = System.Convert.ToInt32(result.Substring(lan - 1, 1));  //So hang chuc
                    else
                        i = -1;

                    lan--;
                    if (lan > 0)
                        j = System.Convert.ToInt32(result.Substring(lan - 1, 1));  //So hang tram
                    else
                        j = -1;

                    lan--;       // Don vi hang nghin
                    // Same rule as the Vietnamese reader: a scale word for any nonzero group, and
                    // "billion" at position 3 even for an all-zero group; positions then cycle
                    // back to "thousand".
                    if ((so > 0) || (i > 0) || (j > 0) || (viTri == 3))
                        KetQua = Tien[viTri] + KetQua;
                    viTri++;
                    if (viTri > 3) viTri = 1;

                    // A lone leftmost digit is written and ends the number.
                    if (i < 0)
                    {
                        KetQua = ChuSo[so] + " " + KetQua;
                        break;
                    }
                    // Zero tens with a nonzero units digit adds just the digit, as in 105 giving
                    // "one hundred five".
                    if ((i == 0) && (so > 0)) KetQua = ChuSo[so] + " " + KetQua;
                    // Tens 1 reads the units through the teen words: 12 gives "twelve".
                    if (i == 1)
                    {
                        switch (so)
                        {
                            case 0:
                                KetQua = "ten " + KetQua;
                                break;
                            case 1:
                                KetQua = "eleven " + KetQua;
                                break;
                            case 2:
                                KetQua = "twelve " + KetQua;
                                break;
                            case 3:
                                KetQua = "thirteen " + KetQua;
                                break;
                            case 4:
                                KetQua = "fourteen " + KetQua;
                                break;
                            case 5:
                                KetQua = "fifteen " + KetQua;
                                break;
                            case 6:
                                KetQua = "sixteen " + KetQua;
                                break;
                            case 7:
                                KetQua = "seventeen " + KetQua;
                                break;
                            case 8:
                                KetQua = "eighteen " + KetQua;
                                break;
                            case 9:
                                KetQua = "nineteen " + KetQua;
                                break;
                        }
                    }
                    // Tens 2 to 9: the units word is prepended first and the tens word before it,
                    // so 34 gives "thirty four".
                    if (i > 1)
                    {
                        if (so > 0)
                            KetQua = ChuSo[so] + " " + KetQua;
                        switch (i)
                        {
                            case 2:
                                KetQua = "twenty " + KetQua;
                                break;
                            case 3:
                                KetQua = "thirty " + KetQua;
                                break;
                            case 4:
                                KetQua = "forty " + KetQua;
                                break;
                            case 5:
                                KetQua = "fifty " + KetQua;
                                break;
                            case 6:
                                KetQua = "sixty " + KetQua;
                                break;
                            case 7:
                                KetQua = "seventy " + KetQua;
                                break;
                            case 8:
                                KetQua = "eighty " + KetQua;
                                break;
                            case 9:
                                KetQua = "ninety " + KetQua;
                                break;
                        }
                    }

                    // A two-digit leftmost group ends here; a zero hundreds digit adds nothing.
                    if (j < 0)
                    {
                        break;
                    }
                    else if (j > 0)
                    {
                        KetQua = ChuSo[j] + " hundred " + KetQua;
                    }
                    KetQua = " " + KetQua;
                }
            }
            if (isNegative == true)
                KetQua = "Âm " + KetQua;
            return KetQua.Trim();
        }

        /// <summary>
        /// Reads the integer and fractional parts separately through _docTienBangChu and joins them
        /// with currency wording. Example 12.5 with AfterDecimalNumber other than 1: 12 reads "Mười
        /// hai", the fraction 0.5 × 100 = 50 reads "năm mươi", giving "Mười hai phẩy năm mươi
        /// đồng." for VND or "Mười hai đô la Mỹ và năm mươi cents" for USD.
        /// </summary>
        public static string _docTienThapPhanBangChu(Decimal number, objSettings _objSettings, string _moneyType)
        {
            int _AfterDecimalNumber = NumberUtils._attemptConvertInt(_objSettings._oSystemPara.AfterDecimalNumber);
            string sOut = "";
            string result = "";
            string ketqua = "";
            string ketquaput = "";
            Decimal vanDuoiPhay = Math.Truncate(number);
            ketquaput = _docTienBangChu(vanDuoiPhay, _objSettings);
            // An integer part that reads as empty (zero) skips everything, so amounts below one
            // return an empty string.
            if (ketquaput != "")
            {
                // AfterDecimalNumber 1 keeps one fractional digit (×10), any other value two
                // (×100); further digits stay in the scaled value and go through the formatter
                // inside _docTienBangChu.
                Decimal sauDauPhay = (_AfterDecimalNumber == 1) ? (number - vanDuoiPhay) * 10 : (number - vanDuoiPhay) * 100;
                result = _docTienBangChu(sauDauPhay, _objSettings);
                // Only the first letter of the integer reading is capitalised.
                ketqua = vString._getValueToString(ketquaput).Substring(0, 1).ToUpper() + vString._getValueToString(ketquaput).Substring(1);

                // An empty currency code is treated as VND; codes other than VND, USD and EUR
                // leave sOut empty.
                if (_moneyType == "VND" || _moneyType == "")
                {
                    ketqua = vString._getValueToString(ketqua) + " phẩy " + result;
                    sOut = vString._getValueToString(ketqua) + " đồng.";
                }
                else if (_moneyType == "USD")
                    sOut = vString._getValueToString(ketqua) + " đô la Mỹ và " + result + " cents";
                else if (_moneyType == "EUR")
                    sOut = vString._getValueToString(ketqua) + " euro và " + result + " cents";
            }
            return sOut;
        }

        /// <summary>
        /// English counterpart: integer and fraction are read by _docTienBangChuTiengAnh and joined
        /// as "&lt;Integer&gt; and &lt;fraction&gt; cents" for every currency, so 12.5 with two
        /// decimals gives "Twelve and fifty cents".
        /// </summary>
        public static string _docTienThapPhanBangChuTiengAnh(Decimal number, objSettings _objSettings,bool _isVN)
        {
            int _AfterDecimalNumber = NumberUtils._attemptConvertInt(_objSettings._oSystemPara.AfterDecimalNumber);
            string sOut = "";
            string result = "";
            string ketqua = "";
            string ketquaput = "";
            Decimal vanDuoiPhay = Math.Truncate(number);
            ketquaput = _docTienBangChuTiengAnh(vanDuoiPhay, _objSettings);
            if (ketquaput != "")
            {
                Decimal sauDauPhay = (_AfterDecimalNumber == 1) ? (number - vanDuoiPhay) * 10 : (number - vanDuoiPhay) * 100;
                result = _docTienBangChuTiengAnh(sauDauPhay, _objSettings);
                ketqua = vString._getValueToString(ketquaput).Substring(0, 1).ToUpper() + vString._getValueToString(ketquaput).Substring(1);
                sOut = vString._getValueToString(ketqua) + " and " + result + " cents";
            }
            return sOut;
        }
        /// <summary>
        /// Separate Vietnamese reader for whole đồng amounts: rounds to an integer, stores digits
        /// with index 0 as units, then walks from the most significant digit appending words.
        /// Example 1234: words build as " một ngàn, hai trăm, ba mươi, bốn ", "đồng." is added, the
        /// first letter is capitalised, and comma cleanup gives "Một ngàn, hai trăm ba mươi bốn
        /// đồng.".
        /// </summary>
        public static string _docTienBangChu1(decimal total)
        {
            try
            {
                string tienBangChu = "";
                // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                total = Math.Round(total, 0);
                string[] ChuSo = new string[10] { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };
                // Special unit words: index 0 "lẻ" for zero tens, 1 "mốt", 5 "lăm"; the other
                // slots are empty.
                string[] Tien = new string[6] { "lẻ", "mốt", "", "", "", "lăm" };
                // Scale words by digit position: positions 3, 6, 9, 12 and 15 give ngàn, triệu,
                // tỷ, ngàn, triệu; other positions take index 1 (mươi) or 2 (trăm) through i % 3.
                string[] Tien1 = new string[16] { "", "mươi", "trăm", "ngàn", "", "", "triệu", "", "", "tỷ", "", "", "ngàn", "", "", "triệu" };
                int[] soThanhPhan;
                string strNumberTotal = total.ToString();
                soThanhPhan = new int[strNumberTotal.Length];
                int demLoop = soThanhPhan.Length;
                // Reverses the digits so soThanhPhan[i] is the digit worth 10^i.
                for (int i = 0; i < demLoop; i++)
                    soThanhPhan[demLoop - 1 - i] = System.Convert.ToInt32(strNumberTotal.Substring(i, 1));
                for (int i = demLoop - 1; i >= 0; i--)
                {
                    if (i % 3 == 2)//số hàng trăm
                    {
                        // An all-zero group of three is skipped entirely, scale word included.
                        if ((soThanhPhan[i] == 0) && (soThanhPhan[i - 1] == 0) && (soThanhPhan[i - 2] == 0))
                            continue;//Nếu cả ba số bằng 0 thì bỏ qua
                    }
                    else if (i % 3 == 1)// số hàng chục
                    {
                        // Zero tens: nothing when the units are zero too, otherwise "lẻ", so 105
                        // becomes "Một trăm lẻ năm đồng.".
                        if (soThanhPhan[i] == 0)
                        {
                            if (soThanhPhan[i - 1] == 0)
                            {
                                continue;//Nếu cả hai chữ số đều bằng 0 thì bỏ qua
                            }
                            tienBangChu += " " + Tien[soThanhPhan[i]];//Thêm từ "lẻ" vào đằng sau
                            continue;
                        }
                        // Tens 1 reads "mười" and skips the generic digit word.
                        if (soThanhPhan[i] == 1)//Số chục là 1 thì đọc "mười"
                        {
                            tienBangChu += " mười";
                            continue;
                        }
                    }
                    else if (i != demLoop - 1)//hàng đơn vị không cần đọc hàng đơn vị
                    {
                        // A zero units digit writes only its position's scale word, unless the
                        // tens and hundreds above it are also zero.
                        if (soThanhPhan[i] == 0)//nếu chữ số hàng chục và hàng trăm đều bằng 0 thì bỏ qua
                        {
                            if ((i + 2 <= demLoop - 1) && (soThanhPhan[i + 2] == 0) && (soThanhPhan[i + 1] == 0))
                                continue;
                            tienBangChu += " " + ((i % 3 == 0) ? Tien1[i] : Tien1[i % 3]);
                            continue;
                        }
                        if (soThanhPhan[i] == 1)
                        {
                            // Units 1 reads "một" after tens 0 or 1 and "mốt" after higher tens;
                            // the position's scale word follows.
                            tienBangChu += " " + ((soThanhPhan[i + 1] == 1 || soThanhPhan[i + 1] == 0) ? ChuSo[soThanhPhan[i]] : Tien[soThanhPhan[i]]);
                            tienBangChu += " " + ((i % 3 == 0) ? Tien1[i] : Tien1[i % 3]);
                            continue;
                        }
                        if (soThanhPhan[i] == 5)// số hàng đơn vị là 5
                        {
                            // Units 5 after nonzero tens reads "lăm" plus the scale word.
                            if (soThanhPhan[i + 1] != 0)//nếu chữ số hàng chục khác 0 thì đọc là lăm
                            {
                                tienBangChu += " " + Tien[soThanhPhan[i]];
                                tienBangChu += " " + ((i % 3 == 0) ? Tien1[i] : Tien1[i % 3]);
                                continue;
                            }
                        }
                    }
                    // Generic case: digit word and position word, separated from earlier words by
                    // a comma; the Replace calls at the end remove the commas after lẻ, mươi, trăm
                    // and mười.
                    tienBangChu += ((tienBangChu == "") ? " " : ", ") + ChuSo[soThanhPhan[i]];
                    tienBangChu += " " + ((i % 3 == 0) ? Tien1[i] : Tien1[i % 3]);
                }
                // Adds "đồng." without doubling a trailing space.
                if (tienBangChu[tienBangChu.Length - 1] != ' ') tienBangChu += " đồng.";
                else tienBangChu += "đồng.";
                // The text starts with a space, so upper-casing its first two characters
                // capitalises the first letter; zero ends as "Không đồng.".
                if (tienBangChu.Length > 2)
                {
                    string tam = tienBangChu.Substring(0, 2);
                    tam = tam.ToUpper();
                    tienBangChu = tienBangChu.Substring(2);
                    tienBangChu = tam + tienBangChu;
                }
                return tienBangChu.Trim().Replace("lẻ,", "lẻ").Replace("mươi,", "mươi").Replace("trăm,", "trăm").Replace("mười,", "mười");
            }
            catch
            {
                // Any exception, such as an index past the end of Tien1 for a digit at position 18
                // or more, returns this "number too large" text.
                return "Số bạn nhập vào quá lớn";
            }
        }
        /// <summary>
        /// Đọc tiền bằng chữ
        /// </summary>
        public static string _loadSoTienBangChu(objSettings _objSettings, decimal SoTien, string _loaiTien)
        {
            // _IsDecimal picks the path: amounts with a fraction go to _docTienThapPhanBangChu
            // with the currency code in both branches, while whole amounts are read by
            // _docTienBangChu and get a currency suffix here.
            if (_IsDecimal(NumberUtils._attemptConvertDecimal(SoTien)))
            {
                if (vString._getValueToString(_loaiTien) != "VND" && !_objSettings._oSystemPara.IsMoneyCurrency)
                {
                    return _docTienThapPhanBangChu(NumberUtils._attemptConvertDecimal(SoTien), _objSettings, _loaiTien);
                }
                else
                {
                    return _docTienThapPhanBangChu(NumberUtils._attemptConvertDecimal(SoTien), _objSettings, _loaiTien);
                }
            }
            else
            {
                // Whole amount; a reading of "" (zero) selects the "Không ..." texts below.
                string doctiencanle = _docTienBangChu(NumberUtils._attemptConvertDecimal(SoTien), _objSettings);
                if (vString._getValueToString(doctiencanle) != "")
                {
                    string ketquadoctien = vString._getValueToString(doctiencanle).Substring(0, 1).ToUpper() + vString._getValueToString(doctiencanle).Substring(1);
                    // Foreign wording is used only when the code is not VND and IsMoneyCurrency is
                    // false; otherwise "đồng chẵn." is appended.
                    if (vString._getValueToString(_loaiTien) != "VND" && !_objSettings._oSystemPara.IsMoneyCurrency)
                    {
                        if (vString._getValueToString(_loaiTien) == "USD")
                            return vString._getValueToString(ketquadoctien) + " đô la Mỹ chẵn.";
                        else if (vString._getValueToString(_loaiTien) == "EUR")
                            return vString._getValueToString(ketquadoctien) + " euro.";
                    }
                    else
                        return vString._getValueToString(ketquadoctien) + " đồng chẵn.";
                }
                else
                {
                    if (vString._getValueToString(_loaiTien) != "VND" && !_objSettings._oSystemPara.IsMoneyCurrency)
                    {
                        if (vString._getValueToString(_loaiTien) == "USD")
                            return "Không đô la Mỹ chẵn.";
                        else if (vString._getValueToString(_loaiTien) == "EUR")
                            return "Không euro.";
                    }
                    else
                        return "Không đồng chẵn.";
                }
                // Reached when the foreign-currency branch matches neither USD nor EUR.
                return "Không đồng chẵn.";
           }
        }
        #endregion

        #region Connection Internet
        /// <summary>
        /// Asks WinINet first; only when it reports no connection does it try an HTTP GET with a
        /// 5-second timeout, treating a 200 response as connected and any exception as offline.
        /// </summary>
        public static bool _checkConnectionInternet()
        {
            int Desc;
            if (InternetGetConnectedState(out Desc, 0))
                return true;
            else
            {
                try
                {
                    HttpWebRequest WebReq = (HttpWebRequest)WebRequest.Create(@"http://www.google.com");
                    WebReq.Timeout = 5000;
                    WebReq.Credentials = CredentialCache.DefaultNetworkCredentials;
                    using (HttpWebResponse WebResp = (HttpWebResponse)WebReq.GetResponse())
                    {
                        if (WebResp.StatusCode == HttpStatusCode.OK)
                            return true;
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
        }
        #endregion

        #region Function Format Report
        /// <summary>
        /// Rewrites every page-number brick to " trang {0}/N" with N the total page count, leaving
        /// {0} for the brick to fill with its own page number; in a 3-page report page two shows "
        /// trang 2/3".
        /// </summary>
        public static void _formatPage(DevExpress.XtraReports.UI.XtraReport report)
        {
            int pgCount = report.Pages.Count;
            PageBrickEnumerator enumerator;

            foreach (Page page in report.Pages)
            {
                enumerator = page.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.CurrentBrick.BrickType == "PageInfoText")
                    {
                        PageInfoTextBrick pageNumBrick = enumerator.CurrentBrick as PageInfoTextBrick;
                        pageNumBrick.Format = " trang {0}/" + pgCount.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Accumulates child reports into one parent: index 1 replaces the caller's parent
        /// reference through ref, later indexes append the child's pages, so the first call must
        /// use index 1 or pass an existing parent. In multi-page mode each child's numbering is set
        /// first, and appended children are renumbered by _formatPageConversion.
        /// </summary>
        public static void _createReport(bool _isMultilPages, int _index, ref DevExpress.XtraReports.UI.XtraReport _oXtraParent, DevExpress.XtraReports.UI.XtraReport _oXtraChild)
        {
            if (!_isMultilPages)
            {
                if (_index == 1)
                    _oXtraParent = _oXtraChild;
                else
                    _oXtraParent.Pages.AddRange(_oXtraChild.Pages);
            }
            else
            {
                _formatPage(_oXtraChild);
                if (_index == 1)
                    _oXtraParent = _oXtraChild;
                else
                {
                    _oXtraParent.Pages.AddRange(_oXtraChild.Pages);
                    _formatPageConversion(_oXtraChild);
                }
            }
        }

        //dung cho chuyen doi
        public static void _formatPageConversion(DevExpress.XtraReports.UI.XtraReport report)
        {
            // Numbers page-info bricks in the order found, 1 to N with N the page count; a 2-page
            // report gives " trang 1/2" and " trang 2/2". The counter advances per brick, so a
            // page holding two such bricks would take two numbers.
            int pgCount = report.Pages.Count;
            int pageNumber = 0;
            PageBrickEnumerator enumerator;

            foreach (Page page in report.Pages)
            {
                enumerator = page.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.CurrentBrick.BrickType == "PageInfoText")
                    {
                        pageNumber++;
                        PageInfoTextBrick pageNumBrick = enumerator.CurrentBrick as PageInfoTextBrick;
                        pageNumBrick.Format = " trang " + pageNumber + "/" + pgCount.ToString();
                    }
                }
            }
        }

        public static void _formatPageConversionTempt(DevExpress.XtraReports.UI.XtraReport report)
        {
            // Each number is the page's Index plus one; the second of 3 pages shows " trang 2/3".
            int pgCount = report.Pages.Count;
            PageBrickEnumerator enumerator;

            foreach (Page page in report.Pages)
            {
                enumerator = page.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.CurrentBrick.BrickType == "PageInfoText")
                    {
                        PageInfoTextBrick pageNumBrick = enumerator.CurrentBrick as PageInfoTextBrick;
                        pageNumBrick.Format = " trang " + (page.Index + 1) + "/" + pgCount.ToString();
                    }
                }
            }
        }
        #endregion

        #region Function Sign For Document
        /// <summary>
        /// Stamps a document in place: the signer chosen by DocumentSigner.For writes a copy under
        /// the name from InvoiceModel._getOutputNameSafe, and that copy then replaces the original.
        /// Files that InvoiceModel._checkVerifyFile already accepts are left untouched.
        /// </summary>
        public static void _addLogoKy(string FilePathSigner, string _unitName)
        {
            string SignImage = Publib.PathImage + "logo_ky.png";
            DocumentSigner DocSigner = DocumentSigner.For(FilePathSigner);
            string OutPutPDFFile = "";
            if (DocSigner != null)
            {
                OutPutPDFFile = InvoiceModel._getOutputNameSafe(FilePathSigner);
                if (!InvoiceModel._checkVerifyFile(FilePathSigner))
                {
                    // Only PDFs get the header image and the "Ký bởi" caption with the upper-cased
                    // unit name.
                    if (FilePathSigner.ToLower().Contains(".pdf"))
                        DocSigner.AddImageToHeader(FilePathSigner, OutPutPDFFile, SignImage, "Ký bởi: " + vString._getValueToString(_unitName).ToUpper());
                    if ((FilePathSigner.ToLower().Contains(".pdf") || FilePathSigner.ToLower().Contains(".docx") || FilePathSigner.ToLower().Contains(".xlsx")) && File.Exists(OutPutPDFFile))
                    {
                        // The original is deleted before the move because File.Move fails when the
                        // destination exists.
                        File.Delete(FilePathSigner);
                        File.Move(OutPutPDFFile, FilePathSigner);
                    }
                }
            }
            else
            {
                // A null signer means the file type has no signer; the message lists the accepted
                // formats.
                _showError("Hỗ trợ ký các file định dạng pdf, docx, xlsx,xml or pptx.", "Thông báo");
            }
        }
        #endregion

        #region Lấy đường dẫn service
        public static string GetPathOfService(string serviceName)
        {
            // Backslashes and single quotes are escaped so the name stays inside the WQL string
            // literal; null becomes an empty name.
            string safeServiceName = (serviceName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            WqlObjectQuery wqlObjectQuery = new WqlObjectQuery(string.Format("SELECT * FROM Win32_Service WHERE Name = '{0}'", safeServiceName));
            ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(wqlObjectQuery);
            ManagementObjectCollection services = managementObjectSearcher.Get();

            // Returns PathName of the first matching service, its command line, or null when no
            // service has that name.
            foreach (ManagementObject managementObject in services)
            {
                return vString._getValueToString(managementObject.GetPropertyValue("PathName"));
            }
            return null;
        }

        #endregion
        #region Get Content Xml
        /// <summary>
        /// Returns the text between the first &lt;tagName&gt; and the first &lt;/tagName&gt;:
        /// "&lt;a&gt;x&lt;/a&gt;" with "a" gives "x". An open tag with attributes does not match, a
        /// missing open tag gives "", and a missing or earlier close tag makes Substring throw,
        /// which the catch turns into "".
        /// </summary>
        public static string _getContent(string tagName, string xmlData)
        {
            string _strData = "";

            try
            {
                string _openTag = "<" + tagName + ">";
                int _checkIndex = xmlData.IndexOf(_openTag);
                if (_checkIndex != -1)
                {
                    string _closeTag = "</" + _openTag.Substring(1);

                    int _indexStart = xmlData.IndexOf(_openTag) + _openTag.Length;
                    int _indexEnd = xmlData.IndexOf(_closeTag);

                    _strData = xmlData.Substring(_indexStart, (_indexEnd - _indexStart));
                }
            }
            catch { _strData = ""; }

            return _strData;
        }
        #endregion
        #region Function count time millisenconds
        /// <summary>
        /// Whole milliseconds since the Unix epoch in UTC; one second past the epoch returns 1000.
        /// </summary>
        public static long CurrentTimeMillis()
        {
            DateTime dtRange = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return (long)(DateTime.UtcNow - dtRange).TotalMilliseconds;
        }
        #endregion
        #region Function get signature PKCS1
        /// <summary>
        /// Signing is done by MakeSignature with the given data, key and passkey; this wrapper
        /// returns its getSignature result.
        /// </summary>
        public static string getPKCS1Signature(string data, string key, string passkey)
        {
            MakeSignature sig = new MakeSignature(data, key, passkey);
            return sig.getSignature();
        }
        #endregion
        #region Hàm get thông tin cấu hình đường dẫn PathService
        /// <summary>
        /// Finds a data folder from the install path of a Windows service: the first service name
        /// is tried, then the second; if neither is found, or on any error, a fixed folder under
        /// the drive from Files._getDriveName("C") is used.
        /// </summary>
        public static string _getPathOfService()
        {
            string _strServerPath = "";
            try
            {
                string _systemPath = GetPathOfService("mysql");
                if (string.IsNullOrEmpty(_systemPath))
                {
                    _systemPath = GetPathOfService("efyvn_mysql");
                }

                if (!string.IsNullOrEmpty(_systemPath))
                {
                    // Keeps the text before the first hyphen and removes the listed executable
                    // names and the \bin segment, so a PathName of D:\App\bin\ followed by one of
                    // those names becomes D:\App\.
                    List<string> _listStr = _systemPath.Split('-').ToList();
                    _strServerPath = _listStr.FirstOrDefault();
                    _strServerPath = vString._getValueToString(_strServerPath.Replace("mysqld", "").Replace("mysql", "").Replace("efyvn_mysql", "").Replace("\\bin", ""));
                }
                else
                {
                    _strServerPath = Files._getDriveName("C") + "EFYVN\\iHD\\Data\\";
                }
            }
            catch
            {
                _strServerPath = Files._getDriveName("C") + "EFYVN\\iHD\\Data\\";
            }

            return _strServerPath;
        }


        public static string _getDiskService()
        {
            // Returns the first backslash-separated piece of the first service's path, the drive
            // part such as "D:"; there is no catch, so lookup errors reach the caller.
            string _systemPath = GetPathOfService("mysql");

            string servicePath = _systemPath;

            List<string> _listStr = servicePath.Split('\\').ToList();

            string strDisk = _listStr[0].Trim();

            return strDisk;
        }
        #endregion
        #region Hàm lấy patch backup
        public static string _getpatchbackup()
        {
            string _strServerPath = "";
            try
            {
                // "backup" is appended directly, relying on the folder path ending in a backslash;
                // the folder is created if needed and any error returns "".
                _strServerPath = _getPathOfService() + "backup";
                if (!Directory.Exists(_strServerPath))
                    Directory.CreateDirectory(_strServerPath);
                return _strServerPath;

            }
            catch
            {
                return "";
            }
        }

        #endregion

        #region Set position x y cho đơn vị mua trên pdf file
        /// <summary>
        /// Returns "x1,y1,x2,y2" for a signature box, using the size of page 1. ALIGN_LEFT and
        /// ALIGN_RIGHT place a 210 × 25 box that moves up 45 units for every 5 existing signatures;
        /// an empty value uses the seller box from the form template. Any other value returns
        /// "0,0,0,0".
        /// </summary>
        public static string SetSigPosition(int oldSigCount, PdfReader reader, DevExpress.XtraReports.UI.XtraReport _oXtraReport, string _signRectange, FormTypeModel _oFormTypeModel)
        {
            string _position = "";
            float _sigX1 = 0;
            float _sigX2 = 0;
            float _sigY1 = 0;
            float _sigY2 = 0;
            float pageWidth = reader.GetPageSize(1).Width;
            float pHeight = reader.GetPageSize(1).Height;

            switch (_signRectange)
            {
                case "ALIGN_LEFT":
                    _sigX1 = 20;
                    // Integer division: oldSigCount 0–4 gives y 0 and 5–9 gives 45, so oldSigCount
                    // 7 gives y1 45 and y2 70.
                    _sigY1 = NumberUtils._attemptConvertFloat(NumberUtils._attemptConvertInt(45 * (oldSigCount / 5)));
                    _sigX2 = _sigX1 + 210;
                    _sigY2 = _sigY1 + 25;
                    break;
                case "ALIGN_RIGHT":
                    // GetRight(210) is the page's right edge minus 210, so the box ends at the
                    // right edge; on a 595-wide page x1 is 385 and x2 595.
                    _sigX1 = NumberUtils._attemptConvertFloat(NumberUtils._attemptConvertInt(reader.GetPageSize(1).GetRight(210)));
                    _sigY1 = NumberUtils._attemptConvertFloat(NumberUtils._attemptConvertInt(45 * (oldSigCount / 5)));
                    _sigX2 = _sigX1 + 210;
                    _sigY2 = _sigY1 + 25;
                    break;
                case "":
                    // The seller string is read as x1;x2;y1;y2 followed by two alternate x values,
                    // so indices 0 and 1 are the x pair and 2 and 3 the y pair.
                    string[] _arrRectange = FormTypeModel._getSignSeller(_oXtraReport, _oFormTypeModel).Split(';');
                    if (_arrRectange.Length > 0)
                    {
                        _sigX1 = NumberUtils._attemptConvertFloat(_arrRectange[0]);
                        _sigY1 = NumberUtils._attemptConvertFloat(_arrRectange[2]);
                        _sigX2 = NumberUtils._attemptConvertFloat(_arrRectange[1]);
                        _sigY2 = NumberUtils._attemptConvertFloat(_arrRectange[3]);
                    }

                    // Pages narrower than 595 use the alternate x pair at indices 4 and 5; wider
                    // pages shorter than 595 get the box 20 units higher.
                    if (pageWidth < 595)
                    {
                        _sigX1 = NumberUtils._attemptConvertFloat(_arrRectange[4]);
                        _sigX2 = NumberUtils._attemptConvertFloat(_arrRectange[5]);
                    }
                    else
                    {
                        if (pHeight < 595)
                        {
                            _sigY1 += 20;
                        }
                    }
                    break;
            }

            _position = _sigX1 + "," + _sigY1 + "," + _sigX2 + "," + _sigY2;
            return _position;
        }
        #endregion

        #region Hàm ký kiểm tra pdf file đã được ký hợp lệ so với file cert hay chưa? so sanh File ky voi KH => ket qua = true
        /// <summary>
        /// True only when a signer exists for the file type and its Verify accepts the file stream,
        /// optionally against a certificate serial; any exception, including a missing file,
        /// returns false.
        /// </summary>
        public static bool _isCheckVerifyFile(string sPathFile, string Serial = null)
        {
            try
            {
                bool bResult = false;

                DocumentSigner sign = DocumentSigner.For(sPathFile);
                if (sign != null)
                {
                    using (FileStream fs = File.OpenRead(sPathFile))
                    {
                        bResult = sign.Verify(fs, Serial);

                    }
                }

                return bResult;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Get thông tin bộ nhớ ram máy tính
        public static string _getInforRAM()
        {
            string Res = "";
            try
            {
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;

                // Bytes become whole megabytes by integer division, then gigabytes rounded up:
                // 8,469,000,000 bytes gives 8076 MB, about 7.89 GB, shown as 8.
                ulong dividend = 1048576;

                ComputerInfo computerInfo = new ComputerInfo();
                ulong totalBytes = computerInfo.TotalPhysicalMemory;

                double totalMb = System.Convert.ToDouble(totalBytes / dividend);
                decimal ramGb = System.Convert.ToInt32(Math.Ceiling(totalMb / 1024));

                // Formatted with two decimals by the culture-specific ConvertObject formatter,
                // commas removed, then "GB" appended; errors show a dialog and return "".
                if (ci.Name == "vi-VN")
                    Res = ConvertObject._convertDecimalToStringN("", NumberUtils._attemptConvertDecimal(ramGb), 2).Replace(",", "");
                else
                    Res = ConvertObject._convertDecimalDisplayInvoice("", NumberUtils._attemptConvertDecimal(ramGb), 2).Replace(",", "");

                Res = Res + "GB";

                return Res;
            }
            catch (Exception ex)
            {
                _showError(ex);
                return "";
            }
        }
        #endregion

        #region Get thông tin máy tính
        /// <summary>
        /// Runs a WQL select over the named class and returns the property named by syntax from the
        /// last object enumerated; errors show a dialog and return "".
        /// </summary>
        public static string _getInforComputer(string win32, string syntax)
        {
            string Res = "";
            try
            {
                ManagementObjectSearcher myOperatingSystemObject = new ManagementObjectSearcher("select * from " + win32);

                foreach (ManagementObject _objInformation in myOperatingSystemObject.Get())
                {
                    Res = _objInformation[syntax].ToString();
                }
                return Res;
            }
            catch (Exception ex)
            {
                _showError(ex);
                return "";
            }
        }
        #endregion

        #region Chuyển đổi Report type to Blog
        /// <summary>
        /// Serialises the report's layout definition, not its rendered pages, into a byte array.
        /// </summary>
        public static byte[] GetBuffer(DevExpress.XtraReports.UI.XtraReport report)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                report.SaveLayout(stream);
                return stream.ToArray();
            }
        }
        #endregion

        #region Hàm Kill Process
        /// <summary>
        /// Kills every running process with that name, given without .exe; errors are ignored.
        /// </summary>
        public static void _closeProcess(string _name)
        {
            try
            {
                Process[] _lstProcess = Process.GetProcessesByName(_name);
                if (_lstProcess != null && _lstProcess.Length > 0)
                {
                    foreach (Process ps in _lstProcess)
                    {
                        ps.Kill();
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Ham Format tien theo nhom
        /// <summary>
        /// Digits to show for a column: first from the group string, then from the system setting
        /// for the currency (C_STRUCTURE_DECIMAL for VND or no code, StructureDecimalNte
        /// otherwise); no match anywhere gives 0. Example: an empty group with C_STRUCTURE_DECIMAL
        /// "SoLuong-2;DonGia-0;" and column "SoLuong" returns 2.
        /// </summary>
        public static int _formatTypeMoney(string _groupTypeMoney, string _columnName, objSettings _objSettings, string _currencyCode)
        {
            try
            {
                int _value = 0;
                // Tính toán thực hiện
                if (_groupTypeMoney != "")
                    _value = _splitDecimal(_groupTypeMoney, _columnName);
                // -1 from _splitDecimal means no entry for the column, which moves the lookup to
                // the system settings.
                if (_value == -1 || _groupTypeMoney == "")
                {
                    if (vString._getValueToString(_objSettings._oSystemPara.C_STRUCTURE_DECIMAL) != "" || vString._getValueToString(_objSettings._oSystemPara.StructureDecimalNte) != "")
                    {
                        if (vString._getValueToString(_currencyCode) == "" || vString._getValueToString(_currencyCode) == "VND")
                            _value = _splitDecimal(vString._getValueToString(_objSettings._oSystemPara.C_STRUCTURE_DECIMAL), _columnName);
                        else
                        {
                            if (vString._getValueToString(_objSettings._oSystemPara.StructureDecimalNte) != "")
                                _value = _splitDecimal(vString._getValueToString(_objSettings._oSystemPara.StructureDecimalNte), _columnName);
                        }
                    }
                    if (_value == -1)
                        return 0;
                }
                return _value;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Finds the first ';'-separated entry containing _columnName and returns the number after
        /// its first '-': "SoLuong-2;DonGia-0;" with "DonGia" returns 0. The match is a substring
        /// test, so a name contained in a longer name also matches; no entry or an error gives -1.
        /// </summary>
        public static int _splitDecimal(string _input, string _columnName)
        {
            string[] _oArrayInput;
            string _inputValue;
            int _value = -1;
            try
            {
                _oArrayInput = new string[0];
                _inputValue = "";
                _value = -1;

                _oArrayInput = _input.Split(';');
                _inputValue = _oArrayInput.Where(p => p.Contains(_columnName)).FirstOrDefault();
                if (vString._getValueToString(_inputValue) != "")
                    _value = NumberUtils._attemptConvertInt(_inputValue.Split('-')[1]);
                return _value;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Saves a decimal-format string into the config record STRUCTURE_DECIMAL (VND or no code)
        /// or STRUCTURE_DECIMAL_NTE, creating it if absent, and copies the stored value into
        /// _objSettings so the in-memory settings match. The stored value is rebuilt only from the
        /// entries in _strDecimal, so names absent from it are dropped. Errors are swallowed.
        /// </summary>
        public static void _updateSystemDecimal(string _strDecimal, objSettings _objSettings, string _currencyCode, UserModel _oUserLogin, string _sessionLogin, DateTime _dteCurrent, string _menuCurentCode, string _menuCurentName)
        {
            try
            {
                // Update Config Current
                if (_strDecimal != "")
                {
                    string[] _arrayTypeMoney = new string[0];
                    _arrayTypeMoney = _strDecimal.Split(';');

                    string _cname = "STRUCTURE_DECIMAL_NTE";
                    if (vString._getValueToString(_currencyCode) == "" || vString._getValueToString(_currencyCode) == "VND")
                        _cname = "STRUCTURE_DECIMAL";

                    ConfigModel _oConfig = ConfigModel._loadDataByName(_objSettings, _cname).FirstOrDefault();

                    // Tells ConfigModel._update whether to update the existing row or insert the
                    // new one.
                    bool _isUpdate = true;
                    if (_oConfig == null)
                    {
                        _isUpdate = false;
                        _oConfig = new ConfigModel();
                        _oConfig.PK_CONFIG = Guid.NewGuid().ToString();
                        _oConfig.C_NAME = _cname;
                    }
                    else
                        _isUpdate = true;

                    // Drops the empty entry produced by the trailing ';'.
                    _arrayTypeMoney = _arrayTypeMoney.Where(p => p != "").ToArray();

                    bool _isChanged = false;
                    List<string> arr = new List<string>();
                    foreach (string _str in _arrayTypeMoney)
                    {
                        // A name already present in the stored value keeps its stored entry with
                        // the number replaced by the new one; a name not yet stored is added as
                        // given and marks a change.
                        if (vString._getValueToString(_oConfig.C_VALUE).Split(';').Any(p => p.Split('-')[0] == _str.Split('-')[0]))
                        {
                            string[] _oArray = new string[0];
                            _oArray = vString._getValueToString(_oConfig.C_VALUE).Split(';');
                            _oArray = _oArray.Where(p => p != "").ToArray();
                            string _strCurrent = _oArray.Where(p => p.Split('-')[0] == _str.Split('-')[0]).FirstOrDefault();
                            if (NumberUtils._attemptConvertInt(_strCurrent.Split('-')[1]) != NumberUtils._attemptConvertInt(_str.Split('-')[1]))
                                _isChanged = true;
                            _strCurrent = _strCurrent.Replace(_strCurrent.Split('-')[1], NumberUtils._attemptConvertInt(_str.Split('-')[1]).ToString());
                            arr.Add(_strCurrent);
                        }
                        else
                        {
                            _isChanged = true;
                            arr.Add(_str);
                        }
                    }
                    // Rejoined with a trailing ';', the "NAME-n;" format _splitDecimal reads.
                    _oConfig.C_VALUE = String.Join(";", arr.Select(p => p).ToArray()) + ";";
                    if (_cname == "STRUCTURE_DECIMAL")
                        _objSettings._oSystemPara.C_STRUCTURE_DECIMAL = _oConfig.C_VALUE;
                    else
                        _objSettings._oSystemPara.StructureDecimalNte = _oConfig.C_VALUE;
                    // A log row recording the full new value is written only after a successful
                    // save that changed something (_isChanged).
                    if (ConfigModel._update(_objSettings, _oConfig, _isUpdate) && _isChanged)
                    {
                        // Action Logs
                        LogsModel _oLogs = new LogsModel()
                        {
                            PK_LOG = Guid.NewGuid().ToString(),
                            FK_USER = _oUserLogin.PK_USER,
                            C_SESSION_LOGIN = _sessionLogin,
                            C_DATE = _dteCurrent,
                            C_MENU_CODE = _menuCurentCode,
                            C_MENU_NAME = _menuCurentName,
                            C_ACTION = "Thay đổi cấu hình thập phân",
                            C_COMPUTER_NAME = vLogs._getComputerName(),
                            C_IP = vLogs._getLocalIPAddress(),
                            C_DESCRIPTION = "Nội dung thay đổi: " + _oConfig.C_VALUE,
                        };
                        LogsModel._addLogs(_objSettings, _oLogs);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same merge as _updateSystemDecimal without saving: entries from _strDecimal are combined
        /// with the current setting for the currency and the joined string is returned. An empty
        /// _strDecimal returns the current setting unchanged; an error returns the setting as it
        /// was before the merge.
        /// </summary>
        public static string _getSystemDecimal(objSettings _objSettings, string _strDecimal, string _currencyCode)
        {
            string _values = "";
            string _configValue = "";
            try
            {
                if (vString._getValueToString(_currencyCode) == "" || vString._getValueToString(_currencyCode) == "VND")
                    _configValue = vString._getValueToString(_objSettings._oSystemPara.C_STRUCTURE_DECIMAL);
                else
                    _configValue = vString._getValueToString(_objSettings._oSystemPara.StructureDecimalNte);
                if (_strDecimal != "")
                {
                    string[] _arrayTypeMoney = new string[0];
                    _arrayTypeMoney = _strDecimal.Split(';');
                    _arrayTypeMoney = _arrayTypeMoney.Where(p => p != "").ToArray();

                    List<string> arr = new List<string>();
                    foreach (string _str in _arrayTypeMoney)
                    {
                        if (vString._getValueToString(_configValue).Split(';').Any(p => p.Split('-')[0] == _str.Split('-')[0]))
                        {
                            string[] _oArray = new string[0];
                            _oArray = vString._getValueToString(_configValue).Split(';');
                            _oArray = _oArray.Where(p => p != "").ToArray();
                            string _strCurrent = _oArray.Where(p => p.Split('-')[0] == _str.Split('-')[0]).FirstOrDefault();
                            _strCurrent = _strCurrent.Replace(_strCurrent.Split('-')[1], NumberUtils._attemptConvertInt(_str.Split('-')[1]).ToString());
                            arr.Add(_strCurrent);
                        }
                        else
                        {
                            arr.Add(_str);
                        }
                    }
                    _configValue = String.Join(";", arr.Select(p => p).ToArray()) + ";";
                }
                _values = _configValue;
                return _values;
            }
            catch
            {
                return _configValue;
            }
        }
        #endregion

        #region Biến class obj generic
        /// <summary>
        /// Sets a public property found by exact name on the compile-time type T, only when it
        /// exists and is writable; a failed set, such as a value of the wrong type, is ignored.
        /// </summary>
        public static void _setValue2Object<T>(ref T _obj, string _propertiesName, object _value)
        {
            try
            {
                System.Reflection.PropertyInfo oPro = typeof(T).GetProperties().Where(p => p.Name == _propertiesName).FirstOrDefault();
                if (oPro != null && oPro.CanWrite)
                {
                    oPro.SetValue(_obj, _value, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a public property by exact name on type T; null when it is missing, not readable,
        /// or the getter throws.
        /// </summary>
        public static object _getValue2Object<T>(T _obj, string _propertiesName)
        {
            try
            {
                object oReturn;
                System.Reflection.PropertyInfo oPro = typeof(T).GetProperties().Where(p => p.Name == _propertiesName).FirstOrDefault();
                if (oPro != null && oPro.CanRead)
                {
                    oReturn = oPro.GetValue(_obj, null);
                    return oReturn;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the property's type name as reflection reports it, e.g. "String", or
        /// "Nullable`1" for an int? property; "" when not found.
        /// </summary>
        public static string _getProperties<T>(T _obj, string _propertiesName)
        {
            try
            {
                System.Reflection.PropertyInfo oPro = typeof(T).GetProperties().Where(p => p.Name == _propertiesName).FirstOrDefault();
                if (oPro != null && oPro.CanRead)
                {
                    return oPro.PropertyType.Name.ToString();
                }
                return "";
            }
            catch
            {
                return "";
            }
        }
        #endregion
        //------------------- Tinh dung luong file -----------------//

        public static long _getSizeFile(string xmlOut)
        {
            // UTF-8 encoding counts the bytes each character takes, including non-ASCII characters.
            long _fileSize = 0;
            string stringWithNumbers = xmlOut;
            byte[] binaryArray = System.Text.Encoding.UTF8.GetBytes(stringWithNumbers);
            _fileSize = binaryArray.Length;
            return _fileSize;
        }


        #region Kiếm tra sẽ hiển thị nút chuyển đổi hay không
        /// <summary>
        /// True for the four conversion statuses, unless _superAdmin is the one account name
        /// excluded here.
        /// </summary>
        public static bool _validConvertToWeb(string _superAdmin, string _statusConvert)
        {
            bool _isExitsButton = false;
            if ((_statusConvert == "CHO_CHUYEN_DOI"
                || _statusConvert == "DANG_CHUYEN_DOI"
                   || _statusConvert == "CHUYEN_DOI_LOI"
                       || _statusConvert == "DA_CHUYEN_DOI") && _superAdmin != "efyadmin")
                _isExitsButton = true;
            return _isExitsButton;
        }
        #endregion
        #region thêm thông tin chuyển đổi html
        /// <summary>
        /// Reads an HTML file and appends a script that labels the page as converted and shows the
        /// converter name and date fields. Being placed at the end, the script runs after the page
        /// elements exist; each class it names must be present or the script stops at the first
        /// missing one.
        /// </summary>
        public static string _creatHtmlConvert(string _strhtml)
        {
            string html = System.IO.File.ReadAllText(_strhtml);
            string _scriptConvert = "<script>\n";
            _scriptConvert += "document.getElementsByClassName('ban-sao')[0].innerHTML = '(Hóa đơn chuyển đổi từ hóa đơn điện tử)'; \n";
            _scriptConvert += "document.getElementsByClassName('nguoichuyendoi')[0].style.display = 'block'; \n";
            _scriptConvert += "document.getElementsByClassName('ngaychuyendoi')[0].style.display = 'block'; \n";
            _scriptConvert += "document.getElementsByClassName('ngay_chuyen_doi')[0].innerHTML = '  \\  \\ ';\n";
            _scriptConvert += "</script>\n";
            html = html + _scriptConvert + "</html>";
            return html;
        }
        #endregion

        #region tạo file Html và convert sang PDF
        /// <summary>
        /// Renders invoice HTML to a base64 JPEG preview: sets the static paper_size and
        /// isMauVeMayBayTH read by the page events, adds a script that pads the detail table with
        /// sodonghanghoa empty rows, converts to PDF, rasterises to TIFF and re-encodes the first
        /// frame as JPEG. Any failure returns "".
        /// </summary>
        public static string _generateImge(string _strhtml, int sodonghanghoa, string vemaybaytonghop,string paperSize)
        {

            string base64String = "";
            paper_size = paperSize;
            // Only this template code turns off the watermark drawn in the before-render event.
            if (vemaybaytonghop == "HOA_DON_VE_MAY_TONG_HOP")
                isMauVeMayBayTH = true;
            else
                isMauVeMayBayTH = false;


            EvoPdf.HtmlToPdfConverter _pdfHTML = new EvoPdf.HtmlToPdfConverter();
            EvoPdf.HtmlToImageConverter htmlToImgConverter = new EvoPdf.HtmlToImageConverter();
            string _ChangLineHeight = "25px";
            // 794 px is the A4 width at 96 dpi; the A4 landscape case below widens it to 1123 px,
            // the A4 height.
            _pdfHTML.HtmlViewerWidth = 794; /* width in pixels screen size */

            _pdfHTML.PdfDocumentOptions.PdfPageSize = EvoPdf.PdfPageSize.A4;
            _pdfHTML.PdfDocumentOptions.BottomSpacing = 65;
            _pdfHTML.PdfDocumentOptions.PdfPageOrientation = EvoPdf.PdfPageOrientation.Portrait;
           
            
            // A5 landscape uses smaller bottom spacing and 18 px padding rows; A4 portrait and
            // unknown values keep the defaults.
            if (paper_size == "A5_NGANG")
            {
                _pdfHTML.PdfDocumentOptions.BottomSpacing = 50;
                _ChangLineHeight = "18px";
                _pdfHTML.PdfDocumentOptions.PdfPageSize = EvoPdf.PdfPageSize.A5;
                _pdfHTML.PdfDocumentOptions.PdfPageOrientation = EvoPdf.PdfPageOrientation.Landscape;
            }
            else
                if (paper_size == "A4_NGANG")
                    if (paper_size == "A4_NGANG")
                    {
                       
                        _pdfHTML.HtmlViewerWidth = 1123;
                        _pdfHTML.PdfDocumentOptions.PdfPageOrientation = EvoPdf.PdfPageOrientation.Landscape;
                    }
            try
            {
                string html = System.IO.File.ReadAllText(_strhtml);

                string _scriptAdd = "<script>\n";
                try
                {
                    _scriptAdd += "var tr = \"\";\n";
                    _scriptAdd += "var tbDetail = document.getElementById(\"tbDetail\");\n";
                    _scriptAdd += "var ths = tbDetail.getElementsByTagName(\"th\");\n";
                    int _dem = 0;
                    // Each pass appends a script block that builds one empty row by walking the
                    // detail table's header cells and emitting a td for each known header class;
                    // unlisted header classes get no cell.
                    for (int i = 0; i < sodonghanghoa; i++)
                    {
                        _dem++;
                        _scriptAdd += "if(ths.length>0){\n";
                        _scriptAdd += "tr +=\"<tr class='detail-data font-color-data text-left'>\"\n";
                        _scriptAdd += "for(var i=0;i<ths.length;i++){\n";

                        _scriptAdd += "var myClass = ths[i].className;\n";
                        _scriptAdd += "switch(myClass) {\n";
                        _scriptAdd += "case \"columnSTT\":\n";
                        // Only the first columns carry the explicit height, which sets the height
                        // of each padding row.
                        _scriptAdd += "tr +=\"<td style='height:" + _ChangLineHeight + "' class='center'></td>\"\n";
                        _scriptAdd += "break;\n";


                        _scriptAdd += "case \"name-1a783984-576d-c322-7843-bdacf97ac189\":\n";
                        _scriptAdd += "tr +=\"<td style='height:" + _ChangLineHeight + "' class='name-1a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnTenHangHoa\":\n";
                        _scriptAdd += "tr +=\"<td style='height:" + _ChangLineHeight + "' class='dgt'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"name-2a783984-576d-c322-7843-bdacf97ac189\":\n";
                        _scriptAdd += "tr +=\"<td  class='name-2a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"name-3a783984-576d-c322-7843-bdacf97ac189\":\n";
                        _scriptAdd += "tr +=\"<td  class='name-3a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"name-4a783984-576d-c322-7843-bdacf97ac189\":\n";
                        _scriptAdd += "tr +=\"<td  class='name-4a783984-576d-c322-7843-bdacf97ac189'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnDonViTinh\":\n";
                        _scriptAdd += "tr +=\"<td  class='center columnDonViTinh'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnMaSo\":\n";
                        _scriptAdd += "tr +=\"<td  class='center columnMaSo'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnSoLuong\":\n";
                        _scriptAdd += "tr +=\"<td  class='number columnSoLuong'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThucXuat\":\n";
                        _scriptAdd += "tr +=\"<td  class='number-center columnThucXuat'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThucNhap\":\n";
                        _scriptAdd += "tr +=\"<td  class='number-center columnThucNhap'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnDonGia\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnDonGiaSauCK\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThueSuatGTGT\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnTienThueGTGT\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnTienCK\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThanhTien\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThanhTienChuaCK\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThanhTienSauThue\":\n";
                        _scriptAdd += "tr +=\"<td  class='number'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnSoMay\":\n";
                        _scriptAdd += "tr +=\"<td  class='center'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnSoKhung\":\n";
                        _scriptAdd += "tr +=\"<td  class='center'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnThueKhac\":\n";
                        _scriptAdd += "tr +=\"<td  class='center'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "case \"columnPhiKhac\":\n";
                        _scriptAdd += "tr +=\"<td  class='center'></td>\"\n";
                        _scriptAdd += "break;\n";

                        _scriptAdd += "}\n";

                        _scriptAdd += "}\n";
                        _scriptAdd += "tr +=\"</tr>\"\n";

                        _scriptAdd += "}\n";
                    }
                    // The rows are appended to the first tbody-content-detail element only when at
                    // least one was requested.
                    if (_dem > 0)
                    {
                        _scriptAdd += "var bodyContent = document.getElementsByClassName('tbody-content-detail')[0].innerHTML + tr;\n";
                        _scriptAdd += "document.getElementsByClassName('tbody-content-detail')[0].innerHTML = bodyContent ;\n";
                    }
                    // The report footer is hidden in the preview.
                    _scriptAdd += "document.getElementsByClassName('report-footer')[0].style.display = 'none';\n";

                    string _base64HeaderImg = "/9j/4AAQSkZJRgABAQEAYABgAAD/2wBDAAcFBQYFBAcGBQYIBwcIChELCgkJChUPEAwRGBUaGRgVGBcbHichGx0lHRcYIi4iJSgpKywrGiAvMy8qMicqKyr/2wBDAQcICAoJChQLCxQqHBgcKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKioqKir/wAARCAI1AyADASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD6RooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooAKKKKACiiigAooooA//Z";

                    // Inline image data set as the background of the left logo box, shown at 167 ×
                    // 115 px; A5 landscape skips the logo.
                    if (paper_size != "A5_NGANG")
                    {
                        _scriptAdd += "document.getElementsByClassName('logo-company-left')[0].getElementsByClassName('logo-template')[0].style.backgroundImage = \"url('data:image/png;base64," + _base64HeaderImg + "')\";\n";
                        _scriptAdd += "document.getElementsByClassName('logo-company-left')[0].getElementsByClassName('logo-template')[0].style.display = 'block';\n";
                        _scriptAdd += "document.getElementsByClassName('logo-company-left')[0].getElementsByClassName('logo-template')[0].style.width = '167px';\n";
                        _scriptAdd += "document.getElementsByClassName('logo-company-left')[0].getElementsByClassName('logo-template')[0].style.height = '115px';\n";
                    }
                    _scriptAdd += "</script>\n";
                    // Script and closing tag are appended after the file content, so they run once
                    // the body is loaded.
                    html = html + _scriptAdd + "</html>";

                    // Both page events read paper_size and isMauVeMayBayTH, which is why those
                    // static fields are set at the top.
                    _pdfHTML.BeforeRenderPdfPageEvent += new EvoPdf.BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                    _pdfHTML.AfterRenderPdfPageEvent += new EvoPdf.AfterRenderPdfPageDelegate(htmlToPdfConverter_AfterRenderPdfPageEvent);
                    _pdfHTML.PdfDocumentOptions.ShowFooter = false;
                    _pdfHTML.ConversionDelay = 0;
                    _pdfHTML.ClipHtmlView = true;
                    _pdfHTML.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                    // convert the HTML code to a PDF memory buffer
                    byte[] downloadBytes = _pdfHTML.ConvertHtml(html, "");

                    EvoPdf.PdfToImage.PdfToImageConverter _HtmlToImg = new EvoPdf.PdfToImage.PdfToImageConverter();
                    _HtmlToImg.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
                    // PDF to TIFF; Image.FromStream loads the first frame, so only the first page
                    // becomes the preview.
                    var tiffBytes = _HtmlToImg.ConvertPdfToTiff(downloadBytes);
                    var imageStream = new MemoryStream(tiffBytes);
                    var imageImg = System.Drawing.Image.FromStream(imageStream);

                    imageStream = new MemoryStream();
                    // The frame is re-encoded as JPEG before base64 encoding.
                    imageImg.Save(imageStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imageImg.Dispose();

                    imageStream.Position = 0;
                    byte[] imageBytes = imageStream.ToArray();
                    base64String = System.Convert.ToBase64String(imageBytes);
                }

                finally
                {
                    _pdfHTML.BeforeRenderPdfPageEvent -= new EvoPdf.BeforeRenderPdfPageDelegate(htmlToPdfConverter_BeforeRenderPdfPageEvent);
                }

                return base64String;
            }
            catch
            {
                return base64String;
            }

        }

        /// <summary>
        /// Draws a full-page watermark chosen by paper_size on each PDF page, skipped when
        /// isMauVeMayBayTH is true; KeepAspectRatio and EnlargeEnabled scale the image to fit the
        /// page.
        /// </summary>
        static void htmlToPdfConverter_BeforeRenderPdfPageEvent(EvoPdf.BeforeRenderPdfPageParams eventParams)
        {
            EvoPdf.PdfPage pdfPage = eventParams.Page;
            float pdfPageWidth = pdfPage.ClientRectangle.Width;
            float pdfPageHeight = pdfPage.ClientRectangle.Height;

            // load the background image
            string imagePath = "";
            switch (paper_size)
            {
                case "A4_DOC":
                    imagePath = Publib.PathImage + "watermarkDefault_A4Doc.jpg";
                    break;
                case "A4_NGANG":
                    imagePath = Publib.PathImage + "watermarkDefault_A4Ngang.jpg";
                    break;
                case "A5_NGANG":
                    imagePath = Publib.PathImage + "watermarkDefault_A5Ngang.jpg";
                    break;
            }
            // The watermark file is loaded from PathImage again for every page.
            using (System.Drawing.Image backgroundImage = System.Drawing.Image.FromFile(imagePath))
            {

            // create an image element with the same size as the PDF page      
            if (backgroundImage != null && isMauVeMayBayTH == false)
            {
                EvoPdf.ImageElement backgroundImageElement = new EvoPdf.ImageElement(0, 0,
                    pdfPageWidth, pdfPageHeight, backgroundImage);
                backgroundImageElement.KeepAspectRatio = true;
                backgroundImageElement.EnlargeEnabled = true;
                pdfPage.AddElement(backgroundImageElement);
            }
            }
        }

        /// <summary>
        /// Adds a footer area to each page, 65 units for A4 and 50 for A5 landscape, and places the
        /// HTML from footerTT78.txt in it at x 37; the file is read again for every page.
        /// </summary>
        static void htmlToPdfConverter_AfterRenderPdfPageEvent(EvoPdf.AfterRenderPdfPageParams eventParams)
        {
            EvoPdf.PdfPage currentPage = eventParams.Page;
            string _footerPath = Publib.PathDataFilesTemplace + "footerTT78.txt";
            string _footerValue = System.IO.File.ReadAllText(_footerPath);

            EvoPdf.HtmlToPdfElement _htmlToPdfFooter = new EvoPdf.HtmlToPdfElement(37f, 0.0f, 0.0f, 150f, _footerValue, "","");
            switch (paper_size)
            {
                case "A4_DOC":
                    currentPage.AddFooterTemplate(65);
                    break;
                case "A4_NGANG":
                    currentPage.AddFooterTemplate(65);
                    break;
                case "A5_NGANG":
                    currentPage.AddFooterTemplate(50);
                    break;
            }

            currentPage.Footer.AddElement(_htmlToPdfFooter);
        }

        /// <summary>
        /// OCSP function Verify CER
        /// </summary>
        public static int VerifyOcspCertXml(X509Certificate2 _Cert)
        {
            int ret = 0;
            try
            {

                // Result is 3 when no local issuer file matches or on any error, otherwise the
                // code from _query: 0 good, 1 revoked, 2 unknown, 3 error, 5 certificate ID
                // mismatch, 6 bad responder signature, 8 no OCSP address, 9 request failed.
                string strPathCer = _getPathCerIssuer(_Cert);
                if (strPathCer.Length > 0)
                {

                    X509Certificate2 SubCer = new X509Certificate2(strPathCer);
                    ret = _query(SubCer, _Cert);


                }
                else
                    return 3;
                return ret;
            }
            catch (Exception)
            {
                return 3;
            }
        }
        /// <summary>
        /// Maps the issuer's CN to a file in PathCerIssuer named PREFIX_SHA1.cer or
        /// PREFIX_SHA256.cer: _SHA1 when the signature algorithm's friendly name is sha1RSA,
        /// _SHA256 otherwise. Several CNs share one prefix; an unlisted CN returns "", which
        /// VerifyOcspCertXml turns into 3.
        /// </summary>
        public static string _getPathCerIssuer(X509Certificate2 CertUserCer)
        {
            string strIssuerName = _getIssuerName(CertUserCer);
            string strShaName = "_SHA1";
            if (CertUserCer.SignatureAlgorithm != null && CertUserCer.SignatureAlgorithm.FriendlyName.ToLower() != "sha1rsa")
                strShaName = "_SHA256";

            string strPathCerIssuer = "";
            string strPath = Publib.PathCerIssuer;
            string strNameCer = "";
            switch (strIssuerName)
            {
                case "BkavCA":
                    {
                        strNameCer = "BKAV" + strShaName + ".cer";
                        break;
                    }
                case "FPT Certification Authority":
                case "FPT Certification Authority SHA256":
                    {
                        strNameCer = "FPT" + strShaName + ".cer";
                        break;
                    }
                case "Viettel-CA":
                case "Viettel-CA SHA-256":
                    {
                        strNameCer = "VIETTEL" + strShaName + ".cer";
                        break;
                    }
                case "VNPT Certification Authority":
                case "VNPT-CA SHA-256":
                    {
                        strNameCer = "VNPT" + strShaName + ".cer";
                        break;
                    }
                case "CA2":
                    {
                        strNameCer = "CA2" + strShaName + ".cer";
                        break;
                    }
                case "SAFE-CA":
                case "SAFE-CA SHA-256 2020":
                    {
                        strNameCer = "SAFE" + strShaName + ".cer";
                        break;
                    }
                case "SmartSign":
                    {
                        strNameCer = "SMARTSIGN" + strShaName + ".cer";
                        break;
                    }
                case "NEWTEL-CA v2":
                case "Newtel Certification Authority":
                    {
                        strNameCer = "NEWTEL" + strShaName + ".cer";
                        break;
                    }
                case "IXVILIA-CA":
                    {
                        strNameCer = "IXVILIA" + strShaName + ".cer";
                        break;
                    }
                case "TrustCA G1":
                case "TrustCA - SHA256":
                    {
                        strNameCer = "TRUSTCA" + strShaName + ".cer";
                        break;
                    }
                case "DRAMEVIA-CA":
                    {
                        strNameCer = "DRAMEVIA" + strShaName + ".cer";
                        break;
                    }
                case "NC-CA SHA-256":
                    {
                        strNameCer = "NC" + strShaName + ".cer";
                        break;
                    }
                case "LCS-CA G1":
                case "CMC Certification Authority":
                    {
                        strNameCer = "LCS" + strShaName + ".cer";
                        break;
                    }
                case "EASYCA":
                    {
                        strNameCer = "EASYCA" + strShaName + ".cer";
                        break;
                    }
                case "FastCA SHA-256":
                    {
                        strNameCer = "FAST" + strShaName + ".cer";
                        break;
                    }
                default:
                    break;
            }

            if (strNameCer.Length > 0 && strNameCer != "Co quan chung thuc so Chinh phu")
                strPathCerIssuer = Publib.PathCerIssuer + strNameCer;

            return strPathCerIssuer;
        }
        /// <summary>
        /// Folder of issuer certificate files, created on read like the other folder properties.
        /// </summary>
        public static string PathCerIssuer
        {
            get
            {
                string strPath = PathRootApplication + "\\CerIssuer\\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);
                return strPath;

            }
        }
        /// <summary>
        /// Takes the first comma-separated issuer component containing "CN=" and strips that
        /// prefix: "CN=Test CA, O=Org" gives "Test CA"; "" when there is none.
        /// </summary>
        public static string _getIssuerName(X509Certificate2 cert)
        {
            string strIssuerName = "";
            string strIssuer = cert.Issuer.Trim();
            var arrIssuer = System.Text.RegularExpressions.Regex.Split(strIssuer, ",");
            if (arrIssuer.Length > 0)
            {
                for (int i = 0; i < arrIssuer.Length; i++)
                {
                    if (arrIssuer[i].Contains("CN="))
                    {
                        strIssuerName = arrIssuer[i].Replace("CN=", "").Trim();
                        break;
                    }
                }
            }
            return strIssuerName;
        }
        /// <summary>
        /// Builds and sends the OCSP request for UserCer with SubCer as its issuer: both are
        /// re-parsed as BouncyCastle certificates, the OCSP URL comes from the user certificate's
        /// authority information access, and the raw response goes to _processOcspResponse. Either
        /// input null returns 7.
        /// </summary>
        public static int _query(X509Certificate2 SubCer, X509Certificate2 UserCer)
        {
            try
            {
                if (SubCer != null && UserCer != null)
                {
                    // BouncyCastle class
                    Org.BouncyCastle.X509.X509CertificateParser bcParser = new Org.BouncyCastle.X509.X509CertificateParser();
                    Org.BouncyCastle.X509.X509Certificate bcSubCer = (Org.BouncyCastle.X509.X509Certificate)bcParser.ReadCertificate(SubCer.RawData);
                    Org.BouncyCastle.X509.X509Certificate bcUserCert = (Org.BouncyCastle.X509.X509Certificate)bcParser.ReadCertificate(UserCer.RawData);

                    List<string> arrUrlOcsp = _getAuthorityInformationAccessOcspUrl(bcUserCert);
                    if (arrUrlOcsp == null || arrUrlOcsp.Count == 0)
                    {
                        // Không lấy được địa chỉ OCSP trong chứng thư
                        return 8;
                    }

                    // Only the first listed OCSP URL is tried.
                    string url = arrUrlOcsp[0];
                    if (url.Length == 0)
                    {
                        return 8;
                    }

                    //Request
                    OcspReq request = IXVILIA.Signer.Lib.checkOCSP.GenerateOcspRequest(bcSubCer, bcUserCert.SerialNumber);

                    // send the request and receive the response
                    byte[] binaryResp = null;
                    try
                    {
                        // Any send or receive error maps to 9 instead of the generic 3.
                        binaryResp = _postData(url, request.GetEncoded(), "application/ocsp-request", "application/ocsp-response");
                    }
                    catch (Exception)
                    {
                        // Lỗi gửi yêu cầu tới máy chủ OCSP
                        return 9;
                    }
                    return _processOcspResponse(bcSubCer, bcUserCert, binaryResp);
                }
                else
                {
                    // Dữ liệu đầu vào lỗi
                    return 7;
                }
            }
            catch (Exception)
            {
                return 3;
            }
        }
        /// <summary>
        /// Checks in a fixed order: response status 0 (successful), exactly one single response
        /// (otherwise 3), matching certificate ID (5), a responder key found (6) that verifies the
        /// signature (6), and only then the certificate status.
        /// </summary>
        public static int _processOcspResponse(Org.BouncyCastle.X509.X509Certificate SubCer, Org.BouncyCastle.X509.X509Certificate UserCer, byte[] binaryResp)
        {
            try
            {
                OcspResp resp = new OcspResp(binaryResp);

                int ret = 3;
                // analyse the response
                int respStatus = resp.Status;
                if (respStatus != 0)
                {
                    return 3;
                }

                BasicOcspResp or = (BasicOcspResp)resp.GetResponseObject();
                // More or fewer than one single response leaves ret at 3.
                if (or.Responses.Length == 1)
                {
                    // get the response
                    SingleResp sr = or.Responses[0];
                    Org.BouncyCastle.Crypto.AsymmetricKeyParameter _responderKey = _getResponderPublicKey(or, SubCer);
                    int iReturn = 0;
                    //Check CerID in response != CerID in request
                    iReturn = _validateCertificateId(SubCer, UserCer, sr.GetCertID());
                    if (iReturn != 0)
                    {
                        return iReturn;
                    }

                    // validate response signature
                    if (_responderKey == null)
                    {
                        // Chữ ký trên phản hồi OCSP không hợp lệ
                        return 6;
                    }
                    iReturn = _validateResponseSignature(or, _responderKey);
                    if (iReturn != 0)
                    {
                        return iReturn;
                    }

                    // analyse the cert status in the response               
                    object certStatus = sr.GetCertStatus();

                    // In BouncyCastle CertificateStatus.Good is null, so a good status arrives as
                    // a null certStatus.
                    if (certStatus == Org.BouncyCastle.Ocsp.CertificateStatus.Good)
                    {
                        ret = 0;
                    }
                    else if (certStatus is Org.BouncyCastle.Ocsp.RevokedStatus)
                    {
                        ret = 1;
                    }
                    else if (certStatus is Org.BouncyCastle.Ocsp.UnknownStatus)
                    {
                        ret = 2;
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                return 3;
            }
        }
        /// <summary>
        /// Chooses the key that should have signed the response: the issuer's key when no
        /// certificates are embedded or one equals the issuer; otherwise the first embedded
        /// certificate that verifies under the issuer's key and carries the OCSP-signing extended
        /// key usage 1.3.6.1.5.5.7.3.9. Certificates that fail are skipped; none found gives null.
        /// </summary>
        private static Org.BouncyCastle.Crypto.AsymmetricKeyParameter _getResponderPublicKey(BasicOcspResp or, Org.BouncyCastle.X509.X509Certificate SubCer)
        {
            Org.BouncyCastle.X509.X509Certificate[] certs = or.GetCerts();
            if (certs == null || certs.Length == 0)
                return SubCer.GetPublicKey();
            foreach (Org.BouncyCastle.X509.X509Certificate cert in certs)
            {
                if (cert.Equals(SubCer))
                    return SubCer.GetPublicKey();
                try
                {
                    // Chứng thư của máy chủ OCSP phải do CA phát hành và có mục đích OCSPSigning
                    cert.Verify(SubCer.GetPublicKey());
                    var eku = cert.GetExtendedKeyUsage();
                    if (eku != null && eku.Contains(new Org.BouncyCastle.Asn1.DerObjectIdentifier("1.3.6.1.5.5.7.3.9")))
                        return cert.GetPublicKey();
                }
                catch (Exception)
                {
                }
            }
            return null;
        }
        /// <summary>
        /// 0 when the response signature verifies with the given key, 6 when it does not, 3 when
        /// verification throws.
        /// </summary>
        public static int _validateResponseSignature(Org.BouncyCastle.Ocsp.BasicOcspResp or, Org.BouncyCastle.Crypto.AsymmetricKeyParameter PublicKeyResponse)
        {
            try
            {
                if (!or.Verify(PublicKeyResponse))
                {
                    // Chữ ký trên phản hồi OCSP không hợp lệ
                    return 6;
                }
                return 0;
            }
            catch (Exception)
            {
                return 3;
            }
        }
        /// <summary>
        /// Rebuilds the expected certificate ID with SHA-1 from the issuer and the user serial,
        /// then compares its serial and issuer-name hash with the response's; any difference
        /// returns 5.
        /// </summary>
        public static int _validateCertificateId(Org.BouncyCastle.X509.X509Certificate SubCert, Org.BouncyCastle.X509.X509Certificate UserCert, CertificateID certificateId)
        {
            try
            {
                CertificateID cid = new CertificateID(CertificateID.HashSha1, SubCert, UserCert.SerialNumber);
                // test serial number in request with serial number in response
                if (!cid.SerialNumber.Equals(certificateId.SerialNumber))
                {
                    return 5;
                }

                //validate the hashes in the CertID
                if (!Org.BouncyCastle.Utilities.Arrays.AreEqual(cid.GetIssuerNameHash(), certificateId.GetIssuerNameHash()))
                {
                    return 5;
                }
                return 0;
            }
            catch (Exception)
            {
                return 3;
            }
        }
        /// <summary>
        /// Collects access locations whose method is the OCSP OID 1.3.6.1.5.5.7.48.1, reading each
        /// location as an IA5 string URL; parse errors are rethrown wrapped as "Error parsing
        /// AIA.".
        /// </summary>
        public static List<string> _getAuthorityInformationAccessOcspUrl(Org.BouncyCastle.X509.X509Certificate cert)
        {
            List<string> lst = new List<string>();
            try
            {
                Org.BouncyCastle.Asn1.Asn1Object obj = _getExtensionValue(cert, Org.BouncyCastle.Asn1.X509.X509Extensions.AuthorityInfoAccess.Id);
                if (obj == null)
                {
                    // No extension object returns null rather than an empty list.
                    return null;
                }

                Org.BouncyCastle.Asn1.Asn1Sequence AccessDescriptions = (Org.BouncyCastle.Asn1.Asn1Sequence)obj;
                IEnumerator enume = AccessDescriptions.GetEnumerator();
                while (enume.MoveNext())
                {
                    Org.BouncyCastle.Asn1.Asn1Sequence AccessDescription = (Org.BouncyCastle.Asn1.Asn1Sequence)enume.Current;
                    DerObjectIdentifier oid = (DerObjectIdentifier)AccessDescription[0];
                    if (oid.Id.Equals("1.3.6.1.5.5.7.48.1"))
                    {
                        Org.BouncyCastle.Asn1.Asn1TaggedObject taggedObject = (Org.BouncyCastle.Asn1.Asn1TaggedObject)AccessDescription[1];
                        Org.BouncyCastle.Asn1.X509.GeneralName gn = Org.BouncyCastle.Asn1.X509.GeneralName.GetInstance(taggedObject);
                        lst.Add(DerIA5String.GetInstance(gn.Name).GetString());
                    }

                }
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing AIA.", e);
            }
            return lst;
        }
        /// <summary>
        /// Reads the extension's octet-string contents and parses them as one ASN.1 object; null
        /// when cert is null.
        /// </summary>
        public static Org.BouncyCastle.Asn1.Asn1Object _getExtensionValue(Org.BouncyCastle.X509.X509Certificate cert, string oid)
        {
            if (cert == null)
            {
                return null;
            }

            Asn1OctetString extValue = cert.GetExtensionValue(new DerObjectIdentifier(oid));
            byte[] bytes = extValue == null ? null : extValue.GetOctets();
            if (bytes == null)
            {
                return null;
            }
            Org.BouncyCastle.Asn1.Asn1InputStream aIn = new Org.BouncyCastle.Asn1.Asn1InputStream(bytes);
            return aIn.ReadObject();
        }
        /// <summary>
        /// POSTs data with the given content and accept types and returns the whole response body;
        /// ContentLength is set before the body is written. Any failure is replaced by a plain
        /// exception with a fixed message.
        /// </summary>
        public static byte[] _postData(string url, byte[] data, string contentType, string accept)
        {

            try
            {
                HttpWebRequest connection = (HttpWebRequest)WebRequest.Create(url);
                connection.Method = "POST";
                connection.ContentType = contentType;
                connection.ContentLength = data.Length;
                connection.Accept = accept;

                Stream outp = connection.GetRequestStream();
                outp.Write(data, 0, data.Length);
                outp.Close();

                HttpWebResponse httpResponse = (HttpWebResponse)connection.GetResponse();

                // read response
                Stream inp = httpResponse.GetResponseStream();

                byte[] result = _toByteArray(inp);
                inp.Close();
                return result;
            }
            catch
            {
                throw new Exception("Error Send data to OCSP server");
            }


        }
        /// <summary>
        /// Copies the stream to memory in 32 KB chunks until Read returns 0.
        /// </summary>
        public static byte[] _toByteArray(Stream stream)
        {
            byte[] buffer = new byte[BufferSize];
            MemoryStream output = new MemoryStream();

            int bytesRead = 0;
            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
            return output.ToArray();
        }
        private static readonly int BufferSize = 32768;



        #region
        /// <summary>
        /// Finds one CRL URL by treating the extension's raw DER bytes as UTF-8 text: from the
        /// first "http" through the first ".crl" when present, otherwise through the first ".vn". A
        /// missing extension or one under 11 bytes prints a console message and returns an empty
        /// list.
        /// </summary>
        public static List<string> _getCrlDistributionPoints(X509Certificate2 cert_crl)
        {
            List<string> lst = new List<string>();
            X509Extension crlDistributionPointsExtension = cert_crl.Extensions.Cast<X509Extension>().FirstOrDefault(e => e.Oid.Value == "2.5.29.31"); //2.5.29.31 CRL Distribution Points OID
            if (crlDistributionPointsExtension == null || crlDistributionPointsExtension.RawData == null || crlDistributionPointsExtension.RawData.Length < 11)
            {
                Console.WriteLine("Không tìm thấy Extension");
            }
            else
            {
                byte[] rawData = crlDistributionPointsExtension.RawData;
                string val = System.Text.Encoding.UTF8.GetString(rawData);
                int startIndex = val.IndexOf("http");
                if (startIndex < 0)
                    return lst;
                if (val.Contains(".vn") && val.Contains(".crl"))
                {
                    int endIndex = val.IndexOf(".crl") + 4;
                    char[] chars = new char[endIndex - startIndex];
                    val.CopyTo(startIndex, chars, 0, endIndex - startIndex);
                    string link = new string(chars);
                    lst.Add(link);
                }
                else if (val.Contains(".vn"))
                {
                    int endIndex = val.IndexOf(".vn") + 3;
                    char[] chars = new char[endIndex - startIndex];
                    val.CopyTo(startIndex, chars, 0, endIndex - startIndex);
                    string link = new string(chars);
                    lst.Add(link);
                }
                else if (val.Contains(".crl"))
                {
                    int endIndex = val.IndexOf(".crl") + 4;
                    char[] chars = new char[endIndex - startIndex];
                    val.CopyTo(startIndex, chars, 0, endIndex - startIndex);
                    string link = new string(chars);
                    lst.Add(link);
                }
                return lst;
            }
            return lst;
        }

        /// <summary>
        /// Shared empty result, so certificates without the extension do not allocate a new array.
        /// </summary>
        private static readonly string[] EmptyStrings = new string[0];
        /// <summary>
        /// Splits every URI out of the CRL distribution points extension by scanning its raw bytes
        /// for 134 (0x86, the DER tag of a URI general name); each URL is the text after a tag and
        /// its length byte, as long as that byte says and cut at the next tag, and the last runs to the end of the data.
        /// </summary>
        public static string[] GetCrlDistributionPoints(X509Certificate2 certificate)
        {
            X509Extension crlDistributionPointsExtension = certificate.Extensions.Cast<X509Extension>().FirstOrDefault(e => e.Oid.Value == "2.5.29.31"); //2.5.29.31 CRL Distribution Points OID
            if (crlDistributionPointsExtension == null || crlDistributionPointsExtension.RawData == null || crlDistributionPointsExtension.RawData.Length < 11)
                return EmptyStrings;

            int indexPointer = -2;
            var urlSegments = new List<string>();
            while (indexPointer != -1 && crlDistributionPointsExtension.RawData.Length > indexPointer + 1)
            {
                // The first search starts at byte 8, later ones just after the previous tag; URI
                // text is an IA5 (ASCII) string, so it never contains byte 134.
                var newIndexPointer = IndexOf(crlDistributionPointsExtension.RawData, (byte)134, indexPointer == -2 ? 8 : indexPointer + 1);

                if (newIndexPointer == -1)
                {
                    // With no further tag, the last URL runs to the end of RawData; if no tag was
                    // ever found nothing is added.
                    if (indexPointer >= 0)
                        urlSegments.Add(System.Text.Encoding.UTF8.GetString(crlDistributionPointsExtension.RawData, indexPointer + 2, crlDistributionPointsExtension.RawData.Length - (indexPointer + 2)));
                    break;
                }

                // Text between two consecutive tags is one URL, no longer than its length byte: with
                // tags at 10 and 40 and a length of 20, bytes 12 to 31 become a URL.
                if (indexPointer >= 0 && newIndexPointer > indexPointer)
                    urlSegments.Add(System.Text.Encoding.UTF8.GetString(crlDistributionPointsExtension.RawData, indexPointer + 2, Math.Min(crlDistributionPointsExtension.RawData[indexPointer + 1], newIndexPointer - (indexPointer + 2))));

                indexPointer = newIndexPointer;
            }

            return urlSegments.ToArray();
        }

        /// <summary>
        /// Index of the first byte equal to item at or after start, or -1.
        /// </summary>
        private static int IndexOf(byte[] instance, byte item, int start)
        {
            for (int i = start, l = instance.Length; i < l; i++)
                if (instance[i] == item)
                    return i;

            return -1;
        }
        #endregion

        /// <summary>
        /// Read by the before-render event, where true suppresses the watermark; _generateImge sets
        /// it on every call.
        /// </summary>
        public static bool isMauVeMayBayTH = true;
        public static int _intSplitterPositionCurrent = 270;
        public static NumberStyles _oNumberStyles = NumberStyles.Float;
        /// <summary>
        /// Culture objects built once when the type initialises.
        /// </summary>
        public static CultureInfo _oCurrentCulture = CultureInfo.CreateSpecificCulture("vi-VN");
        public static CultureInfo _oCurrentCultureUS = CultureInfo.CreateSpecificCulture("en-US");
        public static CultureInfo _oCurrentCultureFR = CultureInfo.CreateSpecificCulture("fr-FR");
        /// <summary>
        /// Captured once when the type initialises, so later changes to the UI culture are not
        /// reflected.
        /// </summary>
        public static string _strNumberDecimalSeparator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
        /// <summary>
        /// Paper code read by both page events and overwritten by _generateImge on each call;
        /// values other than A4_DOC, A4_NGANG and A5_NGANG match no case in those events.
        /// </summary>
        public static string paper_size = "A4_DOC";
        #endregion
        #endregion
    }
}
