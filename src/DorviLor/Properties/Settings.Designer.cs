namespace DorviLor.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.lanrebex.com/TORROVEL.Obterex.DataServices.Framework.BizTalk.Servi" +
            "ceProvider_Proxy/TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_SubmitC" +
            "DFDataFile_SubmitCDFDataFileRequestResponsePORT.asmx")]
        public string DorviLor_com_lanrebex_www_TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_SubmitCDFDataFile_SubmitCDFDataFileRequestResponsePORT {
            get {
                return ((string)(this["DorviLor_com_lanrebex_www_TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_SubmitCDFDataFile_SubmitCDFDataFileRequestResponsePORT"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.lanrebex.com/TORROVEL.Obterex.DataServices.Framework.BizTalk.Servi" +
            "ceProvider_Proxy/TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_Reques" +
            "tValidationFailures_ValidationFailuresPort.asmx")]
        public string DorviLor_com_lanrebexvalidation_www_TORROVEL_Obterex_DataServices_Framework_BizTalk_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT {
            get {
                return ((string)(this["DorviLor_com_lanrebexvalidation_www_TORROVEL_Obterex_DataServices_Framework_BizTal" +
                        "k_ServiceProvider_RequestValidationFailures_ValidationFailuresPORT"]));
            }
        }
    }
}
