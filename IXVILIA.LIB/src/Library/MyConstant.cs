/*
 * MyConstant: VAT rates the invoice totals compare against.
 */
namespace IXVILIA.LIB.Library
{
    public static class MyConstant
    {
        public const decimal _vat5 = 5;
        public const decimal _vat10 = 10;
    }
}
