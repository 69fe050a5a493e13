// An example till: it does the till's part of QliroInvoice and no more. It reads one call a line
// from standard input, makes it through IClassPPTerminal, prints its return code, and prints every
// message the plug-in sends back through the callback.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using PS_Terminal;
using Zalnovio;

namespace Till
{
    /// <summary>
    /// Reads commands from standard input, one per line: the first word picks the IClassPPTerminal
    /// call and the remaining words give its arguments, while OnCallback prints what the plug-in
    /// sends back on its own calls.
    /// </summary>
    public static class Program
    {
        // Set when the plug-in asks for an answer or reports a result: its next step.
        static readonly AutoResetEvent nextStep = new AutoResetEvent(false);

        public static void Main()
        {
            IClassPPTerminal terminal = new QliroInvoice();
            Console.WriteLine("Version {0}", terminal.GetVersionNumber());
            NativeResponseCallback callback = OnCallback;
            terminal.RegisterCommandCallBack(callback);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries keeps runs of spaces from making empty words, so a blank or
                // all-space line gives no words and is skipped.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> {0}", line);
                // Clears a signal left by a callback that came while nothing waited, such as a
                // late result, so it cannot end the wait after this call at once.
                nextStep.Reset();
                int result;
                switch (words[0])
                {
                    case "open":
                        // "open PORT SETTINGS...": words[1] is the com interface, iComParam is 1,
                        // callbackPointer is 0, and the rest of the line is the additional
                        // settings. A missing word throws IndexOutOfRangeException, which nothing
                        // catches, so the program ends.
                        result = terminal.RegisterTerminal(words[1], 1, 0, Rest(words, 2));
                        break;
                    case "row":
                        // "row REF AMOUNT QTY VAT ARTICLENO TEXT...": for example, "row R1 99.50 2
                        // 25 A7 Blue mug" gives reference R1, amount 99.5, quantity 2, VAT 25,
                        // article number A7 and text "Blue mug". Every other field is empty or 0.
                        result = terminal.AddRecieptRow(words[1], Number(words[2]), Number(words[3]), 0, Number(words[4]), "", "", Rest(words, 6), words[5], "", "", 0, 0);
                        break;
                    case "pay":
                        // "pay AMOUNT CURRENCY REF": for example, "pay 199 SEK R1" gives Amount
                        // 199, Currency SEK and ReceiptReference R1. VAT, cashback, currency code,
                        // cashier, reversal and account stay 0 or empty.
                        result = terminal.StartMakePayment(Number(words[1]), 0, 0, words[2], 0, words[3], "", 0, "");
                        break;
                    case "answer":
                        // The whole rest of the line is the answer, so an answer with spaces in it
                        // goes through joined by single spaces.
                        result = terminal.SendResponseOnDialogCommand(Rest(words, 1));
                        break;
                    case "cancel":
                        result = terminal.TryCancelMakePayment();
                        break;
                    case "timeout":
                        result = terminal.TryStopOngoingProcessAtTimeOut();
                        break;
                    case "command":
                        // A third word makes it ExecuteCommandWithParam, with the rest of the line
                        // as the parameter; otherwise it is ExecuteCommand. A code that is not an
                        // integer throws FormatException.
                        result = words.Length > 2 ? terminal.ExecuteCommandWithParam(int.Parse(words[1]), Rest(words, 2)) : terminal.ExecuteCommand(int.Parse(words[1]));
                        break;
                    case "settle":
                        result = terminal.MakeSettle("");
                        break;
                    case "message":
                        // The continue skips both the "= code" line and the wait below, since no
                        // call with a return code was made.
                        Console.WriteLine("display: {0}", terminal.GetLastMessage(CBKMessageType.LogToDisplay));
                        Console.WriteLine("error: {0}", terminal.GetLastMessage(CBKMessageType.LogAsWarning));
                        continue;
                    case "close":
                        // Prints CloseTerminal's code and ends Main, so any lines after "close"
                        // are never read.
                        Console.WriteLine("= {0}", terminal.CloseTerminal());
                        return;
                    default:
                        Console.WriteLine("Unknown call: {0}", words[0]);
                        continue;
                }
                Console.WriteLine("= {0}", result);
                // Like a till, wait for the plug-in's next step before the cashier's next answer.
                if ((words[0] == "pay" || words[0] == "answer") && result == 1 && !nextStep.WaitOne(30000))
                {
                    // Printed when neither kind of callback came within 30000 ms; the loop still
                    // goes on to the next line.
                    Console.WriteLine("No prompt or result from the plug-in in 30 seconds");
                }
            }
        }

        static string Rest(string[] words, int first)
        {
            // Joins words from index first onward with single spaces; a first past the end gives
            // an empty string.
            return string.Join(" ", words.Skip(first));
        }

        static double Number(string text)
        {
            // The invariant culture makes "99.50" read as 99.5 on any machine; a word that cannot
            // be parsed throws FormatException.
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies and prints what the plug-in sends; the plug-in frees it once this returns.
        /// </summary>
        static int OnCallback(int command, IntPtr responseCommand, int size)
        {
            PP_ResponseCommand data = Marshal.PtrToStructure<PP_ResponseCommand>(responseCommand);
            string options = Marshal.PtrToStringBSTR(data.PtrDialogOptionsParameterString);
            Console.WriteLine("[{0}] {1}", (CBKMessageType)command, Marshal.PtrToStringBSTR(data.PtrResponseString));
            // A non-empty options string means the plug-in is asking the cashier something, so the
            // choices and their DialogOptions kind are shown and the wait in Main is released for
            // the next "answer" line.
            if (options.Length > 0)
            {
                Console.WriteLine("  options ({0}): {1}", data.DialogOptions, options);
                nextStep.Set();
            }
            // Only a ResponseOnCommand carries a PP_MessageStruct with the command's result; this
            // also ends the wait in Main.
            if (command == (int)CBKMessageType.ResponseOnCommand)
            {
                PP_MessageStruct message = Marshal.PtrToStructure<PP_MessageStruct>(data.PtrMessageStruct);
                Console.WriteLine("  status {0}, message {1}, amount {2}, card type {3}, AID {4}, reference {5}", message.ResponseStatus, message.ResponseMessage, message.ResponseAmount, message.ResponseCardType, message.ResponseAID, message.ResponseReference);
                Console.WriteLine("  customer receipt: {0}", message.ResponseCustReceiptTxt);
                Console.WriteLine("  store receipt: {0}", message.ResponseStoreReceiptTxt);
                nextStep.Set();
            }
            // Every message, of any kind, is answered with 1.
            return 1;
        }
    }
}
