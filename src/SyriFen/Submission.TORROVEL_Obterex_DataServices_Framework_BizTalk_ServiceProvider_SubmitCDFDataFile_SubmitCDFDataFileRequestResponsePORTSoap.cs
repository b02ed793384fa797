namespace SyriFen {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public enum UsageType {
        
        D,
        
        B,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public enum ProcessActionType {
        
        None,
        
        Add,
        
        Amend,
        
        Delete,
        
        Import,
        
        Applied,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public enum ValidType {
        
        Pass,
        
        Unknown,
        
        Information,
        
        Warning,
        
        Fail,
        
        Error,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public enum CalfTypeCalfIDType {
        
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/CDFDataFile")]
    public enum GenderType {

        M,

        F,

        X,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.TORROVEL.co.uk/LanreBex/", ConfigurationName="Submission.TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_SubmitCD" +
        "FDataFile_SubmitCDFDataFileRequestResponsePORTSoap")]
    public interface TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_SubmitCDFDataFile_SubmitCDFDataFileRequestResponsePORTSoap {
        
        // CODEGEN: Generating message contract since the operation SubmitCDFDataFile is not RPC nor Document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://www.TORROVEL.co.uk/LanreBex/TORROVEL_Obterex_DataServices_Framework_BizTalk" +
            "_ServiceProvider_SubmitCDFDataFile_SubmitCDFDataFileRequestResponsePORT/Submit" +
            "CDFDataFile", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ValidationResultType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(HerdMetaDataType))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CDFDataFileReceipt")]
        SubmitCDFDataFileResponse SubmitCDFDataFile(SubmitCDFDataFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.TORROVEL.co.uk/LanreBex/TORROVEL_Obterex_DataServices_Framework_BizTalk" +
            "_ServiceProvider_SubmitCDFDataFile_SubmitCDFDataFileRequestResponsePORT/Submit" +
            "CDFDataFile", ReplyAction="*")]
        System.Threading.Tasks.Task<SubmitCDFDataFileResponse> SubmitCDFDataFileAsync(SubmitCDFDataFileRequest request);
    }
}
