using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using SelmeNo;
using Zalnovio;

// The tests share the config files beside the binaries, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PS_Terminal.Tests
{
    /// <summary>
    /// Plays the till: opens QliroInvoice with a managed callback that copies every message, and
    /// waits for the plug-in's next step.
    /// </summary>
    public class Till
    {
        public class Message
        {
            public CBKMessageType Type;
            public string Text;
            public string Options;
            public DialogOptionsType DialogOptions;
            public PP_MessageStruct Response;
        }

        public readonly QliroInvoice Terminal = new QliroInvoice();
        public readonly List<Message> Messages = new List<Message>();
        /// <summary>
        /// Called with each message on the plug-in's thread, before the callback returns.
        /// </summary>
        public Action<Message> OnMessage;
        readonly NativeResponseCallback callback;
        int next;

        public Till()
        {
            callback = OnCallback;
            Terminal.RegisterCommandCallBack(callback);
        }

        int OnCallback(int command, IntPtr responseCommand, int size)
        {
            PP_ResponseCommand data = Marshal.PtrToStructure<PP_ResponseCommand>(responseCommand);
            Message message = new Message
            {
                Type = (CBKMessageType)command,
                Text = Marshal.PtrToStringBSTR(data.PtrResponseString),
                Options = Marshal.PtrToStringBSTR(data.PtrDialogOptionsParameterString),
                DialogOptions = data.DialogOptions
            };
            if (data.PtrMessageStruct != IntPtr.Zero)
            {
                message.Response = Marshal.PtrToStructure<PP_MessageStruct>(data.PtrMessageStruct);
            }
            lock (Messages)
            {
                Messages.Add(message);
                Monitor.PulseAll(Messages);
            }
            OnMessage?.Invoke(message);
            return 1;
        }

        /// <summary>
        /// A port on 127.0.0.1 that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Seeds a fresh QliroExtended.config, so that no open looks up the public IP.
        /// </summary>
        public static void SeedIpConfig()
        {
            Serialization.SerializeToXmlFile(AppDomain.CurrentDomain.BaseDirectory + "QliroExtended.config", new QliroExtendedSettings { ClientIp = "127.0.0.1", LastCheckTime = DateTime.Now });
        }

        public static string PaymentTypesFile
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "validPaymentTypes.config"; }
        }

        public int Open(string url, string settings)
        {
            SeedIpConfig();
            return Terminal.RegisterTerminal(url, 1, 0, settings);
        }

        /// <summary>
        /// Waits, 15 seconds at the most, for the next message that matches, passing over the others.
        /// </summary>
        public Message WaitFor(Func<Message, bool> match)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            lock (Messages)
            {
                while (true)
                {
                    for (; next < Messages.Count; next++)
                    {
                        if (match(Messages[next]))
                        {
                            return Messages[next++];
                        }
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(Messages, left))
                    {
                        throw new TimeoutException("No such message; got: " + string.Join(" | ", Messages.ConvertAll(m => m.Type + " " + m.Text)));
                    }
                }
            }
        }

        /// <summary>
        /// The next prompt that asks the cashier for an answer.
        /// </summary>
        public Message Prompt()
        {
            return WaitFor(m => m.Type == CBKMessageType.LogToDisplay && m.Options.Length > 0);
        }

        /// <summary>
        /// The next result of a command, such as the end of a sale.
        /// </summary>
        public PP_MessageStruct Response()
        {
            return WaitFor(m => m.Type == CBKMessageType.ResponseOnCommand).Response;
        }

        public int AddRow(string receipt, double amount, double quantity, string articleNo, string text)
        {
            return Terminal.AddRecieptRow(receipt, amount, quantity, 1, 25, "", "", text, articleNo, "", "", 0, 0);
        }

        public int Pay(double amount, string receipt)
        {
            return Terminal.StartMakePayment(amount, 0, 0, "SEK", 752, receipt, "Kassa 1", 0, "");
        }

        /// <summary>
        /// Starts a sale of one row and answers the person-number prompt.
        /// </summary>
        public void StartSale(string receipt, string personNo)
        {
            AddRow(receipt, 100, 1, "A1", "Tröja");
            Pay(100, receipt);
            Answer("Personnummer", personNo);
        }

        /// <summary>
        /// Answers the next prompt, after checking that it is the one expected.
        /// </summary>
        public void Answer(string prompt, string answer)
        {
            Message message = Prompt();
            Xunit.Assert.Contains(prompt, message.Text + " " + message.Options);
            Xunit.Assert.Equal(1, Terminal.SendResponseOnDialogCommand(answer));
        }
    }
}
