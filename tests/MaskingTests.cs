/*
 * Pins the masking rules by example. The phone, name and address formatters trim input and return
 * null, blank or too-short values unchanged. HideValue picks a mask by exact-case field name, and
 * the file hash is uppercase hex.
 */
using System.IO;
using Xunit;

namespace Torvoza.Kingshop.JDSafe.Tests
{
    public class MaskingTests
    {
        [Fact]
        public void FormattersMaskThroughStringFormat()
        {
            // " 13812345678 " is trimmed to 11 digits; the middle four become stars: 138 + **** +
            // 5678.
            Assert.Equal("138****5678", string.Format(new DesensitizationPhone(), "{0}", " 13812345678 "));
            Assert.Equal("*ang Li", string.Format(new DesensitizationName(), "{0}", "Wang Li"));
            // 29 characters: the first 8 are kept and the other 21 starred, whereas the
            // 9-character "Beijing 9" keeps only 3.
            Assert.Equal("12 Garde*********************", string.Format(new DesensitizationDetailAddress(), "{0}", "12 Garden Road No.88, Beijing"));
        }

        [Fact]
        public void FormattersPassNullBlankAndTooShortValues()
        {
            Assert.Null(new DesensitizationPhone().Format(null, null, null));
            Assert.Null(new DesensitizationName().Format(null, null, null));
            Assert.Null(new DesensitizationDetailAddress().Format(null, null, null));
            // Whitespace-only input comes back untrimmed. Seven digits are too few to mask.
            Assert.Equal("  ", string.Format(new DesensitizationPhone(), "{0}", "  "));
            Assert.Equal("1234567", string.Format(new DesensitizationPhone(), "{0}", "1234567"));
            // " W " is trimmed, but a single letter is not starred.
            Assert.Equal("W", string.Format(new DesensitizationName(), "{0}", " W "));
            Assert.Equal("Rd.", string.Format(new DesensitizationDetailAddress(), "{0}", "Rd."));
        }

        [Fact]
        public void HideValueMasksEachModuleAndPassesOthers()
        {
            Assert.Equal("138****5678", JDSafeLog.HideValue("ReceiverMobile", "13812345678"));
            Assert.Equal("010****5678", JDSafeLog.HideValue("ReceiverPhone", "01012345678"));
            Assert.Equal("*ang Li", JDSafeLog.HideValue("ReceiverName", "Wang Li"));
            Assert.Equal("Bei******", JDSafeLog.HideValue("ReceiverAddress", "Beijing 9"));
            // Lowercase "receiverMobile" matches no field name, so the value passes through
            // unchanged.
            Assert.Equal("13812345678", JDSafeLog.HideValue("receiverMobile", "13812345678"));
        }

        [Fact]
        public void GetMD5HashFromFileGivesUppercaseHex()
        {
            string fileName = Path.GetTempFileName();
            File.WriteAllText(fileName, "abc");
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", JDSafeLog.GetMD5HashFromFile(fileName));
        }
    }
}
