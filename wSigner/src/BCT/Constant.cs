/*
 * Collects the fixed values the signing code shares: relative file paths and certificate
 * passwords, the timestamp mode strings, header names and keys for the hub, handshake header
 * values, and a helper for epoch milliseconds. BCTSignFile compares the mode strings verbatim, so
 * their spelling must stay identical in both places.
 */
using System;

namespace wSigner.BCT
{
    public class Constant
    {
        /// <summary>
        /// All of these paths are relative and resolve against the process's current directory.
        /// </summary>
        public const string PATH_FOLDER_BASE = @"Files\";

        public const string PATH_PDF_FILE_NEED_SIGN_1 = @"Files\sample.pdf";

        public const string PATH_PDF_FILE_NEED_SIGN_2 = @"Files\example_signed_BCT_imestamp.pdf";

        public const string PATH_PDF_FILE_NEED_SIGN_3 = @"Files\example_signed_BCT_imestamp.pdf";

        public const string PATH_P12_1 = @"Files\cert1.p12";

        public const string PASSWORD_P12_1 = "<P12_PASSWORD_1>";

        public const string PATH_P12_2 = @"Files\cert2.p12";

        public const string PASSWORD_P12_2 = "<P12_PASSWORD_2>";

        public const string PATH_P12_3 = @"Files\EFYCA SHA256.p12";

        public const string PASSWORD_P12_3 = "<P12_PASSWORD_3>";

        /// <summary>
        /// The switches in BCTSignFile match these strings exactly, so changing the text here alone
        /// stops that mode from being selected.
        /// </summary>
        public const string TSA_TIMESTMAP = "TSA TIMESTMAP";

        public const string BCT_TIMESTMAP = "BCT TIMESTMAP";

        public class ForHttpUtils
        {
            public const String BASE_URL_BCT = "https://tsahub.example/";

            public const String TIMESTAMP_URL_INTERMEDIARY = "https://timestamp-api.example/timestamp";

            public const String HTTP_METHOD_POST = "POST";

            public const String CONTENT_TYPE_HEADER = "Content-Type";

            public const String SERVICE_TYPE_HEADER = "ServiceType";

            public const String AUTHORIZATION_HEAER = "Authorization";

            public const String CONTENT_X_API_KEY_HEADER = "X-API-KEY";

            public const String CONTENT_TYPE_JSON = "application/json";

            public const String X_API_KEY = "<X_API_KEY>";

            public const String AUTHORIZATION = "Basic <BASE64_CREDENTIALS>";

            public const String AUTHORIZATION_BraleRo = "<BASE64_CREDENTIALS>";

            public const int TIME_OUT = 3000;

            public const int SERVICE_TYPE = 2;

            public const int RESPONSE_CODE_SUCCESS = 0;
        }

        public class BCTTimestampRequestHardCode
        {
            /// <summary>
            /// This is static rather than const, so it is computed once, when
            /// BCTTimestampRequestHardCode is first used. It joins a prefix, 2210 and a GUID's 32
            /// hex digits in upper case, and then stays the same for the rest of the process.
            /// </summary>
            public static string INFO_MESSAGE_ID = @"<SENDER_ID>" + "2210" + Guid.NewGuid().ToString().Replace("-", "").ToUpper();

            public const String CONTENT_DATA_ALGORITHM = "SHA256";

            public const String INFO_VERSION = "1.0.0";

            public const String INFO_SENDER_ID = "<SENDER_ID>";

            public const String INFO_RECEIVER_ID = "P10002TIMESTAMP";

            /// <summary>
            /// getBCTHandShakeSignature uses this as the HMAC key, and its UTF-8 characters form
            /// the key bytes.
            /// </summary>
            public const String SECRETKEY = "<HMAC_SECRET_KEY>";

            public const int INFO_MESSAGETYPE = 1;
        }

        public class Algorithm
        {
            public const String SHA256 = "SHA256";
        }

        public static class TimeUtils
        {
            /// <summary>
            /// Trả về kiểu thời gian linux
            /// </summary>
            /// <param name="date"></param>
            /// <returns></returns>
            public static long GetUnixTimstamp(DateTime date)
            {
                // Returns milliseconds, not seconds, since the Unix epoch, so a time one second
                // after the epoch gives 1000. The epoch has no Kind and Subtract ignores Kind, so
                // a local time passed in is measured as if it were UTC.
                DateTime epoch = new DateTime(1970, 1, 1);
                return (long)date.Subtract(epoch).TotalMilliseconds;
            }
            /// <summary>
            /// Trả về kiểu thời gian linux
            /// với thời gian hiện tại
            /// </summary>
            /// <returns></returns>
            public static long GetUnixTimstamp()
            {
                // Passing UtcNow makes the result independent of the machine's time zone.
                return GetUnixTimstamp(DateTime.UtcNow);
            }
        }
    }
}
