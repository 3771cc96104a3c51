/*
 * Provides a generic code-and-name item for selection lists, with a derived display text and a
 * static builder for the fixed purchase goods and services groups. objGennerateSelectBoxGoods adds
 * nothing and only gives a separate type of the same shape.
 */
using System;
using System.Collections.Generic;
using IXVILIA.LIB.Library;

namespace IXVILIA.LIB.Category
{
    public class objGennerateSelectBox
    {
        /// <summary>
        /// CHỈ SỬ DỤNG KHI NGƯỜI DÙNG KÊU TÍCK CHỌN
        /// </summary>
        public bool Select { get; set; }

        public string C_CODE { get; set; }
        public string C_NAME { get; set; }

        /// <summary>
        /// Built on each read and never stored; each part goes through vString._getValueToString
        /// first. For example, C_CODE "NHOM1" and C_NAME "ABC" give "NHOM1 : ABC".
        /// </summary>
        public string C_NAME_DISPLAY
        {
            get
            {
                return vString._getValueToString(C_CODE) + " : " + vString._getValueToString(C_NAME);
            }
        }

        public string C_TYPE { get; set; }
        public string C_NOTE { get; set; }
        public int C_ORDER { get; set; }
        public string C_STATUS { get; set; }
        public string C_GROUP { get; set; }
        public string C_PARENT_ID { get; set; }
        public string C_ID { get; set; }
        public string C_ROLES { get; set; }

        /// <summary>
        /// Load Dữ liệu HHDV mua vào
        /// </summary>
        /// <returns></returns>
        public static List<objGennerateSelectBox> _loadNhomHHDVMuaVao()
        {
            List<objGennerateSelectBox> lstGroups = new List<objGennerateSelectBox>();
            try
            {
                // Items are added in order from NHOM1 to NHOM4 with only code and name set, so
                // C_ORDER stays 0 and Select stays false.
                lstGroups.Add(new objGennerateSelectBox() { C_CODE = "NHOM1", C_NAME = "HHDV dùng riêng cho SXKD chịu thuế và không kê khai nộp thuế GTGT đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                lstGroups.Add(new objGennerateSelectBox() { C_CODE = "NHOM2", C_NAME = "HHDV dùng chung cho SXKD chịu thuế và không chịu thuế đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                lstGroups.Add(new objGennerateSelectBox() { C_CODE = "NHOM3", C_NAME = "HHDV dùng cho dự án đầu tư đủ điều kiện khấu trừ thuế GTGT đầu vào" });
                lstGroups.Add(new objGennerateSelectBox() { C_CODE = "NHOM4", C_NAME = "HHDV không đủ điều kiện khấu trừ hoặc không phải tổng hợp lên tờ khai 01/GTKT" });
            }
            catch (Exception ex)
            {
                // On an error the message is shown and the items added so far are returned.
                IXVILIA.LIB.Library.Publib._showError(ex);
                return lstGroups;
            }

            return lstGroups;
        }
    }

    /// <summary>
    /// Mục đích để thiết kế lớp reload không ảnh hưởng lên sever
    /// </summary>
    public class objGennerateSelectBoxGoods : objGennerateSelectBox
    {
    }
}
