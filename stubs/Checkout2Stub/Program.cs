// Stands in for the invoice service's checkout2.asmx, which can't be reached here: a small SOAP 1.1
// server on 127.0.0.1 that answers the five operations the plug-in calls, from the data file
// checkout2.txt beside it, and keeps its reservations and invoices in memory while it runs.
// A path with ".int." in it is the test service, any other the production one; a call flagged
// for the other one is answered 400. A refused reservation, activation or return is answered
// with return code 0, status Denied and the reason in its message.
// Start it as: mono Checkout2Stub.exe PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SelmeNo.QliroAPIInt;

namespace Checkout2Stub
{
    public class Checkout2Service
    {
        const string Ns = "http://checkout.creditconnect.qliro.com/";
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly HttpListener listener = new HttpListener();
        readonly string authorization;
        readonly List<paymentType> paymentTypes = new List<paymentType>();
        readonly Dictionary<string, address> customers = new Dictionary<string, address>();
        readonly Dictionary<string, decimal> reservations = new Dictionary<string, decimal>();
        int lastNumber = 100000;

        /// <summary>
        /// The invoices by invoice number, each with its items by item number.
        /// </summary>
        public readonly Dictionary<string, Dictionary<string, invoiceUpdateType>> Invoices = new Dictionary<string, Dictionary<string, invoiceUpdateType>>();

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: mono Checkout2Stub.exe PORT USER PASSWORD");
                return;
            }
            Checkout2Service service = new Checkout2Service(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("Listening on http://127.0.0.1:{0}/checkout2.asmx", args[0]);
            service.Serve();
        }

        public Checkout2Service(int port, string user, string password)
        {
            authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            foreach (string[] fields in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "checkout2.txt")).Select(line => line.Split('\t')))
            {
                if (fields[0] == "type")
                {
                    paymentTypes.Add(new paymentType { code = fields[1], description = fields[2] });
                }
                else if (fields[0] == "customer")
                {
                    customers[fields[1]] = new address { firstName = fields[2], lastName = fields[3], companyName = fields[4], street = fields[5], zipCode = fields[6], city = fields[7] };
                }
            }
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
        }

        /// <summary>
        /// Answers one request at a time until the process ends.
        /// </summary>
        public void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                    context.Response.Close();
                }
                catch (Exception exp)
                {
                    Console.WriteLine("{0}: aborted, {1}", context.Request.Url.AbsolutePath, exp.Message);
                    // Any exception in Answer, such as a body element naming no Checkout2 method
                    // or an operation missing from the switch, aborts the connection and sends no
                    // HTTP answer, whereas a SOAP 1.1 service reports a failure as HTTP 500 with a
                    // soap:Fault body.
                    context.Response.Abort();
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || !path.EndsWith("checkout2.asmx"))
            {
                Console.WriteLine("{0} {1}: 404", context.Request.HttpMethod, path);
                context.Response.StatusCode = 404;
                return;
            }
            if (context.Request.Headers["Authorization"] != authorization)
            {
                Console.WriteLine("{0}: 401", path);
                context.Response.StatusCode = 401;
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"checkout2\"");
                return;
            }

            XmlReader reader = XmlReader.Create(context.Request.InputStream);
            reader.ReadToFollowing("Body", SoapNs);
            reader.Read();
            reader.MoveToContent();
            // The operation is read from the first element inside soap:Body, and the SOAPAction
            // header is not looked at, whereas ASP.NET .asmx services route on SOAPAction by
            // default.
            string operation = reader.LocalName;
            MethodInfo method = typeof(Checkout2).GetMethod(operation);
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = (object[])Serializer(operation, parameters.Select(p => Member(p.Name, p.ParameterType))).Deserialize(reader);
            Dictionary<string, object> call = new Dictionary<string, object>();
            for (int i = 0; i < parameters.Length; i++)
            {
                call[parameters[i].Name] = values[i];
            }

            object productionStatus;
            ProductionStatusType served = path.Contains(".int.") ? ProductionStatusType.Test : ProductionStatusType.Production;
            if (call.TryGetValue("productionStatus", out productionStatus) && !served.Equals(productionStatus))
            {
                Console.WriteLine("{0}: 400, a {1} call at the {2} service", operation, productionStatus, served);
                context.Response.StatusCode = 400;
                return;
            }

            object reply;
            switch (operation)
            {
                case "GetPaymentTypes":
                    reply = new getPaymentTypesReply { paymentTypes = paymentTypes.ToArray() };
                    break;
                case "GetAddress":
                    reply = GetAddress((string)call["pNo"]);
                    break;
                case "Reservation":
                    reply = Reservation((string)call["pNo"], (decimal)call["amount"], (string)call["paymentType"]);
                    break;
                case "Activation":
                    reply = Activation((string)call["reservationNo"], (decimal)call["amount"], (invoiceItemType[])call["invoiceItems"]);
                    break;
                case "AlterInvoice":
                    reply = AlterInvoice((string)call["invoiceNo"], (invoiceUpdateType[])call["invoiceUpdates"]);
                    break;
                default:
                    throw new NotSupportedException(operation + " is not served here");
            }
            FieldInfo message = reply.GetType().GetField("message");
            Console.WriteLine("{0}: {1}", operation, message == null ? "Ok" : message.GetValue(reply));

            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("soap", "Body", SoapNs);
                Serializer(operation + "Response", new[] { Member(operation + "Result", method.ReturnType) }).Serialize(writer, new[] { reply });
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// The serializer of a wrapped document/literal message, the same one the client uses.
        /// </summary>
        static XmlSerializer Serializer(string element, IEnumerable<XmlReflectionMember> members)
        {
            XmlMembersMapping mapping = new XmlReflectionImporter(Ns).ImportMembersMapping(element, Ns, members.ToArray(), true);
            return XmlSerializer.FromMappings(new XmlMapping[] { mapping })[0];
        }

        static XmlReflectionMember Member(string name, Type type)
        {
            return new XmlReflectionMember { MemberName = name, MemberType = type };
        }

        getAddressReply GetAddress(string pNo)
        {
            address found;
            if (!customers.TryGetValue(pNo, out found))
            {
                return new getAddressReply { returnCode = 1, message = "No customer with number " + pNo, customerMessage = "Okänt personnummer" };
            }
            return new getAddressReply { message = "Ok", addresses = new[] { found } };
        }

        reservationReply Reservation(string pNo, decimal amount, string paymentType)
        {
            string refusal = null;
            if (!customers.ContainsKey(pNo))
            {
                refusal = "No customer with number " + pNo;
            }
            else if (amount <= 0)
            {
                refusal = "The amount must be above zero";
            }
            else if (!string.IsNullOrEmpty(paymentType) && !paymentTypes.Any(t => t.code == paymentType))
            {
                refusal = "No payment type " + paymentType;
            }
            if (refusal != null)
            {
                return new reservationReply { message = refusal, customerMessage = refusal, reservationStatus = ReservationStatusType.Denied };
            }
            string reservationNo = (++lastNumber).ToString();
            reservations[reservationNo] = amount;
            return new reservationReply { message = "Ok", reservationStatus = ReservationStatusType.Ok, reservationNo = reservationNo };
        }

        activationReply Activation(string reservationNo, decimal amount, invoiceItemType[] items)
        {
            decimal reserved;
            if (!reservations.TryGetValue(reservationNo, out reserved) || reserved != amount)
            {
                return new activationReply { message = string.Format("No open reservation {0} of {1}", reservationNo, amount), reservationStatus = ReservationStatusType.Denied };
            }
            foreach (invoiceItemType item in items.Where(i => !i.textOnly))
            {
                // The net amount and the VAT rate must give the gross amount, to the öre.
                decimal rate = decimal.Parse(item.vatPercent.ToString().Substring(2));
                if (Math.Round(item.netAmount * (100 + rate) / 100, 2) != Math.Round(item.grossAmount, 2))
                {
                    return new activationReply { message = string.Format("Item {0}: net {1} at {2} is not gross {3}", item.itemNo, item.netAmount, item.vatPercent, item.grossAmount), reservationStatus = ReservationStatusType.Denied };
                }
            }
            reservations.Remove(reservationNo);
            Dictionary<string, invoiceUpdateType> invoice = new Dictionary<string, invoiceUpdateType>();
            foreach (invoiceItemType item in items.Where(i => !i.textOnly))
            {
                invoiceUpdateType line;
                if (!invoice.TryGetValue(item.itemNo, out line))
                {
                    line = invoice[item.itemNo] = new invoiceUpdateType { itemNo = item.itemNo, itemPriceInclVat = item.grossAmount / item.quantity };
                }
                line.quantity += item.quantity;
            }
            string invoiceNo = (++lastNumber).ToString();
            Invoices[invoiceNo] = invoice;
            return new activationReply { message = "Ok", reservationStatus = ReservationStatusType.Ok, invoiceNo = invoiceNo };
        }

        invoiceUpdateReply AlterInvoice(string invoiceNo, invoiceUpdateType[] updates)
        {
            Dictionary<string, invoiceUpdateType> invoice;
            if (!Invoices.TryGetValue(invoiceNo, out invoice))
            {
                return new invoiceUpdateReply { message = "No invoice " + invoiceNo, invoiceUpdateStatus = InvoiceUpdateStatusType.Denied };
            }
            Dictionary<string, int> taken = new Dictionary<string, int>();
            foreach (invoiceUpdateType update in updates)
            {
                invoiceUpdateType line;
                int quantity;
                taken.TryGetValue(update.itemNo, out quantity);
                quantity += Math.Abs(update.quantity);
                if (!invoice.TryGetValue(update.itemNo, out line) || line.quantity < quantity)
                {
                    return new invoiceUpdateReply { message = string.Format("Invoice {0} has not {1} of item {2} left", invoiceNo, quantity, update.itemNo), invoiceUpdateStatus = InvoiceUpdateStatusType.Denied };
                }
                taken[update.itemNo] = quantity;
            }
            foreach (KeyValuePair<string, int> returned in taken)
            {
                invoice[returned.Key].quantity -= returned.Value;
            }
            return new invoiceUpdateReply { message = "Ok", invoiceUpdateStatus = InvoiceUpdateStatusType.Ok };
        }
    }
}
