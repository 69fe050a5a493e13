#pragma warning disable 1591

namespace SelmeNo.QliroAPIInt {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Checkout2Soap", Namespace="http://checkout.creditconnect.qliro.com/")]
    public class Checkout2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetAddressOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPaymentTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOCROperationCompleted;
        
        private System.Threading.SendOrPostCallback GetReservationStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActivationStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReservationOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateReservationOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivationOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlterInvoiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreditInvoiceOperationCompleted;
        
        private System.Threading.SendOrPostCallback CancelReservationOperationCompleted;
        
        private System.Threading.SendOrPostCallback PauseInvoiceOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Checkout2() {
            this.Url = global::SelmeNo.Properties.Settings.Default.SelmeNo_QliroAPIInt_Checkout2;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetAddressCompletedEventHandler GetAddressCompleted;
        
        /// <remarks/>
        public event GetPaymentTypesCompletedEventHandler GetPaymentTypesCompleted;
        
        /// <remarks/>
        public event GetOCRCompletedEventHandler GetOCRCompleted;
        
        /// <remarks/>
        public event GetReservationStatusCompletedEventHandler GetReservationStatusCompleted;
        
        /// <remarks/>
        public event GetActivationStatusCompletedEventHandler GetActivationStatusCompleted;
        
        /// <remarks/>
        public event ReservationCompletedEventHandler ReservationCompleted;
        
        /// <remarks/>
        public event UpdateReservationCompletedEventHandler UpdateReservationCompleted;
        
        /// <remarks/>
        public event ActivationCompletedEventHandler ActivationCompleted;
        
        /// <remarks/>
        public event AlterInvoiceCompletedEventHandler AlterInvoiceCompleted;
        
        /// <remarks/>
        public event CreditInvoiceCompletedEventHandler CreditInvoiceCompleted;
        
        /// <remarks/>
        public event CancelReservationCompletedEventHandler CancelReservationCompleted;
        
        /// <remarks/>
        public event PauseInvoiceCompletedEventHandler PauseInvoiceCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/GetAddress", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getAddressReply GetAddress(string clientRef, string pNo, PNoEncodingType pNoEncoding, JuridicalType juridicalType, string customerIp, string languageCode) {
            object[] results = this.Invoke("GetAddress", new object[] {
                        clientRef,
                        pNo,
                        pNoEncoding,
                        juridicalType,
                        customerIp,
                        languageCode});
            return ((getAddressReply)(results[0]));
        }
        
        /// <remarks/>
        public void GetAddressAsync(string clientRef, string pNo, PNoEncodingType pNoEncoding, JuridicalType juridicalType, string customerIp, string languageCode) {
            this.GetAddressAsync(clientRef, pNo, pNoEncoding, juridicalType, customerIp, languageCode, null);
        }
        
        /// <remarks/>
        public void GetAddressAsync(string clientRef, string pNo, PNoEncodingType pNoEncoding, JuridicalType juridicalType, string customerIp, string languageCode, object userState) {
            if ((this.GetAddressOperationCompleted == null)) {
                this.GetAddressOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAddressOperationCompleted);
            }
            this.InvokeAsync("GetAddress", new object[] {
                        clientRef,
                        pNo,
                        pNoEncoding,
                        juridicalType,
                        customerIp,
                        languageCode}, this.GetAddressOperationCompleted, userState);
        }
        
        private void OnGetAddressOperationCompleted(object arg) {
            if ((this.GetAddressCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAddressCompleted(this, new GetAddressCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/GetPaymentTypes", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getPaymentTypesReply GetPaymentTypes(string clientRef, string languageCode) {
            object[] results = this.Invoke("GetPaymentTypes", new object[] {
                        clientRef,
                        languageCode});
            return ((getPaymentTypesReply)(results[0]));
        }
        
        /// <remarks/>
        public void GetPaymentTypesAsync(string clientRef, string languageCode) {
            this.GetPaymentTypesAsync(clientRef, languageCode, null);
        }
        
        /// <remarks/>
        public void GetPaymentTypesAsync(string clientRef, string languageCode, object userState) {
            if ((this.GetPaymentTypesOperationCompleted == null)) {
                this.GetPaymentTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPaymentTypesOperationCompleted);
            }
            this.InvokeAsync("GetPaymentTypes", new object[] {
                        clientRef,
                        languageCode}, this.GetPaymentTypesOperationCompleted, userState);
        }
        
        private void OnGetPaymentTypesOperationCompleted(object arg) {
            if ((this.GetPaymentTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPaymentTypesCompleted(this, new GetPaymentTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/GetOCR", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getOcrReply GetOCR(string clientRef, int numberCount, string languageCode) {
            object[] results = this.Invoke("GetOCR", new object[] {
                        clientRef,
                        numberCount,
                        languageCode});
            return ((getOcrReply)(results[0]));
        }
        
        /// <remarks/>
        public void GetOCRAsync(string clientRef, int numberCount, string languageCode) {
            this.GetOCRAsync(clientRef, numberCount, languageCode, null);
        }
        
        /// <remarks/>
        public void GetOCRAsync(string clientRef, int numberCount, string languageCode, object userState) {
            if ((this.GetOCROperationCompleted == null)) {
                this.GetOCROperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOCROperationCompleted);
            }
            this.InvokeAsync("GetOCR", new object[] {
                        clientRef,
                        numberCount,
                        languageCode}, this.GetOCROperationCompleted, userState);
        }
        
        private void OnGetOCROperationCompleted(object arg) {
            if ((this.GetOCRCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOCRCompleted(this, new GetOCRCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/GetReservationStatus", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getReservationStatusReply GetReservationStatus(string clientRef, string reservationNo, string orderId, string languageCode) {
            object[] results = this.Invoke("GetReservationStatus", new object[] {
                        clientRef,
                        reservationNo,
                        orderId,
                        languageCode});
            return ((getReservationStatusReply)(results[0]));
        }
        
        /// <remarks/>
        public void GetReservationStatusAsync(string clientRef, string reservationNo, string orderId, string languageCode) {
            this.GetReservationStatusAsync(clientRef, reservationNo, orderId, languageCode, null);
        }
        
        /// <remarks/>
        public void GetReservationStatusAsync(string clientRef, string reservationNo, string orderId, string languageCode, object userState) {
            if ((this.GetReservationStatusOperationCompleted == null)) {
                this.GetReservationStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetReservationStatusOperationCompleted);
            }
            this.InvokeAsync("GetReservationStatus", new object[] {
                        clientRef,
                        reservationNo,
                        orderId,
                        languageCode}, this.GetReservationStatusOperationCompleted, userState);
        }
        
        private void OnGetReservationStatusOperationCompleted(object arg) {
            if ((this.GetReservationStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetReservationStatusCompleted(this, new GetReservationStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/GetActivationStatus", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public getActivationStatusReply GetActivationStatus(string clientRef, string invoiceNo, string orderId, string languageCode) {
            object[] results = this.Invoke("GetActivationStatus", new object[] {
                        clientRef,
                        invoiceNo,
                        orderId,
                        languageCode});
            return ((getActivationStatusReply)(results[0]));
        }
        
        /// <remarks/>
        public void GetActivationStatusAsync(string clientRef, string invoiceNo, string orderId, string languageCode) {
            this.GetActivationStatusAsync(clientRef, invoiceNo, orderId, languageCode, null);
        }
        
        /// <remarks/>
        public void GetActivationStatusAsync(string clientRef, string invoiceNo, string orderId, string languageCode, object userState) {
            if ((this.GetActivationStatusOperationCompleted == null)) {
                this.GetActivationStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActivationStatusOperationCompleted);
            }
            this.InvokeAsync("GetActivationStatus", new object[] {
                        clientRef,
                        invoiceNo,
                        orderId,
                        languageCode}, this.GetActivationStatusOperationCompleted, userState);
        }
        
        private void OnGetActivationStatusOperationCompleted(object arg) {
            if ((this.GetActivationStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActivationStatusCompleted(this, new GetActivationStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/Reservation", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public reservationReply Reservation(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems) {
            object[] results = this.Invoke("Reservation", new object[] {
                        languageCode,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems});
            return ((reservationReply)(results[0]));
        }
        
        /// <remarks/>
        public void ReservationAsync(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems) {
            this.ReservationAsync(languageCode, pNo, pNoEncoding, gender, juridical, amount, orderId, deliveryAddr, billingAddr, clientIp, productionStatus, currencyCode, countryCode, preferredLanguage, clientRef, paymentType, comment, email, cellularPhone, preferredCommunicationChannel, invoiceItems, null);
        }
        
        /// <remarks/>
        public void ReservationAsync(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems, object userState) {
            if ((this.ReservationOperationCompleted == null)) {
                this.ReservationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReservationOperationCompleted);
            }
            this.InvokeAsync("Reservation", new object[] {
                        languageCode,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems}, this.ReservationOperationCompleted, userState);
        }
        
        private void OnReservationOperationCompleted(object arg) {
            if ((this.ReservationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReservationCompleted(this, new ReservationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/UpdateReservation", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public reservationReply UpdateReservation(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems, int replaceReservationNo) {
            object[] results = this.Invoke("UpdateReservation", new object[] {
                        languageCode,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems,
                        replaceReservationNo});
            return ((reservationReply)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateReservationAsync(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems, int replaceReservationNo) {
            this.UpdateReservationAsync(languageCode, pNo, pNoEncoding, gender, juridical, amount, orderId, deliveryAddr, billingAddr, clientIp, productionStatus, currencyCode, countryCode, preferredLanguage, clientRef, paymentType, comment, email, cellularPhone, preferredCommunicationChannel, invoiceItems, replaceReservationNo, null);
        }
        
        /// <remarks/>
        public void UpdateReservationAsync(string languageCode, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems, int replaceReservationNo, object userState) {
            if ((this.UpdateReservationOperationCompleted == null)) {
                this.UpdateReservationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateReservationOperationCompleted);
            }
            this.InvokeAsync("UpdateReservation", new object[] {
                        languageCode,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems,
                        replaceReservationNo}, this.UpdateReservationOperationCompleted, userState);
        }
        
        private void OnUpdateReservationOperationCompleted(object arg) {
            if ((this.UpdateReservationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateReservationCompleted(this, new UpdateReservationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/Activation", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public activationReply Activation(string languageCode, string reservationNo, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string paymentReference, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems) {
            object[] results = this.Invoke("Activation", new object[] {
                        languageCode,
                        reservationNo,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        paymentReference,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems});
            return ((activationReply)(results[0]));
        }
        
        /// <remarks/>
        public void ActivationAsync(string languageCode, string reservationNo, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string paymentReference, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems) {
            this.ActivationAsync(languageCode, reservationNo, pNo, pNoEncoding, gender, juridical, amount, paymentReference, orderId, deliveryAddr, billingAddr, clientIp, productionStatus, currencyCode, countryCode, preferredLanguage, clientRef, paymentType, comment, email, cellularPhone, preferredCommunicationChannel, invoiceItems, null);
        }
        
        /// <remarks/>
        public void ActivationAsync(string languageCode, string reservationNo, string pNo, PNoEncodingType pNoEncoding, GenderType gender, JuridicalType juridical, decimal amount, string paymentReference, string orderId, address deliveryAddr, address billingAddr, string clientIp, ProductionStatusType productionStatus, string currencyCode, string countryCode, string preferredLanguage, string clientRef, string paymentType, string comment, string email, string cellularPhone, CommunicationChannel preferredCommunicationChannel, invoiceItemType[] invoiceItems, object userState) {
            if ((this.ActivationOperationCompleted == null)) {
                this.ActivationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivationOperationCompleted);
            }
            this.InvokeAsync("Activation", new object[] {
                        languageCode,
                        reservationNo,
                        pNo,
                        pNoEncoding,
                        gender,
                        juridical,
                        amount,
                        paymentReference,
                        orderId,
                        deliveryAddr,
                        billingAddr,
                        clientIp,
                        productionStatus,
                        currencyCode,
                        countryCode,
                        preferredLanguage,
                        clientRef,
                        paymentType,
                        comment,
                        email,
                        cellularPhone,
                        preferredCommunicationChannel,
                        invoiceItems}, this.ActivationOperationCompleted, userState);
        }
        
        private void OnActivationOperationCompleted(object arg) {
            if ((this.ActivationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivationCompleted(this, new ActivationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/AlterInvoice", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public invoiceUpdateReply AlterInvoice(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, invoiceUpdateType[] invoiceUpdates, string languageCode, string clientIp, ProductionStatusType productionStatus) {
            object[] results = this.Invoke("AlterInvoice", new object[] {
                        invoiceNo,
                        orderId,
                        clientRef,
                        currencyCode,
                        deliverySystemCode,
                        invoiceUpdates,
                        languageCode,
                        clientIp,
                        productionStatus});
            return ((invoiceUpdateReply)(results[0]));
        }
        
        /// <remarks/>
        public void AlterInvoiceAsync(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, invoiceUpdateType[] invoiceUpdates, string languageCode, string clientIp, ProductionStatusType productionStatus) {
            this.AlterInvoiceAsync(invoiceNo, orderId, clientRef, currencyCode, deliverySystemCode, invoiceUpdates, languageCode, clientIp, productionStatus, null);
        }
        
        /// <remarks/>
        public void AlterInvoiceAsync(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, invoiceUpdateType[] invoiceUpdates, string languageCode, string clientIp, ProductionStatusType productionStatus, object userState) {
            if ((this.AlterInvoiceOperationCompleted == null)) {
                this.AlterInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAlterInvoiceOperationCompleted);
            }
            this.InvokeAsync("AlterInvoice", new object[] {
                        invoiceNo,
                        orderId,
                        clientRef,
                        currencyCode,
                        deliverySystemCode,
                        invoiceUpdates,
                        languageCode,
                        clientIp,
                        productionStatus}, this.AlterInvoiceOperationCompleted, userState);
        }
        
        private void OnAlterInvoiceOperationCompleted(object arg) {
            if ((this.AlterInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AlterInvoiceCompleted(this, new AlterInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/CreditInvoice", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public invoiceUpdateReply CreditInvoice(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, string languageCode, string clientIp, ProductionStatusType productionStatus) {
            object[] results = this.Invoke("CreditInvoice", new object[] {
                        invoiceNo,
                        orderId,
                        clientRef,
                        currencyCode,
                        deliverySystemCode,
                        languageCode,
                        clientIp,
                        productionStatus});
            return ((invoiceUpdateReply)(results[0]));
        }
        
        /// <remarks/>
        public void CreditInvoiceAsync(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, string languageCode, string clientIp, ProductionStatusType productionStatus) {
            this.CreditInvoiceAsync(invoiceNo, orderId, clientRef, currencyCode, deliverySystemCode, languageCode, clientIp, productionStatus, null);
        }
        
        /// <remarks/>
        public void CreditInvoiceAsync(string invoiceNo, string orderId, string clientRef, string currencyCode, string deliverySystemCode, string languageCode, string clientIp, ProductionStatusType productionStatus, object userState) {
            if ((this.CreditInvoiceOperationCompleted == null)) {
                this.CreditInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreditInvoiceOperationCompleted);
            }
            this.InvokeAsync("CreditInvoice", new object[] {
                        invoiceNo,
                        orderId,
                        clientRef,
                        currencyCode,
                        deliverySystemCode,
                        languageCode,
                        clientIp,
                        productionStatus}, this.CreditInvoiceOperationCompleted, userState);
        }
        
        private void OnCreditInvoiceOperationCompleted(object arg) {
            if ((this.CreditInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreditInvoiceCompleted(this, new CreditInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/CancelReservation", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public cancelReservationReply CancelReservation(string languageCode, string customerIp, string clientRef, int reservationNo) {
            object[] results = this.Invoke("CancelReservation", new object[] {
                        languageCode,
                        customerIp,
                        clientRef,
                        reservationNo});
            return ((cancelReservationReply)(results[0]));
        }
        
        /// <remarks/>
        public void CancelReservationAsync(string languageCode, string customerIp, string clientRef, int reservationNo) {
            this.CancelReservationAsync(languageCode, customerIp, clientRef, reservationNo, null);
        }
        
        /// <remarks/>
        public void CancelReservationAsync(string languageCode, string customerIp, string clientRef, int reservationNo, object userState) {
            if ((this.CancelReservationOperationCompleted == null)) {
                this.CancelReservationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelReservationOperationCompleted);
            }
            this.InvokeAsync("CancelReservation", new object[] {
                        languageCode,
                        customerIp,
                        clientRef,
                        reservationNo}, this.CancelReservationOperationCompleted, userState);
        }
        
        private void OnCancelReservationOperationCompleted(object arg) {
            if ((this.CancelReservationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelReservationCompleted(this, new CancelReservationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://checkout.creditconnect.qliro.com/PauseInvoice", RequestNamespace="http://checkout.creditconnect.qliro.com/", ResponseNamespace="http://checkout.creditconnect.qliro.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public pauseReply PauseInvoice(string invoicenumber, string paymentreference, bool pause) {
            object[] results = this.Invoke("PauseInvoice", new object[] {
                        invoicenumber,
                        paymentreference,
                        pause});
            return ((pauseReply)(results[0]));
        }
        
        /// <remarks/>
        public void PauseInvoiceAsync(string invoicenumber, string paymentreference, bool pause) {
            this.PauseInvoiceAsync(invoicenumber, paymentreference, pause, null);
        }
        
        /// <remarks/>
        public void PauseInvoiceAsync(string invoicenumber, string paymentreference, bool pause, object userState) {
            if ((this.PauseInvoiceOperationCompleted == null)) {
                this.PauseInvoiceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPauseInvoiceOperationCompleted);
            }
            this.InvokeAsync("PauseInvoice", new object[] {
                        invoicenumber,
                        paymentreference,
                        pause}, this.PauseInvoiceOperationCompleted, userState);
        }
        
        private void OnPauseInvoiceOperationCompleted(object arg) {
            if ((this.PauseInvoiceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PauseInvoiceCompleted(this, new PauseInvoiceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
