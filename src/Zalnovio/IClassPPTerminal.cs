/*
 * Declares the COM contract between a till and a payment terminal plug-in. The till calls
 * IClassPPTerminal's methods, each of which except GetLastMessage returns an int code, and it
 * receives messages through the NativeResponseCallback it registers. Each callback passes a
 * CBKMessageType as command and a pointer to a PP_ResponseCommand. That struct's pointers lead to
 * a response string, a dialog options string and, for results, a PP_MessageStruct. Both structs
 * are laid out sequentially, so their fields sit in native memory in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnovio
{
    /// <summary>
    /// The calls a till makes on a payment terminal plug-in.
    /// </summary>
    [Guid("5B0F3C1E-8D4A-4E7B-9C2F-1A6E0D3B7F41")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IClassPPTerminal
    {
        int RegisterTerminal(string sComInterFace, int iComParam, int callbackPointer, string sAdditionalSettings);
        int RegisterCommandCallBack(NativeResponseCallback CommandCallBack);
        int RegisterNativeCallBack(int callbackPointer);
        int AddRecieptRow(string cReceiptReference, double cAmountToPay, double cQuantity, int cVaruGrupp, double cVATpercent, string cArticleGroup, string cVarukod, string cArticleText, string cArticleNo, string cBarcode, string cValidationKey, double cDiscountValue, int cDiscountQuantity);
        int StartMakePayment(double Amount, double Vat, double Cashback, string Currency, int CurrencyCode, string ReceiptReference, string Cashier, int IsReversal, string Account);
        int SendResponseOnDialogCommand(string sCommand);
        int TryCancelMakePayment();
        int TryStopOngoingProcessAtTimeOut();
        int ExecuteCommand(int iCommand);
        int ExecuteCommandWithParam(int iCommand, string extraparameter);
        int MakeSettle(string Account);
        int CloseTerminal();
        string GetLastMessage(CBKMessageType iMessageType);
        int GetVersionNumber();
    }

    /// <summary>
    /// The events a plug-in may raise to the till.
    /// </summary>
    [Guid("C7E2A9D4-3F61-4B8E-A05D-9E4B2C8F6A13")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IClassPPTerminalEvents
    {
    }

    /// <summary>
    /// The till's callback: responseCommand points at a PP_ResponseCommand of size bytes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int NativeResponseCallback(int command, IntPtr responseCommand, int size);

    /// <summary>
    /// Counting starts at 1, so LogToDisplay is 1 and ResponseOnCommand is 6; a command of 0 has no
    /// name here.
    /// </summary>
    public enum CBKMessageType
    {
        LogToDisplay = 1,
        LogAsInfo,
        LogAsWarning,
        LogAsStatus,
        LogToStatusRow,
        ResponseOnCommand
    }

    /// <summary>
    /// NoResponseRequired is 0 and ResponseTextEntry is 1, then the count jumps:
    /// ResponseOneParameter is 5, ResponseConfirmation 6 and ResponseSelectOption 7, so values 2 to
    /// 4 have no name.
    /// </summary>
    public enum DialogOptionsType
    {
        NoResponseRequired,
        ResponseTextEntry,
        ResponseOneParameter = 5,
        ResponseConfirmation,
        ResponseSelectOption
    }

    /// <summary>
    /// The values run 0 to 6 in declaration order, from RequestPersonNo 0 to RequestOK 6.
    /// </summary>
    public enum DialogRequestType
    {
        RequestPersonNo,
        RequestMail,
        RequestPhone,
        RequestNumber,
        RequestInvoiceType,
        RequestISWIFT,
        RequestOK
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PP_ResponseCommand
    {
        /// <summary>
        /// The field order is the memory layout the plug-in writes, so reordering or inserting
        /// fields misreads it. Each IntPtr is pointer-sized, so the offsets differ between 32- and
        /// 64-bit processes.
        /// </summary>
        public int ResponseCommand;
        public IntPtr PtrResponseString;
        public int SizeResponseString;
        public IntPtr PtrMessageStruct;
        public int SizeMessageStruct;
        public IntPtr PtrDialogOptionsParameterString;
        public DialogOptionsType DialogOptions;
        public int SizeDialogOptionsParameter;
    }

    /// <summary>
    /// The result of a command. The strings are held inline, so the struct copies as one block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct PP_MessageStruct
    {
        public int ResponseStatus;
        /// <summary>
        /// With CharSet.Unicode, each ByValTStr is an inline array of SizeConst UTF-16 characters,
        /// here 2048 bytes. One character is kept for the terminator, so at most 1023 characters
        /// come through.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string ResponseMessage;
        /// <summary>
        /// Under default packing, the double is aligned to 8: the status takes bytes 0 to 3 and the
        /// message bytes 4 to 2051, so ResponseAmount starts at 2056.
        /// </summary>
        public double ResponseAmount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string ResponseCardType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ResponseAID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ResponseReference;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string ResponseCustReceiptTxt;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string ResponseStoreReceiptTxt;
    }
}
