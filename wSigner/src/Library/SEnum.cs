/*
 * Groups string constants for signature alignment, which pages to sign, how the signing date is
 * shown, and application codes. They are plain strings compared by value, so the literal value
 * counts, not the constant name.
 */
using System;

namespace wSigner.Library
{

    public class SEnum
    {
        public SEnum()
        {

        }

        public class ALIGNMENT
        {
            public const String ALIGN_LEFT = "ALIGN_LEFT";
            public const String ALIGN_RIGHT = "ALIGN_RIGHT";
            public const String ALIGN_CENTER = "ALIGN_CENTER";
        }

        public class PAGESIGN
        {
            /// <summary>
            /// The value differs from the constant name: PAGESIGN_FIRST holds "PAGE_FIRST", while
            /// PAGESIGN_ALL holds "PAGESIGN_ALL".
            /// </summary>
            public const String PAGESIGN_FIRST = "PAGE_FIRST";
            public const String PAGESIGN_LAST = "PAGE_LAST";
            public const String PAGESIGN_ALL = "PAGESIGN_ALL";
        }

        public class HienThiNgayKy
        {
            public const String KHONG_AN = "No_Hide";
            public const String AN_GIO_KY = "Hide_Hour_Sign";
            public const String AN_TOAN_BO = "Hide_All";
            public const String AN_KY_BOI_NGAY_KY = "hidden_signedby_datesign";
        }

        public class AppCode
        {
            public const String BHXH = "BHXH";
            public const String IHD = "IHD";
            public const String SOHOA = "SOHOA";
            public const String IHDTT78 = "IHDTT78";
        }
    }
}
