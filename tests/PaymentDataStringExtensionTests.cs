/*
 * Unit tests for the receipt-text extension methods in StringExtensions.PaymentTransaction. Each
 * test feeds raw receipt text straight to an extractor and checks the string it returns, or null
 * when nothing is found. The tests cover the labelled fields, blank input, label case sensitivity,
 * the fallbacks used when a label is absent, and culture independence.
 */
namespace StringExtensions.Tests
{
    using System.Globalization;
    using StringExtensions.PaymentTransaction;
    using Xunit;

    public class PaymentDataStringExtensionTests
    {
        /// <summary>
        /// A multi-line receipt with one labelled field per line, shared by the first eight facts.
        /// Each of those facts expects the text printed after its label.
        /// </summary>
        private const string Receipt = "ЕКВАЙЕР: ПРИВАТБАНК\nТЕРМІНАЛ: S1AB2C3D\nЕПЗ: 5168********1234\n"
            + "ПЛАТІЖНА СИСТЕМА: MASTERCARD\nКОД АВТОРИЗАЦІЇ: 123456\nRRN: 123456789012\nКОМІСІЯ: 12.50 грн";

        [Fact]
        public void ContainRRN_FindsReference() => Assert.True(Receipt.ContainRRN());

        [Fact]
        public void GetRRN_ReturnsReference() => Assert.Equal("123456789012", Receipt.GetRRN());

        [Fact]
        public void ConfirmationCode_ReturnsAuthorisationCode() => Assert.Equal("123456", Receipt.ConfirmationCode());

        [Fact]
        public void PaymentSystemName_ReturnsLabelledSystem() => Assert.Equal("MASTERCARD", Receipt.PaymentSystemName());

        [Fact]
        public void PaymentTerminalId_ReturnsTerminal() => Assert.Equal("S1AB2C3D", Receipt.PaymentTerminalId());

        [Fact]
        public void CreditCardNUmber_ReturnsMaskedCard() => Assert.Equal("5168********1234", Receipt.CreditCardNUmber());

        [Fact]
        public void BankId_ReturnsAcquirer() => Assert.Equal("ПРИВАТБАНК", Receipt.BankId());

        [Fact]
        public void Commission_ReturnsAmount()
        {
            // This pins the current culture, so the expected "12.50" cannot be affected by the
            // machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("12.50", Receipt.Commission());
        }

        /// <summary>
        /// Each extractor must accept null, empty and whitespace-only text without throwing.
        /// ContainRRN returns false and every other method returns null.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData(" \n\t")]
        public void BlankInput_GivesNothing(string input)
        {
            Assert.False(input.ContainRRN());
            Assert.Null(input.GetRRN());
            Assert.Null(input.ConfirmationCode());
            Assert.Null(input.PaymentSystemName());
            Assert.Null(input.PaymentTerminalId());
            Assert.Null(input.CreditCardNUmber());
            Assert.Null(input.BankId());
            Assert.Null(input.Commission());
        }

        /// <summary>
        /// The tags are matched with exact case: "rrn" and "Код транз" match, but "Rrn" and "код
        /// транз" do not. Without a tag, a 12-digit value after a colon still counts, while the
        /// 11-digit "12345678901" does not.
        /// </summary>
        [Theory]
        [InlineData("rrn", true)]
        [InlineData("Код транз", true)]
        [InlineData("КОД ТРАНЗ.АКЦІЇ: 123456789012", true)]
        [InlineData("r: 123456789012", true)]
        [InlineData("Rrn код транз", false)]
        [InlineData("R: 12345678901", false)]
        public void ContainRRN_TagsAreCaseSensitiveThenRegex(string input, bool expected) => Assert.Equal(expected, input.ContainRRN());

        /// <summary>
        /// The EXTERNAL RRN value is skipped in favour of the next plain RRN value. The alternate
        /// label also works, with the extra spaces before the number ignored.
        /// </summary>
        [Theory]
        [InlineData("EXTERNAL RRN: 111111111111 RRN: 222222222222", "222222222222")]
        [InlineData("Код транз.:   333333333333", "333333333333")]
        public void GetRRN_SkipsExternalAndFallsBack(string input, string expected) => Assert.Equal(expected, input.GetRRN());

        /// <summary>
        /// The "AC:" label is case-sensitive. When it is absent, the six digits after the RRN value
        /// are taken as the code.
        /// </summary>
        [Theory]
        [InlineData("AC: 654321", "654321")]
        [InlineData("ac: 654321", null)]
        [InlineData("RRN:123456789012 987654", "987654")]
        public void ConfirmationCode_Fallbacks(string input, string expected) => Assert.Equal(expected, input.ConfirmationCode());

        /// <summary>
        /// A "ПС:" label wins over a system name that appears earlier in the text. When there is no
        /// label, a recognised name is returned as it is written in the input.
        /// </summary>
        [Theory]
        [InlineData("VISA\nПС: Простір", "Простір")]
        [InlineData("Mastercard", "Mastercard")]
        public void PaymentSystemName_LabelThenLongestName(string input, string expected) => Assert.Equal(expected, input.PaymentSystemName());

        /// <summary>
        /// A bare eight-character terminal id after a line break is accepted only when the bank
        /// marker on the first line is present.
        /// </summary>
        [Theory]
        [InlineData("МТБ\n12345678 123456789012345", "12345678")]
        [InlineData("12345678 123456789012345", null)]
        public void PaymentTerminalId_UnlabelledOnlyForMtb(string input, string expected) => Assert.Equal(expected, input.PaymentTerminalId());

        /// <summary>
        /// A card number counts only when it is masked with X or *. The plain digits "4149 5678"
        /// give null.
        /// </summary>
        [Theory]
        [InlineData("ЕПЗ: XXXXXXXX5678", "XXXXXXXX5678")]
        [InlineData("4149**5678", "4149**5678")]
        [InlineData("**** **** **** 1234", "**** **** **** 1234")]
        [InlineData("4149 5678", null)]
        public void CreditCardNUmber_MaskedForms(string input, string expected) => Assert.Equal(expected, input.CreditCardNUmber());

        /// <summary>
        /// The legal prefix and any following lines are dropped from the bank name. A bank that the
        /// method does not recognise gives null.
        /// </summary>
        [Theory]
        [InlineData("АТ КБ ПРИВАТБАНК", "ПРИВАТБАНК")]
        [InlineData("АТ КБ ПРИВАТБАНК\nКиїв", "ПРИВАТБАНК")]
        [InlineData("МТБ", "МТБ")]
        [InlineData("Universal Bank", "Universal Bank")]
        [InlineData("Ощадбанк", null)]
        public void BankId_Fallbacks(string input, string expected) => Assert.Equal(expected, input.BankId());

        /// <summary>
        /// An empty culture name selects the invariant culture, which is tested here with comma
        /// text, while uk-UA is tested with dot text. This proves that the amount is returned as
        /// printed rather than reformatted for the culture.
        /// </summary>
        [Theory]
        [InlineData("", "12,50")]
        [InlineData("uk-UA", "12.50")]
        public void Commission_KeepsPrintedTextInAnyCulture(string culture, string amount)
        {
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            Assert.Equal(amount, $"КОМІСІЯ: {amount} грн".Commission());
        }
    }
}
