/*
 * Numeric codes for animal records: type, state, sex, breeding, movements, grading, readers,
 * registration and related choices. Several enums give one value more than one name, so a
 * comparison treats the aliases as equal, and ToString on such a value may return any of its
 * names. Where an enum has no zero member, a field never assigned holds 0, which matches no name.
 */
namespace AnimalManager
{
    public enum eAnimalType
    {
        Dairy = 1,
        StoreCattle = 2,
        Suckler = 3,
        Beef = 4,
        Sheep = 5,
        Goat = 6,
        Finishing = 7,
        CalfRearing = 8,
        Pig = 9,
        /// <summary>
        /// Bovine shares 1 with Dairy, so the two compare equal and cannot be told apart once
        /// stored as a number.
        /// </summary>
        Bovine = 1,
    }

    /// <summary>
    /// Aliases: Inherd, Live, Alive and ALIVE are 1; Dead, Deceased and DONE are 2; Moved,
    /// MovedOff, ExitedByMove and Gone are 4. Parsing any of the names in a group gives the same
    /// value.
    /// </summary>
    public enum eAnimalState
    {
        Inherd = 1,
        Dead = 2,
        Sold = 3,
        Moved = 4,
        Live = 1,
        Alive = 1,
        ALIVE = 1,
        Deceased = 2,
        DONE = 2,
        MovedOff = 4,
        ExitedByMove = 4,
        Gone = 4,
        Lost = 5,
        NeverInStock = 6,
        BornNotBought = 7,
        StillBorn = 8,
    }

    public enum eAnimalHerdEntryType
    {
        Birth = 1,
        Purchase = 2,
    }

    public enum eAnimalPlan
    {
        Retain = 1,
        Transfer  = 2,
        Finish = 3
    }

    /// <summary>
    /// Unknown, Unset and NeverCalved are all 0, the default, so an unset field reads as any of
    /// them. Served and Pregnant are 3 and 4 here but 5 and 6 in eAnimalSubBreedingState, so a cast
    /// between the two through int mixes the states up.
    /// </summary>
    public enum eAnimalBreedingState
    {
        Unknown = 0,
        PreHeat = 1,
        Heat = 2,
        Served = 3,
        Pregnant = 4,
        DriedOff = 5,
        Unset = 0,
        Calved = 6,
        Active = 7,
        Weaned = 8,
        NeverCalved = 0,
    }

    public enum eCalvingPatterns
    {
        Seasonal = 1,
        Spread = 2,
        YearRound = 3
    }

    /// <summary>
    /// No member is 0, so a default value is not defined here, and Enum.IsDefined returns false for
    /// it.
    /// </summary>
    public enum eAnimalSex
    {
        Bull = 1,
        Male = 2,
        Female = 3,
        Castrated = 4,
    }

    public enum eSiblingInfo
    {
        UNKOWN = 0,
        SINGLE = 1,
        TWIN = 2,
        TRIPLET = 3,
        QUAD = 4,
        QUINN = 5
    }

    /// <summary>
    /// Birth and Death are 1 and 2 here but 4 and 5 in eSheepMovementType, so a cast between the
    /// two enums gives the wrong movement.
    /// </summary>
    public enum eFlockMovementType
    {
        Birth = 1,
        Death = 2,
        Sold = 3,
        Purchased = 4,
        Lost = 5,
    }

    public enum eEarOfTagging
    {
        Unknown = 0,
        Left = 1,
        Right = 2,
        Both = 3,
        LeftSide_Visual_EID = 4

    }

    
    public enum eAvailabilityPredictionType
    {
        Age = 1,
        TimeInHerd = 2,
        ConfirmedFinishDate = 3,
        TargetWeight = 4
    }

    public enum eGovRegType
    {
        APHIS = 1,
        BCMS = 2,
        ESERVICES = 3,
        OTHER = 4,
    }

    /// <summary>
    /// The values 1, 4 and 7 are not consecutive, so stepping through them by adding one passes
    /// undefined numbers.
    /// </summary>
    public enum eNotificationFrequency
    {
        Daily = 1,
        FourDays = 4,
        Weekly = 7
    }

    public enum eAnimalSubBreedingState
    {
        Unknown = 0,
        InVWP = 1,
        OutVWP = 2,
        PastServiceDeadline = 3,
        PastAlertDeadline = 4,
        Served = 5,
        Pregnant = 6,
        DoNotBreed = 7,
        DriedOff = 8,
        Heat = 9,
        PregnantMultiple = 10
    }

   
    public enum eBTReaderDeviceType
    {
        PTS = 1,
        TT_XRS = 2,
        GALLAGHER_HR5 = 3,
        AllFlex = 4
    }

     public enum eBTWeigherDeviceType
    {
        TruTest = 1,
        Gallagher_SS = 2,
        Gallagher_Panel_Reader = 3
    }

     public enum eDownloadError
     {
         OK = 1,
         BadUsernamePassword = 2,
         OtherProblem = 3
     }

     public enum eImportState
     {
         Resolved = 1,
         ImportModified = 2,
         UserModified = 3,
         Ghost = 4,
         ExpressAdd = 5
     }

     public enum eSheepMovementType
     {
         In = 1,
         Out = 2,
         Presented = 3,
         Birth = 4,
         Death = 5,
         FarmAbattoir = 6,
         MarketAbattoir = 7,
         ImportAbattoir = 8,
         PortAbattoir = 9
     }

    public enum eBeefEnterpriseType
    {
        SucklerToWeaning = 1,
        SucklerToStore = 2,
        SucklerToBeef = 3,
        BeefFinishing = 4,
    }

    public enum eDraftType
    {
        Pinpoint = 1,
        Manual = 2,
    }

    public enum eCarcassAgeType
    {
        A = 1,
        AB = 2,
        B = 3,
        C = 4,
    }

    public enum eDisposalType
    {
        Sale = 1,
        Death = 2,
    }

    public enum eMirotiaCalfScheme
    {
        Sainsburys = 1,
        Cooperative = 2,
        YoungFarmersClub = 3,
        MirotiaOwnership = 4,
        MirotiaCommercial = 5,
        MeadowQuality = 6,
        SainsburysMirotiaCommercial = 7,
        CooperativeMirotiaCommercial = 8,
        YoungFarmersClubMirotiaCommercial = 9,
        MeadowQualityCoop = 10,
    }

    public enum eMirotiaGrade
    {
        P = 1,
        O = 2,
        R = 3,
        U = 4,
        E = 5
    }

    public enum eAnimalCutType
    {
        Whole = 0,
        SideOne = 1,
        SideTwo = 2,
        LeftFrontQuarter = 3,
        RightFrontQuarter = 4,
        LeftHindQuarter = 5,
        RightHindQuarter = 6,
        Undefined1 = 7,
        Undefined2 = 8,
        Offal = 9,
    }

    public enum eAnimalInvoiceType
    {
        Purchase = 0,
        Sale = 1,
        Rejected = 2
    }

    /// <summary>
    /// B, M and F carry 1 to 3, as Bull, Male and Female do in eAnimalSex; U is 0, which eAnimalSex
    /// has no member for.
    /// </summary>
    public enum eAphisAnimalSex
    {
        U = 0,
        B = 1,
        M = 2,
        F = 3
    }

    /// <summary>
    /// Numeric order does not group related names: FourL is 4 and FourH is 5 but Four is 9, and
    /// OneL onward follow from 10, so ordering by value is not ordering by name.
    /// </summary>
    public enum eBeefFatClassType
    {
        One = 1,
        Two = 2,
        Three = 3,
        FourL = 4,
        FourH = 5,
        Five = 6,
        FiveL = 7,
        FiveH = 8,
        Four = 9,
        OneL = 10,
        OneH = 11,
        TwoL = 12,
        TwoH = 13,
        ThreeL = 14,
        ThreeH = 15
    }

    /// <summary>
    /// Plain, plus and minus grades are spread over the numbers. O is 3, with OPlus 2 and OMinus 4,
    /// but U is 7 and UPlus is 12.
    /// </summary>
    public enum eBeefGradeType
    {
        EUR= 1,
        OPlus = 2,
        O = 3,
        OMinus = 4,
        P = 5,
        E = 6,
        U = 7,
        R = 8,
        PPlus = 9,
        PMinus = 10,
        UMinus = 11,
        UPlus = 12,
        EMinus = 13,
        EPlus = 14,
        RPlus = 15,
        RMinus = 16,
        One = 17,
        Two = 18,
        Three = 19,
        O_Veal = 20,
        R_Veal = 21,
        U_Veal = 22,
    }

    /// <summary>
    /// State of a breeding lifecycle record, numbered as LifecycleManager.eEventState (Due 1, Done 2)
    /// </summary>
    public enum eBreedingEventState
    {
        Due = 1,
        Completed = 2,
        bsSucessful = 2
    }

    /// <summary>
    /// Breeding event types, numbered as LifecycleManager.eBreedingEventType (Birth 1)
    /// </summary>
    public enum eBreedingEvent
    {
        eevCalve = 1
    }

    /// <summary>
    /// CurrentBreedingStage: the lactation number plus one, so 1 for an animal that has not given birth
    /// </summary>
    public enum eBreedingStage
    {
        /// <summary>
        /// Every member but None is 1, so this enum separates only 0 from 1.
        /// </summary>
        None = 0,
        Calf = 1,
        Lamb = 1,
        Heifer = 1,
        HEAT = 1
    }

    public enum eAnimalMarkForCullType
    {
        Cull = 1
    }

    /// <summary>
    /// Tag errors APHIS answers with, numbered as APHIS_WS.CheckNumber returns them (3: a number APHIS holds without a
    /// date of birth, as the legacy APHIS.RegisterEntries reads it)
    /// </summary>
    public enum eAphisTagStatus
    {
        TP_Number = 3
    }

    /// <summary>
    /// A lifecycle record that stands, numbered as LifecycleManager.eEventState.Done
    /// </summary>
    public enum eRecordState
    {
        Current = 2
    }

    public enum eSheepCategory
    {
        Lamb = 1
    }
}
