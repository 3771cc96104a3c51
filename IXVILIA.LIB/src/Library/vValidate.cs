/*
 * vValidate: checks the library's callers make before signing or sending: the signing certificate
 * belongs to the unit (its subject carries the unit's tax code), tax code and e-mail formats.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using IXVILIA.LIB.Model;

namespace IXVILIA.LIB.Library
{
    public static class vValidate
    {
        /// <summary>
        /// Chứng thư số có của đơn vị không: tên chủ thể chứa mã số thuế của đơn vị (MST:0100000000)
        /// </summary>
        public static bool _validCKS(X509Certificate2 cert, UnitModel unit)
        {
            if (cert == null || unit == null) return false;
            string _taxCode = vString._getValueToString(unit.C_TAX_CODE);
            return _taxCode != "" && cert.Subject.Contains(_taxCode);
        }

        /// <summary>
        /// Mã số thuế: 10 chữ số, hoặc 10 chữ số + "-" + 3 chữ số
        /// </summary>
        public static bool IsValidTaxCode(string taxCode)
        {
            return Regex.IsMatch(vString._getValueToString(taxCode), @"^\d{10}(-\d{3})?$");
        }

        /// <summary>
        /// Địa chỉ thư điện tử dạng ten@mien.xx
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return Regex.IsMatch(vString._getValueToString(email), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
