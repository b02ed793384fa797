#pragma warning disable 1591

namespace RenriVo {
    using System.Xml.Serialization;

    
    /// <summary>
    /// Describes one batch of semen, identified by Num and tied to a bull code. Date fields are
    /// written as xs:date, so any time-of-day part of the DateTime is not kept in the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Semen_Btch {
        
        /// <summary>
        /// String and class-typed fields carry no Specified flag; a null value means the element is
        /// left out on write and stays null when it is missing on read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Num;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Colln_Yr;
        
        /// <summary>
        /// Colln_Yr is an int and cannot be null, so this flag alone decides whether it is present.
        /// Example: if Colln_Yr is 5 but the flag is false, no Colln_Yr element is written. After
        /// reading XML without that element, Colln_Yr is 0 and the flag is false, which is how a
        /// missing year is told apart from a real 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Colln_YrSpecified;
        
        /// <summary>
        /// XmlSerializer maps the xs:integer data type to string, so the bull code stays as text
        /// and is never converted to a .NET numeric type; callers must parse it themselves.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Bull_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Semen_BtchCore_Prod_Cd Core_Prod_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Core_Prod_CdSpecified;
        
        /// <summary>
        /// Because DataType is "date", only the calendar date is written and read. Expire_Date and
        /// Dsptch_Date each have their own Specified flag, so one can be sent without the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Expire_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expire_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Dsptch_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Dsptch_DateSpecified;
    }
    
    /// <summary>
    /// Holds the expected evaluation figures for a newborn and is reached only through
    /// Expected_Newborn.Newborn_Eval. Each of its four decimals is optional on its own flag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Expected_NewbornNewborn_Eval {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Expected_BW;
        
        /// <summary>
        /// Expected_BW keeps its default of 0 unless this flag is true. Code that reads the value
        /// should test the flag first, because a missing element and a real zero both leave the
        /// field at 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expected_BWSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Expected_BW_Rel;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expected_BW_RelSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Expected_PW;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expected_PWSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Expected_PW_Rel;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Expected_PW_RelSpecified;
    }
    
    /// <summary>
    /// Describes an expected birth: an optional nested evaluation, an optional due date, a sire key
    /// kept as integer text and an optional gestation-length code.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Expected_Newborn {
        
        /// <summary>
        /// The nested evaluation has no Specified flag; leaving it null omits the whole
        /// Newborn_Eval element. If the element is present, its own flags still decide which
        /// figures appear.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Expected_NewbornNewborn_Eval Newborn_Eval;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Exp_Due_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Exp_Due_DateSpecified;
        
        /// <summary>
        /// Element names come straight from field names, including case, so this element is written
        /// and read as Sire_key with a lowercase k. Renaming the field changes the XML it matches.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Sire_key;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Expected_NewbornGestn_Len_Cd Gestn_Len_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Gestn_Len_CdSpecified;
    }
    
    /// <summary>
    /// Identifies the animal that was born. The three identifier fields use classes that are not
    /// defined here, and each can be left null to omit it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class New_Born {
        
        /// <summary>
        /// Held as text through the xs:integer mapping, in the same way as the other key fields in
        /// this namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Animal_Key;
        
        /// <summary>
        /// Class-typed identifiers have no Specified flag; only null versus non-null controls
        /// whether each element is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Birth_Id Birth_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AHB_Id AHB_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SIL_Id SIL_Id;
    }
    
    /// <summary>
    /// Records one birth event. Most of its values are optional value types with flags, and the
    /// nested New_Born element carries the identity of the calf.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Parturition {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ParturitionDate_Ind Date_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Date_IndSpecified;
        
        /// <summary>
        /// Seq is an int that defaults to 0. Example: parsing a Parturition with no Seq element
        /// leaves Seq at 0 and SeqSpecified false; writing it back out then omits Seq instead of
        /// emitting a 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Seq;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeqSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ParturitionSex_Cd Sex_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sex_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ParturitionFate_Cd Fate_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fate_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ParturitionPreg_Term_Rsn_Cd Preg_Term_Rsn_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Preg_Term_Rsn_CdSpecified;
        
        /// <summary>
        /// This code is typed as a plain int, not as an enum, so the serializer accepts any integer
        /// value here without checking it against a list of names.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Brth_Asst_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Brth_Asst_CdSpecified;
        
        /// <summary>
        /// A null New_Born omits the element. There is no flag, so to write an empty New_Born
        /// element you must assign an object whose fields are all null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public New_Born New_Born;
    }
    
    /// <summary>
    /// Production totals shared by both result blocks of Lactation. Every figure is a decimal with
    /// its own Specified flag, so any subset of the totals can be present.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Lactation_Results {
        
        /// <summary>
        /// The serializer writes a decimal in invariant format and reads it the same way. Example:
        /// Volume 4.5 with VolumeSpecified true is written as 4.5, with no grouping separators and
        /// no culture-specific comma.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Volume;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VolumeSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Fat_Kg;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fat_KgSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Fat_Pct;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fat_PctSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Prot_Kg;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Prot_KgSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Prot_Pct;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Prot_PctSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Solids_Kg;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Solids_KgSpecified;
        
        /// <summary>
        /// Daily_Solids is stored separately from Solids_Kg, and nothing here derives one from the
        /// other; each keeps whatever value the XML or the caller supplies.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Daily_Solids;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Daily_SolidsSpecified;
    }
    
    /// <summary>
    /// Describes one lactation: when it started and ended, days in milk, why the cow was dried off,
    /// two sets of results split at 305 days, and a cell count with its threshold.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Lactation {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Parturition_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Parturition_DateSpecified;
        
        /// <summary>
        /// Days_In_Milk and Days_In_Milk_Gt_305 are independent ints, each with its own flag. No
        /// check here ties their values to each other or to the two dates.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Days_In_Milk;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Days_In_MilkSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Days_In_Milk_Gt_305;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Days_In_Milk_Gt_305Specified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime End_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool End_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LactationDry_Off_Rsn_Cd Dry_Off_Rsn_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Dry_Off_Rsn_CdSpecified;
        
        /// <summary>
        /// Both result blocks use the same Lactation_Results class. Their element names differ only
        /// as the field names do, with a lowercase "days" here and "Days" on the next field, and
        /// the match is case-sensitive.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Lactation_Results Results_305_days;
        
        /// <summary>
        /// If this is null, the over-305-days block is left out completely, whatever the value of
        /// Days_In_Milk_Gt_305.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Lactation_Results Results_Gt_305_Days;
        
        /// <summary>
        /// In this class SCC is an optional decimal with a flag. In HT_Result the field of the same
        /// name is integer text, so the two cannot be copied across without a conversion.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SCC;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCCSpecified;
        
        /// <summary>
        /// The threshold is free text, and it is written whenever it is non-null, even if
        /// SCCSpecified is false.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCC_Threshold;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LactationLact_Derived_Ind Lact_Derived_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Lact_Derived_IndSpecified;
    }
    
    /// <summary>
    /// Records one mating. The mate is referenced by a key held as integer text, and the type,
    /// charge type, date and gestation length are each optional.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Mating {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified;
        
        /// <summary>
        /// Kept as xs:integer text, which matches the other animal keys so that it can be compared
        /// with them as a string without parsing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Mate_Animal_Key;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MatingMating_Tp_Cd Mating_Tp_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Mating_Tp_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MatingMating_Chrg_Tp_Cd Mating_Chrg_Tp_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Mating_Chrg_Tp_CdSpecified;
        
        /// <summary>
        /// Insem_PTPT_Cd and Semen_Batch_Num are plain strings. Semen_Batch_Num is not linked by
        /// code to a Semen_Btch object; any match on Num has to be made by the caller.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Insem_PTPT_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Semen_Batch_Num;
        
        /// <summary>
        /// Indicator fields that are strings, not bool, keep the exact text from the XML, and no
        /// true/false conversion is applied to them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Embryo_Trnsfer_Ind;
        
        /// <summary>
        /// An optional int on its own flag, written separately from Shrt_Gestation_Len_Ind, which
        /// is text and is not derived from this number.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Gestation_Len;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Gestation_LenSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Shrt_Gestation_Len_Ind;
    }
    
    /// <summary>
    /// Records one reproductive-status observation of a female. Its codes are a mix of enums and
    /// plain ints, and its counts are optional.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Female_Reprod_Sts {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Observ_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Observ_DateSpecified;
        
        /// <summary>
        /// Observ_Mthd_Cd and Reprod_Sts_Cd are plain ints, so any integer is accepted. The two
        /// foetus codes further down are enums, which only take the names those types define.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Observ_Mthd_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Observ_Mthd_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Assess_PTPT_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Reprod_Sts_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Reprod_Sts_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Pregnancy_Days_Cnt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Pregnancy_Days_CntSpecified;
        
        /// <summary>
        /// Foetus_Cnt defaults to 0. Only Foetus_CntSpecified shows whether a count of 0 was
        /// actually recorded or the element was absent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Foetus_Cnt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Foetus_CntSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Female_Reprod_StsFoetus_Observ_Cd Foetus_Observ_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Foetus_Observ_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Female_Reprod_StsFoetus_Observ_Cmt_Cd Foetus_Observ_Cmt_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Foetus_Observ_Cmt_CdSpecified;
    }
    
    /// <summary>
    /// One weighing: a date, a weight and a condition value, each optional on its own flag, so a
    /// condition value can be sent without a weight.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Liveweight {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Weight;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeightSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Condition;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConditionSpecified;
    }
    
    /// <summary>
    /// One test-day result. It holds separate PM and AM volumes, each with a derived-indicator
    /// enum, followed by fat, protein, solids and a somatic cell count.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class HT_Result {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Visit_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Visit_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Milk_Abnorm_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Milk_Abnorm_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Sample_Regime_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sample_Regime_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HT_ResultTest_Assess_Cd Test_Assess_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Test_Assess_CdSpecified;
        
        /// <summary>
        /// The volume and its derived indicator are flagged separately. Writing PM_Vol with
        /// PM_Vol_Derived_IndSpecified false emits the volume but not the indicator.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PM_Vol;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PM_VolSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HT_ResultPM_Vol_Derived_Ind PM_Vol_Derived_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PM_Vol_Derived_IndSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AM_Vol;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AM_VolSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HT_ResultAM_Vol_Derived_Ind AM_Vol_Derived_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AM_Vol_Derived_IndSpecified;
        
        /// <summary>
        /// These figures are stored as given. No code here works out Fat_Kg from Fat_Pct and the
        /// volumes, or the reverse.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Fat_Pct;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fat_PctSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Prot_Pct;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Prot_PctSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Fat_Kg;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fat_KgSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Prot_Kg;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Prot_KgSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Solids;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SolidsSpecified;
        
        /// <summary>
        /// Unlike Lactation.SCC, this is integer text with no flag; null omits the element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string SCC;
    }
    
    /// <summary>
    /// Describes one treatment given: a product code, a count, a dose with its unit enum, the last
    /// administration date and time code, and the batch with its expiry date.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Treatment {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Prod_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Cnt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CntSpecified;
        
        /// <summary>
        /// Dose and Uom_Cd are flagged separately, so a dose can be written without any unit; code
        /// that reads it should check both flags before interpreting the amount.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dose;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DoseSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TreatmentUom_Cd Uom_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Uom_CdSpecified;
        
        /// <summary>
        /// Last_Admin_Date holds only the date in the XML, and the time is carried separately by
        /// the Last_Admin_Time_Cd enum.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Last_Admin_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Last_Admin_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TreatmentLast_Admin_Time_Cd Last_Admin_Time_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Last_Admin_Time_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Batch_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Batch_Expiry_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Batch_Expiry_DateSpecified;
    }
    
    /// <summary>
    /// Holds four optional enum fields, LF, RF, LR and RR, each with its own Specified flag, so any
    /// combination of the four can be present.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Body_Part {
        
        /// <summary>
        /// An enum field is written as the XML name of its value. It is only emitted when
        /// LFSpecified is true, even if LF holds a non-default value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Body_PartLF LF;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LFSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Body_PartRF RF;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RFSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Body_PartLR LR;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LRSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Body_PartRR RR;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RRSpecified;
    }
    
    /// <summary>
    /// One health event: a condition code, an optional body part and treatment, separation and
    /// return dates, a return time code, a vet name and recommended withholding figures.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Anml_Hlth_Evnt {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Event_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Event_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Cd;
        
        /// <summary>
        /// Body_Part and Treatment are nested objects with no flags; each is written only when it
        /// is non-null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Body_Part Body_Part;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Treatment Treatment;
        
        /// <summary>
        /// Separation_Date and Return_Date are independent optional dates, and nothing here
        /// requires the return to come after the separation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Separation_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Separation_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Return_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Return_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Anml_Hlth_EvntRet_Time_Cd Ret_Time_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Ret_Time_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Vet_Name;
        
        /// <summary>
        /// The two withholding ints default to 0 and are emitted only when their flags are true, so
        /// a value of 0 with the flag set is written explicitly.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Recom_Milk_Withold;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Recom_Milk_WitholdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Recom_Meat_Withold;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Recom_Meat_WitholdSpecified;
    }
    
    /// <summary>
    /// One carcass record at processing: sex, kill date, processor, weight, category, fat and
    /// weight classes, muscle score, value and a source indicator.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Carcass_Weight {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Carcass_WeightSex_Cd Sex_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sex_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Kill_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Kill_DateSpecified;
        
        /// <summary>
        /// The processor identifier is kept as xs:integer text, like the animal keys.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Processor_Id;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Weight;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeightSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Carcass_WeightCategory Category;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CategorySpecified;
        
        /// <summary>
        /// Fat_Class and Weight_Class are strings written whenever they are non-null. Muscle_Score,
        /// by contrast, is an int that needs its flag.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fat_Class;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Muscle_Score;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Muscle_ScoreSpecified;
        
        /// <summary>
        /// Value is an optional decimal with no currency or unit field in this class.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Value;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Carcass_WeightSource_Ind Source_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Source_IndSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Weight_Class;
    }
    
    /// <summary>
    /// One period during which an animal is at a location. It carries in and out dates, a cow
    /// number with its own start and end dates, a fate code with its cause, a map reference and a
    /// herd number.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Location {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime In_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool In_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Out_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Out_DateSpecified;
        
        /// <summary>
        /// The cow number is integer text, and its validity window is given by the two dates below
        /// it, each optional on its own flag.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Cow_Num;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Cow_Num_St_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Cow_Num_St_DateSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="date")]
        public System.DateTime Cow_Num_End_Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Cow_Num_End_DateSpecified;
        
        /// <summary>
        /// Fate_Cd is an enum with a flag, while Fate_Cause_Cd is free text; they are written
        /// independently.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocationFate_Cd Fate_Cd;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Fate_CdSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fate_Cause_Cd;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Map_Ref;
        
        /// <summary>
        /// Herd_Num is a plain int, so a herd number longer than int allows would fail to parse on
        /// read. The integer-text key fields do not have this limit.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Herd_Num;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Herd_NumSpecified;
    }
    
    /// <summary>
    /// Links to a dam by number, with an optional flag marking whether that dam is the current one.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:lic.co.nz:herd")]
    public class Dam {
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="integer")]
        public string Dam_Num;
        
        /// <summary>
        /// As an xs:boolean this is written as true or false. On read, 1 and 0 are also accepted,
        /// and the element only counts as present when Dam_Curr_IndSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Dam_Curr_Ind;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Dam_Curr_IndSpecified;
    }
}

#pragma warning restore 1591
