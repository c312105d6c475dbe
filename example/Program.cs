/*
 * Reads one receipt from standard input and prints, on labelled lines, what eight extension
 * methods return for that same text.
 */
namespace Example
{
    using System;
    using StringExtensions.PaymentTransaction;

    /// <summary>
    /// Reads receipt text from standard input and prints what each extension method finds in it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Blocks until standard input closes, so nothing prints before the receipt is piped in
            // or ended.
            var receipt = Console.In.ReadToEnd();

            // Each call gets the same immutable string, so these lines' order only sets output
            // order.
            Console.WriteLine($"ContainRRN: {receipt.ContainRRN()}");
            Console.WriteLine($"GetRRN: {receipt.GetRRN()}");
            Console.WriteLine($"ConfirmationCode: {receipt.ConfirmationCode()}");
            Console.WriteLine($"PaymentSystemName: {receipt.PaymentSystemName()}");
            Console.WriteLine($"PaymentTerminalId: {receipt.PaymentTerminalId()}");
            Console.WriteLine($"CreditCardNUmber: {receipt.CreditCardNUmber()}");
            Console.WriteLine($"BankId: {receipt.BankId()}");
            Console.WriteLine($"Commission: {receipt.Commission()}");
        }
    }
}
