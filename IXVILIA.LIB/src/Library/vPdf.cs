/*
 * Signs an invoice PDF in place through a remote signing web service, and produces an
 * invoice-revocation record as a PDF. Sign_Pdf_ByHsmMini uses the existing signature count to
 * place the new signature. It packs the file bytes, an XML option block and a credential carrying
 * a PKCS#1 signature into one processData call, and on success it overwrites the file with the
 * returned bytes. createPdf fills a Word template for the revocation record, converts it to PDF
 * with Aspose.Words, deletes the intermediate document and can pass the PDF on for signing. Both
 * methods report failure by returning an empty string.
 */
using CAG360.ClientWS;
using DevExpress.XtraReports.UI;
using IXVILIA.LIB.Message;
using IXVILIA.LIB.Model;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace IXVILIA.LIB.Library
{
    public class vPdf
    {
        /// <summary>
        /// Template file name, resolved under Publib.PathDataFilesTemplace by createPdf.
        /// </summary>
        private const string _fileMau = "MAU_BIEN_BAN_THU_HOI_HOA_DON_DIEN_TU_NEW.dot";
        /// <summary>
        /// FilePathSigner must point to an existing PDF. On success the same path holds the signed
        /// file and the return value is Files._getContentFile of it. Any caught failure returns an
        /// empty string and fills _dataOutError with code SIGN_SERVER, creating it if it is null;
        /// FilePathSigner itself is never reassigned.
        /// </summary>
        public static string Sign_Pdf_ByHsmMini(objSettings _objSettings, XtraReport _oXtraReport, ref string FilePathSigner, bool _isShowError, ref vAPI.OutputData.dataOutError _dataOutError, string _signRectange, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel)
        {
            string contentFile = "";
            string _strSetSigPosition = "";

            try
            {
                PdfReader reader = null;
                reader = new PdfReader(FilePathSigner);

                // The existing signature count, the reader, the report, the requested rectangle
                // and the form type feed SetSigPosition, and its string becomes the Coordinate
                // sent to the service.
                _strSetSigPosition = Publib.SetSigPosition(reader.AcroFields.GetSignatureNames().Count, reader, _oXtraReport, _signRectange, _oFormTypeModel);


                // Makes sure the settings object exists so the reads below do not throw on null;
                // with a fresh object every value still passes through vString._getValueToString.
                if (_objSettings._oSystemPara._objHsmMini == null) _objSettings._oSystemPara._objHsmMini = new Model.objHsmMini();
                // The signature image is read from chukydientu.png in the image folder and sent
                // base64-encoded as SignatureImage; a missing file throws and ends in the outer
                // catch.
                string _PathImage = Publib.PathImage + "chukydientu.png";
                System.Drawing.Image image = System.Drawing.Image.FromFile(_PathImage);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                image.Save(ms, image.RawFormat);
                byte[] imageBytes = ms.ToArray();
                string base64String = Convert.ToBase64String(imageBytes);
                ms.Dispose();
                image.Dispose();
                


                string _pkcs12 = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.PathFileP12);
                string _pkcs12Pwd = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.PasswordP12);
                string _url = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.PathServer);
                string _username = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.UserNameNCC);
                string _password = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.PasswordNCC);
                string _signature = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.DigitalSignature);

                // The service endpoint comes from settings, so each call goes to whichever server
                // is configured.
                CAG360.ClientWS.ClientWSService ws = new CAG360.ClientWS.ClientWSService(_url);

                string _channelName = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.ChannelName);
                string _userName360 = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.UserNameDV);
                string _password360 = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.PasswordDV);
                string _externalBillCode = vString._getValueToString(_objSettings._oSystemPara._objHsmMini.BillCode);



                System.IO.FileInfo fileInfo = new System.IO.FileInfo(FilePathSigner);
                // FileType is the extension without its dot, for example "pdf" for invoice.pdf.
                string _Extension = fileInfo.Extension.Replace(".", "");

                /*Các thẻ sử dụng và tương ứng giá trị tham số đầu vào:
                 * CHANNEL			.channel
                 * USER				.userName
                 * EXT_BILL			.externalBillCode
                 * FILE_TYPE		.fileType
                 * EXT_STORAGE		.externalStorage
                 * METHOD			.method > loại ký
                 * PGNO				.pageNo -- số thứ tự trang
                 * COORDINATE		.coordinate -- vị trí ký
                 * SR				.showReason -- lý do
                 * VS				.visibleSignature -- có hiển thị vị trí chữ ký không
                 * DTP				.signerInfoPrefix
                 * SP				.dateTimePrefix
                 * SDT				.showDateTime
                 * SSO				.showSignerInfoOnly
                 * SDTO			.showDateTimeOnly
                 * VST				.visualStatus
                 * DSI				.signatureImage -- url
                 * IT				.imageAndText
                 * TD				.textDirection -- Chiều hiển thị Text và hình ảnh 
                 * SS				.showSignerInfo -- có ký bởi không
                 * WN				.workerName
                 * BGS				.backgroundStream*/



                string _ExternalStorage = "P2P";
                string _Method = "SynchronousSign";
                string _PageNo = "Last";
                string _Coordinate = _strSetSigPosition;
                string _ShowReason = "False";
                string _VisibleSignature = "True";
                string _SignerInfoPrefix = "False";
                string _DateTimePrefix = "False";
                string _ShowDateTime = "False";
                string _ShowSignerInfoOnly = "False";
                string _ShowDateTimeOnly = "False";
                string _VisualStatus = "False";
                string _ImageAndText = "False";
                string _TextDirection = "TOPTOBOTTOM";
                string _ShowSignerInfo = "False";


                string _WorkerName = "MultiSigner";
                // With a signature rectangle, the options switch to image plus text drawn
                // overlapping, with signer info and its prefix shown; without one, these stay
                // False and the direction stays TOPTOBOTTOM.
                if (_signRectange != "")
                {
                    _ImageAndText = "True";
                    _TextDirection = "OVERLAP";
                    _ShowSignerInfo = "True";
                    _SignerInfoPrefix = "True";
                    _ShowSignerInfo = "True";
                }





                // Values are inserted unescaped, so settings must not contain XML special
                // characters such as & or <. The "Ký bởi:" and "Ký ngày:" prefixes are fixed text.
                string _xml = " <Channel>" + _channelName + "</Channel>\n" +
                        "<User>" + _userName360 + "</User>\n" +
                        "<ExternalBillCode>" + _externalBillCode + "</ExternalBillCode>\n" +
                        "<FileType>" + _Extension + "</FileType>\n" +
                        "<MetaData>\n" +
                        "  <Password>" + _password360 + "</Password>\n" +
                        "  <ExternalStorage>" + _ExternalStorage + "</ExternalStorage>\n" +
                        "  <Method>" + _Method + "</Method>\n" +
                        "  <PageNo>" + _PageNo + "</PageNo>\n" +
                        "  <Coordinate>" + _Coordinate + "</Coordinate>\n" +
                        "  <ShowReason>" + _ShowReason + "</ShowReason>\n" +
                        "  <VisibleSignature>" + _VisibleSignature + "</VisibleSignature>\n" +
                        "  <SignerInfoPrefix>Ký bởi:</SignerInfoPrefix>\n" +
                        "  <DateTimePrefix>Ký ngày:</DateTimePrefix>\n" +
                        "  <ShowDateTime>" + _ShowDateTime + "</ShowDateTime>\n" +
                        "  <ShowSignerInfoOnly>" + _ShowSignerInfoOnly + "</ShowSignerInfoOnly>\n" +
                        "  <ShowDateTimeOnly>" + _ShowDateTimeOnly + "</ShowDateTimeOnly>\n" +
                        "  <VisualStatus>" + _VisualStatus + "</VisualStatus>\n" +
                        "  <SignatureImage>" + base64String + "</SignatureImage>  \n" +
                        "  <ImageAndText>" + _ImageAndText + "</ImageAndText>\n" +
                        "  <TextDirection>" + _TextDirection + "</TextDirection>\n" +
                        "  <ShowSignerInfo>" + _ShowSignerInfo + "</ShowSignerInfo>\n" +
                        "  </MetaData>\n" +
                    "  <WorkerName>" + _WorkerName + "</WorkerName>";




                // One timestamp string feeds both the signed data and the credential, so both
                // carry the same value.
                string _timestamp = Publib.CurrentTimeMillis().ToString();
                // The data to sign is the plain concatenation of user name, password, signature
                // and timestamp, with no separators.
                string _dataSign = _username + _password + _signature + _timestamp;

                // Signs that text with the key in the PKCS#12 file at PathFileP12, opened with
                // PasswordP12.
                string _signedString = Publib.getPKCS1Signature(_dataSign, _pkcs12, _pkcs12Pwd);

                //Thong tin nguoi dung xac thuc

                CAG360.ClientWS.cagCredential credential = new CAG360.ClientWS.cagCredential();
                credential.username = _username;
                credential.password = _password;
                credential.signature = _signature;
                credential.timestamp = _timestamp;
                credential.pkcs1Signature = _signedString;


                FileStream fileStream = new FileStream(FilePathSigner, FileMode.Open, System.IO.FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                long byteLength = new System.IO.FileInfo(FilePathSigner).Length;
                // ReadBytes takes an int, so the length is cast; the whole file is read into
                // memory before it is sent.
                byte[] _Bytes = binaryReader.ReadBytes((Int32)byteLength);
                fileStream.Close();

                CAG360.ClientWS.transactionInfo transInfo = new CAG360.ClientWS.transactionInfo();
                transInfo.credentialData = credential;
                transInfo.fileData = _Bytes;
                transInfo.xmlData = _xml;

                CAG360.ClientWS.processData process = new CAG360.ClientWS.processData();
                process.transInfo = transInfo;

                CAG360.ClientWS.processDataResponse resultProcessData = ws.processData(process);

                // ResponseCode is read from the returned XML and parsed as a short. A missing or
                // non-numeric code throws, and the outer catch reports it as a signing failure.
                short _responseProcess = short.Parse(Publib._getContent("ResponseCode", resultProcessData.@return.xmlData));
                string _messageProcess = Publib._getContent("ResponseMessage", resultProcessData.@return.xmlData);


                // Code 0 is the only success; any other code is reported with the service's
                // ResponseMessage.
                if (_responseProcess == 0)
                {
                    try
                    {
                        // The unsigned file is replaced by the returned bytes at the same path. If
                        // this step throws, _dataOutError is filled and an empty string is
                        // returned.
                        string _tmpPath = FilePathSigner + ".tmp";
                        System.IO.File.WriteAllBytes(_tmpPath, resultProcessData.@return.fileData);
                        System.IO.File.Delete(FilePathSigner);

                        System.IO.File.Move(_tmpPath, FilePathSigner);
                        contentFile = Files._getContentFile(FilePathSigner);
                    }
                    catch (Exception)
                    {
                        if (_dataOutError == null) _dataOutError = new vAPI.OutputData.dataOutError();
                        _dataOutError.code = "SIGN_SERVER";
                        _dataOutError.message = "Lỗi ký file hóa đơn";
                        return "";
                    }
                }
                else
                {
                    // The message box appears only when the caller asks for it; the error is
                    // recorded either way.
                    if (_isShowError)
                        Publib._showError(_messageProcess, "Thông báo lỗi");

                    if (_dataOutError == null) _dataOutError = new vAPI.OutputData.dataOutError();
                    _dataOutError.code = "SIGN_SERVER";
                    _dataOutError.message = _messageProcess;

                    return "";
                }
            }
            catch (Exception ex)
            {

                if (_dataOutError == null) _dataOutError = new vAPI.OutputData.dataOutError();
                _dataOutError.code = "SIGN_SERVER";
                // Unexpected exceptions keep no details: only a fixed message is stored.
                _dataOutError.message = "Lỗi ký file hóa đơn";

                return "";
            }
            return contentFile;
        }




        /// <summary>
        /// Returns the path of the revocation-record PDF written in _strSelectPath, or an empty
        /// string after showing the error. The same invoice clone is passed as both invoice
        /// arguments to the template filler.
        /// </summary>
        public static string createPdf(objSettings _objSettings, IXVILIA.LIB.Model.UnitModel _oUnitLogin, X509Certificate2 _cert, IXVILIA.LIB.Model.InvoiceModel _invClone, string _strSelectPath, IXVILIA.LIB.Model.FormReleaseModel _oFormReleaseModel, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel, List<IXVILIA.LIB.Model.CustomerModel> _lstCustomer, List<IXVILIA.LIB.Model.FormTypeModel> _lstFormType, List<IXVILIA.LIB.Model.FormReleaseModel> _lstFormRelease, string _specificCulture, bool isSignPdf)
        {

            try
            {
                string pathFilePdfExport = "";
                string MessageReturn = "";
                string _strPathExportTemplate = Publib.PathDataFilesTemplace + _fileMau;
                // The intermediate Word file has a fixed name, so two exports into the same folder
                // overwrite each other.
                string _strPathPdfExport = _strSelectPath + @"\Mau_bien_ban_thu_hoi_hoa_don_dien_tu.docx";
                vExcell._exportInvoiceAdjustToDoc(_objSettings, _oUnitLogin, _invClone, _invClone, _oFormReleaseModel, _oFormTypeModel, _lstCustomer, "", _strPathPdfExport, _strPathExportTemplate, _specificCulture, true, _lstFormType, _lstFormRelease);

                string pathMau = _strPathPdfExport;

                Aspose.Words.Document doc = new Aspose.Words.Document(pathMau);
                // Only the file extension changes; the folder part is kept as is.
                // For C:\out\Mau_bien_ban_thu_hoi_hoa_don_dien_tu.docx the PDF is
                // C:\out\Mau_bien_ban_thu_hoi_hoa_don_dien_tu.pdf.
                pathFilePdfExport = System.IO.Path.ChangeExtension(pathMau, ".pdf");
                doc.Save(pathFilePdfExport, Aspose.Words.SaveFormat.Pdf);

                // The Word file is only an intermediate step and is removed once the PDF exists.
                System.IO.File.Delete(pathMau);

                if (isSignPdf)
                {
                    // The signing step receives the PDF path; its returned content is written back
                    // only if no file exists at that path afterwards.
                    string ContentFile = AttachFileModel._createContentFileAttach(_objSettings, _oUnitLogin, _cert, _invClone, pathFilePdfExport, _oFormTypeModel, ref MessageReturn, true);

                    System.IO.FileInfo fi = new System.IO.FileInfo(pathFilePdfExport);
                    if (!fi.Exists) Files._exportFile(pathFilePdfExport, ContentFile);
                }

                return pathFilePdfExport;

            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return "";
            }
        }
    }
}
