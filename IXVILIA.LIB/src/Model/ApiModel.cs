/*
 * Request/reply shapes of the invoicing web API that the models (and only they) use, written from
 * their callers: the multi-invoice status request, the template log list, the VAN account reply,
 * the release-notice export row, and the V2-to-V3 push's file limit / schema reply.
 */
using System;
using System.Collections.Generic;

namespace IXVILIA.LIB.API.Input
{
    /// <summary>
    /// Gói dữ liệu gửi lên: { "data": ... }.
    /// </summary>
    public class au<T>
    {
        public T data { get; set; }
        public au(T _data) { data = _data; }
    }

    /// <summary>
    /// Tham số gửi lên VAN: { "data": { "value": ... } }.
    /// </summary>
    public class Input<T>
    {
        public T data { get; set; }
        public Input(T _data) { data = _data; }
    }

    /// <summary>
    /// Trả về của layGioiHanDungLuongFile / tải lược đồ (VAN): giới hạn dung lượng file, nội dung xsd.
    /// </summary>
    public class RegisterConvertWeb
    {
        public string status { get; set; }
        public string message { get; set; }
        public DataOut data { get; set; }

        public class DataOut
        {
            public string limit { get; set; }
            public string xsd { get; set; }
        }
    }

    public class Input2<T>
    {
        public T value { get; set; }
        public Input2(T _value) { value = _value; }
    }
}

namespace IXVILIA.LIB.API.Output
{
    public class LogsFormTypeOutPut
    {
        public string status { get; set; }
        public string message { get; set; }
        public DataOut data { get; set; }

        public class DataOut
        {
            public int total { get; set; }
            public List<Dictionary<string, object>> items { get; set; }
        }
    }

    /// <summary>
    /// Trả về của layThongTinTaiKhoan (VAN): trạng thái và thông tin khách hàng.
    /// </summary>
    public class ApiRegisterIvan
    {
        public string status { get; set; }
        public string message { get; set; }
        public Data data { get; set; }

        public class Data
        {
            public Customer customer { get; set; }
        }

        public class Customer
        {
            public string id { get; set; }
            public string username { get; set; }
            public string tax_code { get; set; }
            public string name { get; set; }
            public string city_code { get; set; }
            public string address_business { get; set; }
            public string address_transaction { get; set; }
            public string declaration_form { get; set; }
            public string group_unit { get; set; }
            public string email { get; set; }
            public string phone_number { get; set; }
            public string fax_number { get; set; }
            public string website { get; set; }
            public string surrogate_name { get; set; }
            public string surrogate_position { get; set; }
            public string contact_person_name { get; set; }
            public string submitted_person_name { get; set; }
            public string contact_mobile { get; set; }
            public string tax_department { get; set; }
            public string bank_account { get; set; }
            public string bank_name { get; set; }
            public string cert_serial { get; set; }
            public string cert_provider { get; set; }
            public string cert_valid_from { get; set; }
            public string cert_valid_to { get; set; }
            public string cert_content { get; set; }
            public string service_status { get; set; }
            public string report_period { get; set; }
            public string register_type { get; set; }
            public string agency_name { get; set; }
            public string contract_number { get; set; }
            public DateTime? contract_date { get; set; }
            public string switch_status { get; set; }
            public string report_file_id { get; set; }
        }
    }

    /// <summary>
    /// Dòng xuất danh sách thông báo phát hành.
    /// </summary>
    public class ExListFormRelease
    {
        public string STT { get; set; }
        public string NgayBatDau { get; set; }
        public string MauSo { get; set; }
        public string KyHieu { get; set; }
        public string TenLoaiHoaDon { get; set; }
        public string TuSo { get; set; }
        public string DenSo { get; set; }
        public string SoLuong { get; set; }
    }

    /// <summary>
    /// Trả về của layThongBao (VAN): danh sách thông báo (tiêu đề, nội dung nén base64).
    /// </summary>
    public class NotifyDataOut
    {
        public string status { get; set; }
        public string message { get; set; }
        public List<Item> data { get; set; }

        public class Item
        {
            public string id { get; set; }
            public string title { get; set; }
            public string content { get; set; }
            public string create_time { get; set; }
        }
    }

    /// <summary>
    /// Trả về của layThongTinDichVu/kyHopDong (VAN): tài khoản và các dịch vụ đã đăng ký với gói, thuê bao, hóa đơn mua vào.
    /// </summary>
    public class ServicePackage
    {
        public string status { get; set; }
        public string message { get; set; }
        public DataOut data { get; set; }

        public class DataOut
        {
            public Account account { get; set; }
            public List<Service> service { get; set; }
        }

        public class Account
        {
            public string subscriber_expiration_date { get; set; }
        }

        public class Service
        {
            public string id { get; set; }
            public string registration_date { get; set; }
            public string contract_status { get; set; }
            public string file_contract_content { get; set; }
            public List<Invoice> invoice { get; set; } = new List<Invoice>();
            public List<Package> package { get; set; } = new List<Package>();
            public Subscriber subscriber { get; set; }
            public Subscriber hoadonMuaVao { get; set; }
        }

        public class Invoice
        {
            public string file_url { get; set; }
        }

        public class Package
        {
            public string id { get; set; }
            public string code { get; set; }
            public string number_month_regulation { get; set; }
            public string number_month_promotion { get; set; }
            public int maximum_order_amount { get; set; }
            public string activation_date { get; set; }
            public string expiration_date { get; set; }
            public string order { get; set; }
            public string status { get; set; }
            public string unlimited_time { get; set; }
        }

        public class Subscriber
        {
            public string code { get; set; }
            public string name { get; set; }
            public string total_amount { get; set; }
            public string activation_date { get; set; }
            public string expiration_date { get; set; }
            public string input_expiration_date { get; set; }
        }
    }
}
