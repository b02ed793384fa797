#pragma warning disable 1591

namespace AphisSheepEIDCheckService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    public delegate void CallWS_SheepEIDCheckServiceCompletedEventHandler(object sender, CallWS_SheepEIDCheckServiceCompletedEventArgs e);

    [System.Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://WS_SheepEIDCheckService.AphisSheepEIDServices.services")]
    public enum YNFlag {
        
        Y,
        
        N,
    }
}

#pragma warning restore 1591
