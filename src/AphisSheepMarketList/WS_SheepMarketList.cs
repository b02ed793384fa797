using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace AphisSheepMarketList {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WS_SheepMarketListSoapBinding", Namespace="http://WS_SheepMarketList.AphisSheepEIDServices.services")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceOutput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(webServiceInput))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(string[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(moveOutDetails[]))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MoveIn[]))]
    public partial class WS_SheepMarketList : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public WS_SheepMarketList() {
            this.Url = DatabaseInteraction.DataAccess.Setting("AphisSheepURL", "https://ws-www2.dardni.gov.uk") + "/AphisSheepEIDServices/services/WS_SheepMarketList";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("WS_SheepMarketListResponse", Namespace="http://WS_SheepMarketList.AphisSheepEIDServices.services")]
        public WS_SheepMarketListResponse SheepMarketList([System.Xml.Serialization.XmlElementAttribute(Namespace="http://WS_SheepMarketList.AphisSheepEIDServices.services")] WS_SheepMarketListRequest WS_SheepMarketListRequest) {
            object[] results = this.Invoke("SheepMarketList", new object[] {
                        WS_SheepMarketListRequest});
            return ((WS_SheepMarketListResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSheepMarketList(WS_SheepMarketListRequest WS_SheepMarketListRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SheepMarketList", new object[] {
                        WS_SheepMarketListRequest}, callback, asyncState);
        }
        
        /// <remarks/>
        public WS_SheepMarketListResponse EndSheepMarketList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WS_SheepMarketListResponse)(results[0]));
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://WS_SheepMarketList.AphisSheepEIDServices.services")]
    public partial class WS_SheepMarketListRequest : aphisSheepEIDServicesInput {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SheepMarketList_Input input;
    }
}

#pragma warning restore 1591
