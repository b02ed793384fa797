/*
 * Enumerations bound by XmlSerializer to one shared XML namespace. Each is read and written as
 * member name text, and its implicit numbers run from 0 in declaration order, so the first member
 * is also the value of anything left unset.
 */
namespace SybeTix {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public enum AbstractBaseAnimalSex {

        M,

        F,
    }

    /// <summary>
    /// Add is 0, so a mode that is never assigned serializes as Add.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public enum AnimalEventTypeMode {

        Add,

        Amend,

        Delete,

        Unchanged,
    }

    /// <summary>
    /// Unknown is first and therefore 0, so a death reason that is never set is written as Unknown.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public enum AnimalTypeDeathReason {

        Unknown,

        Age,

        Disease,

        Predation,

        Exposure,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public enum AnimalTypeScanResult {

        Yes,

        No,

        Retest,
    }

    /// <summary>
    /// IncludeInSchema=false leaves this enum out of any schema exported from these types, while
    /// XmlSerializer still reads and writes it by member name.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData", IncludeInSchema=false)]
    public enum ItemChoiceType {

        OffFarmMove,

        Health,

        Audit,

        Tupping,

        Weighing,

        Condition,

        Foster,

        Slaughter,

        Parturition,

        Retag,

        Tag,

        MarketSales,

        OnFarmMove,

        Scan,

        Use,
    }
}
