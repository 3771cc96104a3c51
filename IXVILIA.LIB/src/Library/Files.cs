/*
 * Helpers here move invoice files between base64 text and disk, pack and unpack zip archives,
 * stamp a signer's picture and name into Excel and Word footers, and render one image as a
 * one-page PDF. Decoded invoices land in a dated temp folder built by _getPathTemptLogs, and
 * _deleteFileTempt later removes those folders once they are twenty days old. The image-to-PDF
 * path re-encodes oversized images through _reduceLengthFile and _getEncoderInfo, then fits them
 * to the page with _calculateImageSize. The static fields hold the thresholds that _getDriveName
 * and _convertFileFromImageToPdf read.
 */
using Aspose.Cells;
using Aspose.Words;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Words.Drawing;
using IXVILIA.LIB.Model;
using System.Management;

namespace IXVILIA.LIB.Library
{
    //chia sẻ thư viện
    public static class Files
    {
        #region ATTRIBUTE
        /// <summary>
        /// Minimum number of free bytes a drive must report through DriveInfo.TotalFreeSpace before
        /// _getDriveName will choose it.
        /// </summary>
        public static long _totalFreeSpaceMin = 6000000000;
        /// <summary>
        /// Image files larger than this many bytes are re-encoded at ReduceQualityFileImage before
        /// _convertFileFromImageToPdf places them in a PDF.
        /// </summary>
        public static long MaxLengthFileImage = 524288;//set kích thước mặc định 208*280 * 6= 374.400 và 559 * 361 * 3=605.337
        /// <summary>
        /// Encoder quality passed to _reduceLengthFile; it must stay within 0 to 100 or that method
        /// throws.
        /// </summary>
        public static int ReduceQualityFileImage = 10;
        #endregion
        /// <summary>
        /// Root of the drive holding the system directory, such as "C:\"; _getDriveName both skips
        /// this drive and falls back to it.
        /// </summary>
        public static string DriveWhereWindowsIsInstalled
        {
            get { return Path.GetPathRoot(Environment.SystemDirectory); }
        }
        /// <summary>
        /// Ghi file hóa đơn từ nội dung base64
        /// </summary>
        /// <param name="contentFile"></param>
        /// <param name="fileExtension"></param>
        /// <param name="_date"></param>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static string _exportFileInvoice(string contentFile, string fileExtension, DateTime _date, InvoiceModel _obj)
        {
            string FullFileName = "";
            // An empty base64 string writes nothing and returns an empty path, so callers can test
            // for "" before opening the file.
            if (contentFile.Length == 0)
            {
                return "";
            }
            else
            {
                // With an empty third argument the folder is Publib.PathDataFilesTempt, then the
                // day's dd-MM-yyyy folder, then "viewFileInvoice", and any missing part is
                // created.
                string _pathFile = _getPathTemptLogs(_date, "viewFileInvoice", "");
                FullFileName = _pathFile + "\\" + InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER) + "." + fileExtension;
                // If a file of that name already exists, a GUID is appended after the processed
                // invoice number, so the existing file is left untouched and every call writes a
                // distinct file.
                if (File.Exists(FullFileName))
                {
                    //tạo ra file mới
                    FullFileName = FullFileName.Replace(InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER), InvoiceModel._replaceSoHoaDon(_obj.C_INVOICE_NUMBER) + "_" + Guid.NewGuid().ToString());
                }

                Byte[] bytes = Convert.FromBase64String(contentFile);
                // FileMode.Append creates the file when it is absent, and the name check above
                // makes it new here, so the decoded bytes are its whole content.
                FileStream stream = new FileStream(FullFileName, System.IO.FileMode.Append);
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();

                return FullFileName;
            }
        }
        #region ZIP + UNFILES
        /// <summary>
        /// Zips a single file into a new archive named after sPathFileSave plus a timestamp suffix.
        /// </summary>
        public static void _addFileToZip(string sPathFileName, string sPathFileSave)
        {

            using (ZipFile zip = new ZipFile())
            {
                // The empty directory argument stores the entry at the archive root rather than
                // under its folder path on disk.
                zip.AddFile(sPathFileName, "");
                // The suffix is the year, day and month, then an underscore and the time down to
                // milliseconds, so calls made in different milliseconds produce different archive
                // names; ".zip" is added after it.
                sPathFileSave = sPathFileSave + "_" + DateTime.Now.ToString("yyyyddMM_HHmmssfff");
                zip.Save(sPathFileSave + ".zip");
            }
        }
        /// <summary>
        /// _pdf: Sẻ nén 2 file có định dạng từ gg,zip,rar,7zip .. sẻ k nén đc
        /// </summary>
        /// <param name="sPathFileName1"></param>
        /// <param name="sPathFileName2"></param>
        /// <param name="sPathFileSave"></param>
        public static void _addFileToZip(string sPathFileName1, string sPathFileName2, string sPathFileSave)
        {
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(sPathFileName1, "");
                zip.AddFile(sPathFileName2, "");
                // Zip64 extensions are written only when sizes or entry counts need them, so
                // ordinary archives stay in the classic format.
                zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                zip.Save(sPathFileSave + ".zip");
            }
        }
        #endregion

        /// <summary>
        /// thêm hình ảnh, tên người ký vào phần cuối file Excel
        /// </summary>
        /// <param name="input">đường dẫn file Excel đầu vào</param>
        /// <param name="output">đường dẫn file Excel đầu ra</param>
        /// <param name="image">đường dẫn hình ảnh</param>
        /// <param name="signname">tên người ký</param>
        public static void _addImageToFooterExcel(string input, string output, string image, string signname)
        {
            // The workbook at input is only read; the stamped copy is written to output.
            Workbook workbook = new Workbook(input);

            //Load the Image for inserting
            string Path = image;
            // The whole picture is read into one byte array, and the same bytes are attached to
            // every worksheet.
            FileStream fstream = new FileStream(Path, System.IO.FileMode.Open, FileAccess.Read);
            byte[] ImageBytes = new byte[fstream.Length];
            long Length = fstream.Read(ImageBytes, 0, (int)fstream.Length);

            //Access first worksheet in the Excel file
            Worksheet worksheet = workbook.Worksheets[0];

            //Insert the image to all the worksheets of the work-book in the right footer
            for (int i = 0; i < workbook.Worksheets.Count; i++)
            {
                //Access the PageSetup
                Aspose.Cells.PageSetup setup = workbook.Worksheets[i].PageSetup;

                //Insert text string in the right footer
                setup.SetFooter(2, "&G&\"Times New Roman\"&6 " + signname);

                //Insert the image to the right footer
                setup.SetFooterPicture(2, ImageBytes);
            }

            //Save the output file
            workbook.Save(output);

        }

        /// <summary>
        /// thêm hình ảnh, tên người ký vào phần cuối file Word
        /// </summary>
        /// <param name="input">đường dẫn file Word đầu vào</param>
        /// <param name="output">đường dẫn file Word đầu ra</param>
        /// <param name="image">đường dẫn hình ảnh</param>
        /// <param name="signname">tên người ký</param>
        public static void _addImageToFooterWord(string input, string output, string image, string signname)
        {
            Aspose.Words.Document doc = new Aspose.Words.Document(input);

            //xóa các header và footer mặc định
            foreach (Aspose.Words.Section section in doc)
            {
                try
                {
                    section.HeadersFooters.RemoveAt(0);//xóa header
                    HeaderFooter _footer = section.HeadersFooters[Aspose.Words.HeaderFooterType.FooterPrimary];
                    if (_footer != null) _footer.Remove();
                }
                catch
                {
                }
            }

            //Load the Image for inserting
            string Path = image;
            // The picture is read once and reused for both the first-page footer and the primary
            // footer below.
            FileStream fstream = new FileStream(Path, System.IO.FileMode.Open, FileAccess.Read);
            byte[] ImageBytes = new byte[fstream.Length];
            long Length = fstream.Read(ImageBytes, 0, (int)fstream.Length);

            //thêm footer cho trang đầu tiên
            DocumentBuilder builder = new DocumentBuilder(doc);
            // A new DocumentBuilder starts in the document's first section, so the page setup
            // change and both footers written below belong to that section.
            Aspose.Words.Section currentSection = builder.CurrentSection;
            Aspose.Words.PageSetup pageSetup = currentSection.PageSetup;
            // A different first page makes page one show FooterFirst while the following pages
            // show FooterPrimary; both get the same picture and name.
            pageSetup.DifferentFirstPageHeaderFooter = true;
            pageSetup.HeaderDistance = 20;
            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.FooterFirst);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            // The picture is 40 by 27 points, placed 10 points from the right-margin anchor with
            // no vertical offset from the margin, and has no text wrapping, so it floats over the
            // footer text.
            builder.InsertImage(ImageBytes, Aspose.Words.Drawing.RelativeHorizontalPosition.RightMargin, 10, Aspose.Words.Drawing.RelativeVerticalPosition.Margin, 0, 40, 27, Aspose.Words.Drawing.WrapType.None);
            // Font settings affect only text written after them, so the name comes out in 6-point
            // bold Times New Roman.
            builder.Font.Name = "Times New Roman";
            builder.Font.Bold = true;
            builder.Font.Size = 6;
            builder.Write(signname);

            //thêm footer cho tất cả các trang
            pageSetup.HeaderDistance = 20;
            // Writes the same picture and name into the primary footer shown on every page after
            // the first.
            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.FooterPrimary);
            builder.InsertImage(ImageBytes, Aspose.Words.Drawing.RelativeHorizontalPosition.RightMargin, 10, Aspose.Words.Drawing.RelativeVerticalPosition.Margin, 0, 40, 27, Aspose.Words.Drawing.WrapType.None);
            builder.ParagraphFormat.Alignment = ParagraphAlignment.Right;
            builder.Font.Name = "Times New Roman";
            builder.Font.Bold = true;
            builder.Font.Size = 6;
            builder.Write(signname);

            builder.MoveToHeaderFooter(Aspose.Words.HeaderFooterType.FooterPrimary);

            //Save the output file 
            doc.Save(output);
        }

        /// <summary>
        /// giải nén file
        /// </summary>
        /// <param name="file">đường dẫn file nén</param>
        /// <param name="unZipTo">đường dẫn thư mục cần giải nén đến</param>
        public static bool _unFileZip(string file, String unZipTo)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(file))
                {
                    // Existing files at the target are overwritten without prompting, and folders
                    // stored in the archive are recreated under unZipTo.
                    zip.ExtractAll(unZipTo, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing or damaged archive, is shown to the user through
                // Publib._showError and reported as false, so callers need no try block.
                Publib._showError(ex);

                return false;
            }
            return true;
        }
        #region DELETE FILE
        /// <summary>
        /// xóa tất cả file trong thư mục
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static void _deleteAllFileByPath(string sPath)
        {
            // Only files directly inside sPath are deleted; subfolders and their contents stay. A
            // missing folder makes GetFiles throw, and that exception reaches the caller.
            DirectoryInfo dir = new DirectoryInfo(sPath);
            FileInfo[] files = dir.GetFiles();
            List<FileInfo> _obj = new List<FileInfo>(files);
            if (_obj != null && _obj.Count > 0)
            {
                foreach (FileInfo item in _obj)
                {
                    try
                    {
                        System.IO.File.Delete(item.FullName);
                    }
                    catch
                    {
                        try
                        {
                            // A file that fails to delete is retried once after its read-only flag
                            // is cleared; if that also fails, the file is left in place without
                            // any error.
                            _removeReadonlyFile(item.FullName);
                            System.IO.File.Delete(item.FullName);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// lấy danh sách file trong folder
        /// </summary>
        /// <param name="sPath"></param>
        public static List<FileInfo> _getAllFileByPath(string sPath)
        {
            // A missing folder yields an empty list instead of an exception, and only top-level
            // files are listed.
            DirectoryInfo dir = new DirectoryInfo(sPath);
            List<FileInfo> _obj = new List<FileInfo>();
            if (dir.Exists)
            {
                FileInfo[] files = dir.GetFiles();
                _obj = new List<FileInfo>(files);
            }
            return _obj;
        }
        /// <summary>
        /// remove thuộc tính readonly file
        /// </summary>
        /// <param name="sPath"></param>
        public static void _removeReadonlyFile(string sPath)
        {
            try
            {
                FileAttributes attributes = File.GetAttributes(sPath);
                // Only a set ReadOnly bit is cleared, and every other attribute bit is kept;
                // errors such as a missing file are swallowed by the outer catch.
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attributes = _removeAttribute(attributes, FileAttributes.ReadOnly);
                    File.SetAttributes(sPath, attributes);
                }
            }
            catch
            {
            }
        }
        private static FileAttributes _removeAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // The complement mask keeps every other bit: ReadOnly | Archive with ReadOnly removed
            // leaves Archive.
            return attributes & ~attributesToRemove;
        }
        /// <summary>
        /// xóa file sau 20 ngày
        /// </summary>
        public static void _deleteFileTempt()
        {
            //xóa thư mục tạm đã tạo quá 20 ngày
            DateTime dNow = DateTime.Now;
            // Walks the subfolders of Publib.PathDataFilesTempt, which are the dd-MM-yyyy folders
            // _getPathTemptLogs creates when it is given no base path. Loose files in that root
            // are not touched.
            DirectoryInfo dir = new DirectoryInfo(Publib.PathDataFilesTempt);
            DirectoryInfo[] files = dir.GetDirectories();
            foreach (DirectoryInfo item in files)
            {
                // A folder that cannot be deleted, for example because a file in it is open, is
                // skipped, and the remaining folders are still processed.
                try
                {
                    DateTime _createdDate = item.CreationTime;
                    // A folder is removed once 20 days have passed since it was created. One
                    // created 21 days ago has a limit in the past and is deleted; one created 19
                    // days ago is kept.
                    DateTime _newdate = _createdDate.AddDays(20);
                    if (_newdate <= dNow)
                        Directory.Delete(item.FullName, true);
                }
                catch { }
            }
        }
        #endregion
        /// <summary>
        /// đọc nội dung file và chuyển sang dạng string
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        public static string _getContentFile(string sFile)
        {
            // Reads the whole file into memory and returns it as base64; _exportFile and
            // _exportFileInvoice turn such text back into a file.
            byte[] bytes = File.ReadAllBytes(sFile);
            return Convert.ToBase64String(bytes);
        }
        public static string _exportFile(string FileName, string contentFile)
        {
            FileInfo _file = new FileInfo(FileName);
            // Creates any missing parent folders so that a file can be written to any FileName
            // path.
            if (!Directory.Exists(_file.DirectoryName)) Directory.CreateDirectory(_file.DirectoryName);
            FileStream stream;
            Byte[] bytes = Convert.FromBase64String(contentFile);
            // FileMode.Append extends an existing file at FileName with these bytes instead of
            // replacing it, so only a path that does not exist yet yields an exact copy of the
            // content.
            stream = new FileStream(FileName, System.IO.FileMode.Append);
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            return FileName;
        }

        /// <summary>
        /// kiểm tra xem dạng file chọn có đúng định dạng hình ảnh k
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="FileInfo"></param>
        /// <param name="sMimeType"></param>
        /// <returns></returns>
        public static bool _checkImageExtension(string fileName, string[] FileInfo, ref string sMimeType)
        {
            // Only the file name is lower-cased, so entries in FileInfo must be lower-case to
            // match; ".PNG" would never match "photo.png".
            fileName = fileName.ToLower();
            bool isImage = false;// default is a wrong image
            for (int i = 0; i < FileInfo.Length; i++)
            {
                // Empty entries are skipped, because every name ends with an empty string and
                // would otherwise always match.
                if (FileInfo[i].Length > 0)
                {
                    if (fileName.EndsWith(FileInfo[i]))
                    {
                        isImage = true;
                        // The first matching entry wins and its dots are dropped, so ".jpg" sets
                        // sMimeType to "jpg", the bare form _getEncoderInfo compares against codec
                        // extensions. Without a match, sMimeType keeps its incoming value.
                        sMimeType = FileInfo[i].Replace(".", "");
                        break;
                    }
                }
            }
            return isImage;
        }
        #region "COPY FILE" hàm copy file trong lập nhau có check sub folder hay k.
        public static void _resizePdf(string _fullPathFileName)
        {
        }

        /// <summary>
        /// Hàm copy file trong 2 thư mục
        /// </summary>
        /// <param name="sourceDirName">Thư mục nguồn</param>
        /// <param name="destDirName">Thư mục đích cần copy đến</param>
        /// <param name="copySubDirs">Copy cả thư mục con bên trong hay không</param>
        public static void _directoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Lấy thông tin thư mục nguồn
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            // Nếu thư mục nguồn không tồn tại: return lỗi
            if (!dir.Exists)
            {
                // A missing source throws before anything is created at the destination.
                throw new DirectoryNotFoundException(
                    "Thư mục nguồn không tồn tại hoặc không thể được tìm thấy: "
                    + sourceDirName);
            }
            // Lấy các thư mục con bên trong
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Kiểm tra thư mục đích đã tồn tại chưa
            // Nếu chưa tồn tại thì tạo thư mục đích
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Lấy các file trong thư mục nguồn
            // Nếu thư mục đích đã tồn tại các file đó thì tự động ghi đè (true)
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // The true flag replaces destination files that have the same name.
                file.CopyTo(temppath, true);
            }

            // Nếu copy cả các thư mục và file bên trong thì thực hiện đệ quy
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Each subfolder is copied by recursion into a folder of the same name under
                    // the destination. Passing copySubDirs down copies the whole tree.
                    _directoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        #endregion

        /// <summary>
        /// Creates and returns the folder base\dd-MM-yyyy\_method. The base is _pathDataFilesTempt,
        /// or Publib.PathDataFilesTempt when that argument is blank. A null dte means today.
        /// </summary>
        public static string _getPathTemptLogs(DateTime? dte, string _method, string _pathDataFilesTempt)
        {
            string sPathDocs = "";
            DateTime _date = DateTime.Now;
            try
            {
                _date = dte != null ? Convert.ToDateTime(dte) : DateTime.Now;
            }
            catch
            {
                _date = DateTime.Now;
            }
            try
            {
                string timeNow = _date.ToString("ddMMyyyy HHmmss");
                // The base is joined to the day folder without a separator, so a non-empty
                // _pathDataFilesTempt must end in a backslash: "D:\tmp\" gives
                // "D:\tmp\dd-MM-yyyy".
                string sDirRoot = _pathDataFilesTempt + _date.ToString("dd-MM-yyyy");
                if (vString._getValueToString(_pathDataFilesTempt) == "")
                {
                    sDirRoot = Publib.PathDataFilesTempt + _date.ToString("dd-MM-yyyy");
                }
                string sDirNew = sDirRoot + "\\" + _method;
                if (!Directory.Exists(sDirRoot)) Directory.CreateDirectory(sDirRoot);
                if (!Directory.Exists(sDirNew)) Directory.CreateDirectory(sDirNew);
                sPathDocs = sDirNew;
            }
            catch
            {
                // Any failure while creating the folders returns an empty string instead of
                // throwing, and _exportFileInvoice builds its file path from whatever comes back.
                sPathDocs = "";
            }
            return sPathDocs;
        }
        /// <summary>
        /// driveDefault is a list of drive names to exclude, each wrapped in semicolons, such as
        /// ";D:\;E:\;". The result is the first drive in GetDrives order that passes every check,
        /// or the system drive when none does.
        /// </summary>
        public static string _getDriveName(string driveDefault)
        {
            string driveName = "";
            string driveWindows = DriveWhereWindowsIsInstalled;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // IsReady is tested first so the short-circuit never reads TotalFreeSpace on a
                // drive that is not ready, such as an empty card reader.
                if (drive.IsReady == true
                    && drive.TotalFreeSpace > _totalFreeSpaceMin
                    && drive.Name != driveWindows
                    && !driveDefault.Contains(";" + drive.Name + ";"))
                {
                    driveName = drive.Name;
                    break;
                }
            }
            if (driveName == "") driveName = driveWindows;
            return driveName;
        }

        /// <summary>
        /// Renders the PDF's first page through pdfium (Docnet.Core, at twice its size in points)
        /// on white into a PNG in the system temp folder and returns that file's path. The path is
        /// built with Path.Combine: GDI+ saves and loads it natively, where backslashes are no
        /// separators on Mono.
        /// </summary>
        public static string _Pdf2Image(string _pathFileName)
        {
            string _imagePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            using (var docReader = Docnet.Core.DocLib.Instance.GetDocReader(_pathFileName, new Docnet.Core.Models.PageDimensions(2d)))
            using (var pageReader = docReader.GetPageReader(0))
            {
                int width = pageReader.GetPageWidth(), height = pageReader.GetPageHeight();
                byte[] bgra = pageReader.GetImage();
                using (Bitmap page = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                using (Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb))
                {
                    BitmapData data = page.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    System.Runtime.InteropServices.Marshal.Copy(bgra, 0, data.Scan0, bgra.Length);
                    page.UnlockBits(data);
                    using (Graphics g = Graphics.FromImage(image))
                    {
                        g.Clear(Color.White);
                        g.DrawImage(page, 0, 0, width, height);
                    }
                    image.Save(_imagePath, ImageFormat.Png);
                }
            }
            return _imagePath;
        }

        #region merge PDFs
        public static void MergePDFs(string targetPath, params string[] pdfs)
        {
        }
        #endregion

        /// <summary>
        /// Returns true when the file cannot be opened, whether it is in use, missing or
        /// inaccessible. When it returns false, the file stays open in fstream and the caller must
        /// close it.
        /// </summary>
        public static bool _isOpenFile(string sPathFile, ref FileStream fstream)
        {
            try
            {
                // This overload opens the file for reading and writing, so a file another process
                // holds for writing fails here and is reported as open.
                fstream = new FileStream(sPathFile, System.IO.FileMode.Open);
                return false;
            }
            catch { return true; }
        }

        public static string _copyFile(string _fileName, string _fileCopyName)
        {
            try
            {
                FileInfo _file = new FileInfo(_fileName);
                // An existing file at _fileCopyName is overwritten; any failure returns an empty
                // string instead of the path.
                _file.CopyTo(_fileCopyName, true);
                return _fileCopyName;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Tìm kiếm các file theo định dạng
        /// </summary>
        /// <param name="sDir"></param>
        /// <param name="extention"></param>
        /// <returns></returns>
        public static List<FilesModel> DirSearch(string sDir, string extention)
        {
            List<FilesModel> _objlst = new List<FilesModel>();
            try
            {
                string[] array = System.IO.Directory.GetFiles(sDir);
                //get file
                foreach (string f in Directory.GetFiles(sDir))
                {
                    FileInfo _file = new FileInfo(f);
                    // extention may list several extensions separated by semicolons, such as
                    // ".xml;.pdf". Wrapping both sides in semicolons makes the match exact and
                    // case-insensitive, so ".xm" never matches ".xml".
                    if (_file != null && (";" + extention.ToLower() + ";").Contains(";" + _file.Extension.ToLower() + ";"))
                    {
                        DirectoryInfo _fileF = new DirectoryInfo(sDir);
                        // code joins the folder name and file name, which tells apart files with
                        // the same name found in different folders.
                        FilesModel _model = new FilesModel()
                        {
                            code = _fileF.Name + "_" + _file.Name,
                            name = _file.Name.Replace(extention, ""),
                            path = f,
                            folder_name = _fileF.Name,
                        };

                        _objlst.Add(_model);
                    }
                }
                //get Directory
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    // Subfolders are searched by recursion and their results are appended after
                    // this folder's files.
                    _objlst.AddRange(DirSearch(d, extention));
                }
            }
            catch { }
            // Any exception, such as an unreadable folder, ends the search at that level and
            // returns what was gathered so far, including results already merged from deeper
            // folders.
            return _objlst;
        }
        /// <summary>
        /// Tìm kiếm các file theo định dạng
        /// </summary>
        /// <param name="sDir"></param>
        /// <param name="extention"></param>
        /// <returns></returns>
        public static List<FilesModel> DirSearch(string sDir, string extention, string _computerFolder)
        {
            List<FilesModel> _objlst = new List<FilesModel>();
            try
            {
                //get file
                foreach (string f in Directory.GetFiles(sDir))
                {
                    FileInfo _file = new FileInfo(f);
                    // Uses the same semicolon-wrapped, case-insensitive extension match as the
                    // two-argument search.
                    if (_file != null && (";" + extention.ToLower() + ";").Contains(";" + _file.Extension.ToLower() + ";"))
                    {
                        DirectoryInfo _fileF = new DirectoryInfo(sDir);
                        FilesModel _model = new FilesModel()
                        {
                            code = _file.Name.Replace(extention, ""),
                            name = _file.Name,
                            path = f,
                            folder_name = _fileF.Name,
                        };
                        _objlst.Add(_model);
                        //COPY FILE XML BACKUP TO FOLDER COMPUTER
                        if (_computerFolder != "")
                        {
                            //lưu file backup ở folder _compute.
                            if (File.Exists(_computerFolder + "start.txt"))
                            {
                                // The backup folder mirrors the source folder under
                                // _computerFolder with the colon removed: f "D:\data\a.xml" and
                                // _computerFolder "E:\bk\" give "E:\bk\D\data\". _computerFolder
                                // must therefore end with a separator.
                                string _path = _computerFolder + f.Replace(":", "").Replace(_file.Name, "");
                                // Backup paths of 248 characters or more are skipped, which stays
                                // under the .NET Framework's folder path limit.
                                if (_path.Length < 248)
                                {
                                    // A marker file "dang copy file <name>.txt" exists while the
                                    // copy runs and is deleted only after the copy succeeds, so a
                                    // leftover marker points to a copy that failed.
                                    string _fileChecking = _computerFolder + "dang copy file " + _file.Name + ".txt";
                                    File.WriteAllText(_fileChecking, "");

                                    if (!Directory.Exists(_path))
                                    {
                                        Directory.CreateDirectory(_path);
                                    }
                                    try
                                    {
                                        File.Copy(f, _path + _file.Name, true);
                                        File.Delete(_fileChecking);
                                    }
                                    catch { }
                                }
                            }
                            else
                            {
                                // Without start.txt in _computerFolder, the file loop stops at the
                                // first matching file. That file is listed but not copied, later
                                // files in this folder are neither listed nor copied, and
                                // subfolders are still searched.
                                break;//k còn file chạy + dừng _thread
                            }
                        }
                    }
                }
                //get Directory
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    _objlst.AddRange(DirSearch(d, extention, _computerFolder));
                }
            }
            catch (Exception ex)
            {
                // Exceptions end the search at this level, and the list gathered so far is
                // returned.
                string _s = ex.ToString();
            }
            return _objlst;
        }
        /// <summary>
        /// convert file hình ảnh thành định dạng file PDF
        /// </summary>
        /// <param name="input">Hình ảnh đầu vào</param>
        /// <param name="output">File pdf đầu ra</param>
        /// <returns></returns>
        public static bool _convertFileFromImageToPdf(string input, ref Stream output, string sMimeType)
        {
            try
            {
                bool isSuccess = false;
                long len = new FileInfo(input).Length;
                Image img = null;
                // Files over MaxLengthFileImage bytes are re-encoded at ReduceQualityFileImage
                // quality into a temp file under Publib.PathFileTempt, and that smaller copy is
                // used; smaller files are loaded as they are.
                if (len > MaxLengthFileImage)//1024 * 512
                {
                    Image temp = Image.FromFile(input);
                    string _imagePath = Publib.PathFileTempt + Guid.NewGuid().ToString() + "." + sMimeType;
                    // sMimeType both chooses the encoder and gives the temp file its extension.
                    _reduceLengthFile(_imagePath, temp, sMimeType, ReduceQualityFileImage);
                    img = Image.FromFile(_imagePath);
                    try
                    {
                        // A failure to delete the temp file is ignored, and the loaded image is
                        // used either way.
                        File.Delete(_imagePath);
                    }
                    catch { }
                }
                else
                    img = Image.FromFile(input);

                // A new blank Aspose document, with its default page size and margins, serves as
                // the single PDF page.
                Aspose.Words.Document doc = new Aspose.Words.Document();
                DocumentBuilder builder = new DocumentBuilder(doc);


                //chỉnh kích thước hình ảnh đưa vào file PDF
                double targetHeight;
                double targetWidth;
                _calculateImageSize(builder, img, out targetHeight, out targetWidth);

                //thêm hình ảnh vào file PDF
                Shape _shape = builder.InsertImage(img, targetWidth + 50, targetHeight + 50);
                _shape.WrapType = Aspose.Words.Drawing.WrapType.None;
                _shape.BehindText = true;

                // The PDF is written into the stream the caller passed in; any exception up to
                // this point is shown to the user and returns false.
                doc.Save(output, Aspose.Words.SaveFormat.Pdf);

                img.Dispose();
                isSuccess = true;
                return isSuccess;
            }
            catch (Exception ex)
            {
                Publib._showError(ex);
                return false;
            }
        }


        /// <summary>
        /// giải pháp giảm kích thước hình ảnh, Hoặc có thể giảm kiểu FileInfo ở phần input
        /// </summary>
        /// <param name="path"></param>
        /// <param name="img"></param>
        /// <param name="quality"></param>
        public static void _reduceLengthFile(string path, Image img, string sMimeType, int quality)
        {
            // Quality outside 0 to 100 is rejected before any encoder is looked up.
            if (quality < 0 || quality > 100)
                throw new ArgumentOutOfRangeException("quality must be between 0 and 100.");

            // Encoder parameter for image quality
            EncoderParameter qualityParam =
                new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            // Jpeg image codec
            ImageCodecInfo jpegCodec = _getEncoderInfo(sMimeType);

            EncoderParameters encoderParams = new EncoderParameters(1);
            encoderParams.Param[0] = qualityParam;
            // Writes the image to path with the chosen codec and the single quality parameter.
            img.Save(path, jpegCodec, encoderParams);
        }
        private static ImageCodecInfo _getEncoderInfo(string mimeType)
        {
            // The type is upper-cased and searched for in each codec's FilenameExtension list,
            // such as "*.JPG;*.JPEG;*.JPE;*.JFIF", so "jpg" selects the JPEG encoder. The first
            // match wins, and null is returned when nothing matches.
            mimeType = mimeType.ToUpper();
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
                if (encoders[j].FilenameExtension.ToUpper().Contains(mimeType))
                    return encoders[j];
            return null;
        }

        /// <summary>
        /// Tính toán kích thước hình ảnh phù hợp
        /// </summary>
        /// <param name="builder">Document bulder</param>
        /// <param name="img">hình ảnh cần tính toán</param>
        /// <param name="targetHeight">kích thước cao</param>
        /// <param name="targetWidth">kích thước rộng</param>
        public static void _calculateImageSize(Aspose.Words.DocumentBuilder builder, Image img, out double targetHeight, out double targetWidth)
        {
            // The space available for the image is the page size minus the margins, in points.
            Aspose.Words.PageSetup setup = builder.CurrentSection.PageSetup;
            targetHeight = setup.PageHeight
               - setup.TopMargin
               - setup.BottomMargin;
            targetWidth = setup.PageWidth
                - setup.LeftMargin
                - setup.RightMargin;
            double heightInPoint = Aspose.Words.ConvertUtil.PixelToPoint(img.Height);
            double widthInPoint = Aspose.Words.ConvertUtil.PixelToPoint(img.Width);
            // An image that fits in both directions keeps its natural size in points and is never
            // enlarged.
            if (heightInPoint < targetHeight && widthInPoint < targetWidth)
            {
                targetHeight = heightInPoint;
                targetWidth = widthInPoint;
            }
            else
            {
                // Otherwise the direction that overflows more keeps the full available length, and
                // the other shrinks by the ratio of the factors to keep the shape. For a 450 by
                // 700 area and a 900 by 700 image the factors are 2 and 1, so the width stays 450
                // and the height becomes 350, the same 9:7 shape.
                double widthFactor = widthInPoint / targetWidth;
                double heightFactor = heightInPoint / targetHeight;
                if (widthFactor > heightFactor)
                    targetHeight = targetHeight * (heightFactor / widthFactor);
                else
                    targetWidth = targetWidth * (widthFactor / heightFactor);
            }
        }
    }

    /// <summary>
    /// Model file
    /// </summary>
    public class FilesModel
    {
        /// <summary>
        /// Số thứ tự
        /// </summary>
        public int stt { get; set; }

        /// <summary>
        /// Lựa chọn
        /// </summary>
        public bool Select { get; set; }

        /// <summary>
        /// Mã file cần convert
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Tên file cần convert
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Đường dẫn file
        /// </summary>
        public string path { get; set; }

        /// <summary>
        /// Tên folder chứa file
        /// </summary>
        public string folder_name { get; set; }

        /// <summary>
        /// Biến trả về kết quả
        /// </summary>
        public string base64_content { get; set; }
        /// <summary>
        /// nội dung đc mã hóa
        /// </summary>
        public string content { get; set; }

    }
}
