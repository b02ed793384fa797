namespace DorviLor.com.lanrebexvalidation.www {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFileFailed")]
    public enum ValidType {
        
        Pass,
        
        Unknown,
        
        Information,
        
        Warning,
        
        Fail,
        
        Error,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void RequestValidationFailuresCompletedEventHandler(object sender, RequestValidationFailuresCompletedEventArgs e);
}
