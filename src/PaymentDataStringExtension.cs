/*
 * Extension methods that pull payment-receipt fields out of free text. Each one returns null, or
 * false for ContainRRN, on null or blank input, then tries a chain of regular expressions from
 * most specific to most general and stops at the first success. Every method except
 * CreditCardNUmber returns the last capture group: a pattern with one group yields that group, and
 * a pattern with none yields the whole match. The methods share no state, so they can be called in
 * any order on the same text.
 */
namespace StringExtensions.PaymentTransaction
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    public static class PaymentDataStringExtension
    {
        /// <summary>
        /// The tag checks are case-sensitive ("RRN", "rrn", "Код транз", "КОД ТРАНЗ"). Only when none of them is
        /// present does the regex look for "R", an optional colon and twelve digits, e.g. "R:
        /// 123456789012".
        /// </summary>
        public static bool ContainRRN(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return false;
            }

            var containRRNTag = inputString.Contains("RRN")
                || inputString.Contains("rrn");

            if (!containRRNTag)
            {
                containRRNTag = inputString.Contains("Код транз")
                    || inputString.Contains("КОД ТРАНЗ");
            }
            
            var rrnMatch = false;

            if (!containRRNTag)
            {
                rrnMatch = Regex.Match(
                    input: inputString,
                    pattern: @"R:?\s?(\d{12})",
                    options: RegexOptions.IgnoreCase).Success;
            }

            // When a tag is found, the regex is skipped, so the digits are not checked. "RRN"
            // alone returns true.
            return containRRNTag || rrnMatch;
        }

        public static string GetRRN(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // The lookbehind rejects a tag preceded by "EXTERNAL " plus one whitespace character,
            // so "EXTERNAL RRN:123456789012" does not match here. Alternatives are tried longest
            // first, so "КОД ТРАНЗ." is taken whole before the single "R" could match. \w{12}
            // accepts letters as well as digits.
            var rrnMatch = Regex.Match(
                input: inputString,
                pattern: @"(?<!EXTERNAL\s)(?:КОД ТРАНЗ\.?(?:АКЦІЇ)?|RRN|R):?\s?(\w{12})",
                options: RegexOptions.IgnoreCase);

            if (!rrnMatch.Success)
            {
                // Unlike the first pattern, \s* allows any run of whitespace, including line
                // breaks, between the tag and the twelve characters.
                rrnMatch = Regex.Match(
                    input: inputString,
                    pattern: @"(?:Код транз\.?):?\s*(\w{12})",
                    options: RegexOptions.IgnoreCase);
            }

            if (!rrnMatch.Success)
            {
                return null;
            }

            // There is only one capturing group, so Count - 1 is 1 and the value is just the
            // twelve-character code without its tag.
            var rrn = rrnMatch.Groups[rrnMatch.Groups.Count - 1].Value;

            return rrn;
        }

        public static string ConfirmationCode(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // The code must be 3 to 8 digits. The first digit run found after the tag is taken.
            var codeMatch = Regex.Match(
                input: inputString,
                pattern: @"КОД\.?\s*_?(?:АВТОРИЗАЦІЇ|АВТ\.?):?\s?(\d{3,8})",
                options: RegexOptions.IgnoreCase);

            if (!codeMatch.Success)
            {
                // Case-sensitive, so "ac:123" does not match.
                codeMatch = Regex.Match(
                    input: inputString,
                    pattern: @"AC:\s?(\d{3,8})");
            }

            if (!codeMatch.Success)
            {
                // Takes the six digits that follow an RRN entry, e.g. "RRN:123456789012 654321"
                // gives "654321".
                codeMatch = Regex.Match(
                    input: inputString,
                    pattern: @"(?:RRN:\d{12})\s+(\d{6})",
                    options: RegexOptions.IgnoreCase);
            }

            if (!codeMatch.Success)
            {
                return null;
            }

            var code = codeMatch.Groups[codeMatch.Groups.Count - 1].Value;

            return code;
        }


        public static string PaymentSystemName(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // Case-sensitive. \w+ stops at the first space, so "ПС: VISA CREDIT" gives "VISA".
            var paymentSystemMatch = Regex.Match(
                input: inputString,
                pattern: @"(?:Платіжна система|ПЛАТІЖНА СИСТЕМА|ПС):?\s*(\w+)",
                options: RegexOptions.None);

            if (!paymentSystemMatch.Success)
            {
                // The earliest position in the text wins. At the same position, the listed order
                // decides, so "DEBIT MASTERCARD" is returned whole rather than as "MASTERCARD".
                // The text is returned with its casing as it appears in the input.
                paymentSystemMatch = Regex.Match(
                    input: inputString,
                    pattern: @"(DEBIT\sMASTERCARD|MASTERCARD|Masterсard|MASTER\sCARD|MASTER|VISA\sCREDIT|Visa|VISA|American\sExpress|Diners\sClub\sInternational|UnionPay|JCB|Простір|SWIFT|LiqPay|LIQPAY|Liqpay|EasyPay|Portmone|4bill)",
                    options: RegexOptions.IgnoreCase);
            }

            if (!paymentSystemMatch.Success)
            {
                return null;
            }

            var paymentSystemName = paymentSystemMatch.Groups[paymentSystemMatch.Groups.Count - 1].Value;

            return paymentSystemName;
        }

        public static string PaymentTerminalId(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // The "#" is escaped because IgnorePatternWhitespace would otherwise start a comment
            // there. The optional letter after ТЕРМ may be either a Latin or a Cyrillic I. For
            // example, "ТЕРМІНАЛ: №A1B2C3D4" gives "A1B2C3D4".
            var terminalIdMatch = Regex.Match(
                input: inputString,
                pattern: @"ТЕРМ(?:I|І)?(?:НАЛ)?:?\s?№?\#?\s*(\w+)\s*",
                options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

            if (!terminalIdMatch.Success && inputString.Contains("МТБ"))
            {
                // Used only for text containing "МТБ". It returns the eight digits that precede a
                // space and fifteen more digits.
                terminalIdMatch = Regex.Match(
                input: inputString,
                pattern: @"(\d{8})\s\d{15}",
                options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
            }

            if (!terminalIdMatch.Success)
            {
                return null;
            }

            var terminalId = terminalIdMatch.Groups[terminalIdMatch.Groups.Count - 1].Value;

            return terminalId;
        }

        public static string CreditCardNUmber(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // Each of the 8 to 20 repetitions needs at least one mask character (Cyrillic Х, Latin
            // X or *). So "1234********5678" matches, but a number with fewer than eight mask
            // characters falls through to the next pattern.
            var cardNumberMatch = Regex.Match(
                input: inputString,
                pattern: @"(?=ЕПЗ)?(?=:)?(?=\s)?(\d*(?:Х|X|\*)+\d*){8,20}",
                options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

            if (!cardNumberMatch.Success)
            {
                // Needs digits on both sides of the mask, e.g. "1234XX5678".
                cardNumberMatch = Regex.Match(
                    input: inputString,
                    pattern: @"(?=ЕПЗ)?(?=:)?(?=\s)?(\d+(?:Х|X|\*)+\d+)",
                    options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
            }

            if (!cardNumberMatch.Success)
            {
                // Covers masks split by spaces, such as "**** **** **** 1234", which the earlier
                // patterns reject because spaces break them.
                cardNumberMatch = Regex.Match(
                    input: inputString,
                    pattern: @"\*{4}\s?\*{4}\s?\*{4}\s?\d{4}");
            }

            if (!cardNumberMatch.Success)
            {
                return null;
            }

            // The whole match is returned, including any spaces inside it, because the first two
            // patterns' groups capture only one repetition.
            var cardNumber = cardNumberMatch.Groups[0].Value;

            return cardNumber;
        }

        public static string BankId(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // The word after the tag must be followed by whitespace or the end of the text.
            var bankMatch = Regex.Match(
                input: inputString,
                pattern: @"\b(?:ЕКВАЙЕР|БАНК):?\s*(\w+)(?:\s|$)",
                options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

            if (!bankMatch.Success)
            {
                bankMatch = Regex.Match(
                    input: inputString,
                    pattern: @"ПРИВАТБАНК");
            }

            if (!bankMatch.Success)
            {
                bankMatch = Regex.Match(
                    input: inputString,
                    pattern: @"МТБ");
            }

            if (!bankMatch.Success)
            {
                bankMatch = Regex.Match(
                    input: inputString,
                    pattern: @"Universal\sBank");
            }

            if (!bankMatch.Success)
            {
                return null;
            }

            // The fallback patterns have no capture group, so Count - 1 is 0 and the literal bank
            // name itself is returned.
            var bankName = bankMatch.Groups[bankMatch.Groups.Count - 1].Value;

            return bankName;
        }

        public static string Commission(this string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
            {
                return null;
            }

            // The currency suffix is optional and is not captured, so "КОМІСІЯ: 5,00 грн" yields
            // "5,00".
            var commissionMatch = Regex.Match(
                input: inputString,
                pattern: @"КОМІСІЯ:?\s*(\d+(?:\.|,)?\d*)\s*(?:грн|ГРН)?",
                options: RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

            if (!commissionMatch.Success)
            {
                return null;
            }
            
            // A comma is read as the decimal point, so "12,50" and "12.50" pass in any culture.
            // The original matched text is returned, not the parsed number.
            if (!decimal.TryParse(
                s: commissionMatch.Groups[commissionMatch.Groups.Count - 1].Value.Replace(',', '.'),
                style: NumberStyles.Number,
                provider: CultureInfo.InvariantCulture,
                result: out var _))
            {
                return null;
            }

            var commission = commissionMatch.Groups[commissionMatch.Groups.Count - 1].Value;

            return commission;
        }

        
    }
}
