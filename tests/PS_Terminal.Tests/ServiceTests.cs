/*
 * Drives QliroInvoice through the Till helper against a Checkout2Service started once per test
 * class on a background thread. Each test checks both what the till is told and what the service
 * recorded in its Invoices map, keyed by invoice number and then by article number. Most tests
 * delete validPaymentTypes.config first, so the open rebuilds the payment-type list from the
 * service. Sell and Pay answer the plug-in's prompts in the order it asks them; a prompt out of
 * that order fails the assertion inside Till.Answer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Checkout2Stub;
using SelmeNo;
using Xunit;
using Zalnovio;

namespace PS_Terminal.Tests
{
    /// <summary>
    /// The jobs that reach the invoice service, against the stand-in started on a free port.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Static initializers run in textual order, so port is set before StartService reads it on
        /// the next line; swapping these two fields would start the service on port 0.
        /// </summary>
        static readonly int port = Till.FreePort();
        static readonly Checkout2Service service = StartService();
        readonly string url = "http://127.0.0.1:" + port + "/";
        /// <summary>
        /// The user and password here match those given to the service at construction; the
        /// wrong-password test below depends on them differing.
        /// </summary>
        const string Login = "ResellerUser=kassa;ResellerPsw=hemligt;ResellerId=4711";

        static Checkout2Service StartService()
        {
            Checkout2Service started = new Checkout2Service(port, "kassa", "hemligt");
            // Serve blocks, so it runs on a background thread, which does not keep the test
            // process alive after the tests end.
            new Thread(started.Serve) { IsBackground = true }.Start();
            return started;
        }

        Till OpenTill(string settings)
        {
            Till till = new Till();
            Assert.Equal(1, till.Open(url, settings));
            // The open reports success twice: the return value 1, then a ResponseOnCommand message
            // whose text confirms it.
            Assert.Equal("Qliro TerminalOpen", till.Response().ResponseMessage);
            return till;
        }

        /// <summary>
        /// Sells two priced rows and a text row to a known person, answering every prompt.
        /// </summary>
        static PP_MessageStruct Sell(Till till, string receipt, string personNo, string paymentTypeAnswer)
        {
            till.AddRow(receipt, 100, 1, "A1", "Tröja");
            till.AddRow(receipt, 0, 0, "", "Rea");
            // The amount is the row total, not the unit price: A2 is 2 at 25 each. The rows sum to
            // 100 + 0 + 50 = 150, which is the amount paid.
            till.AddRow(receipt, 50, 2, "A2", "Sockor");
            return Pay(till, 150, receipt, personNo, paymentTypeAnswer);
        }

        /// <summary>
        /// Pays the receipt's rows, answering every prompt.
        /// </summary>
        static PP_MessageStruct Pay(Till till, double amount, string receipt, string personNo, string paymentTypeAnswer)
        {
            Assert.Equal(1, till.Pay(amount, receipt));
            till.Answer("Personnummer", personNo);
            // The prompt naming the person found for the number is answered with "0".
            till.Answer("Anna Andersson", "0");
            till.Answer("epost", "anna@example.se");
            till.Answer("telefonnummer", "0701234567");
            // Callers pass null where only Normal is enabled, and then no payment-type menu is
            // awaited.
            if (paymentTypeAnswer != null)
            {
                // "1" picks D3, following the menu's own text.
                till.Answer("Normal=0;D3 Delbetalning 3 månader=1;", paymentTypeAnswer);
            }
            return till.Response();
        }

        static List<QliroValidPaymentType> SavedPaymentTypes()
        {
            // This reads back the list that the plug-in wrote during the open.
            return Serialization.DeSerializeXmlFromFile<List<QliroValidPaymentType>>(Till.PaymentTypesFile);
        }

        [Fact]
        public void PaymentTypesMergeAndAnEnabledOneIsOffered()
        {
            File.Delete(Till.PaymentTypesFile);
            OpenTill(Login);
            List<QliroValidPaymentType> saved = SavedPaymentTypes();
            // Normal has the empty code and is the only type enabled when the list is first built.
            Assert.Equal(new[] { "", "D3", "D12" }, saved.Select(t => t.Code));
            Assert.Equal(new[] { true, false, false }, saved.Select(t => t.Isvalid));

            // This enables D3 and adds a code the service does not know, then writes the list back
            // so the next open has to merge it.
            saved[1].Isvalid = true;
            saved.Add(new QliroValidPaymentType { Code = "OLD", Description = "Borttagen", Isvalid = true });
            Serialization.SerializeToXmlFile(Till.PaymentTypesFile, saved);
            Till till = OpenTill(Login);
            // Only enabled types are in use: D12 stays disabled, and OLD is disabled by the merge.
            Assert.Equal(new[] { "", "D3" }, till.Terminal.UsePaymentTypes.Select(t => t.Code));
            QliroValidPaymentType old = SavedPaymentTypes().Single(t => t.Code == "OLD");
            Assert.False(old.Isvalid);
            Assert.Equal("PaymentType NOT FOUND", old.Status);

            PP_MessageStruct sale = Sell(till, "K10", "19800101-1231", "1");
            Assert.Equal(1, sale.ResponseStatus);
            Assert.EndsWith(" - D3", sale.ResponseAID);
            Assert.Contains("Kampanj", sale.ResponseCustReceiptTxt);

            // With the service down, the saved types stay as they were.
            Assert.Equal(1, new Till().Open("http://127.0.0.1:" + Till.FreePort() + "/", Login));
            // D3 still being enabled shows that the failed open left the saved file alone.
            Assert.True(SavedPaymentTypes().Single(t => t.Code == "D3").Isvalid);
        }

        [Fact]
        public void SaleEndsWithTheServicesInvoiceNumber()
        {
            File.Delete(Till.PaymentTypesFile);
            // Verify Signature=1 adds the signature block checked at the end of the store receipt.
            Till till = OpenTill(Login + ";Verify Signature=1");
            PP_MessageStruct sale = Sell(till, "K11", "19800101-1231", null);

            Assert.Equal(1, sale.ResponseStatus);
            Assert.Equal(150, sale.ResponseAmount);
            // The reference has the form "Qliro-" followed by the service's invoice number.
            string invoiceNo = sale.ResponseReference.Substring("Qliro-".Length);
            Assert.StartsWith("Qliro-", sale.ResponseReference);
            // The text row "Rea" has no article number and does not reach the invoice; only A1 and
            // A2 do.
            Assert.Equal(new[] { "A1", "A2" }, service.Invoices[invoiceNo].Keys);
            // The service holds a unit price, 50 / 2 = 25.
            Assert.Equal(25m, service.Invoices[invoiceNo]["A2"].itemPriceInclVat);
            Assert.Contains("Anna Andersson", sale.ResponseCustReceiptTxt);
            Assert.Contains("Debiterad med", sale.ResponseCustReceiptTxt);
            // The store receipt is the customer receipt with the signature lines appended.
            Assert.StartsWith(sale.ResponseCustReceiptTxt, sale.ResponseStoreReceiptTxt);
            Assert.Contains("UNDERSKRIFT\nID 198001011231", sale.ResponseStoreReceiptTxt);
            Assert.EndsWith("SPARA KVITTOT\n", sale.ResponseStoreReceiptTxt);

            // A rate with no VAT code goes as SE0, so the net and gross don't agree and the
            // activation is refused.
            Assert.Equal(1, till.Terminal.AddRecieptRow("K16", 100, 1, 1, 8, "", "", "Bok", "B1", "", "", 0, 0));
            PP_MessageStruct refused = Pay(till, 100, "K16", "19800101-1231", null);
            Assert.Equal(0, refused.ResponseStatus);
            Assert.StartsWith("FAIL Activation: Denied", refused.ResponseMessage);
        }

        [Fact]
        public void ReturnTakesQuantitiesOffTheInvoice()
        {
            File.Delete(Till.PaymentTypesFile);
            Till till = OpenTill(Login);
            string invoiceNo = Sell(till, "K12", "19800101-1231", null).ResponseReference.Substring("Qliro-".Length);

            // A negative row and amount make a return, which asks for an invoice number instead of
            // a person number.
            till.AddRow("R12", -25, -1, "A2", "Sockor");
            Assert.Equal(1, till.Pay(-25, "R12"));
            till.Answer("fakturanummer", invoiceNo);
            PP_MessageStruct returned = till.Response();
            Assert.Equal(1, returned.ResponseStatus);
            Assert.Contains("Återköpt med", returned.ResponseCustReceiptTxt);
            // Returning one A2 of two leaves 1; A1 is untouched.
            Assert.Equal(1, service.Invoices[invoiceNo]["A1"].quantity);
            Assert.Equal(1, service.Invoices[invoiceNo]["A2"].quantity);

            // Only one A2 is left, so returning two is refused and the quantity stays at 1.
            till.AddRow("R13", -50, -2, "A2", "Sockor");
            till.Pay(-50, "R13");
            till.Answer("fakturanummer", invoiceNo);
            PP_MessageStruct tooMany = till.Response();
            Assert.Equal(0, tooMany.ResponseStatus);
            Assert.Contains("has not 2 of item A2 left", tooMany.ResponseMessage);
            Assert.Equal(1, service.Invoices[invoiceNo]["A2"].quantity);

            // R13 keeps its row, so it is paid again without AddRow, this time naming an invoice
            // the service does not have.
            till.Pay(-50, "R13");
            till.Answer("fakturanummer", "999");
            Assert.Contains("No invoice 999", till.Response().ResponseMessage);
        }

        [Fact]
        public void LogsOfTheOpenAndOfASaleWithAnUnknownPerson()
        {
            // The folder is named by port so separate runs do not mix, and it is emptied first so
            // each Single below finds exactly one file.
            string logPath = Path.Combine(Path.GetTempPath(), "ps_terminal_logs_" + port);
            if (Directory.Exists(logPath))
            {
                Directory.Delete(logPath, true);
            }
            Till till = OpenTill(Login + ";Loglevel=1;LogPath=" + logPath);
            // The payment-types log lists D12, even though D12 is not enabled.
            Assert.Contains("D12", File.ReadAllText(Directory.GetFiles(logPath, "ValidPaymentTypes_*.log").Single()));

            // The service does not know this person number, so the address lookup fails.
            till.StartSale("K14", "19900101-0017");
            PP_MessageStruct unknown = till.Response();
            Assert.Equal(0, unknown.ResponseStatus);
            Assert.StartsWith("FAIL GetAddress", unknown.ResponseMessage);
            // The log is written after the till is told; the cancel waits for that step to end.
            Assert.Equal(-2, till.Terminal.TryCancelMakePayment());
            string transaction = File.ReadAllText(Directory.GetFiles(logPath, "Faktura_*.log").Single());
            // The person number is logged without its hyphen.
            Assert.Contains("<PersonId>199001010017</PersonId>", transaction);
            Assert.Contains("<ArticleText>Tröja</ArticleText>", transaction);
        }

        [Fact]
        public void WrongPasswordOpensButFailsTheAddressLookup()
        {
            // The open still succeeds, since OpenTill asserts it; the payment-type fetch only logs
            // a warning.
            Till till = OpenTill("ResellerUser=kassa;ResellerPsw=fel");
            Assert.Contains(till.Messages, m => m.Type == CBKMessageType.LogAsWarning && m.Text.Contains("GetPaymentTypes Exception"));
            till.StartSale("K15", "19800101-1231");
            PP_MessageStruct response = till.Response();
            Assert.Equal(0, response.ResponseStatus);
            Assert.StartsWith("*** FAIL TO GetAddress *** Exception", response.ResponseMessage);
        }
    }
}
