/*
 * Exercises QliroInvoice's own checks against a URL on a free port where nothing listens, so every
 * call that reaches the service fails. The tests cover opening, row and amount checks,
 * person-number validation, prompts, cancel and timeout, and commands. OpenTill deletes the saved
 * payment types before each open, leaving Normal as the only type offered.
 */
using System.IO;
using System.Threading;
using Xunit;
using Zalnovio;

namespace PS_Terminal.Tests
{
    /// <summary>
    /// The till's calls with no invoice service listening: the open still succeeds with the
    /// "Normal" payment type alone.
    /// </summary>
    public class TerminalTests
    {
        /// <summary>
        /// Each test instance gets its own free port, and no listener is ever started on it.
        /// </summary>
        readonly string url = "http://127.0.0.1:" + Till.FreePort() + "/";

        Till OpenTill(string url)
        {
            // With no saved list and no service, the open falls back to Normal alone.
            File.Delete(Till.PaymentTypesFile);
            Till till = new Till();
            Assert.Equal(1, till.Open(url, "ResellerUser=kassa;ResellerPsw=hemligt;ResellerId=4711"));
            Assert.Equal(1, till.Response().ResponseStatus);
            return till;
        }

        [Fact]
        public void OpenReportsTerminalOpenAndMasksThePassword()
        {
            Till till = OpenTill(url);
            Assert.Contains(till.Messages, m => m.Type == CBKMessageType.ResponseOnCommand && m.Response.ResponseMessage == "Qliro TerminalOpen");
            Till.Message summary = till.Messages.Find(m => m.Type == CBKMessageType.LogAsStatus);
            // The summary shows the endpoint as the URL with checkout2.asmx appended.
            Assert.Contains("Connection: " + url + "checkout2.asmx", summary.Text);
            Assert.Contains("ResellerPsw: ********", summary.Text);
            Assert.DoesNotContain("hemligt", summary.Text);
            Assert.Single(till.Terminal.UsePaymentTypes, t => t.Code == "" && t.Description == "Normal");

            QliroInvoice noCallback = new QliroInvoice();
            // A terminal with no registered callback refuses to open with -3; a Till registers
            // one, so -4 comes from the null URL.
            Assert.Equal(-3, noCallback.RegisterTerminal(url, 1, 0, ""));
            Assert.Equal(-4, new Till().Open(null, ""));
        }

        [Fact]
        public void RowsAndPaymentStart()
        {
            Till closed = new Till();
            // Rows and payments return -1 before the terminal is opened.
            Assert.Equal(-1, closed.AddRow("K1", 100, 1, "A1", "Tröja"));
            Assert.Equal(-1, closed.Pay(100, "K1"));

            Till till = OpenTill(url);
            Assert.Equal(1, till.AddRow("K1", 100, 1, "A1", "Tröja"));
            Assert.Equal(1, till.AddRow("K1", 0, 0, "", "Rea"));
            Assert.Equal(1, till.AddRow("K1", 50, 2, "A2", "Sockor"));
            // The rows total 150: paying 0.50 short is refused, while paying 0.40 short on the
            // next call is accepted.
            Assert.Equal(1, till.Pay(149.50, "K1"));
            PP_MessageStruct mismatch = till.Response();
            Assert.Equal(0, mismatch.ResponseStatus);
            Assert.Contains("stämmer inte med orderbeloppet", mismatch.ResponseMessage);

            Assert.Equal(1, till.Pay(149.60, "K1"));
            Till.Message personPrompt = till.Prompt();
            Assert.Equal("Ange Personnummer", personPrompt.Options);
            Assert.Equal(DialogOptionsType.ResponseTextEntry, personPrompt.DialogOptions);
            // A cancel during a prompt returns 1; the Response call then consumes the end of that
            // sale so later waits start after it.
            Assert.Equal(1, till.Terminal.TryCancelMakePayment());
            till.Response();

            Assert.Equal(1, till.AddRow("R1", -100, -1, "A1", "Tröja"));
            Assert.Equal(1, till.Pay(-100, "R1"));
            // A negative amount asks for the invoice number first.
            Assert.Equal("Ange fakturanummer", till.Prompt().Options);
        }

        [Theory]
        [InlineData("80010", "är för kort")]
        [InlineData("19800101-12345", "är för långt")]
        [InlineData("1980010112A4", "är ej giltigt")]
        [InlineData("19AB0101-1234", "är ej giltigt")]
        [InlineData("", "Fakturering avbruten inget personnummer angivet")]
        public void PersonNumberAnswerEndsTheSale(string answer, string error)
        {
            Till till = OpenTill(url);
            till.StartSale("K2", answer);
            PP_MessageStruct response = till.Response();
            Assert.Equal(0, response.ResponseStatus);
            Assert.Contains(error, response.ResponseMessage);
        }

        [Fact]
        public void ValidPersonNumberMovesOnToTheAddressLookup()
        {
            Till till = OpenTill(url);
            till.StartSale("K3", "19800101-1231");
            // This status text shows the number passed validation; the lookup then fails because
            // nothing listens.
            till.WaitFor(m => m.Text == "Hämtar/Kontrollerar Adress ...");
            Assert.Contains("FAIL TO GetAddress", till.Response().ResponseMessage);
        }

        [Fact]
        public void CancelAndTimeOutEndAPrompt()
        {
            Till till = OpenTill(url);
            // -2 means no payment is under way to cancel.
            Assert.Equal(-2, till.Terminal.TryCancelMakePayment());
            till.AddRow("K4", 100, 1, "A1", "Tröja");
            till.Pay(100, "K4");
            till.Prompt();
            Assert.Equal(1, till.Terminal.TryCancelMakePayment());
            PP_MessageStruct cancelled = till.Response();
            Assert.Equal(0, cancelled.ResponseStatus);
            Assert.StartsWith("Avbruten av användare", cancelled.ResponseMessage);
            Assert.Equal(-2, till.Terminal.TryCancelMakePayment());

            till.Pay(100, "K4");
            till.Prompt();
            // A stop at timeout ends a waiting prompt just as a cancel does.
            Assert.Equal(1, till.Terminal.TryStopOngoingProcessAtTimeOut());
            PP_MessageStruct timedOut = till.Response();
            Assert.Equal(0, timedOut.ResponseStatus);
            Assert.StartsWith("Avbruten av timeout", timedOut.ResponseMessage);

            // A cancel while the address lookup runs waits for it, and the sale ends once.
            int cancelReturn = 0;
            Thread cancel = new Thread(() => cancelReturn = till.Terminal.TryCancelMakePayment());
            // OnMessage runs inside the plug-in's callback, so joining here holds that thread for
            // up to a second while the cancel is made during the lookup.
            till.OnMessage = m =>
            {
                if (m.Text == "Hämtar/Kontrollerar Adress ...")
                {
                    cancel.Start();
                    cancel.Join(1000);
                }
            };
            till.StartSale("K4", "19800101-1231");
            Assert.Contains("FAIL TO GetAddress", till.Response().ResponseMessage);
            cancel.Join();
            // The cancel finds no payment left to end, which shows the sale was ended once, by the
            // failed lookup.
            Assert.Equal(-2, cancelReturn);
            // A till that was never opened answers -1.
            Assert.Equal(-1, new Till().Terminal.TryStopOngoingProcessAtTimeOut());
        }

        [Fact]
        public void CommandsSettleAndClose()
        {
            Till till = OpenTill(url);
            // Command 888 returns 0 here but 1 when the URL contains api.int.test/, as checked on
            // the last line.
            Assert.Equal(0, till.Terminal.ExecuteCommand(888));
            // -3 answers a command with a parameter and a settle.
            Assert.Equal(-3, till.Terminal.ExecuteCommandWithParam(5, "x"));
            Assert.Equal(-3, till.Terminal.MakeSettle(""));
            // After the close, commands and rows return -1, and the last warning says why.
            Assert.Equal(1, till.Terminal.CloseTerminal());
            Assert.Equal(-1, till.Terminal.ExecuteCommand(888));
            Assert.Equal(-1, till.AddRow("K5", 100, 1, "A1", "Tröja"));
            Assert.Equal("Terminal Is Not Open", till.Terminal.GetLastMessage(CBKMessageType.LogAsWarning));

            Assert.Equal(1, OpenTill(url + "api.int.test/").Terminal.ExecuteCommand(888));
        }
    }
}
