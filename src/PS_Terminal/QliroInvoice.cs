/*
 * Adapter that lets a till program take invoice payments through a SOAP checkout service, acting
 * as a COM-visible payment terminal. RegisterTerminal reads the settings, builds the service
 * client, finds the caller's public IP and loads the allowed payment types. AddRecieptRow and
 * StartMakePayment then load a sale, and prompts go to the host through a native callback. The
 * host's answers come back through SendResponseOnDialogCommand, and a one-shot timer runs each
 * next service step, picked by RunStatus. A positive amount reserves and activates a new invoice,
 * and a negative one registers a return on an existing invoice; every outcome ends in
 * HandleSaleResponse, which resets the status, sends the result struct and may write a log.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Timers;
using Zalnovio;
using SelmeNo;
using QliroAPIInt = SelmeNo.QliroAPIInt;



namespace PS_Terminal
{
    //become visible to COM
    [Guid("AA2DC082-3E66-498D-B31A-C281009942EE")]
    // The class interface ‘None’ means that no interface is to be automatically generated for a given class.
    [ClassInterface(ClassInterfaceType.None)]
    // An interface that will be registered as the default outgoing interface for a given class. 
    [ComSourceInterfaces(typeof(IClassPPTerminalEvents))]
    [ComVisible(true)]
    public class QliroInvoice : IClassPPTerminal, IDisposable
    {
        #region ----- Class Variables -----
        /// <summary>
        /// One-shot driver for every asynchronous step: a handler that wants the next step sets
        /// Interval and Enabled, and _timer_Elapsed disables it first, so each arming gives one
        /// run. Built in RegisterTerminal and disposed with the object.
        /// </summary>
        Timer timer = null;
        /// <summary>
        /// Replaced in RegisterTerminal by the interface string, then completed by
        /// SetupAdditionalSettings to end in checkout2.asmx; HandleOpenTerminalResponse turns test
        /// mode on when it contains '.int.'.
        /// </summary>
        string _urlConnection = "https://api.int.qit.nu/checkout2.asmx";
        /// <summary>
        /// Empty until the LogPath setting sets it; SetupAdditionalSettings then defaults it to a
        /// Logs folder under the current directory and makes it end with a backslash.
        /// </summary>
        string _logPath = "";
        ModeLogLevel _logLevel = ModeLogLevel.Normal;
        enum ProtocolMode
        {
            Qliro = 1,
            Unknown
        }
        /// <summary>
        /// Set from iComParam in RegisterTerminal and then possibly replaced by a Protocol setting;
        /// its name is printed as card type and reference prefix in every result.
        /// </summary>
        ProtocolMode _protocol = ProtocolMode.Qliro;
        /// <summary>
        /// When true, HandleSaleResponse adds a store copy of the receipt with a signature line and
        /// the payer's ID.
        /// </summary>
        bool _verifySignature = false;
        /// <summary>
        /// Chooses Test instead of Production on every reservation, activation and alter call, and
        /// is what command 888 reports.
        /// </summary>
        bool _isInTestmode = false;

        const string User1 = "YOUR_USERNAME";
        const string Pass1 = "YOUR_PASSWORD";

        /// <summary>
        /// Basic-authentication credentials for the service; the ResellerUser and ResellerPsw
        /// settings overwrite them before CreateQliroConnection reads them.
        /// </summary>
        string username = User1;
        string password = Pass1;
        /// <summary>
        /// Sent as client reference on the address, payment type, reservation, activation and alter
        /// calls; the ResellerId setting overwrites it.
        /// </summary>
        string clientRef = "YOUR_CLIENT_REF";

        /// <summary>
        /// The current sale: rows, amount, payer and address, entered mail and phone, payment type,
        /// reservation and invoice numbers. Every step reads and writes this one object, created
        /// with the terminal object.
        /// </summary>
        QliroPaymentTransaction _qliroPayment = new QliroPaymentTransaction();
        /// <summary>
        /// Built by CreateQliroConnection during RegisterTerminal; every step that calls the
        /// service relies on registration having set it.
        /// </summary>
        QliroAPIInt.Checkout2 client = null;
        readonly string languageCode = "sv";
        readonly string countryCode = "SE";
        string ip = "0.0.0.0";

        #endregion

        #region -----  Message Utilities  -----

        /// <summary>
        /// Host callback that carries every log line, prompt and result; while it is null,
        /// SendCommandCallBack and SendResponseMessage send nothing.
        /// </summary>
        NativeResponseCallback m_CommandCallBack = null;
        List<ClassTerminalResponse> m_MyDialogOptions = null;

        /// <summary>
        /// Kind of answer the latest prompt expects. SetupTerminalResponse sets it and
        /// SendCommandCallBack copies it into the callback struct when the prompt carries option
        /// text.
        /// </summary>
        DialogOptionsType DialogOptions { get; set; }

        #endregion

        /// <summary>
        /// Detailed and Warning both have the value 1, Debug 2, Normal 3 and NoLogging 5. The
        /// checks '&lt;= Debug' in GetValidPaymentTypes and '&lt; Normal' in SaveTransactionLogs
        /// therefore only admit values of 2 or less, and the default Normal writes neither file.
        /// </summary>
        private enum ModeLogLevel
        {
            Detailed = 1,
            Debug,
            Normal,
            Warning = 1,
            NoLogging = 5
        }

        /// <summary>
        /// The numeric order is used in comparisons. IsTerminalOpen means at least TerminalOpen,
        /// TryCancelMakePayment refuses anything up to RequestAdminCommand, and
        /// TryStopOngoingProcessAtTimeOut resets anything above TerminalOpen. The values from
        /// RequestPersonId up name the dialog step a sale is in, and both _timer_Elapsed and
        /// SendResponseOnDialogCommand branch on them.
        /// </summary>
        private enum RunStatusType
        {
            NoConnection = 0,
            RequestOpenTerminal = 1,
            TerminalOpen = 2,
            RequestAdminCommand = 3,
            RequestPersonId = 4,
            RequestMailAddress = 5,
            RequestPhoneNumber = 6,
            RequestInvoiceNumber = 7,
            RequestIdVerification = 8,
            RequestCancelled = 9,
            PayInProgress = 10
        }

        /// <summary>
        /// Setting keys matched exactly by ParseSettingRow in the additional-settings string, and
        /// reused as labels when SetupAdditionalSettings logs the resulting setup.
        /// </summary>
        const string CLogPath = "LogPath";
        const string CLoglevel = "Loglevel";

        const string CVerifySignature = "Verify Signature";
        const string CProtocol = "Protocol";
        const string CLogin = "ResellerUser";
        const string CPassword = "ResellerPsw";
        const string CClientRef = "ResellerId";

        public const int CBKLogToDisplay = 1;
        public const int CBKResponseOneParameter = 5;

        #region ----- Dispose -----

        /// <summary>
        /// Disposes the timer and drops the callback. CloseTerminal calls it, so a callback must
        /// then be given again, by pointer in RegisterTerminal or through RegisterCommandCallBack,
        /// or RegisterTerminal returns -3.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer the flag is false and nothing is touched; only the
        /// explicit path releases the timer and the callback.
        /// </summary>
        protected virtual void Dispose(bool isItSafeToAlsoFreeManagedResources)
        {
            if (isItSafeToAlsoFreeManagedResources)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    GC.SuppressFinalize(timer);
                    timer = null;
                }
                m_CommandCallBack = null;
            }
        }

        ~QliroInvoice()
        {
            Dispose(false);
        }

        #endregion

        public int GetVersionNumber()
        {
            return 1;
        }

        /// <summary>
        /// Lets the host read the text a callback announced. The display type returns the last
        /// plain display text with line breaks turned into spaces, and any other type returns the
        /// current ErrorMessage.
        /// </summary>
        public string GetLastMessage(CBKMessageType iMessageType)
        {
            if (iMessageType == CBKMessageType.LogToDisplay)
            {
                return LastDisplayMessage;
            }
            return m_ErrorMessage;
        }

        #region ----- State handling and class variables -----

        /// <summary>
        /// Created on first use; SetupTerminalResponse clears it before every prompt, so it only
        /// holds the options of the latest prompt.
        /// </summary>
        List<ClassTerminalResponse> MyDialogOptions
        {
            get
            {
                if (m_MyDialogOptions == null)
                {
                    m_MyDialogOptions = new List<ClassTerminalResponse>();
                }
                return m_MyDialogOptions;
            }
        }


        /// <summary>
        /// Appends one choice: sKey is what the host sends back through
        /// SendResponseOnDialogCommand, and sValue is the text it shows.
        /// </summary>
        private void AddSelectionOption(string sKey, string sValue)
        {
            ClassTerminalResponse optionResponse = new ClassTerminalResponse
            {
                Prompt = sValue,
                KeyValue = sKey
            };

            MyDialogOptions.Add(optionResponse);
        }



        // The timer step, the cancel and the time-out run one at a time, so a cancel that comes
        // while a step is running waits for it, and a sale gets only one result.
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // Disabling first makes each arming a single run, and a branch below re-arms it only
            // when it wants another step. If a cancel or time-out has already run, RunStatus is
            // TerminalOpen, no branch matches and the pending step does nothing.
            timer.Enabled = false;

            // Reached after SendResponseOnDialogCommand has accepted the ID; the address lookup
            // calls the service on the timer thread.
            if (RunStatus == RunStatusType.RequestPersonId)
            {
                GetAddress();
            }
            else if (RunStatus == RunStatusType.RequestMailAddress)
            {
                ResponseEnterdMail();
            }
            else if (RunStatus == RunStatusType.RequestIdVerification)
            {
                ResponseIdVerification();
            }

            else if (RunStatus == RunStatusType.RequestPhoneNumber)
            {
                // With zero or one usable payment type nothing is asked. A single type is taken
                // directly, and with none the type already on the transaction is kept; the sale
                // then goes straight to reservation. With more than one type a choice is shown,
                // and its answer comes back under PayInProgress.
                if (UsePaymentTypes.Count <= 1)
                {
                    RunStatus = RunStatusType.PayInProgress;

                    if (UsePaymentTypes.Count == 1)
                    {
                        _qliroPayment.PaymentType = UsePaymentTypes[0].Code;
                    }

                    HandleSaleResponse(MakeTransaction());
                }
                else
                {
                    StartRequestPaymentType();
                }


            }
            else if (RunStatus == RunStatusType.RequestCancelled)
            {
                // Set by StartMakePayment when the row sum does not match the amount; the failure
                // is delivered from here, after StartMakePayment has already returned to the host.
                HandleSaleResponse(false);

            }
            else if (RunStatus == RunStatusType.RequestInvoiceNumber)
            {
                ResponseInvoiceNumber();
            }
            else if (RunStatus == RunStatusType.PayInProgress)
            {

                // A positive amount is sold as a new invoice, and a negative one is returned
                // against the invoice number entered earlier. An amount of exactly zero calls
                // neither, and the sale is reported as failed.
                bool transStatus = false;
                if (_qliroPayment.AmountToPay > 0.0)
                {
                    transStatus = MakeTransaction();
                }
                else if (_qliroPayment.AmountToPay < 0.0)
                {
                    transStatus = AlterInvoice();
                }

                HandleSaleResponse(transStatus);

            }
        }

        /// <summary>
        /// Returns ask nothing further: the status moves to PayInProgress and the timer comes back
        /// after 100 ms to run AlterInvoice.
        /// </summary>
        private void ResponseInvoiceNumber()
        {
            RunStatus = RunStatusType.PayInProgress;
            timer.Interval = 100;
            timer.Enabled = true;
        }

        private void ResponseIdVerification()
        {
            // SetupTerminalResponse is called before the display call because it sets the
            // DialogOptions that the callback then carries; the mail answer is handled under
            // RequestMailAddress.
            string strResponseOptions = SetupTerminalResponse(DialogRequestType.RequestMail);
            RunStatus = RunStatusType.RequestMailAddress;
            LogAsDisplayInfo("Ange epost:", strResponseOptions);
        }

        private void ResponseEnterdMail()
        {
            // Same pattern one step later: the mail was already stored when it arrived, and this
            // asks for the phone number.
            string strResponseOptions = SetupTerminalResponse(DialogRequestType.RequestPhone);
            RunStatus = RunStatusType.RequestPhoneNumber;
            LogAsDisplayInfo("Ange telefonnummer:", strResponseOptions);
        }
        private void StartRequestPaymentType()
        {
            // Shows the valid payment types as key=text pairs. The status is already
            // PayInProgress, so SendResponseOnDialogCommand reads the answer as an index into
            // UsePaymentTypes.
            string strResponseOptions = SetupTerminalResponse(DialogRequestType.RequestInvoiceType);
            RunStatus = RunStatusType.PayInProgress;
            LogAsDisplayInfo("Ange Faktura typ:", strResponseOptions);
        }

        /// <summary>
        /// Looks up the registered address for the entered ID and shows it for confirmation.
        /// Success needs return code 0, at least one address and PayerIsValid on the transaction;
        /// if several addresses come back, the first is used and a warning is logged. Every
        /// failure, exceptions included, ends the sale through HandleSaleResponse(false).
        /// </summary>
        private void GetAddress()
        {

            LogAsDisplayInfo("Hämtar/Kontrollerar Adress ...");
            try
            {
                var reply = client.GetAddress(clientRef, _qliroPayment.PersonId, QliroAPIInt.PNoEncodingType.Sweden, _qliroPayment.juridicalType, ip, languageCode);
                // The service messages are stored on the transaction before any check, so they are
                // there even when the lookup fails.
                _qliroPayment.SetQliroMessages(reply.message, reply.customerMessage);
                if (reply.returnCode == 0 && reply.addresses.Any())
                {
                    if (reply.addresses.Count() > 1)
                    {
                        LogAsWarning(string.Format("**** {0} Adresser funna väljer första ", reply.addresses.Count()));
                    }
                    _qliroPayment.address = reply.addresses.FirstOrDefault();

                    if (_qliroPayment.PayerIsValid)
                    {
                        // Builds the confirmation text: Person or Företag with the ID, then payer
                        // info, street, and zip code with city. The single Ok option makes the
                        // host show a one-button answer.
                        string strMessage = string.Format("Verifiera {0} {1}:\n",
                            _qliroPayment.juridicalType == QliroAPIInt.JuridicalType.Physical ? "Person" : "Företag",
                            _qliroPayment.PersonId);
                        strMessage = string.Format("{0}{1}\n", strMessage, _qliroPayment.PayerInfo);
                        strMessage = string.Format("{0}{1}\n", strMessage, _qliroPayment.address.street);
                        strMessage = string.Format("{0}{1} {2}\n", strMessage, _qliroPayment.address.zipCode, _qliroPayment.address.city);
                        string responseOption = SetupTerminalResponse(DialogRequestType.RequestOK);
                        RunStatus = RunStatusType.RequestIdVerification;
                        LogAsDisplayInfo(strMessage, responseOption);
                    }
                    else
                    {
                        ErrorMessage = string.Format("Hittar ingen Adress för {0} \n{1}\n{2}", _qliroPayment.PersonId, reply.message, reply.customerMessage);
                        HandleSaleResponse(false);
                    }

                }
                else
                {
                    ErrorMessage = string.Format("FAIL GetAddress: \tCode: {0} \n{1}\n{2}", reply.returnCode, reply.message, reply.customerMessage);
                    HandleSaleResponse(false);
                }
            }
            catch (System.Exception exp)
            {
                ErrorMessage = "*** FAIL TO GetAddress *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
                HandleSaleResponse(false);
            }
        }

        /// <summary>
        /// Reserves and then activates an invoice for the current rows, and returns true only when
        /// activation succeeds. A transaction that already has an invoice number is reported as
        /// done without calling the service again, so repeating this step does not create a second
        /// invoice.
        /// </summary>
        private bool MakeTransaction()
        {
            if (_qliroPayment.InvoiceNo.Length > 0)
            {
                LogAsWarning(string.Format("Reservation {0} already activated {1}", _qliroPayment.ReservationNo, _qliroPayment.InvoiceNo));
                return true;
            }
            try
            {


                // One invoice item per receipt row, in the same order. Text rows go with zero
                // amounts, quantity 0, VAT SE0 and textOnly set, so they only carry their
                // description.
                QliroAPIInt.invoiceItemType[] invoiceItems = new QliroAPIInt.invoiceItemType[_qliroPayment.RecieptRows.Count];
                for (int i = 0; i < _qliroPayment.RecieptRows.Count; i++)
                {
                    // vat is the row's VAT code for the service, while the price split below uses
                    // the numeric VATpercent. Convert.ToInt32 rounds the quantity to the nearest
                    // even number at a half, so 2.5 becomes 2. A zero quantity makes the division
                    // infinite, Convert.ToDecimal rejects it, and the catch fails the sale.
                    var vat = _qliroPayment.RecieptRows[i].QliroVat;
                    if (_qliroPayment.RecieptRows[i].IsOnlyText)
                    {
                        invoiceItems[i] = new QliroAPIInt.invoiceItemType
                        {
                            discountAmount = decimal.Zero,
                            feeType = QliroAPIInt.DebtFeeType.None,
                            grossAmount = decimal.Zero,
                            itemNo = _qliroPayment.RecieptRows[i].ArticleNo,
                            itemPrice = decimal.Zero,
                            netAmount = decimal.Zero,
                            quantity = 0,
                            vatPercent = QliroAPIInt.VatType.SE0,
                            description = _qliroPayment.RecieptRows[i].ArticleText,
                            textOnly = true
                        };

                    }
                    else
                    {
                        // Worked numbers for a row of 125.00 at quantity 1 and VATpercent 25:
                        // itemPrice = 125 / (1 + 25 / 100) = 100 and netAmount = 100 * 1 = 100,
                        // while grossAmount stays 125.
                        invoiceItems[i] = new QliroAPIInt.invoiceItemType
                        {
                            discountAmount = decimal.Zero,
                            feeType = QliroAPIInt.DebtFeeType.None,
                            grossAmount = Convert.ToDecimal(_qliroPayment.RecieptRows[i].AmountToPay),
                            itemNo = _qliroPayment.RecieptRows[i].ArticleNo,
                            itemPrice = Convert.ToDecimal(_qliroPayment.RecieptRows[i].AmountToPay / _qliroPayment.RecieptRows[i].Quantity / (1 + _qliroPayment.RecieptRows[i].VATpercent / 100.0)),
                            netAmount = Convert.ToDecimal(_qliroPayment.RecieptRows[i].AmountToPay / _qliroPayment.RecieptRows[i].Quantity / (1 + _qliroPayment.RecieptRows[i].VATpercent / 100.0) * _qliroPayment.RecieptRows[i].Quantity),
                            quantity = Convert.ToInt32(_qliroPayment.RecieptRows[i].Quantity),
                            vatPercent = vat,
                            description = _qliroPayment.RecieptRows[i].ArticleText,
                            textOnly = false
                        };

                    }

                }

                string strLanguage = (languageCode.Equals("sv") ? languageCode : "en");

                LogAsDisplayInfo("Reserverar faktura...");
                // The same address is passed as both addresses, the receipt reference names the
                // order, and the mail and phone from the dialog go along. The mode is Test or
                // Production according to _isInTestmode.
                var replyReservation = client.Reservation(languageCode, _qliroPayment.PersonId, QliroAPIInt.PNoEncodingType.Sweden, QliroAPIInt.GenderType.Unknown, _qliroPayment.juridicalType, Convert.ToDecimal(_qliroPayment.AmountToPay), _qliroPayment.ReceiptReference, _qliroPayment.address, _qliroPayment.address, ip, _isInTestmode ? QliroAPIInt.ProductionStatusType.Test : QliroAPIInt.ProductionStatusType.Production, _qliroPayment.CurrencySymbol, countryCode, strLanguage, clientRef, _qliroPayment.PaymentType, "", _qliroPayment.Mail, _qliroPayment.PhoneNumber, QliroAPIInt.CommunicationChannel.Email, invoiceItems);
                _qliroPayment.SetQliroMessages(replyReservation.message, replyReservation.customerMessage);
                LogAsInfo(string.Format("Reservation: {0} \n{1}", _qliroPayment.InteralMessage, _qliroPayment.CustomerMessage));
                if (replyReservation.reservationStatus == QliroAPIInt.ReservationStatusType.Ok)
                {
                    // The reservation number is kept before activation, so it is on the
                    // transaction log even when activation fails.
                    _qliroPayment.ReservationNo = replyReservation.reservationNo;
                    LogAsDisplayInfo("Aktiverar faktura...");
                    // activate the reservation

                    var replyActivation = client.Activation(languageCode, replyReservation.reservationNo, _qliroPayment.PersonId, QliroAPIInt.PNoEncodingType.Sweden, QliroAPIInt.GenderType.Unknown, _qliroPayment.juridicalType, Convert.ToDecimal(_qliroPayment.AmountToPay), "", _qliroPayment.ReceiptInfoReference, _qliroPayment.address, _qliroPayment.address, ip, _isInTestmode ? QliroAPIInt.ProductionStatusType.Test : QliroAPIInt.ProductionStatusType.Production, _qliroPayment.CurrencySymbol, countryCode, strLanguage, clientRef, _qliroPayment.PaymentType, "", _qliroPayment.Mail, _qliroPayment.PhoneNumber, QliroAPIInt.CommunicationChannel.Email, invoiceItems);
                    // Activation passes an empty customer message, so only the service's internal
                    // message is kept from this reply.
                    _qliroPayment.SetQliroMessages(replyActivation.message, "");

                    LogAsInfo(string.Format("Activation: {0}", _qliroPayment.InteralMessage));
                    // if the invoice is activated without any problem
                    if (replyActivation.reservationStatus == QliroAPIInt.ReservationStatusType.Ok)
                    {
                        // The invoice number arrives only here. HandleSaleResponse prints it in
                        // the reference and on the receipt, and once set it makes a later
                        // MakeTransaction return true at once.
                        _qliroPayment.InvoiceNo = replyActivation.invoiceNo;
                    }
                    else
                    {
                        ErrorMessage = string.Format("FAIL Activation: {0} \tCode: {1} \n{2}", replyActivation.reservationStatus, replyActivation.returnCode, replyActivation.message);

                    }
                    // Success needs both a zero return code and the status Ok tested above.
                    return (replyActivation.returnCode == 0 && replyActivation.reservationStatus == QliroAPIInt.ReservationStatusType.Ok);
                }
                // Reached only when the reservation status is not Ok; the method then falls
                // through to return false.
                ErrorMessage = string.Format("FAIL Reservation: {0} \tCode: {1} \n{2}\n{3}", replyReservation.reservationStatus, replyReservation.returnCode, replyReservation.message, replyReservation.customerMessage);

            }
            catch (System.Exception exp)
            {
                ErrorMessage = "*** FAIL MakeTransaction *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Registers a return against the invoice number the user typed: each priced row becomes a
        /// Return update with its unit price including VAT. The service reply decides the return
        /// value, and an exception gives false with its message in ErrorMessage.
        /// </summary>
        private bool AlterInvoice()
        {
            try
            {
                #region makeAlterInvoice

                // Text rows are filtered out here, so each update row is a priced return item.
                var invoiceItems = _qliroPayment.RecieptRows.Where(o => o.IsOnlyText == false).ToList();
                var invoiceUpdateItems = new QliroAPIInt.invoiceUpdateType[invoiceItems.Count];
                #region  A invoice item

                for (int i = 0; i < invoiceItems.Count; i++)
                {
                    var vat = invoiceItems[i].QliroVat;
                    if (invoiceItems[i].IsOnlyText)
                    {
                        invoiceUpdateItems[i] = new QliroAPIInt.invoiceUpdateType
                        {
                            itemNo = invoiceItems[i].ArticleNo,
                            itemPriceInclVat = decimal.Zero,
                            quantity = 0,
                            isReturnFee = false,
                            updateType = QliroAPIInt.InvoiceUpdateItemType.Return,
                            vatPercent = QliroAPIInt.VatType.SE0,
                            description = invoiceItems[i].ArticleText,
                        };
                    }
                    else
                    {
                        var quantity = Convert.ToInt32(invoiceItems[i].Quantity);
                        // The unit price including VAT is the row amount divided by the
                        // whole-number quantity; for example 250 over quantity 2 gives 125. A
                        // quantity that rounds to 0 makes the division infinite, and
                        // Convert.ToDecimal throws into the catch.
                        var aPrice = Convert.ToDecimal(invoiceItems[i].AmountToPay / quantity);
                        invoiceUpdateItems[i] = new QliroAPIInt.invoiceUpdateType
                            {
                                itemNo = invoiceItems[i].ArticleNo,
                                itemPriceInclVat = aPrice,
                                quantity = quantity,
                                updateType = QliroAPIInt.InvoiceUpdateItemType.Return,
                                vatPercent = vat,
                                description = invoiceItems[i].ArticleText,
                                isReturnFee = false
                            };
                    }
                }
                #endregion


                // The call carries only the invoice number, client reference, currency and update
                // rows; the customer data gathered for sales is not sent.
                var replyAlterInvoice = client.AlterInvoice(_qliroPayment.InvoiceNo, "", clientRef, _qliroPayment.CurrencySymbol, "", invoiceUpdateItems, languageCode, ip, _isInTestmode ? QliroAPIInt.ProductionStatusType.Test : QliroAPIInt.ProductionStatusType.Production);
                _qliroPayment.SetQliroMessages(replyAlterInvoice.message, "");
                LogAsInfo(string.Format("AlterInvoice: {0}", _qliroPayment.InteralMessage));

                // ErrorMessage is set only for a status other than Ok; a non-zero return code with
                // status Ok gives false while ErrorMessage keeps its earlier value.
                if (replyAlterInvoice.invoiceUpdateStatus != QliroAPIInt.InvoiceUpdateStatusType.Ok)
                {
                    ErrorMessage = string.Format("FAIL AlterInvoice: {0} \tCode: {1} \n{2}", replyAlterInvoice.invoiceUpdateStatus, replyAlterInvoice.returnCode, replyAlterInvoice.message);
                }
                // As with activation, success needs both a zero return code and the status Ok.
                return (replyAlterInvoice.returnCode == 0 && replyAlterInvoice.invoiceUpdateStatus == QliroAPIInt.InvoiceUpdateStatusType.Ok);

                #endregion
            }
            catch (System.Exception exp)
            {
                ErrorMessage = "*** FAIL AlterInvoice *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Builds the SOAP client for the current URL with Basic credentials from the settings, so
        /// it must run after SetupAdditionalSettings. Setting SecurityProtocol changes the
        /// process-wide default for later connections, and PreAuthenticate sends the credentials
        /// with the first request instead of waiting for a challenge.
        /// </summary>
        private QliroAPIInt.Checkout2 CreateQliroConnection()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            QliroAPIInt.Checkout2 tempClient = new QliroAPIInt.Checkout2();
            NetworkCredential netCredential = new NetworkCredential(username, password);
            CredentialCache myCredentialCache = new CredentialCache();

            tempClient.Url = _urlConnection;

            myCredentialCache.Add(new Uri(_urlConnection), "Basic", netCredential);
            tempClient.Credentials = myCredentialCache;
            tempClient.PreAuthenticate = true;

            return tempClient;
        }

        #endregion

        #region --- Handle Terminal Response ---

        /// <summary>
        /// Takes an ID with an optional 'org' or '#' prefix, which marks a company, removes dashes
        /// and spaces at the ends, and allows only 10 or 12 characters. It returns false with
        /// ErrorMessage set for a bad length or a character int.Parse rejects. A wrong check digit
        /// is only logged as a warning and the ID still passes, and on success PersonId holds the
        /// cleaned digits.
        /// </summary>
        private bool ValidatePersonNummer(string personId)
        {
            LogAsDisplayInfo("Validerar Personnummer/OrgNummer ...");

            _qliroPayment.juridicalType = QliroAPIInt.JuridicalType.Physical;
            // The raw input is stored first, so a rejected ID still shows as typed in later
            // messages and logs.
            _qliroPayment.PersonId = personId;
            if (personId.StartsWith("org"))
            {
                // Replace removes every 'org' in the string, not only the leading one; the same
                // holds for '#' below.
                personId = personId.Replace("org", "");
                _qliroPayment.juridicalType = QliroAPIInt.JuridicalType.Company;
            }
            else if (personId.StartsWith("#"))
            {
                personId = personId.Replace("#", "");
                _qliroPayment.juridicalType = QliroAPIInt.JuridicalType.Company;
            }
            personId = personId.Replace("-", "").Trim();
            // Lengths of 9 or less and exactly 11 count as too short and above 12 as too long,
            // which leaves 10 characters with the month at positions 2-3 or 12 with the month at
            // positions 4-5.
            if (personId.Length <= 9 || personId.Length == 11)
            {
                ErrorMessage = string.Format("Personnummer/OrgNummer ({0}) är för kort", personId);
                return false;
            }
            if (personId.Length > 12)
            {
                ErrorMessage = string.Format("Personnummer/OrgNummer ({0}) är för långt", personId);
                return false;
            }
            try
            {
                // A physical ID whose month field is outside 1 to 12 is treated as a company; for
                // example a 10-digit ID with 66 in the month field becomes Company. Company IDs
                // skip this check.
                if (_qliroPayment.juridicalType == QliroAPIInt.JuridicalType.Physical)
                {
                    int month = int.Parse(personId.Substring(2, 2));
                    if (personId.Length == 12)
                    {
                        month = int.Parse(personId.Substring(4, 2));
                    }
                    if (month < 1 || month > 12)
                    {
                        _qliroPayment.juridicalType = QliroAPIInt.JuridicalType.Company;
                    }
                }

                // The Luhn digit is computed over every digit except the last one and compared
                // with that last digit. Non-digit characters throw here, or in the month above,
                // and are reported as invalid.
                int checkDigit = LuhnCheckDigit(personId.Substring(0, personId.Length - 1));
                int lastDigit = int.Parse(personId.Substring(personId.Length - 1));
                if (checkDigit != lastDigit)
                {
                    LogAsWarning(string.Format("Personnummer/OrgNummer ({0}) är ej giltigt {1}<>{2}", personId, lastDigit, checkDigit));
                }
            }
            catch (System.Exception exp)
            {
                ErrorMessage = string.Format("Exception Personnummer/OrgNummer ({0}) är ej giltigt {1}", personId, exp.Message);
                return false;
            }
            _qliroPayment.PersonId = personId;
            return true;

        }

        /// <summary>
        /// Luhn check digit over the given digits. Starting at the right, every other digit, the
        /// last one first, is doubled, and a two-digit product is replaced by its digit sum; the
        /// result then tops the total up to the next multiple of ten. For '97', 7 doubles to 14,
        /// which counts as 5, plus 9 gives 14, so the digit is 10 - 4 = 6, and a total of 20 gives
        /// 0. An 11-digit input loses its first two digits, so 12-digit IDs are checked like
        /// 10-digit ones.
        /// </summary>
        private static int LuhnCheckDigit(string idNumber)
        {
            idNumber = idNumber.Replace("-", "");
            if (idNumber.Length == 11) idNumber = idNumber.Substring(2);
            int[] idDigits = new int[idNumber.Length];
            for (int i = 0; i < idNumber.Length; i++)
            {
                idDigits[i] = int.Parse(idNumber.Substring(i, 1));
            }

            int total = 0;
            bool dbl = true;
            for (int i = idDigits.Length - 1; i >= 0; i--)
            {
                int k = idDigits[i];
                if (dbl)
                {
                    k = k * 2;
                    char[] digits = k.ToString().ToCharArray();
                    if (digits.Length > 1)
                    {
                        k = 0;
                        foreach (var c in digits)
                        {
                            k = k + int.Parse(c.ToString());
                        }
                    }
                }
                total = total + k;
                dbl = !dbl;
            }
            if (total % 10 == 0)
            {
                return 0;
            }
            else
            {
                return 10 - (total % 10);
            }
        }

        /// <summary>
        /// Prepares the next prompt and returns its option string, setting DialogOptions to match.
        /// Text questions (person number, mail, phone, invoice number) return a hint and ask for
        /// free text. Choice questions fill MyDialogOptions: one option returns its prompt as a
        /// single-answer request, several are joined as 'Prompt=Key;' pairs, and none gives an
        /// empty string with no answer expected.
        /// </summary>
        private string SetupTerminalResponse(DialogRequestType RequestType)
        {
            string TerminalResponse = "";
            // Reset first, so a request type that adds nothing leaves no answer expected and no
            // options from the previous prompt.
            DialogOptions = DialogOptionsType.NoResponseRequired;

            MyDialogOptions.Clear();

            if (RequestType == DialogRequestType.RequestPersonNo ||
                RequestType == DialogRequestType.RequestMail ||
                RequestType == DialogRequestType.RequestPhone ||
                RequestType == DialogRequestType.RequestNumber)
            {
                switch (RequestType)
                {
                    case DialogRequestType.RequestPersonNo:
                        TerminalResponse = "Ange Personnummer";
                        break;
                    case DialogRequestType.RequestMail:
                        TerminalResponse = "Ange epost";
                        break;
                    case DialogRequestType.RequestPhone:
                        TerminalResponse = "Ange telefonnummer";
                        break;
                    case DialogRequestType.RequestNumber:
                        TerminalResponse = "Ange fakturanummer";
                        break;

                }
                DialogOptions = DialogOptionsType.ResponseTextEntry;
                return TerminalResponse;
            }

            if (RequestType == DialogRequestType.RequestInvoiceType)
            {
                // Keys are list positions, so the host's answer is an index into UsePaymentTypes;
                // two types give 'A=0;B=1;', where A and B are the types' ToString text.
                for (int ni = 0; ni < UsePaymentTypes.Count; ni++)
                {
                    AddSelectionOption(ni.ToString(), UsePaymentTypes[ni].ToString());
                }
            }
            else if (RequestType == DialogRequestType.RequestISWIFT)
            {
                AddSelectionOption("0", "No");
                AddSelectionOption("1", "Yes");
            }
            else if (RequestType == DialogRequestType.RequestOK)
            {
                AddSelectionOption("0", "Ok");
            }

            if (MyDialogOptions.Count == 0)
            {
                return TerminalResponse;
            }
            if (MyDialogOptions.Count == 1)
            {
                // A single option, such as the Ok of the address check, returns its own text and
                // asks for one answer.
                ClassTerminalResponse TerminalResp = MyDialogOptions[0];
                TerminalResponse = TerminalResp.Prompt;
                DialogOptions = DialogOptionsType.ResponseOneParameter;
                return TerminalResponse;
            }
            if (RequestType == DialogRequestType.RequestPhone)
            {
                TerminalResponse = "Confirmation";
                DialogOptions = DialogOptionsType.ResponseConfirmation;
                return TerminalResponse;
            }
            // Options are joined in list order, each pair ending in a semicolon.
            for (int i = 0; i < MyDialogOptions.Count; i++)
            {
                ClassTerminalResponse TerminalResp = MyDialogOptions[i];
                TerminalResponse = TerminalResponse + TerminalResp.Prompt + "=" + TerminalResp.KeyValue + ";";
            }
            DialogOptions = DialogOptionsType.ResponseSelectOption;
            return TerminalResponse;
        }


        /// <summary>
        /// Cancels a sale from the host's side. It returns -1 when the terminal is closed and -2
        /// when no sale step is running. Otherwise the sale ends as failed with the current status
        /// in the message and 1 is returned, or -10 if sending the result throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int TryCancelMakePayment()
        {
            if (!IsTerminalOpen) return -1;

            if (RunStatus <= RunStatusType.RequestAdminCommand)
            {
                ErrorMessage = "FAIL NOT " + RunStatus;
                return -2;
            }
            try
            {
                ErrorMessage = "Avbruten av användare " + RunStatus;
                HandleSaleResponse(false);
            }
            catch (Exception exp)
            {
                LogAsInfo("*** FAIL CancelRequest " + exp.Message);
                return -10;
            }
            return 1;
        }

        /// <summary>
        /// Called by the host at a time-out. No connection gives -1; a pending open falls back to
        /// NoConnection; any sale step is reset to TerminalOpen and reported as failed. An idle
        /// open terminal is left as it is, and every case but the first returns 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int TryStopOngoingProcessAtTimeOut()
        {
            LogAsInfo("*** Stop Ongoing Process " + RunStatus);
            if (RunStatus == RunStatusType.NoConnection)
            {
                return -1;
            }

            if (RunStatus == RunStatusType.RequestOpenTerminal)
            {
                RunStatus = RunStatusType.NoConnection;
            }
            else if (RunStatus > RunStatusType.TerminalOpen)
            {
                RunStatus = RunStatusType.TerminalOpen;
                try
                {
                    ErrorMessage = "Avbruten av timeout " + RunStatus;
                    HandleSaleResponse(false);
                }
                catch (Exception exp)
                {
                    LogAsInfo("*** FAIL CancelRequest " + exp.Message);
                }
            }
            return 1;
        }

        #endregion

        #region ------  Process terminal commands and handle responses ------

        /// <summary>
        /// Opens the terminal: closes an earlier session when a new callback pointer comes with the
        /// call, builds the timer once and takes the callback. It then uses the interface string as
        /// service URL, reads the additional settings, creates the client, finds the caller IP and
        /// loads the payment types. It returns 1 on success, -3 without a callback, -4 without an
        /// interface string, -5 without payment types or with an error still pending, and -2 on an
        /// exception.
        /// </summary>
        public int RegisterTerminal(string sComInterFace, int iComParam, int callbackPointer, string sAdditionalSettings)
        {
            ErrorMessage = "";
            if (RunStatus >= RunStatusType.TerminalOpen && callbackPointer != 0)
            {
                // CloseTerminal disposes the timer and clears the callback, which is why both are
                // set up again after this.
                CloseTerminal();
            }
            if (timer == null)
            {
                // Created disabled at 2000 ms; each handler sets its own interval when it arms it.
                timer = new Timer(2000);
                timer.Elapsed += _timer_Elapsed;
                timer.Enabled = false;
            }
            // A zero pointer keeps whatever callback RegisterCommandCallBack set earlier.
            if (callbackPointer != 0)
            {
                RegisterNativeCallBack(callbackPointer);
            }
            if (m_CommandCallBack == null)
            {
                ErrorMessage = "*** Callback not registered ***";
                LogAsWarning(ErrorMessage);
                return -3;
            }

            // Only protocol value 1 is accepted; any other value is logged and replaced by the
            // default. A Protocol entry in the settings can still change it afterwards.
            if (iComParam == (int)ProtocolMode.Qliro)
            {
                _protocol = (ProtocolMode)iComParam;
            }
            else
            {
                _protocol = ProtocolMode.Qliro;
                ErrorMessage = string.Format("*** UNKNOWN Protocol ***  {0} ({1})", _protocol, iComParam);
                LogAsWarning(ErrorMessage);
            }

            if (sComInterFace == null)
            {
                ErrorMessage = "*** DeviceString not registered ***";
                LogAsWarning(ErrorMessage);
                return -4;
            }

            _urlConnection = sComInterFace;
            SetupAdditionalSettings(sAdditionalSettings);
            // Reset here; HandleOpenTerminalResponse decides it again from the final URL.
            _isInTestmode = false;
            try
            {
                RunStatus = RunStatusType.RequestOpenTerminal;
                LogAsDisplayInfo(RunStatus.ToString(), "");
                client = CreateQliroConnection();
                LogAsDisplayInfo("Check IP...", "");
                try
                {
                    ip = GetComputer_InternetIP();
                }
                catch (System.Exception)
                {
                    ip = "0.0.0.0";
                }
                LogAsInfo(string.Format("IP \t {0}", ip));
                LogAsDisplayInfo("Check PaymentTypes...", "");
                // Clearing the cache makes the getter reload the types from the config file and
                // the service. Any ErrorMessage still set in this call, the unknown-protocol
                // warning included, also ends registration here with -5.
                _UsePaymentTypes = null;
                if (UsePaymentTypes == null || ErrorMessage.Length > 0)
                {
                    LogAsWarning(ErrorMessage);
                    RunStatus = RunStatusType.NoConnection;
                    return -5;
                }
                // Only result 1 is passed here, so a registration that gets this far ends in
                // TerminalOpen with an open response sent to the host.
                HandleOpenTerminalResponse(1);
                LogAsDisplayInfo(RunStatus.ToString(), "");
            }
            catch (System.Exception exp)
            {
                RunStatus = RunStatusType.NoConnection;
                ErrorMessage = "*** FAIL TO OPEN *** Exception Register Terminal " + exp.Message;
                LogAsWarning(ErrorMessage);
                return -2;
            }
            if (RunStatus == RunStatusType.RequestOpenTerminal)
            {
                LogAsDisplayInfo("Wait For Register Terminal Response", "");
            }
            return 1;
        }

        /// <summary>
        /// Command 888 is the only one handled: it returns 1 in test mode, 0 otherwise and -1 while
        /// the terminal is closed. Any other command sets ErrorMessage and returns -3.
        /// </summary>
        public int ExecuteCommand(int iCommand)
        {
            if (iCommand == 888)
            {
                if (!IsTerminalOpen) return -1;
                return _isInTestmode ? 1 : 0;
            }
            ErrorMessage = "COMMAND NOT " + iCommand + " SUPPORTED";
            return -3;
        }
        #endregion

        #region ------ handle respond messages ----

        /// <summary>
        /// The extra parameter is not read; the command is handled as in ExecuteCommand.
        /// </summary>
        public int ExecuteCommandWithParam(int iCommand, string extraparameter)
        {
            return ExecuteCommand(iCommand);
        }
        #endregion





        #region ------ Controll utilities ------


        /// <summary>
        /// Reports the open result to the host as a response struct with status 1 or 0. On success
        /// the status becomes TerminalOpen and test mode comes from the URL containing '.int.'; on
        /// failure the status drops back to NoConnection after the message is sent.
        /// </summary>
        private void HandleOpenTerminalResponse(int iResult)
        {
            PP_MessageStruct MsgDataSimple = new PP_MessageStruct();
            MsgDataSimple.ResponseMessage = "";

            if (iResult == 1)
            {
                RunStatus = RunStatusType.TerminalOpen;
                MsgDataSimple.ResponseStatus = 1;
                MsgDataSimple.ResponseMessage = _protocol + " " + RunStatus;
                _isInTestmode = _urlConnection.Contains(".int.");
                if (_isInTestmode)
                {
                    LogAsWarning("**** Connection IN TEST MODE **** ");
                }
                SendResponseMessage(MsgDataSimple.ResponseMessage, MsgDataSimple);
            }
            else
            {
                MsgDataSimple.ResponseStatus = 0;
                MsgDataSimple.ResponseMessage = string.Format("*** FAIL To Open Terminal *** \tError: {0} - {1}", iResult, ErrorMessage);
                SendResponseMessage(MsgDataSimple.ResponseMessage, MsgDataSimple);
                RunStatus = RunStatusType.NoConnection;
            }
        }

        /// <summary>
        /// Reads 'key=value' entries separated by semicolons, commas or tabs; an entry with no '='
        /// or with more than one is skipped, so a value can contain neither '=' nor a separator.
        /// For example 'ResellerId=42;Loglevel=2' sets clientRef and the log level. The log path
        /// and URL are then completed and the resulting setup is logged with the password masked.
        /// </summary>
        private void SetupAdditionalSettings(String sAdditionalSettings)
        {
            string[] strSettersArray = sAdditionalSettings.Split(new[] { ';', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var setting in strSettersArray)
            {
                var curSettings = setting.Split('=');
                if (curSettings.Count() == 2)
                {
                    ParseSettingRow(curSettings[0], curSettings[1]);
                }
            }
            if (_logPath.Equals(""))
            {
                _logPath = Directory.GetCurrentDirectory() + "\\Logs\\";
            }
            if (!_logPath.EndsWith("\\"))
            {
                _logPath += "\\";
            }
            // The URL gets forward slashes and is completed: a base ending in '/service' becomes
            // '/service/checkout2.asmx', while one already ending in checkout2.asmx is kept.
            _urlConnection = _urlConnection.Replace("\\", "/");
            if (!_urlConnection.EndsWith("checkout2.asmx"))
            {
                if (!_urlConnection.EndsWith("/"))
                {
                    _urlConnection += "/";
                }
                _urlConnection += "checkout2.asmx";
            }

            string strTerminalSetup = "Settings \n";
            strTerminalSetup += string.Format("  {0}: {1} \n", CProtocol, _protocol);
            strTerminalSetup += string.Format("  {0}: {1} \n", "Connection", _urlConnection);
            strTerminalSetup += string.Format("  {0}: {1} \n", CClientRef, clientRef);
            strTerminalSetup += string.Format("  {0}: {1} \n", CLogin, username);
            strTerminalSetup += string.Format("  {0}: {1} \n", CPassword, "********");

            strTerminalSetup += string.Format("  {0}: {1} \n", CVerifySignature, _verifySignature);
            strTerminalSetup += string.Format("  {0}: {1} \n", CLoglevel, _logLevel);
            strTerminalSetup += string.Format("  {0}: {1} \n", CLogPath, _logPath);
            LogAsStatus(strTerminalSetup);
        }

        /// <summary>
        /// Keys are compared with CompareTo, which is case-sensitive under the current culture, and
        /// empty values are skipped so the earlier value stays. A Protocol that is not a number
        /// becomes Unknown and a non-numeric Loglevel becomes Normal; numbers are cast as they are.
        /// Verify Signature is on for '1' and for anything that does not parse as a number, and off
        /// for any other number.
        /// </summary>
        private void ParseSettingRow(string key, string value)
        {
            if (key.CompareTo(CLogPath) == 0 && value.Length > 0)
            {
                _logPath = value;
            }
            else if (key.CompareTo(CProtocol) == 0 && value.Length > 0)
            {
                int Useprotocol = (int)ProtocolMode.Unknown;
                if (!int.TryParse(value, out Useprotocol))
                {
                    Useprotocol = (int)ProtocolMode.Unknown;
                }
                _protocol = (ProtocolMode)Useprotocol;
            }
            else if (key.CompareTo(CLoglevel) == 0 && value.Length > 0)
            {
                int LogLevel = (int)ModeLogLevel.Normal;
                if (!int.TryParse(value, out LogLevel))
                {
                    LogLevel = (int)ModeLogLevel.Normal;
                }
                _logLevel = (ModeLogLevel)LogLevel;
            }
            else if (key.CompareTo(CVerifySignature) == 0 && value.Length > 0)
            {
                int SetverifySignature = 1;
                if (!int.TryParse(value, out SetverifySignature))
                {
                    SetverifySignature = 1;
                }
                _verifySignature = SetverifySignature == 1;

            }
            else if (key.CompareTo(CLogin) == 0 && value.Length > 0)
            {
                username = value;
            }
            else if (key.CompareTo(CPassword) == 0 && value.Length > 0)
            {
                password = value;
            }
            else if (key.CompareTo(CClientRef) == 0 && value.Length > 0)
            {
                clientRef = value;
            }

        }

        /// <summary>
        /// Adds one receipt row to the current transaction before StartMakePayment. It is refused
        /// with -1 while closed, -2 during a payment and -3 without a callback, and an exception
        /// from the transaction gives -4.
        /// </summary>
        public int AddRecieptRow(string cReceiptReference, double cAmountToPay, double cQuantity, int cVaruGrupp, double cVATpercent, string cArticleGroup, string cVarukod, string cArticleText, string cArticleNo, string cBarcode, string cValidationKey, double cDiscountValue, int cDiscountQuantity)
        {
            if (!IsTerminalOpen) return -1;

            if (RunStatus == RunStatusType.PayInProgress)
            {
                ErrorMessage = "FAIL " + RunStatus;
                return -2;
            }

            if (m_CommandCallBack == null)
            {
                ErrorMessage = "Callback not registered";
                return -3;
            }

            try
            {
                _qliroPayment.AddRecieptRow(cReceiptReference, cAmountToPay, cQuantity, cVaruGrupp, cVATpercent, cArticleGroup, cVarukod, cArticleText, cArticleNo);
            }
            catch (System.Exception exp)
            {
                ErrorMessage = "*** FAIL TO AddRecieptRow  *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
                return -4;
            }
            return 1;
        }

        /// <summary>
        /// Start making payments all parameters are now known
        /// </summary>
        public int StartMakePayment(double Amount, double Vat, double Cashback, string Currency, int CurrencyCode, string ReceiptReference, string Cashier, int IsReversal, string Account)
        {
            // Starts a sale or return once the rows are in. The total of the priced rows is
            // checked against Amount: a difference of 0.5 or more cancels the sale through the
            // timer, and a smaller one is only logged. A positive amount then asks for a person or
            // organisation number, and a negative one for the invoice number to return against.
            // The return value only says the request was taken; the outcome comes later through
            // the callback.
            if (!IsTerminalOpen) return -1;

            if (RunStatus == RunStatusType.PayInProgress)
            {
                ErrorMessage = "FAIL " + RunStatus;
                return -2;
            }

            if (m_CommandCallBack == null)
            {
                ErrorMessage = "Callback not registered";
                return -3;
            }

            try
            {
                _qliroPayment.StartQliroInvoiceRequest(Amount, Currency, ReceiptReference);
                double sumPayRows = 0;
                for (int i = 0; i < _qliroPayment.RecieptRows.Count; i++)
                {
                    if (_qliroPayment.RecieptRows[i].IsOnlyText)
                    {
                        continue;
                    }
                    sumPayRows += _qliroPayment.RecieptRows[i].AmountToPay;
                }
                // Worked numbers: Amount 100.00 with rows totalling 99.70 gives 0.30, which passes
                // with a warning, while rows of 99.40 give 0.60, which cancels. Rounding is to two
                // decimals, with halves away from zero.
                var chkAm = Math.Round(Amount - sumPayRows, 2, MidpointRounding.AwayFromZero);
                if (Math.Abs(chkAm) >= 0.5)
                {
                    ErrorMessage = string.Format("Orderradernas belopp ({0}) stämmer inte med orderbeloppet {1}", sumPayRows.ToString("N2"), Amount.ToString("N2"));
                    _qliroPayment.CustomerMessage = ErrorMessage;
                    LogAsDisplayInfo("*** Beloppet ogiltigt ***");
                    // Returning 1 and failing 100 ms later on the timer sends this failure down
                    // the same callback path as any other ended sale.
                    RunStatus = RunStatusType.RequestCancelled;
                    timer.Interval = 100;
                    timer.Enabled = true;
                    return 1;
                }

                if (Math.Abs(sumPayRows) != Math.Abs(Amount))
                {
                    string strMessage = string.Format("Orderradernas belopp ({0}) stämmer inte med orderbeloppet {1}", sumPayRows.ToString("N2"), Amount.ToString("N2"));
                    strMessage += string.Format("\t ({0})", chkAm.ToString("N2"));
                    LogAsWarning(strMessage);
                }


                // With Amount exactly zero neither branch runs, no prompt is shown and the status
                // is left as it was.
                if (Amount > 0)
                {
                    RunStatus = RunStatusType.RequestPersonId;
                    string strResponseOptions = SetupTerminalResponse(DialogRequestType.RequestPersonNo);
                    LogAsDisplayInfo("Ange Person-/organisationsnummer:", strResponseOptions);
                }
                else if (Amount < 0)
                {
                    RunStatus = RunStatusType.RequestInvoiceNumber;
                    string strResponseOptions = SetupTerminalResponse(DialogRequestType.RequestNumber);
                    LogAsDisplayInfo("Ange fakturanummer:", strResponseOptions);
                }

            }
            catch (System.Exception exp)
            {
                RunStatus = RunStatusType.TerminalOpen;
                ErrorMessage = "*** FAIL TO Make Payment *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
                return -4;
            }
            return 1;
        }

        #endregion

        /// <summary>
        /// Settlement is not offered: a busy terminal gets -2 and an idle one -3, both with
        /// ErrorMessage set.
        /// </summary>
        public int MakeSettle(string Account)
        {
            if (!IsTerminalOpen) return -1;

            if (RunStatus != RunStatusType.TerminalOpen)
            {
                ErrorMessage = "FAIL " + RunStatus + " IN PROCESS";
                return -2;
            }
            ErrorMessage = "FUNCTION MAKE SETTLE NOT SUPPORTED " + RunStatus + " IN PROCESS";
            return -3;
        }


        /// <summary>
        /// NoConnection is set before Dispose, so later calls see a closed terminal;
        /// RegisterTerminal can open the same object again.
        /// </summary>
        public int CloseTerminal()
        {
            LogAsInfo("Terminal Closed");
            RunStatus = RunStatusType.NoConnection;

            Dispose();
            return 1;
        }

        /// <summary>
        /// Takes a managed delegate directly; null clears the callback and returns 0.
        /// </summary>
        public int RegisterCommandCallBack(NativeResponseCallback CommandCallBack)
        {
            m_CommandCallBack = CommandCallBack;
            if (m_CommandCallBack != null)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Turns a native function pointer passed as an int into a NativeResponseCallback delegate
        /// with Marshal.GetDelegateForFunctionPointer; 0 clears the callback.
        /// </summary>
        public int RegisterNativeCallBack(int callbackPointer)
        {
            if (callbackPointer != 0)
            {//populate delegate on passed function pointer
                IntPtr pointer2Function = new IntPtr(callbackPointer);
                NativeResponseCallback callback = (NativeResponseCallback)Marshal.GetDelegateForFunctionPointer(pointer2Function, typeof(NativeResponseCallback));
                m_CommandCallBack = callback;
            }
            else
            {
                m_CommandCallBack = null;
            }

            if (m_CommandCallBack != null)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Takes the user's answer to the latest prompt and moves the sale on according to
        /// RunStatus. Each answer is stored on the transaction and the timer is armed for the next
        /// step. An empty answer, or an ID that fails validation, ends the sale as failed. Every
        /// handled status returns 1, other statuses give -2 with ErrorMessage set, and a closed
        /// terminal gives -1.
        /// </summary>
        public int SendResponseOnDialogCommand(string sCommand)
        {
            if (!IsTerminalOpen) return -1;

            if (RunStatus == RunStatusType.RequestPersonId)
            {
                if (!string.IsNullOrEmpty(sCommand))
                {
                    if (ValidatePersonNummer(sCommand))
                    {
                        // The call returns to the host at once, and the address lookup starts 200
                        // ms later on the timer thread.
                        timer.Interval = 200;
                        timer.Enabled = true;
                    }
                    else
                    {
                        HandleSaleResponse(false);

                    }
                }
                else
                {
                    ErrorMessage = "Fakturering avbruten inget personnummer angivet";
                    HandleSaleResponse(false);
                }

                return 1;
            }

            if (RunStatus == RunStatusType.RequestMailAddress)
            {
                if (!string.IsNullOrEmpty(sCommand))
                {
                    // The mail is stored as typed, without a format check; the phone number below
                    // is treated the same way.
                    _qliroPayment.Mail = sCommand;

                    timer.Interval = 1000;
                    timer.Enabled = true;
                }
                else
                {
                    ErrorMessage = "Ingen epost angiven";
                    HandleSaleResponse(false);
                }

                return 1;
            }

            if (RunStatus == RunStatusType.RequestPhoneNumber)
            {
                if (!string.IsNullOrEmpty(sCommand))
                {
                    _qliroPayment.PhoneNumber = sCommand;

                    timer.Interval = 1000;
                    timer.Enabled = true;
                }
                else
                {
                    ErrorMessage = "Debitering avbruten inget telefonnummer har angivits";
                    HandleSaleResponse(false);
                }

                return 1;
            }

            if (RunStatus == RunStatusType.RequestInvoiceNumber)
            {
                if (!string.IsNullOrEmpty(sCommand))
                {
                    // The typed number becomes the invoice that AlterInvoice updates.
                    _qliroPayment.InvoiceNo = sCommand;

                    timer.Interval = 1000;
                    timer.Enabled = true;
                }
                else
                {
                    ErrorMessage = "Återköpet avbrutet inget fakturanummer har angivits";
                    HandleSaleResponse(false);
                }

                return 1;
            }

            if (RunStatus == RunStatusType.RequestIdVerification)
            {
                // Any non-empty reply to the address confirmation counts as Ok.
                if (!string.IsNullOrEmpty(sCommand))
                {
                    timer.Interval = 1000;
                    timer.Enabled = true;
                }
                else
                {
                    ErrorMessage = "Debitering avbruten inget telefonnummer har angivits";
                    HandleSaleResponse(false);
                }
                return 1;
            }

            if (RunStatus == RunStatusType.PayInProgress)
            {
                int iValue = -1;
                LogAsInfo("Selection " + sCommand);
                if (!string.IsNullOrEmpty(sCommand) && int.TryParse(sCommand, out iValue))
                {
                    // The reply is the key built in SetupTerminalResponse, a position in
                    // UsePaymentTypes; an index outside the list throws out of this method.
                    _qliroPayment.PaymentType = UsePaymentTypes[iValue].Code;
                    timer.Interval = 2000;
                    timer.Enabled = true;
                }
                else
                {
                    ErrorMessage = "Debitering avbruten ingen faktura typ vald";
                    HandleSaleResponse(false);
                }
                return 1;
            }
            if (RunStatus != RunStatusType.PayInProgress)
            {
                ErrorMessage = "FAIL NOT " + RunStatus;
                return -2;
            }
            try
            {
                LogAsInfo("ANSWER ON COMMAND '" + sCommand + "'");
            }
            catch (System.Exception exp)
            {
                RunStatus = RunStatusType.TerminalOpen;
                ErrorMessage = "*** FAIL TO Send DialogResponse *** Exception: " + exp.Message;
                LogAsInfo(ErrorMessage);
                return -4;
            }
            return 1;

        }



        /// <summary>
        /// Send a response to calling application
        /// using commandcallback (closure) and call a the callback (delegate)
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="strParam"></param>
        /// <param name="intDataPtr">pointer to the respons structure</param>
        /// <param name="DataSize"></param>
        private void SendCommandCallBack(CBKMessageType cmd, string strParam, IntPtr intDataPtr, int DataSize, string sResponseOptions)
        {
            // Packs the message text and the option string as BSTRs, plus an optional data
            // pointer, into a PP_ResponseCommand, copies it to unmanaged memory and calls the
            // host. A negative return is retried up to five more times. All this memory is freed
            // as soon as the calls return, so the host must copy anything it keeps. Sizes are
            // string lengths in characters.
            if (m_CommandCallBack != null)
            {
                int iCommand = (int)cmd;
                PP_ResponseCommand ResponseData = new PP_ResponseCommand();
                ResponseData.ResponseCommand = iCommand;

                ResponseData.PtrResponseString = Marshal.StringToBSTR(strParam);
                ResponseData.SizeResponseString = strParam.Length;
                ResponseData.PtrMessageStruct = intDataPtr;
                ResponseData.SizeMessageStruct = DataSize;
                ResponseData.PtrDialogOptionsParameterString = Marshal.StringToBSTR(sResponseOptions);
                // DialogOptions and the option size are filled only when there is option text;
                // plain log lines carry the struct defaults.
                if (sResponseOptions.Length > 0)
                {
                    ResponseData.DialogOptions = DialogOptions;
                    ResponseData.SizeDialogOptionsParameter = sResponseOptions.Length;
                }

                int size = Marshal.SizeOf(ResponseData);
                IntPtr ptr = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.StructureToPtr(ResponseData, ptr, true);
                    int tries = 0;
                    int retval = m_CommandCallBack.Invoke(iCommand, ptr, size);
                    while (retval < 0 && tries < 5)
                    {
                        tries++;
                        retval = m_CommandCallBack.Invoke(iCommand, ptr, size);
                    }
                }
                finally
                {
                    Marshal.FreeBSTR(ResponseData.PtrResponseString);
                    Marshal.FreeBSTR(ResponseData.PtrDialogOptionsParameterString);
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }

        private void SendCommandCallBack(CBKMessageType cmd, string strParam, IntPtr intDataPtr, int DataSize)
        {
            SendCommandCallBack(cmd, strParam, intDataPtr, DataSize, "");
        }

        /// <summary>
        /// LogAsInfo, LogAsWarning, LogAsStatus and LogToStatusRow differ only in the message type
        /// the host receives; none carries data or options.
        /// </summary>
        private void LogAsInfo(string s, CBKMessageType cmd)
        {
            SendCommandCallBack(cmd, s, IntPtr.Zero, 0);
        }

        private void LogAsInfo(string s)
        {
            LogAsInfo(s, CBKMessageType.LogAsInfo);
        }

        private void LogAsWarning(string s)
        {
            LogAsInfo(s, CBKMessageType.LogAsWarning);
        }

        private void LogAsStatus(string s)
        {
            LogAsInfo(s, CBKMessageType.LogAsStatus);
        }

        private void LogToStatusRow(string s)
        {
            LogAsInfo(s, CBKMessageType.LogToStatusRow);
        }

        /// <summary>
        /// Display text with an option string; this overload does not update LastDisplayMessage, so
        /// GetLastMessage keeps the last plain display text.
        /// </summary>
        private void LogAsDisplayInfo(string s, string sResponseOption)
        {

            SendCommandCallBack(CBKMessageType.LogToDisplay, s, IntPtr.Zero, 0, sResponseOption);
        }
        private void LogAsDisplayInfo(string s)
        {
            // The text is stored with CR and LF turned into spaces for GetLastMessage, and then
            // sent unchanged.
            LastDisplayMessage = s.Replace("\n", " ").Replace("\r", " ");
            LogAsDisplayInfo(s, "");
        }

        /// <summary>
        /// Marshals the result struct into unmanaged memory, sends it as ResponseOnCommand with s
        /// as its text, and frees it once the host returns.
        /// </summary>
        private void SendResponseMessage(string s, PP_MessageStruct msgData)
        {
            if (m_CommandCallBack != null)
            {
                int size = Marshal.SizeOf(msgData);
                IntPtr ptr = Marshal.AllocHGlobal(size);
                try
                {
                    Marshal.StructureToPtr(msgData, ptr, true);
                    SendCommandCallBack(CBKMessageType.ResponseOnCommand, s, ptr, size);
                }
                finally
                {
                    Marshal.FreeHGlobal(ptr);
                }
            }
        }
        #region ----- status and timer ----

        /// <summary>
        /// Status and last error shared by all steps; the host sees the error through
        /// GetLastMessage and in failed result structs.
        /// </summary>
        RunStatusType m_RunStatus = RunStatusType.NoConnection;
        string m_ErrorMessage = "Not connected";
        string m_LastResponseMessage = "";

        private RunStatusType RunStatus
        {
            get { return m_RunStatus; }
            set { m_RunStatus = value; }
        }

        /// <summary>
        /// Reading this can change state: when the terminal is closed it overwrites ErrorMessage
        /// with 'Terminal Is Not Open', which the public methods leave in place when they return
        /// -1.
        /// </summary>
        bool IsTerminalOpen
        {
            get
            {
                if (RunStatus >= RunStatusType.TerminalOpen)
                {
                    return true;
                }
                ErrorMessage = "Terminal Is Not Open";
                return false;
            }
        }
        string ErrorMessage
        {
            get { return m_ErrorMessage; }
            set { m_ErrorMessage = value; }
        }
        /// <summary>
        /// Set only by the one-argument LogAsDisplayInfo.
        /// </summary>
        public string LastDisplayMessage { get; set; }

        string LastResponseMessage
        {
            get { return m_LastResponseMessage; }
            set { m_LastResponseMessage = value; }
        }
        #endregion

        #region ----- Payment -----
        /// <summary>
        /// Loaded on first read by GetValidPaymentTypes and cached; RegisterTerminal clears the
        /// cache to force a reload. It holds only types marked valid.
        /// </summary>
        public List<QliroValidPaymentType> UsePaymentTypes
        {
            get
            {
                if (_UsePaymentTypes == null)
                {
                    GetValidPaymentTypes();
                }
                return _UsePaymentTypes;
            }
        }


        /// <summary>
        /// Asks the service for the client's payment types. On an exception it logs a warning and
        /// returns null with ErrorMessage cleared, so a service failure does not stop
        /// RegisterTerminal and the file list is used alone.
        /// </summary>
        List<QliroAPIInt.paymentType> LoadGetPaymentTypes()
        {
            try
            {
                var replyGetPaymentTypes = client.GetPaymentTypes(clientRef, languageCode);
                return replyGetPaymentTypes.paymentTypes.ToList();
            }
            catch (System.Exception exp)
            {
                ErrorMessage = string.Format("GetPaymentTypes Exception: {0}", exp.Message);
                LogAsWarning("GetPaymentTypes Exception : \n" + exp.Message);
                ErrorMessage = "";
                return null;
            }

        }

        public List<QliroValidPaymentType> _UsePaymentTypes = null;

        /// <summary>
        /// Merges the types enabled in validPaymentTypes.config, next to the program, with those
        /// the service offers. The empty code 'Normal' is always there and valid. Service types new
        /// to the file are added disabled, and file types the service no longer lists are disabled
        /// with a status note. The file is rewritten when something was added or newly disabled,
        /// and the list then keeps only valid entries, so a new type is enabled by setting Isvalid
        /// in the file.
        /// </summary>
        void GetValidPaymentTypes()
        {
            String validConfigFile = AppDomain.CurrentDomain.BaseDirectory + "validPaymentTypes.config";
            LogAsInfo("Load validPaymentTypes from " + validConfigFile);
            var saveValidSetup = false;
            if (File.Exists(validConfigFile))
            {
                _UsePaymentTypes = Serialization.DeSerializeXmlFromFile<List<QliroValidPaymentType>>(validConfigFile);
            }
            else
            {
                _UsePaymentTypes = new List<QliroValidPaymentType>();
                saveValidSetup = true;
            }
            var normalPayType = _UsePaymentTypes.Find(h => h.Code == "");
            if (normalPayType == null)
            {
                // Added as valid and marked for saving, so after this run the file holds at least
                // this entry.
                _UsePaymentTypes.Add(new QliroValidPaymentType() { Code = "", Description = "Normal", Isvalid = true });
                saveValidSetup = true;
            }
            else
            {
                normalPayType.Isvalid = true;
            }

            var UpdatedPaymentTypes = LoadGetPaymentTypes();

            if (UpdatedPaymentTypes != null)
            {

                // At log level 2 or lower the raw service list is also written to a daily file,
                // replacing an earlier file of the same day.
                if (_logLevel <= ModeLogLevel.Debug)
                {
                    string validPaymentLog = _logPath + string.Format("ValidPaymentTypes_{0}.log", DateTime.Now.ToString("yyMMdd"));
                    LogAsInfo("Save Data as " + validPaymentLog);
                    if (File.Exists(validPaymentLog)) File.Delete(validPaymentLog);
                    Serialization.SerializeToXmlFile(validPaymentLog, UpdatedPaymentTypes);

                }
                foreach (var payType in UpdatedPaymentTypes)
                {
                    var exsistingPyType = _UsePaymentTypes.Find(h => h.Code == payType.code);
                    if (exsistingPyType == null)
                    {
                        saveValidSetup = true;
                        _UsePaymentTypes.Add(new QliroValidPaymentType() { Code = payType.code, Description = payType.description, Isvalid = false });
                    }
                }

                foreach (var payType in _UsePaymentTypes)
                {
                    var exsistingPyType = UpdatedPaymentTypes.Find(h => h.code == payType.Code);
                    if (exsistingPyType == null && payType.Code != "")
                    {
                        // Only a type that was valid before forces a save; one already disabled is
                        // changed in memory alone.
                        if (!saveValidSetup && payType.Isvalid)
                        {
                            saveValidSetup = true;
                        }
                        payType.Isvalid = false;
                        payType.Status = "PaymentType NOT FOUND";
                    }
                }
            }
            if (saveValidSetup)
            {
                LogAsInfo("Save validPaymentTypes as " + validConfigFile);
                if (File.Exists(validConfigFile)) File.Delete(validConfigFile);
                Serialization.SerializeToXmlFile(validConfigFile, _UsePaymentTypes);
            }

            // Removal runs over a copy because the list itself is being changed.
            var removeTrans = new List<QliroValidPaymentType>(_UsePaymentTypes.Where(trans => trans.Isvalid == false));
            if (removeTrans != null && removeTrans.Count > 0)
            {
                foreach (var item in removeTrans)
                {
                    _UsePaymentTypes.Remove(item);
                }
            }
            LogAsInfo("validPaymentTypes " + _UsePaymentTypes.Count);
        }

        #endregion

        #region Handling sale response
        /// <summary>
        /// Success starts with status 1 and empty text. Failure sets status 0 and takes the current
        /// ErrorMessage as text, so ErrorMessage must be set before a failed sale is reported.
        /// </summary>
        private PP_MessageStruct InitNewResponseMessage(bool ResponseOK = true)
        {
            PP_MessageStruct ResponseMessage = new PP_MessageStruct();
            ResponseMessage.ResponseMessage = "";
            ResponseMessage.ResponseStatus = 1;
            if (!ResponseOK)
            {
                ResponseMessage.ResponseStatus = 0;
                ResponseMessage.ResponseMessage = ErrorMessage;
            }
            return ResponseMessage;
        }

        private string PadTitle(string headertitle)
        {
            // Pads each label to 15 characters so the receipt values line up after the tab.
            return headertitle.PadRight(15);
        }

        /// <summary>
        /// Ends every sale path. The status goes back to TerminalOpen first, so a pending timer
        /// step finds nothing to do and a new sale can start. On success the struct gets the
        /// amount, the protocol as card type, the invoice number with payment type or
        /// 'AlterInvoice' as AID, a protocol-invoice reference and the customer receipt text. On
        /// failure the amount is 0 and the text is ErrorMessage, and exceptions are only logged.
        /// </summary>
        private void HandleSaleResponse(bool ResponseOK)
        {
            try
            {
                RunStatus = RunStatusType.TerminalOpen;
                PP_MessageStruct aPSmessage = InitNewResponseMessage(ResponseOK);

                if (aPSmessage.ResponseStatus == 1)
                {
                    aPSmessage.ResponseAmount = _qliroPayment.AmountToPay;
                    aPSmessage.ResponseCardType = _protocol.ToString();

                    if (_qliroPayment.AmountToPay > 0)
                    {
                        aPSmessage.ResponseAID = string.Format("{0} - {1}", _qliroPayment.InvoiceNo, _qliroPayment.PaymentType);
                    }
                    else if (_qliroPayment.AmountToPay < 0)
                    {
                        aPSmessage.ResponseAID = string.Format("{0} - {1}", _qliroPayment.InvoiceNo, "AlterInvoice");
                    }
                    aPSmessage.ResponseReference = string.Format("{0}-{1}", _protocol, _qliroPayment.InvoiceNo);
                    _qliroPayment.StatusMessage = aPSmessage.ResponseReference;

                    aPSmessage.ResponseCustReceiptTxt = string.Format("\n{0} \t{1}", PadTitle("Faktura"), _protocol);
                    aPSmessage.ResponseCustReceiptTxt += string.Format("\n{0} \t{1} - {2}", PadTitle("Order"), _qliroPayment.InvoiceNo, _qliroPayment.ReceiptReference);

                    // The campaign line is printed only for a non-empty payment type code; the
                    // Normal type has an empty code.
                    if (_qliroPayment.PaymentType.Length > 0)
                    {
                        aPSmessage.ResponseCustReceiptTxt += string.Format("\n{0} \t{1}", PadTitle("Kampanj"), _qliroPayment.PaymentType);
                    }

                    if (_qliroPayment.AmountToPay > 0)
                    {
                        aPSmessage.ResponseCustReceiptTxt += string.Format("\n{0} \t{1}", PadTitle(_qliroPayment.InfojuridicalType), _qliroPayment.PayerInfo);
                        aPSmessage.ResponseCustReceiptTxt += string.Format("\n{0} \t{1} \t {2}", PadTitle("Debiterad med"), _qliroPayment.AmountToPay.ToString("N2"), _qliroPayment.CurrencySymbol);
                    }
                    else if (_qliroPayment.AmountToPay < 0)
                    {
                        // A return prints its amount with the sign turned, so -250 shows as
                        // 250.00.
                        aPSmessage.ResponseCustReceiptTxt += string.Format("\n{0} \t{1} \t {2}", PadTitle("Återköpt med"), (_qliroPayment.AmountToPay * -1).ToString("N2"), _qliroPayment.CurrencySymbol);
                    }
                    aPSmessage.ResponseCustReceiptTxt += "\n\t\n\t";

                    // The store copy repeats the customer text and adds a signature line, the
                    // payer's ID and a store-copy footer.
                    if (_verifySignature)
                    {
                        aPSmessage.ResponseStoreReceiptTxt = aPSmessage.ResponseCustReceiptTxt;
                        aPSmessage.ResponseStoreReceiptTxt += "\n\n";
                        aPSmessage.ResponseStoreReceiptTxt += "SIGNATUR\n\n";
                        string sPad32 = new string('_', 32);
                        aPSmessage.ResponseStoreReceiptTxt += string.Format("{0}\nUNDERSKRIFT\n", sPad32);
                        aPSmessage.ResponseStoreReceiptTxt += string.Format("ID {0}\n", _qliroPayment.PersonId);
                        aPSmessage.ResponseStoreReceiptTxt += string.Format("\n{0}\n{1}\n", "BUTIKENS EXEMPLAR", "SPARA KVITTOT");
                    }
                }
                else
                {
                    aPSmessage.ResponseAmount = 0;
                    aPSmessage.ResponseCardType = _protocol.ToString();

                    _qliroPayment.StatusMessage = aPSmessage.ResponseMessage;
                }
                // The till is told before the transaction is logged, so a logging exception, which
                // ends up in the catch, cannot keep the response from the till.
                SendResponseMessage(aPSmessage.ResponseMessage, aPSmessage);
                SaveTransactionLogs();
                // The end marker is added after the log file has been written, so it does not
                // appear in this transaction's log.
                _qliroPayment.ReceiptInfoReference += " ## End transaction";
            }
            catch (System.Exception exp)
            {

                LogAsInfo("### HandleSaleResponse Exception " + exp.Message);
            }
        }
        /// <summary>
        /// Writes the whole transaction as XML only at log level 2 or lower. The file name goes
        /// down to the minute, so a second sale in the same minute replaces the earlier file.
        /// </summary>
        public void SaveTransactionLogs()
        {
            if (_logLevel >= ModeLogLevel.Normal) return;
            string logFile = _logPath + string.Format("Faktura_{0}.log", DateTime.Now.ToString("yyMMdd_HHmm"));
            LogAsInfo("Save Data as " + logFile);
            if (File.Exists(logFile)) File.Delete(logFile);
            Serialization.SerializeToXmlFile(logFile, _qliroPayment);
        }
        #endregion


        #region Internet IP handling

        /// <summary>
        /// Returns the public IP sent with service calls. A value stored in QliroExtended.config
        /// within the last 7 days is reused without a request. Otherwise a public check-IP page is
        /// fetched without a proxy, its HTML wrapper is stripped, and the address is saved with the
        /// current time. Exceptions go up to RegisterTerminal, which then uses 0.0.0.0.
        /// </summary>
        private string GetComputer_InternetIP()
        {
            String portalConfigFile = AppDomain.CurrentDomain.BaseDirectory + "QliroExtended.config";

            QliroExtendedSettings qlConfig = null;
            if (File.Exists(portalConfigFile))
            {
                qlConfig = Serialization.DeSerializeXmlFromFile<QliroExtendedSettings>(portalConfigFile);

                double DayCount = (DateTime.Now - qlConfig.LastCheckTime).TotalDays;

                if (DayCount <= 7.0)
                {
                    return qlConfig.ClientIp;
                }
            }
            else
            {
                qlConfig = new QliroExtendedSettings() { ClientIp = "0.0.0.0", LastCheckTime = DateTime.Now };
            }

            LogAsInfo("Check IP...");
            WebRequest request = WebRequest.Create("http://checkip.dyndns.org");
            request.Proxy = null;
            WebResponse response = request.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                string clientIP = sr.ReadToEnd();
                // The page wraps the address in fixed HTML; removing the known prefix, the suffix
                // and the trailing line break leaves the bare address.
                qlConfig.ClientIp = clientIP.Replace("<html><head><title>Current IP Check</title></head><body>Current IP Address: ", string.Empty)
                 .Replace("</body></html>", string.Empty).TrimEnd('\n').TrimEnd('\r');
            }
            qlConfig.LastCheckTime = DateTime.Now;
            if (File.Exists(portalConfigFile)) File.Delete(portalConfigFile);


            Serialization.SerializeToXmlFile(portalConfigFile, qlConfig);
            return qlConfig.ClientIp;
        }




        #endregion
    }
}
