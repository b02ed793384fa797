/*
 * Enumerations for XML serialization of herd data, each mapped into one XML namespace;
 * XmlSerializer writes and reads each member by its text. Members with XmlEnumAttribute appear in
 * XML as the digit given in the attribute, so Item3 is written as 3. The rest appear as their own
 * names, such as Y or AM. XML text that matches no member makes XmlSerializer throw, so the member
 * lists fix which codes can be read.
 */
using System.Xml.Serialization;

namespace RenriVo
{
    /// <summary>
    /// Codes 1, 2, 4, 5 and 6 are absent, so a document holding them cannot be read into this type.
    /// Names follow codes rather than positions, so Item7 has the underlying value 2.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Anml_AncestDam_Offl_Cd
    {

        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        Item7,

        [System.Xml.Serialization.XmlEnumAttribute("8")]
        Item8,

        [System.Xml.Serialization.XmlEnumAttribute("9")]
        Item9,
    }

    /// <summary>
    /// All ten codes 0 to 9 are present in order, so each member's underlying value equals its
    /// code.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Anml_AncestSire_Offl_Cd
    {

        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        Item6,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        Item7,

        [System.Xml.Serialization.XmlEnumAttribute("8")]
        Item8,

        [System.Xml.Serialization.XmlEnumAttribute("9")]
        Item9,
    }

    /// <summary>
    /// AM is 0, so a default value serializes as AM.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Anml_Hlth_EvntRet_Time_Cd
    {

        AM,

        PM,
    }

    /// <summary>
    /// In this enum and every Y/N enum below, Y is 0 and N is 1, so a default value is Y, not N.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Body_PartLF
    {

        Y,

        N,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Body_PartLR
    {

        Y,

        N,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Body_PartRF
    {

        Y,

        N,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Body_PartRR
    {

        Y,

        N,
    }

    /// <summary>
    /// Codes are letters, with BC the only two-letter one; underlying values follow declaration
    /// order, from S at 0 to BC at 5.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Carcass_WeightCategory
    {

        S,

        H,

        P,

        M,

        B,

        BC,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Carcass_WeightSex_Cd
    {

        F,

        M,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Carcass_WeightSource_Ind
    {

        U,

        M,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum EIDReuse_Ind
    {

        Y,

        N,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Expected_NewbornGestn_Len_Cd
    {

        Y,

        N,
    }

    /// <summary>
    /// The letters are not in alphabetical order, so sorting by underlying value, with S first,
    /// does not sort by code.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum FarmType_Cd
    {

        S,

        Y,

        N,

        B,

        H,

        O,

        R,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Female_Reprod_StsFoetus_Observ_Cd
    {

        M,

        U,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Female_Reprod_StsFoetus_Observ_Cmt_Cd
    {

        CY,

        RI,

        DD,

        PU,

        ND,

        RE,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum HT_ResultAM_Vol_Derived_Ind
    {

        Y,

        N,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum HT_ResultPM_Vol_Derived_Ind
    {

        Y,

        N,
    }

    /// <summary>
    /// Code and underlying value agree here, 0 to 2.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum HT_ResultTest_Assess_Cd
    {

        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Herd_DtlSpcs_Cd
    {

        C,

        D,

        G,

        S,
    }

    /// <summary>
    /// Codes 7 and 8 are absent, so Item9 has underlying value 6 while Item1 to Item6 have 0 to 5;
    /// a cast to int does not give the code.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum Herd_IdRgn_Cd
    {

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        Item6,

        [System.Xml.Serialization.XmlEnumAttribute("9")]
        Item9,
    }

    /// <summary>
    /// Two-letter codes, read and written as the member names; underlying values 0 to 7 follow the
    /// declaration order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum LactationDry_Off_Rsn_Cd
    {

        EC,

        EL,

        IN,

        FM,

        MA,

        OC,

        OD,

        SI,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum LactationLact_Derived_Ind
    {

        Y,

        N,
    }

    /// <summary>
    /// Nine single-letter codes, with S at 0; the XML text must match a name exactly, case
    /// included.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum LocationFate_Cd
    {

        S,

        D,

        L,

        M,

        E,

        G,

        C,

        X,

        W,
    }

    /// <summary>
    /// Twelve letter codes, from P at 0 to T at 11 in declared order.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum MatingMating_Chrg_Tp_Cd
    {

        P,

        S,

        N,

        E,

        C,

        A,

        X,

        G,

        H,

        M,

        R,

        T,
    }

    /// <summary>
    /// Codes 1 to 7 map to underlying values 0 to 6, so each value is one less than its code, and
    /// the default 0 stands for code 1.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum MatingMating_Tp_Cd
    {

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        Item6,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        Item7,
    }

    /// <summary>
    /// Codes 0 and 1 match underlying values 0 and 1.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:lic.co.nz:herd")]
    public enum ParturitionDate_Ind
    {

        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Item0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,
    }
}
