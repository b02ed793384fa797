/*
 * Enumerations bound by XmlSerializer to one herd XML namespace. Each value is written and read as
 * its member name, so a name must match the schema text exactly. Because none of these enums gives
 * explicit numbers, members are numbered from 0 in declaration order.
 */
namespace RenriVo {
    using System.Xml.Serialization;

    /// <summary>
    /// Only the name of a member reaches the XML, so reordering these members changes their numeric
    /// values but not the serialized text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum Semen_BtchCore_Prod_Cd {

        P,

        S,

        N,

        L,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum ParturitionFate_Cd {

        D,

        S,

        C,

        B,

        R,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum ParturitionPreg_Term_Rsn_Cd {

        A,

        P,

        I,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum ParturitionSex_Cd {

        B,

        H,

        U,
    }
    
    /// <summary>
    /// Each enum has its own scope, so the P here and the P in Semen_BtchCore_Prod_Cd are separate
    /// values of different types.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum Sex_Cd {

        F,

        M,

        P,

        S,

        T,

        U,

        V,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum StsMinda_Opt_Cd {

        H,

        L,

        T,

        B,

        S,

        D,
    }
    
    /// <summary>
    /// Incoming text must be exactly AM or PM, because XmlSerializer rejects any other value when
    /// it deserializes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum TreatmentLast_Admin_Time_Cd {

        AM,

        PM,
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public enum TreatmentUom_Cd {

        CAP,

        GRAM,

        MG,

        ML,

        OBLT,

        PESS,

        TAB,

        TUBE,

        UNIT,
    }
}
