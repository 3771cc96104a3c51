/*
 * Reads a catalogue of copy-cell entries from DM_COPY_CELL.xml under Publib.PathXMLDataList and
 * looks up single entries by CellName or CellCode. Both lookups reload and re-parse the whole file
 * on every call. They share one fallback rule: when nothing matches they return a fresh entry with
 * IsCopy and IsDelete set, and when any exception occurs they return a fresh entry with both flags
 * left false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


namespace IXVILIA.LIB.Library
{
    public class objCopyCell
    {
        public string Id { get; set; }
        public string CellName { get; set; }
        public string CellCode { get; set; }
        public Boolean IsDelete { get; set; }
        public Boolean IsCopy { get; set; }
        public string CellType { get; set; }
        public string ThuTuc { get; set; }
        public Boolean Select { get; set; }
        public Boolean IsStatus { get; set; }
        /// <summary>
        /// Strings start empty rather than null, and IsStatus starts true; IsDelete, IsCopy and
        /// Select keep their default false.
        /// </summary>
        public objCopyCell()
        {
            this.Id = string.Empty;
            this.CellName = string.Empty;
            this.CellCode = string.Empty;
            this.CellType = string.Empty;
            this.ThuTuc = string.Empty;
            this.IsStatus = true;
        }
        /// <summary>
        /// Throws if the file is missing or not well-formed, since only the two lookups below catch
        /// exceptions. Each element under root/data_list/row becomes one object, with obj handed to
        /// the mapper.
        /// </summary>
        public static List<objCopyCell> _loadDataByXML()
        {
            List<objCopyCell> _list = new List<objCopyCell>();
            objCopyCell obj = new objCopyCell();

            string pathFile = Publib.PathXMLDataList + "DM_COPY_CELL.xml";

            XmlDocument doc = new XmlDocument();
            doc.Load(pathFile);
            _list = Xml._createListObject<objCopyCell>(doc.InnerXml, obj, "root/data_list/row");
            return _list;
        }
        public static objCopyCell _getObjByName(string _cellName)
        {
            objCopyCell objRow = new objCopyCell();
            try
            {
                List<objCopyCell> _list = _loadDataByXML();
                objRow = _list.Where(p => p.CellName == _cellName).FirstOrDefault();
                if (objRow == null)
                {
                    objRow = new objCopyCell();
                    objRow.IsCopy = true;
                    objRow.IsDelete = true;
                }

            }
            catch { }
            return objRow;
        }
        public static objCopyCell _getObjByCode(string _cellCode)
        {
            objCopyCell objRow = new objCopyCell();
            try
            {
                List<objCopyCell> _list = _loadDataByXML();
                objRow = _list.Where(p => p.CellCode == _cellCode).FirstOrDefault();
                if (objRow == null)
                {
                    objRow = new objCopyCell();
                    objRow.IsCopy = true;
                    objRow.IsDelete = true;
                }

            }
            catch { }
            return objRow;
        }
    }
}
