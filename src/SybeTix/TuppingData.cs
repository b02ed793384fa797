/*
 * Defines the object graph that System.Xml.Serialization.XmlSerializer maps to and from an XML
 * livestock data format, with every type placed in one shared XML namespace. AnimalEventType is
 * the outer record: its Item holds one event payload, and ItemElementName records which element
 * name that payload is written or was read under. Event payloads derive from EventBaseType and
 * animals from the abstract AbstractBaseAnimal, and XmlInclude lists let the serializer handle
 * subclasses through base-typed members. Optional value-type members are paired with XmlIgnore'd
 * Specified flags: callers must set a flag for its value to be written, and deserialization sets
 * the flag when the value is present.
 */
using System;
using System.Xml.Serialization;

namespace SybeTix
{
    /// <summary>
    /// A holding, a sire and a list of animals, plus an optional session number and date range;
    /// AnimalEventType carries an array of these under its Tupping element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class TuppingSessionType {
        
        /// <summary>
        /// Reference-typed element members like CPH and Sire are omitted from the output when null
        /// and stay null on read when the element is absent.
        /// </summary>
        public HoldingType CPH;
        
        public SireType Sire;
        
        /// <summary>
        /// Written as an Animals wrapper with one Animal child per entry; IsNullable=false means a
        /// null entry produces no element instead of an xsi:nil one. A null array omits the
        /// wrapper, while an empty array writes an empty wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Animal", IsNullable=false)]
        public AnimalsTypeAnimal[] Animals;
        
        /// <summary>
        /// An SByte, so only -128 to 127 fit; it is written only when SessionIDSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte SessionID;
        
        /// <summary>
        /// While false, SessionID is not written even if it is nonzero; on read it becomes true
        /// only if the attribute was present, which separates an absent ID from an ID of 0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SessionIDSpecified;
        
        /// <summary>
        /// DataType "date" writes xs:date, so any time of day is dropped: a value of 14:30 on some
        /// day reads back as midnight of that day.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime StartDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDateSpecified;
        
        /// <summary>
        /// Same date-only form and Specified pairing as StartDate; nothing here checks that EndDate
        /// is not before StartDate.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime EndDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndDateSpecified;
    }

    /// <summary>
    /// Both attributes are strings, so a null value just omits the attribute and no Specified flag
    /// is needed; used for event and session holdings and for move origins and destinations.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class HoldingType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CPH;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KnownAs;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class SireType : AbstractBaseAnimal {
        
        /// <summary>
        /// Written only when AITupSpecified is true, so a missing value stays distinct from false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AITup;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AITupSpecified;
    }

    /// <summary>
    /// Shared identity and measurement fields for sires, dams and animals; being abstract it is
    /// never instantiated itself, and the XmlInclude list names the subclasses the serializer must
    /// know when building mappings for this base type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalsTypeAnimal))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DamType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SireType))]
    public abstract class AbstractBaseAnimal {
        
        public BreedUserReferencedType Breed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EID;
        
        /// <summary>
        /// Without DataType "date" and with no Specified flag, IDDate is always written as a full
        /// xs:dateTime, so an unset value goes out as DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime IDDate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VID;
        
        /// <summary>
        /// Written only when SexSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AbstractBaseAnimalSex Sex;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SexSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime DOB;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DOBSpecified;
        
        /// <summary>
        /// Written as xs:decimal only when WeightSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal Weight;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeightSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class BreedUserReferencedType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id;
        
        /// <summary>
        /// Cross has no Specified pair, so it is always written, as false when unset; the string
        /// attributes are omitted when null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Cross;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalsTypeAnimal))]
    public class AnimalType : AbstractBaseAnimal {
        
        /// <summary>
        /// XmlElement on an array means no wrapper: each entry becomes a sibling Group element, and
        /// a null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Group")]
        public GroupType[] Group;
        
        /// <summary>
        /// Each of these boolean elements pairs with a Specified flag, so an explicit false and an
        /// absent value stay distinct.
        /// </summary>
        public bool VIDReplaced;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VIDReplacedSpecified;
        
        public bool EIDReplaced;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EIDReplacedSpecified;
        
        public bool IdenticalReplacements;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IdenticalReplacementsSpecified;
        
        public int ScanLambs;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScanLambsSpecified;
        
        /// <summary>
        /// ScanResult and DeathReason are enum-typed and are written only when their Specified
        /// flags are true.
        /// </summary>
        public AnimalTypeScanResult ScanResult;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScanResultSpecified;
        
        public int Mobility;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MobilitySpecified;
        
        public AnimalTypeDeathReason DeathReason;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeathReasonSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal MarketPrice;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarketPriceSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SlaughterSerial;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterSerialSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterHotWt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterHotWtSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterRebate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterRebateSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterColdWt;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterColdWtSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SlaughterCond;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterCondSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterNet;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterNetSpecified;
        
        /// <summary>
        /// These string attributes have no Specified flags: null omits the attribute, while an
        /// empty string writes an empty one.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlaughterGrade;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlaughterO;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlaughterType;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlaughterUser;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SlaughterRemarks;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterPrice;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterPriceSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal SlaughterValue;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SlaughterValueSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class GroupType {
        
        /// <summary>
        /// GroupNumber has no Specified flag, so it is always written and limited to -128 to 127.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte GroupNumber;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class AnimalsTypeAnimal : AnimalType {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class DamType : AbstractBaseAnimal {
        
        /// <summary>
        /// Each count is an SByte written only when its Specified flag is true, so counts above 127
        /// cannot be held; nothing here relates the counts to one another.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte BornDeadCount;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BornDeadCountSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte FemalesCount;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FemalesCountSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte MalesCount;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MalesCountSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte FosteredCount;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FosteredCountSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class TransporterType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KnownAs;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VehicleRegNo;
    }

    /// <summary>
    /// Not abstract: AnimalEventType uses it directly for Audit, Retag, Tag, Scan and Use. The
    /// XmlInclude list names its eight subclasses so a serializer built for this type can write and
    /// read them, marked with xsi:type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnimalEventTypeWeighing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConditionType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OnFarmMoveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParturitionType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FosterType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeathType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OffFarmMoveType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LameType))]
    public class EventBaseType {
        
        public HoldingType CPH;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Animal", IsNullable=false)]
        public AnimalsTypeAnimal[] Animals;
        
        /// <summary>
        /// Date-only like the session dates, and omitted unless DateSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime Date;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class AnimalEventTypeWeighing : EventBaseType {
        
        /// <summary>
        /// Weaning and Departure are independent optional flags; nothing here stops both being
        /// true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Weaning;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeaningSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Departure;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DepartureSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class ConditionType : EventBaseType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ConditionID;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConditionIDSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class OnFarmMoveType : EventBaseType {
        
        /// <summary>
        /// Origin and TransporterUsed follow the base CPH and Animals elements, and each is omitted
        /// when null.
        /// </summary>
        public HoldingType Origin;
        
        public TransporterType TransporterUsed;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class ParturitionType : EventBaseType {
        
        public DamType Dam;
        
        public SireType Sire;
        
        /// <summary>
        /// YoungstockTagsRead has no Specified pair, so it is always written, while Assistance and
        /// Prolapse appear only when their flags are set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool YoungstockTagsRead;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte Assistance;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssistanceSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte Prolapse;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProlapseSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class FosterType : EventBaseType {
        
        public DamType Dam;
        
        /// <summary>
        /// Always written, as false when unset, since it has no Specified flag.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool YoungstockTagsRead;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class DeathType : EventBaseType {
        
        /// <summary>
        /// An SByte written only when ReasonForDeathSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.SByte ReasonForDeath;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReasonForDeathSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class OffFarmMoveType : EventBaseType {
        
        public HoldingType Destination;
        
        public TransporterType TransporterUsed;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class LameType : EventBaseType {
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class AnimalEventTypeHealth {
        
        /// <summary>
        /// Both are optional elements, so a Health record may carry Lame, Death, both or neither.
        /// </summary>
        public LameType Lame;
        
        public DeathType Death;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData")]
    public class AnimalEventType {
        
        /// <summary>
        /// Several names share a type, EventBaseType for Audit, Retag, Tag, Scan and Use and
        /// OffFarmMoveType for OffFarmMove, Slaughter and MarketSales, so Item's runtime type
        /// cannot pick the element name and XmlChoiceIdentifier defers to ItemElementName. When
        /// writing, ItemElementName must name an element whose declared type matches Item, or the
        /// serializer throws; when reading, it is set from the element found. Tupping stores a
        /// TuppingSessionType array rather than one object.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OffFarmMove", typeof(OffFarmMoveType))]
        [System.Xml.Serialization.XmlElementAttribute("Health", typeof(AnimalEventTypeHealth))]
        [System.Xml.Serialization.XmlElementAttribute("Audit", typeof(EventBaseType))]
        [System.Xml.Serialization.XmlElementAttribute("Tupping", typeof(TuppingSessionType[]))]
        [System.Xml.Serialization.XmlElementAttribute("Weighing", typeof(AnimalEventTypeWeighing))]
        [System.Xml.Serialization.XmlElementAttribute("Condition", typeof(ConditionType))]
        [System.Xml.Serialization.XmlElementAttribute("Foster", typeof(FosterType))]
        [System.Xml.Serialization.XmlElementAttribute("Slaughter", typeof(OffFarmMoveType))]
        [System.Xml.Serialization.XmlElementAttribute("Parturition", typeof(ParturitionType))]
        [System.Xml.Serialization.XmlElementAttribute("Retag", typeof(EventBaseType))]
        [System.Xml.Serialization.XmlElementAttribute("Tag", typeof(EventBaseType))]
        [System.Xml.Serialization.XmlElementAttribute("MarketSales", typeof(OffFarmMoveType))]
        [System.Xml.Serialization.XmlElementAttribute("OnFarmMove", typeof(OnFarmMoveType))]
        [System.Xml.Serialization.XmlElementAttribute("Scan", typeof(EventBaseType))]
        [System.Xml.Serialization.XmlElementAttribute("Use", typeof(EventBaseType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public object Item;
        
        /// <summary>
        /// XmlChoiceIdentifier needs an enum whose members match the element names above; XmlIgnore
        /// keeps it from being written as a node itself.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName;
        
        /// <summary>
        /// Written as a full xs:dateTime with no Specified flag, so it always appears.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DateEntered;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId;
        
        /// <summary>
        /// EventID and Mode have no Specified flags, so both are always written even when left at
        /// their defaults.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int EventID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AnimalEventTypeMode Mode;
    }
}
