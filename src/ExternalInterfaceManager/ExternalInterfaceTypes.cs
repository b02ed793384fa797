/*
 * Numeric codes for outside interfaces: protocol and parlour types, SMS messages, tag orders,
 * government registration services and checks, breed societies, invoice formats and calf details.
 * eSmsMessageType, eTagOrderType, eAphisRegMethod, eTagType and both check enums name 0, their
 * default, while the others leave 0 unnamed.
 */
namespace ExternalInterfaceManager
{
    public enum eRegistrationBody
    {
        HolsteinUK = 1,
    }

    /// <summary>
    /// Shared names match eParlourManufacturerType for Boumatic (2), DairyMaster (3), AfiMilk (10)
    /// and Needap (11). Westfalia (6 against 7) and BoumaticBMI (15 against 14) do not match, so a
    /// cast between the two enums does not map these correctly.
    /// </summary>
    public enum eInterfaceProtocolType
    {
        Taurus3 = 1,
        Boumatic = 2,
        DairyMaster = 3,
        Taurus2 = 4,
        RMS = 5,
        Westfalia = 6,
        Alpro = 7,
        Crystal = 8,
        DataFlow = 9,
        AfiMilk = 10,
        Needap = 11,
        ADAS = 12,
		CrystalSDK = 13,
        Uni2Sabre = 14,
        BoumaticBMI = 15,
    }


    public enum eParlourManufacturerType
    {
        Fullwood = 1,
        Boumatic = 2,
        DairyMaster = 3,
        Insentec = 4,
        Genus = 5,
        Lely = 6,
        Westfalia = 7,
        Delaval = 8,
        Milfos = 9,
        AfiMilk = 10,
        Needap = 11,
        ENGS = 12,
        Uniform = 13,
        BoumaticBMI = 14,
    }

    /// <summary>
    /// FreeHand is 0, so a message type never set reads as FreeHand.
    /// </summary>
    public enum eSmsMessageType
    {
        FreeHand = 0,
        BreedEvent = 1,
        VetTreatment = 2,
        BreedingEnquiry = 3,
        Weighing = 4,
        BeefEnquiry = 5,
        EIDReader = 6
    }

    public enum eSmsMessageDirection
    {
        Incoming = 1,
        Outgoing = 2
    }

    public enum eTagOrderType
    {
        FarmRiteRitchie = 0,
        FarmRiteAllFlex = 1,
        FarmRitePerma = 2,
        NordicStar = 3,
        CsAllFlex = 4,
        Dalton = 5
    }   

    public enum eCTSRegServiceType
    {
        Birth = 1,
        Move = 2
    }

    public enum eAphisUpdateType
    {
        Birth = 1,
        Death = 2,
        StillBorn = 3
    }

    /// <summary>
    /// Values skip from 4 to 8, leaving 5 to 7 unnamed.
    /// </summary>
    public enum eBreedSociety
    {
        HUKI = 1,
        Jersey = 2,
        BelgianBlue = 3,
        Geuersey = 4,
        Simmental = 8
    }

    /// <summary>
    /// Browser and ScreenScrape are both 0, the default, so ToString on 0 may return either name.
    /// </summary>
    public enum eAphisRegMethod
    {
        ScreenScrape = 0,
        XmlFile = 1,
        // the web pages' forms, posted as a browser would: the screen-scraping method APHIS.RegisterEntries takes when
        // none is set
        Browser = ScreenScrape
    }

    public enum eTagType
    {
        TwoBig = 0,
        BigAndButton = 1,
        OneBigReplace = 2,
        TwoBigReplace = 3,
        LeafTagSenior = 4,
        LeafTagJunior = 5,
        LeafTagMgmt = 6,
        EIDHalf = 7,
        EIDFull = 8,
        LeafMetal = 9
    }

    public enum eCTSServiceType
    {
        Register_Births_Asynchronous = 1,
        Get_Register_Births_Validation_Results = 2,
        Register_Movements_Asynchronous = 3,
        Get_Register_Movements_Validation_Results = 4,
        Get_Cattle_On_Holding = 5
    }

    public enum eDardWebServiceType
    {
        SheepMarket = 1,
        Abattoir = 2,
        Eac = 3,
        Scc = 4
    }

    public enum eInvoiceType
    {
        UA_Stirling_Scotland = 1,
        Calendonian_Scotland = 2,
        Lanark_Scotland = 3,
        Ayr_Scotland = 4,
        BallyJamesDuff_ROI = 5,
        Quavemex_abattoir = 6,
        Dawn_abattoir = 7,
        ROI_NI_Market = 8,
        Woodhead_abattoir = 9
    }

    /// <summary>
    /// Here and in eESERVICESCheckType, OK is 0, the default, so a result never assigned compares
    /// equal to OK.
    /// </summary>
    public enum eBCMSCheckType
    { 
        OK = 0,
        Password = 1,
        Holding = 2 
    } 

    public enum eESERVICESCheckType
    { 
        OK = 0, 
        Access = 1, 
        HerdNumber = 2, 
        Empty = 3 
    }

    public enum eGovDatabaseType
    {
        BCMS = 1
    }

    public enum eGovWriteType
    { 
        Birth = 1, 
        MoveOff = 2, 
        MoveOn = 3
    }
    
    public enum eGovRegistrationType
    {
        BCMS = 1
    }

    public enum eBeefProcessorType
    { 
        ABP = 1
    }

    /// <summary>
    /// Calf sex, numbered as AnimalManager.eAnimalSex
    /// </summary>
    public enum eGender
    {
        Male = 2,
        Castrate = 4
    }

    public enum ePaternityType
    {
        Artificial = 1
    }

    public enum eColour
    {
        BritishFriesian = 1
    }
}
