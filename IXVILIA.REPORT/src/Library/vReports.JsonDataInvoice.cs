/*
 * Turns one invoice record, its goods lines and its form settings into a single JSON string. The
 * static method checks the goods list, derives a status code from the invoice's status text, then
 * serializes one anonymous object. Its template section comes from the form settings, its seller,
 * invoice and customer sections come from the invoice record and the first goods line, and its
 * order array maps every goods line. An empty list or any failure yields an empty string instead
 * of an exception.
 */
using System;
using System.Linq;
using iTextSharp.text.pdf;
using IXVILIA.LIB.Library;
namespace IXVILIA.REPORT.Library
{
	public partial class vReports
	{
		

		/// <summary>
		/// Callers get either complete JSON or an empty string, never null and never a thrown
		/// exception.
		/// </summary>
		public static string _createJsonDataInvoice(Hoadon _oHD, System.Collections.Generic.List<objGoodsRelateInvoice> _lstSp, IXVILIA.LIB.Model.FormTypeModel _oFormTypeModel)
		{

			// The try also covers serialization, so faults raised while the lazy order query is
			// enumerated are caught here too.
			try
			{
				
				// A null list and an empty list take the same path and both return an empty
				// string.
				if (_lstSp != null && _lstSp.Count > 0)
				{
					// Invoice-level totals, tax split, discount total and amount in words are read
					// only from this first line, so callers must put those values on the first
					// element.
					var _oItem = _lstSp[0];
					// kieu hoa don
					string _strLoaiHD = "";
					// The comparisons are exact and case-sensitive. Any other status text leaves
					// process_invoice as an empty string.
					if (_oHD.TRANG_THAI_HOA_DON_TEMPT == "Hóa đơn xóa bỏ")
						_strLoaiHD = "HD_XOA";
					else if (_oHD.TRANG_THAI_HOA_DON_TEMPT == "Hóa đơn bị thay thế")
						_strLoaiHD = "HD_BI_THAY_THE";

					// The payload holds a data object with one template section and an item array
					// of exactly one element. The template's content is always empty and its other
					// numeric flags are fixed, apart from the two converted from the form
					// settings.
					var _strJsonDataInvoice = Newtonsoft.Json.JsonConvert.SerializeObject(new
					{
						data = new
						{
							template = new
							{
								content = "",
								number_form = _oFormTypeModel.C_NUMBER_FORM,
								symbol = _oFormTypeModel.C_SYMBOL,
								extension_file = "PDF",
								edit_template = 0,
								is_template_convert = 0,
								invoice_template = 0,
								is_multi_pages = NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_MULTI_PAGES),
								seller_sign_position = true,
								is_view_signature = 1,
								is_use_form_convert = NumberUtils._attemptConvertBool(_oFormTypeModel.C_IS_USE_FORM_CONVERT) // co su dung form bo cuc
							},
							item = new[]
							{
								new
								{
									// The property name is kept as written because the JSON key is
									// taken from it. Spaces are stripped from the seller tax
									// number, and a null tax number throws, which makes the method
									// return an empty string.
									seler = new
									{
										name = _oHD.TEN_DV,
										sign_name = _oHD.KY_BOI,
										tax_number = _oHD.MST_DV.Replace(" ", ""),
										address = _oHD.DIA_CHI_DK_DV,
										tel = _oHD.DIEN_THOAI_DV,
										email = _oHD.EMAIL_DV,
										fax = _oHD.FAX_DV,
										website = _oHD.WEBSITE_DV,
										bank_name = _oHD.CHI_NHANH_TAI_KHOAN_DV,
										bank_account = _oHD.TAI_KHOAN_DV
									},
									invoice = new
									{
										invoice_number = _oHD.SO_HD,
										invoice_date = (_oHD.NGAY_THANG_NAM_HD.HasValue) ? _oHD.NGAY_THANG_NAM_HD.Value.ToString("yyyy-MM-dd HH:mm:ss.fff") : "",
										is_not_display_hhmmss = _oHD.IsNotDisplayHHmmss,
										invoice_code = _oHD.MA_XACTHUC,
										qr_code = _oHD.QRCode,
										invoice_detail = _oHD.CHI_TIET_HD,
										exchange_rate = _oHD.TY_GIA,
										exchange_rate_nte = _oHD.TY_GIA_NGOAI_TE,
										payment_option = _oHD.HINH_THUC_TT,
										department_name = _oHD.PHONG_BAN,
										vat_percentage = _oItem.THUE_SUAT_GTGT_ITEM,
										//So tien thue gtgt cac khoan
										display_vat = _oItem.TIEN_THUE_GTGT,
										//Loai hoa don
										process_invoice = _strLoaiHD,
										amount_product_without_vat_kthue = _oItem.TIEN_HH_DV_GTGT_KHONG_THUE,
										amount_product_without_vat_0 = _oItem.TIEN_HH_DV_GTGT0,
										amount_product_without_vat_5 = _oItem.TIEN_HH_DV_GTGT5,
										amount_product_without_vat_10 = _oItem.TIEN_HH_DV_GTGT10,
										total_amount_product_without_vat = _oItem.TONG_TIEN_HH_DV_GTGT,
										amount_vat_0 = _oItem.TIEN_THUE_GTGT0,
										amount_vat_5 = _oItem.TIEN_THUE_GTGT5,
										amount_vat_10 = _oItem.TIEN_THUE_GTGT10,
										total_amount_vat = _oItem.TONG_TIEN_THUE_GTGT,
										total_amount_with_vat_kthue = _oItem.TIEN_THANH_TOAN_KHONG_THUE,
										total_amount_with_vat_0 = _oItem.TIEN_THANH_TOAN_GTGT0,
										total_amount_with_vat_5 = _oItem.TIEN_THANH_TOAN_GTGT5,
										total_amount_with_vat_10 = _oItem.TIEN_THANH_TOAN_GTGT10,
										total_amount_with_vat = _oItem.TONG_TIEN_THANH_TOAN,
										total_payment = _oItem.TONG_TIEN_THANH_TOAN,
										total_payment_word = _oItem.SO_TIEN_BANG_CHU,
										//dv van tai
										train_name = _oHD.TEN_TAU,
										transport_number = _oHD.SO_VAN_DON,
										receipts_no = _oHD.SO_PHIEU,
										places_export_inv = _oHD.NOI_XUAT_HOA_DON,
										address_export_inv = _oHD.DIA_CHI_NOI_XUAT,
										money_type = _oHD.DON_VI_TIEN_TE,
										note_on_invoice = _oHD.GHI_CHU,
										total_amount_discount = _oItem.CHIET_KHAU_TONG
									},
									customer = new
									{
										tax_number = _oHD.MST_MUA,
										name = _oHD.TEN_DV_MUA,
										unit_type = _oHD.LOP,
										address = _oHD.DIA_CHI_MUA,
										contact = _oHD.TEN_NGUOI_MUA,
										bank_name = _oHD.TAI_KHOAN_MUA
									},
									order = from p in _lstSp
											select new
											{
												// Each goods line keeps its own rate, tax and
												// amounts here, unlike the invoice totals above,
												// which come only from the first line.
												stt = p.STT,
												item_code = p.MA_HANG_HOA,
												item_name = p.TEN_HANG_HOA,
												amount = p.SO_LUONG,
												previous_index = p.CHI_SO_CU,
												current_index = p.CHI_SO_MOI,
												factor = p.HE_SO_NHAN,
												meter_name = p.BO_CS,
												number_real_export = p.SO_LUONG_THUC_XUAT,
												total_number_real_export = p.TONG_SO_LUONG_THUC_XUAT,
												number_real_import = p.SO_LUONG_THUC_NHAP,
												total_number_real_import = p.TONG_SO_LUONG_THUC_NHAP,
												price = p.DON_GIA,
												unit_name = p.DON_VI_TINH,
												vat_percentage = p.THUE_SUAT_GTGT_ITEM,
												total_vat = p.TIEN_THUE_GTGT_ITEM,
												money = p.THANH_TIEN,
												money_with_vat = p.THANH_TIEN_GTGT_ITEM,
												discount = p.TY_LE_CK_ITEM,
												total_discount = p.CHIET_KHAU_TUNG_SP,
												order = p.ORDER,
												lot = p.LO,
												expiry_date = p.HAN_DUNG,
												made_in_name = p.NUOC_SAN_XUAT,
												total_number = p.TONG_ĐN_TT,
												total_orther = p.TIEN_PHI_KHAC,
												total_ticket_with_vat = p.TONG_TIEN_VE_SAU_THUE,
												money_ticket = p.TIEN_PHI_DV_BAN_VE,
												total_ticket = p.TONG_PHI_DV_SAU_THUE,
												total_vat_ticket = p.TIEN_THUE_DV,
												price_after_discount = p.DON_GIA_SAU_CK // don gia sau chiec khau
											}
								}
							}
						}
					});
					// The result is returned as serialized, with no further validation.
					return _strJsonDataInvoice;
				}
				else
				{
					// This branch is reached only when the list is null or has no lines.
					return "";
				}
			}
			catch (Exception)
			{
				// Every exception is swallowed and gives the same empty string as an empty list,
				// so callers cannot tell a failure from an empty list.
				return "";
			}

		}
		
	}
}
