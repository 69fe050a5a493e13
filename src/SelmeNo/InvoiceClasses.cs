/*
 * Holds the data for one Qliro invoice payment. A QliroPaymentTransaction is reset for each
 * purchase by StartQliroInvoiceRequest, collects receipt rows through AddRecieptRow grouped by a
 * receipt reference, and reports payer details from an address the caller sets. Starting a new
 * purchase does not clear the stored rows, so IsCurrentReciept tells whether those rows belong to
 * the current ReceiptReference. Each row maps its VAT percent onto a Qliro VAT type. Every class
 * here is marked invisible to COM.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SelmeNo
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public class QliroExtendedSettings
    {
        public string ClientIp;
        public DateTime LastCheckTime;
        public QliroExtendedSettings()
        {

        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public class QliroValidPaymentType
    {
        public bool Isvalid = false;
        public string Status = "";
        public string Code;
        public string Description;

        public override string ToString()
        {
            return this.Code + " " + this.Description;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public class RecieptRow
    {
        public double Quantity;
        /// <summary>
        /// A row with a zero amount or a zero quantity counts as a text-only line. For example, a
        /// comment line added with amount 0 and quantity 1 returns true.
        /// </summary>
        public bool IsOnlyText
        {
            get
            {
                return (this.AmountToPay == 0 || this.Quantity == 0);
            }
        }
        public double AmountToPay;
        public int VaruGrupp;
        /// <summary>
        /// Set by AddRecieptRow to the row's 1-based position in RecieptRows.
        /// </summary>
        public int RownNr = 0;
        public double VATpercent;
        public string ArticleGroup;
        public string Varukod;
        public string ArticleText;
        public string ArticleNo;
        /// <summary>
        /// Compares VATpercent by exact double equality against the listed rates. Any other value,
        /// such as 8 or 12.5, falls through to the SE0 default.
        /// </summary>
        public QliroAPIInt.VatType QliroVat
        {
            get
            {
                var vat = QliroAPIInt.VatType.SE0;
                if (this.VATpercent == 5) { vat = QliroAPIInt.VatType.SE5; }
                else if (this.VATpercent == 6) { vat = QliroAPIInt.VatType.SE6; }
                else if (this.VATpercent == 7) { vat = QliroAPIInt.VatType.SE7; }
                else if (this.VATpercent == 10) { vat = QliroAPIInt.VatType.SE10; }
                else if (this.VATpercent == 12) { vat = QliroAPIInt.VatType.SE12; }
                else if (this.VATpercent == 14) { vat = QliroAPIInt.VatType.SE14; }
                else if (this.VATpercent == 15) { vat = QliroAPIInt.VatType.SE15; }
                else if (this.VATpercent == 19) { vat = QliroAPIInt.VatType.SE19; }
                else if (this.VATpercent == 20) { vat = QliroAPIInt.VatType.SE20; }
                else if (this.VATpercent == 21) { vat = QliroAPIInt.VatType.SE21; }
                else if (this.VATpercent == 24) { vat = QliroAPIInt.VatType.SE24; }
                else if (this.VATpercent == 25) { vat = QliroAPIInt.VatType.SE25; }
                return vat;

            }
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public class QliroPaymentTransaction
    {
        public string StatusMessage = "";
        public string InteralMessage = "";
        public string CustomerMessage = "";
        public string InvoiceNo = "";
        public string ReservationNo = "";
        public string ReceiptReference;
        public string PersonId = "";
        public string Mail = "";
        public string PhoneNumber = "";
        public string PaymentType = "";
        public double AmountToPay;
        public string CurrencySymbol;

        public QliroAPIInt.JuridicalType juridicalType = QliroAPIInt.JuridicalType.Physical;
        public QliroAPIInt.address address;

        public string ReceiptInfoReference = "";
        public List<RecieptRow> RecieptRows = new List<RecieptRow>();

        /// <summary>
        /// Resets every per-payment field for a new purchase. It leaves ReceiptInfoReference and
        /// RecieptRows untouched, so rows already added for the same receipt reference survive the
        /// reset.
        /// </summary>
        public void StartQliroInvoiceRequest(double Amount, string currency, string receiptReference)
        {
            this.ReceiptReference = receiptReference;
            this.AmountToPay = Amount;
            this.CurrencySymbol = currency;
            this.PaymentType = "";
            this.PersonId = "";
            this.Mail = "";
            this.PhoneNumber = "";
            this.StatusMessage = "";
            this.ReservationNo = "";
            this.InvoiceNo = "";
            this.juridicalType = QliroAPIInt.JuridicalType.Physical;
            // With no address, PayerIsValid returns false and PayerInfo returns "???" until the
            // caller assigns one.
            this.address = null;
            this.InteralMessage = "";
            this.CustomerMessage = "";
        }

        public void SetQliroMessages(string interalMessage, string customerMessage)
        {
            InteralMessage = interalMessage;
            CustomerMessage = customerMessage;
        }

        /// <summary>
        /// True only when an address exists and at least one of its company name, first name or
        /// last name is non-empty.
        /// </summary>
        public bool PayerIsValid
        {
            get
            {
                if (this.address == null) return false;
                if (!string.IsNullOrEmpty(this.address.companyName) || !string.IsNullOrEmpty(this.address.firstName) || !string.IsNullOrEmpty(this.address.lastName)) return true;
                else return false;
            }
        }

        public string PayerInfo
        {
            get
            {
                if (this.address == null) return "???";
                // The company name is used only for a Company payer that has one. Otherwise the
                // result is first and last name joined by a space, which gives a single space when
                // both are empty.
                if (this.juridicalType == QliroAPIInt.JuridicalType.Company && !string.IsNullOrEmpty(this.address.companyName)) return this.address.companyName;
                else return string.Format("{0} {1}", this.address.firstName, this.address.lastName);
            }
        }

        public string InfojuridicalType
        {
            get
            {
                // Returns a display label: "Namn" for a Physical payer, and "Företag" for any
                // other juridical type.
                if (this.juridicalType == QliroAPIInt.JuridicalType.Physical) return "Namn";
                else return "Företag";
            }
        }

        public bool IsCurrentReciept
        {
            get
            {
                return this.ReceiptReference == this.ReceiptInfoReference;

            }
        }

        /// <summary>
        /// Appends a row to the receipt named by cReceiptReference. Null text arguments become
        /// empty strings, so the row's string fields are never null.
        /// </summary>
        public RecieptRow AddRecieptRow(string cReceiptReference, double cAmountToPay, double cQuantity, int cVaruGrupp, double cVatPercent, string cArticleGroup, string cVarukod, string cArticleText, string cArticleNo)
        {
            // A different receipt reference starts a new receipt: it clears the status message and
            // drops the rows collected for the previous reference.
            if (this.ReceiptInfoReference != cReceiptReference)
            {
                this.StatusMessage = "";
                this.ReceiptInfoReference = cReceiptReference;
                this.RecieptRows.Clear();
            }

            var recieptRow = new RecieptRow()
            {
                Quantity = cQuantity,
                AmountToPay = cAmountToPay,
                VaruGrupp = cVaruGrupp,
                VATpercent = cVatPercent,
                ArticleGroup = cArticleGroup == null ? "" : cArticleGroup,
                Varukod = cVarukod == null ? "" : cVarukod,
                ArticleText = cArticleText == null ? "" : cArticleText,
                ArticleNo = cArticleNo == null ? "" : cArticleNo
            };
            // An empty article number is replaced by "-", so the row never carries an empty
            // article number.
            if (recieptRow.ArticleNo.Length == 0)
            {
                recieptRow.ArticleNo = "-";
            }

            this.RecieptRows.Add(recieptRow);

            // The row number is read after the Add, which makes numbering 1-based. For example,
            // the first row after a reference change gets 1 and the next gets 2.
            recieptRow.RownNr = this.RecieptRows.Count;
            return recieptRow;
        }


    }


}
