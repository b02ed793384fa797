/*
 * Holds one animal record and every way the program reads or writes it in the Animal table. Each
 * constructor builds an object for one import or entry path: it takes a new InternalAnimalID from
 * IDManager and maps text codes to list ids through ListManager. The caller then stores the object
 * with AddToDatabase or AddToDatabaseTransaction, and the transaction variant also queues
 * government and registration records in the same transaction. Update keeps history by marking the
 * current row Superceded = 1 and inserting a new row with the same InternalAnimalID, so nearly
 * every lookup filters on Superceded = '0'. Static helpers turn ear tags, freeze brands and
 * electronic IDs into an InternalAnimalID, sometimes across the other herds of a multi-herd
 * profile, and convert between tag formats. BuildFamilyTree fills a per-generation pedigree array
 * from herd records, milk-recording files and bull tables.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

using Utilities;
using DatabaseInteraction;
using UserManager;
using LifecycleManager;
using EnterpriseManager;
using AdminManager;
using ExternalInterfaceManager;
using MilkRecordManager;
using IDManagement;

namespace AnimalManager
{
	/// <summary>
	/// Manages the Animals property in the herd manager data definition.
	/// </summary>
	public class Animal
	{
		/// <summary>Animal.State, numbered as eAnimalState</summary>
		public enum eStates
		{
			Current = 1
		}

		/// <summary>Animal.State as a kill or sale leaves it, numbered as eAnimalState (Inherd 1, Sold 3)</summary>
		public enum eLifecycleStatusType
		{
			Alive = 1,
			Behold = 3
		}

		/// <summary>Animal.Sex of an adult male, numbered as eAnimalSex.Bull</summary>
		public enum eChildAdultType
		{
			Adult = 1
		}

		private long internalHerdID;
		/// <summary>
		/// Every stored version of the same animal shares this value. Update inserts a new row with
		/// the same ID after marking the old one superseded, so a lookup by this ID must also
		/// filter Superceded = '0' to get a single row.
		/// </summary>
		private long internalAnimalID;
		private long holsteinUKID;
		private long electronicID;
		private long managementElectronicID;
		private long movementInID;
		private long movementOutID;
		private long nfcID;
		private string nationalID;
		private string freezeBrand;
		private DateTime joinDate;
		private DateTime dateOfBirth;
		private DateTime creationDate;
		private string herdBookNumber;
		private int sex;
		private int earOfTagging; 
		private int colour;
		private int breed;
		/// <summary>
		/// The creating constructors set this to 1. InHerd compares it with eAnimalState.Inherd,
		/// and Move sets it to Sold or Dead.
		/// </summary>
		private int state;
		private string damNationalID;
		/// <summary>
		/// Has only a setter; writeToDatabase stores it in the ETDam column.
		/// </summary>
		private string etDam; 
		private string sireNationalID;
		private string sireName;
		private int herdEntryType;
		private string name;
		private string prefix;
		private int lactationNo;
		private int reasonForCull;
		private int currentBreedingStage;
		private DateTime dateOfLastUpdate;
		/// <summary>
		/// Stored as 0 or 1, and only the bool Pedigree setter changes it.
		/// </summary>
		private short pedigree;
		private string purchasedFrom;
		private int usedForBreeding;
		/// <summary>
		/// Is 0 on the live row. Update sets it to 1 only while the old version is written, then
		/// back to 0 before the new version is inserted.
		/// </summary>
		private int superceded;
		private int paternityType;
		private string reasonForChange;
		private string oldNationalID;
		private int breedingState;
		private DateTime dateOfMovement; 
		private string destructionDetails;
		private string marketPersonBought;
		private string slaughterPremium;
		/// <summary>
		/// Most constructors set this to 1, the express constructors set eImportState.ExpressAdd,
		/// and Move and Update set 3. It is the last column in every save.
		/// </summary>
		private int importState;
		/// <summary>
		/// This flag and updateAphis, regHolstein, updateBcmsBirth and updateBcmsMoveOn are read
		/// only by AddToDatabaseTransaction. There they decide which side records are added in the
		/// same transaction as the insert.
		/// </summary>
		private bool fromTagList;
		private bool updateAphis;
		private bool regHolstein;
		private bool updateBcmsBirth;
		private bool updateBcmsMoveOn;
		private int readyToMove;
		private int markedForCull;
		/// <summary>
		/// Has no property; only SelectForCull sets it.
		/// </summary>
		private DateTime dateMarkedForCull;
		private int replacementTag;
		private string sRGrade;
		private string twinInfo;
		private long sireStockID;
		private DateTime conceptionDate;
		private int serialNumber;
		/// <summary>
		/// Has no property. Only the Herd Express constructor sets it, and AddToDatabaseTransaction
		/// passes it to ExternalRegistration when regHolstein is set.
		/// </summary>
		private long breedSocietyInfoID;
		private int torroVelBreedCode;
		private string fosterDamNationalID;
		private string sheepMark;
		private int sheepCategory;
		private int isCross;
		private int siblingInfo;
		private int congenitalDefect;
		private int inturnedEyelids;
		private int lambingEase;
		private int vigourScore;
		private int sizeScore;
		private string fqas;
		private string buyer;
		private string lotNumber;
		private int analysisGroup;
		private long buyerID;
		private int group;
		private int grade;
		private string location;
		private string batch;
		private DateTime ptaEvaluationDate;
		private double ptaMilk;
		private double ptaFat;
		private double ptaProtein;
		private double ptaFatPercent;
		private double ptaProteinPercent;
		private int ptaReliability;
		private int ptaEvalGroup;
		private int currentBreedingWorth;
		private string compositeBreedString;
		private int countryOfOrigin;
		private int noOfFarmMoves;
		private DateTime prevHerdJoinDate;
		private string lifeTimeFQA;
		private int damBreed;
		private int sireBreed;
		private DateTime lastProgenyDate;
		private string abbStatus;
		private long supplierEnterpriseID;
		private long buyerEnterpriseID;
		private int schemeID;
		/// <summary>
		/// Gains one entry for each buildTree call. BuildFamilyTree puts it in the message of the
		/// exception it throws, so the message shows how far the recursion got.
		/// </summary>
		private string debug;

		public long BuyerID {get {return buyerID;} set{buyerID = value;}}
		public string Buyer {get {return buyer;} set{buyer = value;}}
		public string OldNationalID {get {return oldNationalID;} set{oldNationalID = value; }}
		public string CompositeBreedString {get { return compositeBreedString; } set { compositeBreedString = value; }}
		public int CurrentBreedingWorth {get { return currentBreedingWorth; } set { currentBreedingWorth = value; }}
		public int CountryOfOrigin {get { return countryOfOrigin; } set { countryOfOrigin = value; }}
		public int NoOfFarmMoves {get { return noOfFarmMoves; } set { noOfFarmMoves = value; }}

		public string LotNumber {get{return lotNumber;}set{lotNumber = value;}}

		public string SheepMark {get{return sheepMark;}set{sheepMark = value;}}
		public int SheepCategory {get{return sheepCategory;}set{sheepCategory = value;}}
		public int IsCross {get{return isCross;}set{isCross = value;}}

		public int CongenitalDefect {get{return congenitalDefect;}set{congenitalDefect = value;}}
		public int LambingEase { get { return lambingEase; } set { lambingEase = value; } }
		public int VigourScore { get { return vigourScore; } set { vigourScore = value; } }
		public int SizeScore { get { return sizeScore; } set { sizeScore = value; } }
		public int InturnedEyelids { get { return inturnedEyelids; } set { inturnedEyelids = value; } }
		public int SiblingInfo {get{return siblingInfo;}set{siblingInfo = value;}}

		public int SchemeID {get { return schemeID; } set { schemeID = value; }}

		public long SupplierEnterpriseID {get {return supplierEnterpriseID; } set { supplierEnterpriseID = value; }}
		public long BuyerEnterpriseID {get {return buyerEnterpriseID; } set { buyerEnterpriseID = value; }}

		public long InternalHerdID
		{
			get{return internalHerdID;}
			set{internalHerdID = value;}
		}

		public long MovementInID
		{
			get{return movementInID;}
			set{movementInID = value;}
		}

		public long MovementOutID
		{
			get{return movementOutID;}
			set{movementOutID = value;}
		}

		public long HolsteinUKID
		{
			get{return holsteinUKID;}
			set{holsteinUKID = value;}
		}

		public long InternalAnimalID
		{
			get{return internalAnimalID;}
			set{internalAnimalID = value;}
		}

		public string NationalID
		{
			get{return nationalID;}
			set{nationalID = value; }
		}

		public string Prefix
		{
			get{return prefix;}
			set{prefix = value;}
		}

		public int CurrentBreedingStage
		{
			get{return currentBreedingStage;}
			set{currentBreedingStage = value;}
		}

		public int AnalysisGroup
		{
			get{return analysisGroup;}
			set{analysisGroup = value;}
		}

		public int Group
		{
			get{return group;}
			set{group = value;}
		}

		public int ReasonForCull
		{
			get{return reasonForCull;}
			set{reasonForCull = value;}
		}

		public int ReadyToMove
		{
			get{return readyToMove;}
			set{readyToMove = value;}
		}

		public int MarkedForCull
		{
			get{return markedForCull;}
			set{markedForCull = value;}
		}

		public int ReplacementTag
		{
			get{return replacementTag;}
			set{replacementTag = value;}
		}

		public string FreezeBrand
		{
			get{return freezeBrand;}
			set{freezeBrand = value;}
		}

		public DateTime JoinDate
		{
			get{return joinDate;}
			set
			{
				joinDate = value;
			}
		}

		public string HerdBookNumber
		{
			get{return herdBookNumber;}
			set{herdBookNumber = value;}
		}

		public DateTime CreationDate
		{
			get{return creationDate;}
			set{creationDate = value;}
		}

		public DateTime DateOfBirth
		{
			get{return dateOfBirth;}
			set{dateOfBirth = value;}
		}

		public int Sex
		{
			get{return sex;}
			set{sex = value;}
		}

		public int BreedingState
		{
			get{return breedingState;}
			set{breedingState = value;}
		}

		public int PaternityType
		{
			get{return paternityType;}
			set{paternityType = value;}
		}

		public int EarOfTagging
		{
			get{return earOfTagging;}
			set{earOfTagging = value;}
		}

		public int Colour
		{
			get{return colour;}
			set{colour = value;}
		}

		public int Breed
		{
			get{return breed;}
			set{breed = value;}
		}

		public int State
		{
			get	{return state; }
			set	{state = value;}
		}

		public string DamNationalID
		{
			get{return damNationalID;}
			set{damNationalID = value;}
		}

		public string FosterDamNationalID
		{
			get{return fosterDamNationalID;}
			set{fosterDamNationalID = value;}
		}

		/// <summary>
		/// Has no getter, like HerdEntryType, DateOfLastUpdate, Pedigree, Superceded,
		/// SlaughterPremium and ImportState. DuplicateAnimal copies only readable properties, so
		/// these values are not carried into a copy.
		/// </summary>
		public string EtDam { set { etDam = value; } }

		public string SireNationalID
		{
			get{return sireNationalID;}
			set{sireNationalID = value;}
		}

		public string SireName
		{
			get{return sireName;}
			set{sireName = value;}
		}

		public int HerdEntryType
		{
			set{herdEntryType = value;}
		}

		public string Name
		{
			get{return name;}
			set{name = value;}
		}

		public int LactationNo
		{
			get{return lactationNo;}
			set{lactationNo = value;}
		}

		/// <summary>
		/// writeToDatabase overwrites the field with DateTime.Now on every save, so a value set
		/// here is never the one stored.
		/// </summary>
		public DateTime DateOfLastUpdate
		{
			set{dateOfLastUpdate = value;}
		}

		public bool Pedigree
		{
			set
			{
				if (value)
				{
					pedigree = 1;
				}
				else
				{
					pedigree = 0;
				}
			}
		}

		public string PurchasedFrom
		{
			get{return purchasedFrom;}
			set{purchasedFrom = value;}
		}

		public int UsedForBreeding
		{
			get{return usedForBreeding;}
			set{usedForBreeding = value;}
		}

		public int Superceded
		{
			set{superceded = value;}
		}

		public string ReasonForChange
		{
			get{return reasonForChange;}
			set{reasonForChange = value;}
		}

		public DateTime DateOfMovement
		{
			get{return dateOfMovement;}
			set{dateOfMovement = value;}
		}

		public string DestructionDetails
		{
			get{return destructionDetails;}
			set{destructionDetails = value;}
		}

		public string MarketPersonBought
		{
			get{return marketPersonBought;}
			set{marketPersonBought = value;}
		}

		public string SlaughterPremium
		{
			set{slaughterPremium = value;}
		}

		public int ImportState
		{
			set{importState = value;}
		}

		public string SRGrade
		{
			get{return sRGrade;}
			set{sRGrade = value;}
		}

		public string TwinInfo
		{
			get{return twinInfo;}
			set{twinInfo = value;}
		}

		public int TORROVELBreedCode
		{
			get{return torroVelBreedCode;}
			set{torroVelBreedCode = value;}
		}

		public long SireStockID
		{
			get{return sireStockID;}
			set{sireStockID = value;}
		}

		public DateTime ConceptionDate
		{
			get{return conceptionDate;}
			set{conceptionDate = value;}
		}

		public int SerialNumber
		{
			get{return serialNumber;}
			set{serialNumber = value;}
		}

		public int Grade
		{
			get{return grade;}
			set{grade = value;}
		}

		public string Fqas
		{
			get{return fqas;}
			set{fqas = value;}
		}

		/// <summary>
		/// Gets or set the electronic ID for the animal
		/// </summary>
		public long ElectronicID
		{
			get{return electronicID;}
			set{electronicID = value;}
		}

		/// <summary>
		/// Gets or set the NFC ID for the animal
		/// </summary>
		public long NfcID
		{
			get{return nfcID;}
			set{nfcID = value;}
		}


		public long ManagementElectronicID
		{
			get{return managementElectronicID;}
			set{managementElectronicID = value;}
		}

		public string Location
		{
			get{return location;}
			set{location = value;}
		}

		public string AbbStatus
		{
			get{return abbStatus;}
			set{abbStatus = value;}
		}

		public string Batch
		{
			get{return batch;}
			set{batch = value;}
		}

		public DateTime PtaEvaluationDate
		{
			get{return ptaEvaluationDate;}
			set{ptaEvaluationDate = value;}
		}

		public double PtaMilk
		{
			get{return ptaMilk;}
			set{ptaMilk = value;}
		}

		public int PtaEvalGroup
		{
			get{return ptaEvalGroup;}
			set{ptaEvalGroup = value;}
		}

		public double PtaFat
		{
			get{return ptaFat;}
			set{ptaFat = value;}
		}

		public double PtaProtein
		{
			get{return ptaProtein;}
			set{ptaProtein = value;}
		}

		public double PtaFatPercent
		{
			get{return ptaFatPercent;}
			set{ptaFatPercent = value;}
		}

		public double PtaProteinPercent
		{
			get{return ptaProteinPercent;}
			set{ptaProteinPercent = value;}
		}

		public int PtaReliability
		{
			get{return ptaReliability;}
			set{ptaReliability = value;}
		}

		// Default constructor
		public Animal()
		{
		}

		// Sire constructor
		public Animal(long pInternalAnimalID, long pHerdID)
		{
			// Sets only the two IDs. It reads nothing from the database and takes no new ID.
			internalAnimalID = pInternalAnimalID;
			internalHerdID = pHerdID;
		}

		// Retrieval constructor
		public Animal(long pInternalAnimalID)
		{
			// Loads the live row for this ID at once through LoadFromDatabase.
			internalAnimalID = pInternalAnimalID;
			LoadFromDatabase();
		}

		// FarmManager constructor
		public Animal( string pDamNationalID,
					   string pNationalID,
					   int pSex,
					   int pColour,
					   int pBreed,
					   long pInternalHerdID,
					   DateTime pDateOfBirth,
					   DateTime pJoinDate,
					   string pFqas)
		{
			// Each creating constructor takes a fresh InternalAnimalID from IDManager and sets
			// state 1 and the creation time. Nothing is stored until AddToDatabase or
			// AddToDatabaseTransaction is called.
			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			damNationalID = pDamNationalID;
			nationalID = pNationalID;
			sex = pSex;
			colour = pColour;
			breed = pBreed;
			fqas = pFqas;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;
			creationDate = DateTime.Now;

			// DateTime.Parse reads this literal in the current culture. Animals born on or after
			// it get the left-side visual/EID ear setting; older ones keep 0.
			if (pDateOfBirth >= DateTime.Parse("01/01/1998"))
			{
				earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
			}
		}

		// Constructor used via tags or visual id
		public Animal( string pFreezeBrand,
						long pInternalHerdID)
		{
			// Builds a female from a freeze brand alone. The brand also serves as NationalID,
			// breed and colour are 0, and the birth and join dates are fixed literals.
			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			nationalID = pFreezeBrand;
			freezeBrand = pFreezeBrand;
			sex = (int) eAnimalSex.Female;
			usedForBreeding = 1;
			currentBreedingStage = 2;
			colour = 0;
			breed = 0;
			internalHerdID = pInternalHerdID;
			dateOfBirth = DateTime.Parse("01/01/2008");
			joinDate = DateTime.Parse("01/01/2008");
			state = 1;
			creationDate = DateTime.Now;
			earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
		}

		// Constructor used for Irish Aphis import
		public Animal( string pDamNationalID,
					   string pWysIwygID,
					   string pSex,
					   string pSireNationalID,
					   string pBreed,
					   long pInternalHerdID,
					   DateTime pDateOfBirth)
		{
			// Breeds come from the sheep list unless the herd type is Goat, and are matched by
			// Aphis code. Every animal created on this path goes into the Lamb sheep category.
			ListManager lm = new ListManager("SheepBreeds");
			ListManager lmCa = new ListManager("SheepCategories");

			Herd h = new Herd(pInternalHerdID);
			if ((eAnimalType) h.ViewHerd()["HerdType"] == eAnimalType.Goat)
			{
				lm = new ListManager("GoatBreeds");
			}

			// Enum.Parse throws when pSex is not an eAphisAnimalSex name or value, and nothing
			// here catches it.
			sex = (int) Enum.Parse(typeof(eAphisAnimalSex), pSex);
			breed = lm.GetItemIDFromAphis(pBreed);
			sheepCategory = lmCa.GetItemID("Lamb");

			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			damNationalID = pDamNationalID;
			sireNationalID = pSireNationalID;
			// Puts 826 in front of the visual ID to make the electronic ID; for example "123456"
			// gives 826123456 and NationalID "UK123456". long.Parse throws on a non-numeric ID.
			electronicID = long.Parse("826"+pWysIwygID);
			managementElectronicID = electronicID;
			nationalID = "UK" + pWysIwygID;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pDateOfBirth;
			state = 1;
			creationDate = DateTime.Now;
			earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
		}

		/// <summary>
		/// Constructor used for Irish 412 import
		/// </summary>
		/// <param name="pDamNationalID"></param>
		/// <param name="pNationalID"></param>
		/// <param name="pSex"></param>
		/// <param name="pBreed"></param>
		/// <param name="pInternalHerdID"></param>
		/// <param name="pDateOfBirth"></param>
		/// <param name="pJoinDate"></param>
		public Animal( string pDamNationalID,
			string pNationalID,
			string pSex,
			string pBreed,
			long pInternalHerdID,
			DateTime pDateOfBirth,
			DateTime pJoinDate)
		{
			// Picks the breed list from the herd type and matches pBreed by name. Any herd type
			// other than Goat, Sheep or Pig uses AnimalBreeds.
			ListManager lm = new ListManager("AnimalBreeds");
			Herd h = new Herd(pInternalHerdID);
			DataRow dr = h.ViewHerd();
			if ((eAnimalType) dr["HerdType"] == eAnimalType.Goat)
			{
				lm = new ListManager("GoatBreeds");
			}
			else if ((eAnimalType) dr["HerdType"] == eAnimalType.Sheep)
			{
				lm = new ListManager("SheepBreeds");
			}
			else if ((eAnimalType) dr["HerdType"] == eAnimalType.Pig)
			{
				lm = new ListManager("PigBreeds");
			}

			sex = (int) Enum.Parse(typeof(eAnimalSex), pSex);
			breed = lm.GetItemID(pBreed);

			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			damNationalID = pDamNationalID;
			nationalID = pNationalID;

			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			// The join date is taken from the birth date.
			joinDate = pDateOfBirth;
			state = 1;
			creationDate = DateTime.Now;
			earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
		}

		/// <summary>
		/// Constructor used in Farm Manager but with added ET Dam setting
		/// </summary>
		/// <param name="pDamNationalID"></param>
		/// <param name="pNationalID"></param>
		/// <param name="pSex"></param>
		/// <param name="pBreed"></param>
		/// <param name="pInternalHerdID"></param>
		/// <param name="pDateOfBirth"></param>
		/// <param name="pJoinDate"></param>
		/// <param name="pEtDam"></param>
		/// <param name="pSireNationalID"></param>
		public Animal( string pDamNationalID,
					   string pNationalID,
					   int pSex,
					   string pEtDam,
					   string pSireNationalID,
					   int pBreed,
					   long pInternalHerdID,
					   DateTime pDateOfBirth,
					   DateTime pJoinDate)
		{
			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			damNationalID = pDamNationalID;
			etDam = pEtDam;
			sireNationalID = pSireNationalID;
			nationalID = pNationalID;
			sex = pSex;

			breed = pBreed;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;
			creationDate = DateTime.Now;

			// Uses the same birth-date rule for the ear setting as the FarmManager constructor.
			if (pDateOfBirth >= DateTime.Parse("01/01/1998"))
			{
				earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
			}
		}

		/// <summary>
		/// Production Easy constructor.  Contains new cross flag
		/// </summary>
		/// <param name="pSex"></param>
		/// <param name="pSheepCategory"></param>
		/// <param name="pBreed"></param>
		/// <param name="pInternalHerdID"></param>
		/// <param name="pPurchasedFrom"></param>
		/// <param name="pDateOfBirth"></param>
		/// <param name="pJoinDate"></param>
		/// <param name="pIsCross"></param>
		/// <param name="pNationalID"></param>
		/// <param name="pMoveDocumentID"></param>
		public Animal(		   string pSex,
							   string pSheepCategory,
							   string pBreed,
							   long pInternalHerdID,
							   string pPurchasedFrom,
							   DateTime pDateOfBirth,
							   DateTime pJoinDate,
							   bool pIsCross,
							   string pNationalID,
							   long pMoveDocumentID)
		{
			ListManager lm = new ListManager("SheepBreeds");
			
			Herd h = new Herd(pInternalHerdID);
			if ((eAnimalType) h.ViewHerd()["HerdType"] == eAnimalType.Goat)
			{
				lm = new ListManager("GoatBreeds");
			}

			// A UK or IE prefix is turned into digits to make the electronic ID; for example
			// "UK0123456700001" gives 8260123456700001. Replace acts on every occurrence. A tag
			// that still does not parse leaves electronicID at 0.
			if (pNationalID.IndexOf("UK") == 0)
			{
				try
				{
					electronicID = long.Parse(pNationalID.Replace("UK", "826"));
				}
				catch{}
			}
			else if (pNationalID.IndexOf("IE") == 0)
			{
				try
				{
					electronicID = long.Parse(pNationalID.Replace("IE", "372"));
				}
				catch{}
			}

			ListManager lmChange = new ListManager("SheepCategories");

			// Enum.Parse throws on an unknown sex name. Breed and sheep category are looked up by
			// list name.
			sex = (int) Enum.Parse(typeof(eAnimalSex), pSex);
			breed = lm.GetItemID(pBreed);
			sheepCategory = lmChange.GetItemID(pSheepCategory);

			purchasedFrom = pPurchasedFrom;
			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			nationalID = pNationalID;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;
			creationDate = DateTime.Now;
			// The move document ID becomes the movement-in ID.
			movementInID = pMoveDocumentID;

			// The bool is stored as 0 or 1.
			isCross = 0;
			if (pIsCross)
			{
				isCross = 1;
			}
		}

		/// <summary>
		/// Production Easy constructor.  Designed for import from SGBI, does not contain new cross flag
		/// </summary>
		/// <param name="pSex"></param>
		/// <param name="pSheepCategory"></param>
		/// <param name="pBreed"></param>
		/// <param name="pInternalHerdID"></param>
		/// <param name="pDateOfBirth"></param>
		/// <param name="pJoinDate"></param>
		/// <param name="pOldNationalID"></param>
		/// <param name="pNationalID"></param>
		/// <param name="pEID"></param>
		public Animal( string pSex,
			string pSheepCategory,
			string pBreed,
			long pInternalHerdID,
			DateTime pDateOfBirth,
			DateTime pJoinDate,
			string pOldNationalID,
			string pNationalID,
			string pEID)
		{
			ListManager lm = new ListManager("SheepBreeds");
			Herd h = new Herd(pInternalHerdID);
			if ((eAnimalType) h.ViewHerd()["HerdType"] == eAnimalType.Goat)
			{
				lm = new ListManager("GoatBreeds");
			}

			ListManager lmChange = new ListManager("SheepCategories");

			// Sex and breed are read as Aphis codes here. The constructor above takes enum names
			// and list names instead.
			sex = (int) Enum.Parse(typeof(eAphisAnimalSex), pSex);
			breed = lm.GetItemIDFromAphis(pBreed);
			sheepCategory = lmChange.GetItemID(pSheepCategory);

			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			nationalID = pNationalID;
			oldNationalID = pOldNationalID;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;
			creationDate = DateTime.Now;

			// ConvertEID keeps the last 15 characters, and pEID must be numeric for it to parse.
			// SetSheepValues checks for a blank EID first; this constructor does not.
			electronicID = ConvertEID(pEID);
			managementElectronicID = ConvertEID(pEID);
		}

		// Database Interface constructor
		public Animal( string pDamNationalID,
					   string pNationalID,
					   int pSex,
					   string pSireNationalID,
					   int pBreed,
					   long pInternalHerdID,
					   DateTime pDateOfBirth,
					   DateTime pJoinDate,
					   string pFrom)
		{
			importState = 1;
			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			damNationalID = pDamNationalID;
			// pFrom is stored as PurchasedFrom.
			purchasedFrom = pFrom;
			sireNationalID = pSireNationalID;
			nationalID = pNationalID;
			sex = pSex;
			breed = pBreed;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;
			creationDate = DateTime.Now;

			if (pDateOfBirth >= DateTime.Parse("01/01/1998"))
			{
				earOfTagging = (int) eEarOfTagging.LeftSide_Visual_EID;
			}
		}

		public int GetFrameScore()
		{
			int frameScore = 0;
			// A zero ID is only logged and the method carries on.
			if (internalAnimalID == 0)
			{
				ErrorLog errorLog = new ErrorLog(new Exception(), "InternalAnimalID Not Set");
			}

			ScoreEvent se = new ScoreEvent();
			DateTime re;
			// Fetches the latest hip height together with the date it was recorded, through re. A
			// value of 0 or less leaves the score at 0.
			double h = se.GetLatestRecordedValue(internalAnimalID, eScoreType.HipHeight, out re);
			if (h > 0)
			{
				// Age is counted in whole days from birth to the date of the measurement, not to
				// today.
				int age = (int) (re - dateOfBirth).TotalDays;

				// Any sex other than Female uses the first set of coefficients. Example for a
				// female with h = 130 and age 365: -11.7086 + 61.399 - 8.7235 + 1.945 + 3.601 =
				// 46.51, cast to 46.
				if (sex != (int) eAnimalSex.Female)
				{
					frameScore =  (int) (-11.548 + 0.4878 * h + -0.0289 * age + 0.00001947 * (age * age) + 0.0000334 * h * age);
				}
				else
				{
					frameScore = (int) (-11.7086 + 0.4723 * h + -0.0239 * age + 0.0000146 * (age * age) + 0.0000759 * h * age);
				}
			}

			return frameScore;
		}

		public void SetAbattoirValues(string pCountryOfOrigin,
			string pNoOfFarmMoves,
			string pPrevHerdJoinDate,
			string pLifeTimeFQA,
			int pDamBreed,
			int pSireBreed,
			string pLastProgenyDate,
			string pAbbStatus,
			string pKillNo,
			string pPermitNo
			)
		{
			ListManager lmc = new ListManager("Countries");
			// Only UK and IE are mapped, to list ids 196 and 154. Any other code leaves
			// countryOfOrigin unchanged.
			if (pCountryOfOrigin == "UK")
			{
				countryOfOrigin = 196;
			}
			else if (pCountryOfOrigin == "IE")
			{
				countryOfOrigin = 154;
			}

			// An empty string leaves the field as it was. A non-empty value that is not an integer
			// makes int.Parse throw.
			if (pNoOfFarmMoves != "")
			{
				noOfFarmMoves = int.Parse(pNoOfFarmMoves);
			}

			if (pPrevHerdJoinDate != "")
			{
				// A bad date here is not caught. Parse errors for the last progeny date below are
				// ignored instead.
				prevHerdJoinDate = Conversion.StringToDate2(pPrevHerdJoinDate);
			}

			lifeTimeFQA = pLifeTimeFQA;
			damBreed = pDamBreed;
			sireBreed = pSireBreed;
			if (pLastProgenyDate != "")
			{
				try
				{
					lastProgenyDate = Conversion.StringToDate2(pLastProgenyDate);
				}
				catch
				{
				}
			}

			abbStatus = pAbbStatus;
			// The kill number is stored in lotNumber and the permit number in batch.
			lotNumber = pKillNo;
			batch = pPermitNo;
		}
	
		public void SetBirthSheepValues(eSiblingInfo pSibling, int pCongenitalDefect)
		{
			siblingInfo = (int) pSibling;
			congenitalDefect = pCongenitalDefect;
		}

		public void SetBirthTraitValues(int pVigourScore, int pInturnedEyelids)
		{
			vigourScore = pVigourScore;
			inturnedEyelids = pInturnedEyelids;
		}


		public void SetSheepValues(string pSex,
			string pSheepCategory,
			string pBreed,
			long pInternalHerdID,
			DateTime pDateOfBirth,
			DateTime pJoinDate,
			string pOldNationalID,
			string pNationalID,
			string pEID,
			int pCross)
		{

			// Takes a new ID and creation time only when the object has none yet, so this method
			// can fill either a new animal or one already loaded.
			if (internalAnimalID == 0)
			{
				IDManager idManager = new IDManager("AnimalID");
				internalAnimalID = idManager.CurrentID;
				creationDate = DateTime.Now;
			}

			ListManager lmB = new ListManager("SheepBreeds");
			
			Herd h = new Herd(pInternalHerdID);
			if ((eAnimalType) h.ViewHerd()["HerdType"] == eAnimalType.Goat)
			{
				lmB = new ListManager("GoatBreeds");
			}

			ListManager lmChange = new ListManager("SheepCategories");

			sex = (int) Enum.Parse(typeof(eAnimalSex), pSex);
			// Unlike the other paths, pBreed is read as a numeric list id rather than a name.
			breed = int.Parse(pBreed);
			sheepCategory = lmChange.GetItemID(pSheepCategory);
			// The Lamb category also sets the breeding stage to Lamb; other categories leave the
			// stage as it was.
			if (sheepCategory == (int) eSheepCategory.Lamb)
			{
				currentBreedingStage = (int) eBreedingStage.Lamb;
			}
			importState = 1;
			nationalID = pNationalID;
			oldNationalID = pOldNationalID;
			isCross = pCross;
			internalHerdID = pInternalHerdID;
			dateOfBirth = pDateOfBirth;
			joinDate = pJoinDate;
			state = 1;

			// A blank EID leaves both electronic IDs unchanged.
			if(pEID != "")
			{
				electronicID = ConvertEID(pEID);
				managementElectronicID = ConvertEID(pEID);
			}
		}


		/// <summary>
		/// Finds out whether animal is in herd
		/// </summary>
		/// <returns></returns>
		public bool InHerd()
		{
			if (state == (int) eAnimalState.Inherd)
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Method to mark animal as ready to move
		/// </summary>
		public void MarkReadyToMove(int pGroup)
		{
			// Saves at once, like the other Mark and Clear methods. SelectForCull and
			// SetUpdateBcmsMove only change fields and need a later save.
			group = pGroup;
			readyToMove = 1;
			UpdateDatabase();
		}

		/// <summary>
		/// Method to mark animal as being culled, with no specified reason
		/// </summary>
		public void SelectForCull()
		{
			// Nothing is written here; the flag and date reach the database with the next
			// UpdateDatabase or transaction write.
			markedForCull = 1;
			dateMarkedForCull = DateTime.Now;
		}
	/// <summary>
		/// Method to mark animal as being culled, with the associated reason id
		/// </summary>
		public void SelectForCull(int pReasonForCull)
		{
			markedForCull = 1;
			reasonForCull = pReasonForCull;
			dateMarkedForCull = DateTime.Now;
		}

		/// <summary>
		/// Marks the animal as ready to move
		/// </summary>
		public void MarkReadyToMove()
		{
			readyToMove = 1;
			UpdateDatabase();
		}

		/// <summary>
		/// Clears the ready to move flag on the animal
		/// </summary>
		public void ClearReadyToMove()
		{
			readyToMove = 0;
			UpdateDatabase();
		}

		/// <summary>
		/// Marks the animal as a replacement
		/// </summary>
		public void MarkReplacement()
		{
			replacementTag = 1;
			UpdateDatabase();
		}


		/// <summary>
		/// Clears the replacement flag on the animal
		/// </summary>
		public void ClearReplacement()
		{
			replacementTag = 0;
			UpdateDatabase();
		}

		/// <summary>
		/// Marks the animal as requiring an update of its BCMS animal reference
		/// </summary>
		public void SetUpdateBcmsMove()
		{
			// Only AddToDatabaseTransaction reads this flag, so it takes effect only when the
			// animal is inserted through that method.
			updateBcmsMoveOn = true;
		}

		//Herd Express Constructor
		public Animal (
			long pDamInternalAnimalID,
			string pNationalID,
			string pSex,
			string pColour,
			string pBreed,
			string pDateOfBirth,
			eServiceTreatType pServiceTreatType,
			string pNameOfService,
			string pSireName,
			string pSireNationalID,
			string pName,
			string pEarOfTagging,
			bool pUpdateAphis,
			bool pRegHolstein,
			string pSRGrade,
			string pTwinInfo,
			long pSireStockID,
			string pConceptionDate,
			string pSerialNumber,
			long pBreedSocietyInfoID,
			bool pUpdateBcms,
			string pFreezeBrand,
			int pVigour = 0,
			int pCalfSize = 0
			)
		{

			// Loads the dam first. The calf takes her herd and her NationalID, so
			// pDamInternalAnimalID must name a live animal.
			Animal a = new Animal(pDamInternalAnimalID);

			damNationalID = a.NationalID;
			internalHerdID = a.InternalHerdID;
			vigourScore = pVigour;
			sizeScore = pCalfSize;
			nationalID = pNationalID;
			state = (int) eAnimalState.Inherd;
			importState = (int) eImportState.ExpressAdd;
			herdEntryType = (int) eAnimalHerdEntryType.Birth;
			paternityType = (int) pServiceTreatType;
			breedSocietyInfoID = pBreedSocietyInfoID;
			freezeBrand = pFreezeBrand;

			// Natural service uses the sire name passed in, and straw uses the name of the
			// service. Any other type is logged and sireName stays null.
			if (pServiceTreatType == eServiceTreatType.Natural)
			{
				sireName = pSireName;
			}
			else if (pServiceTreatType == eServiceTreatType.Straw)
			{
				sireName = pNameOfService;
			}
			else
			{
				Exception ex = new Exception();
				string eMess = string.Format("Unknown paternity type for new animal {0}", pServiceTreatType);
				ErrorLog errLog = new ErrorLog(ex, eMess); 
			}
 
			sireNationalID = pSireNationalID;
			name = pName;

			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			dateOfBirth = Conversion.StringToDate(pDateOfBirth);
			// The calf joins the herd on its birth date.
			joinDate = dateOfBirth;

			ListManager lmColour = new ListManager("AnimalColours");
			colour = lmColour.GetItemID(pColour);

			ListManager lmBreed = new ListManager("AnimalBreeds");

			// A breed name not found in the list is kept as text in compositeBreedString, with
			// breed 0. An empty breed also gives breed 0.
			if (pBreed != "")
			{
				try
				{
					breed = lmBreed.GetItemID(pBreed);
				}
				catch
				{
					breed = 0;
					compositeBreedString = pBreed;
				}
			}
			else
			{
				breed = 0;
			}
			

			// A bad sex or ear code is logged, not thrown, and leaves that field at 0.
			try
			{
				sex = (int) Enum.Parse(typeof(eAnimalSex), pSex);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting sex {0} to enum  ",pSex);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}
	
			try
			{
				earOfTagging = (int) Enum.Parse(typeof(eEarOfTagging), pEarOfTagging);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting EarOfTagging {0} to enum  ",pEarOfTagging);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			currentBreedingStage = (int) eBreedingStage.Calf;
			creationDate = DateTime.Now;
			updateAphis = pUpdateAphis;
			updateBcmsBirth = pUpdateBcms;
			regHolstein = pRegHolstein;
			sRGrade = pSRGrade;
			twinInfo = pTwinInfo;
			sireStockID = pSireStockID;

			// Conception date, serial number and breed-society prefix are set only for Holstein
			// registration.
			if (pRegHolstein)
			{
				if (pConceptionDate != "")
				{
					conceptionDate = Conversion.StringToDate(pConceptionDate);
				}

				serialNumber = Conversion.StringToInt32(pSerialNumber);

				BreedSocietyInfo bsi = new BreedSocietyInfo(breedSocietyInfoID);
				prefix = bsi.Prefix;
			}

			// When a sire stock ID is given and the dam has a composite breed string, Genetics
			// builds the calf's string from dam and sire. This replaces any text kept above from
			// an unknown breed name.
			if (sireStockID > 0 && a.CompositeBreedString != null && a.CompositeBreedString.Trim() != "")
			{
				Genetics g = new Genetics(internalHerdID);
				compositeBreedString = g.BuildCompositeBreedString(pDamInternalAnimalID, sireStockID);
			}
		}

		/// <summary>
		/// International Express-type Constructor
		/// </summary>
		public Animal(string pDamNationalID,
			string pNationalID,
			string pFreezeBrand,
			string pSex,
			string pColour,
			string pBreed,
			long pInternalHerdID,
			string pPurchasedFrom,
			string pJoinDate,
			string pDateOfBirth,
			string pSireName,
			string pSireNationalID,
			string pName,
			string pEarOfTagging,
			string pBreedingStage,
			bool pAddToBcm,
			bool pUpdateAphis,
			string pHerdBookNumber,
			string pSerialNumber,
			string pSrGrade,
			string pTORROVELBreedCode,
			string pPrefix,
			string pSheepMark,
			string pSheepCategory,
			bool pUpdateBcms)
		{
			CultureInfo myCIintl = new CultureInfo("en-GB", true);

			damNationalID = pDamNationalID;
			nationalID = pNationalID;
			freezeBrand = pFreezeBrand;

			internalHerdID = pInternalHerdID;
			purchasedFrom = pPurchasedFrom;
			state = (int) eAnimalState.Inherd;
			importState = (int) eImportState.ExpressAdd;
			// This path records a purchase entry, where the Herd Express constructor records a
			// birth.
			herdEntryType = (int) eAnimalHerdEntryType.Purchase;

			sireName = pSireName;
			sireNationalID = pSireNationalID;
			herdBookNumber = pHerdBookNumber;
			name = pName;
			prefix = pPrefix;
			// int.Parse throws on a blank or non-numeric code, so the caller must pass a number.
			torroVelBreedCode = int.Parse(pTORROVELBreedCode);
			updateBcmsMoveOn = pUpdateBcms;

			IDManager idManager = new IDManager("AnimalID");
			internalAnimalID = idManager.CurrentID;

			if (pAddToBcm)
			{
				UsedForBreeding = 1;
			}

			sRGrade = pSrGrade;
			serialNumber = Conversion.StringToInt32(pSerialNumber);
			creationDate = DateTime.Now;

			dateOfBirth = Conversion.StringToDate(pDateOfBirth);
			joinDate = Conversion.StringToDate(pJoinDate);
			currentBreedingStage = Conversion.StringToInt32(pBreedingStage);

			ListManager lmBreed;

			Herd h = new Herd(internalHerdID);
			DataRow dr = h.ViewHerd();

			// Sheep and goats take breed and category from their own lists, and only sheep keep a
			// sheep mark. Other herd types get colour and breed from the cattle lists, falling
			// back to the BCMS breed code when the name is not found.
			if ((eAnimalType) dr["HerdType"] == eAnimalType.Sheep)
			{
				lmBreed = new ListManager("SheepBreeds");
				breed = lmBreed.GetItemID(pBreed);
				ListManager lmChange = new ListManager("SheepCategories");
				sheepCategory = lmChange.GetItemID(pSheepCategory);
				sheepMark = pSheepMark;
			}
			else if ((eAnimalType) dr["HerdType"] == eAnimalType.Goat)
			{
				lmBreed = new ListManager("GoatBreeds");
				breed = lmBreed.GetItemID(pBreed);
				ListManager lmChange = new ListManager("SheepCategories");
				sheepCategory = lmChange.GetItemID(pSheepCategory);
			}
			else
			{
				ListManager lmColour = new ListManager("AnimalColours");
				colour = lmColour.GetItemID(pColour);
				lmBreed = new ListManager("AnimalBreeds");
				try
				{
					breed = lmBreed.GetItemID(pBreed);
				}
				catch
				{
					breed = lmBreed.GetItemIDFromBcms(pBreed);
				}
			}

			try
			{
				earOfTagging = (int) Enum.Parse(typeof(eEarOfTagging), pEarOfTagging);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting EarOfTagging {0} to enum  ",pEarOfTagging);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			// Sex is tried first as an eAnimalSex name, then as its first letter read as an
			// eAphisAnimalSex value. It is logged only if both attempts fail.
			try
			{
				try
				{
					sex = (int) Enum.Parse(typeof(eAnimalSex), pSex);
				}
				catch
				{
					sex = (int) Enum.Parse(typeof(eAphisAnimalSex), pSex.Substring(0, 1));
				}
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting sex {0} to enum  ",pSex);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			updateAphis = pUpdateAphis;
		}

		public void SetFromTagList()
		{
			// Makes AddToDatabaseTransaction remove this tag from the herd's free tag list, and
			// takes the electronic ID from that list by NationalID. nationalID must already be
			// set.
			fromTagList = true;
			TagList tl = new TagList(internalHerdID);
			electronicID = tl.GetElectronicID(nationalID);
		}

		/// <summary>
		/// This method is to check if the provided nfc ID exists within this herd
		/// </summary>
		/// <param name="pNfcID"></param>
		/// <returns></returns>
		public bool CheckNfcExist(long pNfcID, long pInternalHerdId)
		{
			DataAccess da = new DataAccess();
			bool nfcExistAndNotSuperceded = true;
			// Rows with State 4 are left out, as in the EID lookups. The result is true when any
			// other live row in the herd has this NFC ID.
			string whereString = string.Format("Superceded = '0' AND State <> 4 AND InternalHerdID = '{0}'", pInternalHerdId);
			da.LoadDatabaseTable("NFCID", pNfcID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				nfcExistAndNotSuperceded = false;

			}

			return nfcExistAndNotSuperceded;
		}

		public static long GetDecFromHex(string pHex)
		{
			// Turns each hex digit into four binary characters. A character that is not a hex
			// digit makes Convert.ToInt32 throw.
			string[] BinaryTable = new string[16] {  "0000",  "0001",  "0010",  "0011",  "0100",  "0101",  "0110",  "0111" ,  
													 "1000",  "1001",  "1010",  "1011",  "1100",  "1101",  "1110",  "1111" };  

			string bin = "";
			foreach (char s in pHex) bin += BinaryTable[Convert.ToInt32(s.ToString(), 16)];

			// Bits 16 to 25 form the first number and everything from bit 26 on forms the second.
			// The input needs at least seven hex digits or these calls fail.
			long l = Convert.ToInt64(bin.Substring(16, 10), 2);
			long r = Convert.ToInt64(bin.Substring(26), 2);

			// The first number is padded to 3 digits and the second to 12. For example, a 10-bit
			// field worth 826 and a rest worth 123 give 826000000000123.
			return long.Parse(l.ToString().PadLeft(3,'0') + r.ToString().PadLeft(12,'0'));
		}

		/// <summary>
		/// Duplicates an animal object, returning the resulting animal
		/// </summary>
		/// <param name="pOldAnimal"></param>
		/// <param name="pNewHerdID"></param>
		/// <returns></returns>
		public static Animal DuplicateAnimal(Animal pOldAnimal,
			long pNewHerdID,
			string pPurchasedFrom,
			DateTime pMoveDate)
		{
			Animal newAnimal = new Animal();
			// Copies every readable public property onto the property of the same name whose type
			// accepts it. Properties without a getter and fields without a property, such as
			// importState and breedSocietyInfoID, keep their defaults in the copy.
			PropertyInfo[] newProps = newAnimal.GetType().GetProperties();

			foreach(PropertyInfo pOld in pOldAnimal.GetType().GetProperties())
			{
				if (pOld.CanRead)
				{
					foreach (PropertyInfo pNew in newProps)
					{
						if (pNew.Name == pOld.Name && pNew.PropertyType.IsAssignableFrom(pOld.PropertyType))
						{
							pNew.SetValue(newAnimal, pOld.GetValue(pOldAnimal, null), null);
							break;
						}
					}
				}
			}

			IDManager idManager = new IDManager("AnimalID");

			// The copy gets its own InternalAnimalID, so it is a separate animal rather than a new
			// version of the old one.
			newAnimal.InternalAnimalID = idManager.CurrentID;
			newAnimal.InternalHerdID = pNewHerdID;
			newAnimal.State = 1;
			newAnimal.JoinDate = pMoveDate;
			newAnimal.MarketPersonBought = "";
			// A DateTime of zero ticks equals DateTime.MinValue, so the copy has no move-off date.
			newAnimal.DateOfMovement = new DateTime((long) 0);
			newAnimal.Location = "";
			newAnimal.CreationDate = DateTime.Now;
			newAnimal.DateOfLastUpdate = DateTime.Now;
			newAnimal.Group = 0;
			newAnimal.PurchasedFrom = pPurchasedFrom;

			return newAnimal;
		}

		/// <summary>
		/// A method to duplicate all elements for an animal, this method can be called without having to load animal 
		/// from database before hand.
		/// </summary>
		public static Animal Duplicate(Animal pOldAnimal,
			long pNewHerdID,
			bool pCopyFB,
			bool pUpdateBCMS,
			bool pBeef,
			out ArrayList pBeefEvents,
			bool duplicateEvents,
			out ArrayList pBreedingEvents,
			out ArrayList pTreatments)
		{

			// The out lists are always created, so callers get empty lists when pBeef or
			// duplicateEvents is false.
			pBeefEvents = new ArrayList();
			pBreedingEvents = new ArrayList();
			pTreatments = new ArrayList();

			long oldAnimalId = pOldAnimal.InternalAnimalID;
			Herd oldHerd = new Herd(pOldAnimal.InternalHerdID);
			// The old herd's ministry number becomes PurchasedFrom, and the old animal's date of
			// movement becomes the copy's join date.
			DataRow oldHerdDr = oldHerd.ViewHerd();
			// Firstly duplicate the animal

			Animal newAnimal = DuplicateAnimal(pOldAnimal, pNewHerdID, oldHerdDr["MinistryHerdNumber"].ToString().Trim(), pOldAnimal.DateOfMovement);

			// make purchased from entry enterpriseID, number required for costings feature.
			newAnimal.SupplierEnterpriseID = (long) oldHerdDr["EnterpriseID"];

			// Whether to import the freeze brand, strip from internal calves.
			if (!pCopyFB)
			{
				newAnimal.FreezeBrand = "";
			}
			// Sets the field directly, so AddToDatabaseTransaction on the copy adds a BCMS move-on
			// record when pUpdateBCMS is true.
			newAnimal.updateBcmsMoveOn = pUpdateBCMS;
			if (pBeef)
			{
				// Looks only for a price event and a weigh event dated on the join date. Each one
				// is copied to the new ID only if it exists.
				BeefEvent beefEvent = new BeefEvent(oldAnimalId, newAnimal.JoinDate, eBeefEventType.Price);
				if (beefEvent.Exists)
				{
					BeefEvent newBeefEvent = BeefEvent.Duplicate(beefEvent, newAnimal.InternalAnimalID);
					pBeefEvents.Add(newBeefEvent);
				}

				BeefEvent beefWeigh = new BeefEvent(oldAnimalId, newAnimal.JoinDate, eBeefEventType.Weigh);
				if (beefWeigh.Exists)
				{
					BeefEvent newBeefWeigh = BeefEvent.Duplicate(beefWeigh, newAnimal.InternalAnimalID);
					pBeefEvents.Add(newBeefWeigh);
				}
			}

			if (duplicateEvents)
			{
				// Every breeding event and every veterinary event of the old animal is copied to
				// the new ID. Nothing in this method calls AddToDatabase; the copies go back to
				// the caller in the out lists.
				BreedingEventList bel = new BreedingEventList();
				DataSet ds = bel.ListBreedingHistory(oldAnimalId);

				for (int x=0; x<ds.Tables[0].Rows.Count; x++)
				{
					BreedingEvent newEvent = BreedingEvent.Duplicate(new BreedingEvent((long) ds.Tables[0].Rows[x]["BreedingEventID"]), newAnimal.InternalAnimalID);
					pBreedingEvents.Add(newEvent);
				}

				// Build list of vetinary events to duplicate too.
				VetinaryList vl = new VetinaryList();
				ds = vl.ListAnimalVetinaryEvents(oldAnimalId);
				
				for (int i=0; i<ds.Tables[0].Rows.Count; i++)
				{
					VetinaryTreatment vt = new VetinaryTreatment((long) ds.Tables[0].Rows[i]["VetinaryEventID"]);
					vt.LoadFromDatabase();
					VetinaryTreatment newTreat = VetinaryTreatment.Duplicate(vt, newAnimal.InternalAnimalID);
					pTreatments.Add(newTreat);
				}
			}

			return newAnimal;
		}


		public static int GetOrderFreezeBrandNo(string pFreezeBrandStr, string pNationalID)
		{
			if (pFreezeBrandStr == "")
			{
				// An empty brand falls back to the last five characters of the national ID, which
				// must then be at least five characters long.
				pFreezeBrandStr = pNationalID.Substring(pNationalID.Length - 5);
			}
			return GetOrderFreezeBrandNo(pFreezeBrandStr);
		}

		public static int GetOrderFreezeBrandNo(string pFreezeBrandStr)
		{
			// 99999 is returned for a blank brand, a brand with no digits, or digits too large for
			// an int. For example "AB" gives 99999 and "12A34" gives 1234.
			int fbInt = 99999;
			string fbIntStr = "";

			if (pFreezeBrandStr.ToString().Trim() == "")
			{
				return fbInt;
			}

			// Get only the number part of the string
			fbIntStr = Regex.Replace(pFreezeBrandStr, "[^0-9]", "");

			if (fbIntStr != "")
			{
				try
				{
					fbInt = int.Parse(fbIntStr);
				}
				catch(Exception)
				{
				}
			}

			return fbInt;
		}

		public static string ConvertToMRecEarTag(string pFullEarTag)
		{
			char[] uKAtStart = "UK".ToCharArray();
			pFullEarTag = pFullEarTag.Trim();
			// Trim with a char array removes any U and K characters from both ends, not just a
			// leading "UK".
			pFullEarTag = pFullEarTag.Trim(uKAtStart);
			pFullEarTag = pFullEarTag.Trim();

			// Tags starting with 9 lose spaces and dashes: "UK 9 802 1533 630186" gives
			// "98021533630186". Other tags get slashes in place of spaces: "UK 802 1533 630186"
			// gives "802/1533/630186". buildTree matches milk-record tags in this form.
			if (pFullEarTag.Length > 1
				&& pFullEarTag.Substring(0, 1) == "9")
			{
				return pFullEarTag.Replace(" ", "").Replace("-", "").ToUpper();
			}

			return pFullEarTag.Replace(" ", "/").Replace("-","").ToUpper();
		}

		/// <summary>
		/// Given an ear tag in human readable format it returns the long version e.g. 34567
		/// </summary>
		/// <param name="pTag"></param>
		/// <returns></returns>
		public static long ConvertEidVisNo(string pTag)
		{
			// Removes spaces, then replaces the first two characters with three digits: UK gives
			// 826, IE 372, FR 520 and any other pair 787. For example "UK 123456 789012" gives
			// 826123456789012. The rest must be digits.
			pTag = pTag.Replace(" ", "");

			if (pTag.Substring(0, 2).ToUpper() == "UK")
			{
				pTag = "826" + pTag.Substring(2);
			}
			else if (pTag.Substring(0, 2).ToUpper() == "IE")
			{
				pTag = "372" + pTag.Substring(2);
			}
			else if (pTag.Substring(0, 2).ToUpper() == "FR")
			{
				pTag = "520" + pTag.Substring(2);
			}
			else
			{
				pTag = "787" + pTag.Substring(2);
			}

			return long.Parse(pTag);
		}

		/// <summary>
		/// Given an ear tag in long version it returns the human readable version e.g. UK 808 1047 930019
		/// </summary>
		/// <param name="pTag"></param>
		/// <returns></returns>
		public static string ConvertEidNoVis(long pTag)
		{
			string tag = pTag.ToString();

			// Numbers shorter than 14 digits come back as plain digits.
			if (tag.Length < 14)
			{
				return tag;
			}
			// For example 826123456789012 gives "UK 1234567 89012". An unknown three-digit prefix
			// is shown as XX.
			if (tag.Substring(0, 3) == "826")
			{
				tag = "UK " + tag.Substring(3,7) + " " + tag.Substring(10);
			}
			else if (tag.Substring(0, 3) == "372")
			{
				tag = "IE " + tag.Substring(3,7) + " " + tag.Substring(10);
			}
			else if (tag.Substring(0, 3) == "520")
			{
				tag = "FR " + tag.Substring(3,7) + " " + tag.Substring(10);
			}
			else
			{
				tag = "XX " + tag.Substring(3,7) + " " + tag.Substring(10);
			}

			return tag;
		}

		/// <summary>
		/// Runs an animal trace for this herd returning a list of all locations that the animals has been.  Third parameter pass out where the animal originated from.
		/// </summary>
		/// <param name="pEID"></param>
		/// <returns></returns>
		public static string RunLocationTrace(string pEID, out string pOrigin)
		{
			// Find all locations animal has been in
			DataAccess da = new DataAccess();
			string extraParams = "AND Animal.Superceded = '0'";

			// Loads every live row with this electronic ID in any herd, joined to Herd and
			// Enterprise for the owner name. pEID must parse as a long.
			da.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "ElectronicID", long.Parse(pEID), "Animal", "Herd", "Enterprise", extraParams);

			DataTable mainTable = da.ds.Tables[0];

			// Build up location information.
			string locationInfo = "";
			string exitInfo = "";
			pOrigin = "";

			// Loop through and build all locations.
			DataView dv = new DataView(mainTable);
			// After sorting by JoinDate the first row is the earliest owner, and it is passed out
			// as the origin.
			dv.Sort = "JoinDate";
			for (int i=0; i<dv.Count; i++)
			{
				if (i == 0)
				{
					pOrigin = dv[i]["CompanyName"].ToString().Trim();
				}

				// A row no longer in the herd gets its move date and buyer added. Each stay ends
				// with HTML line breaks.
				if ((eAnimalState) dv[i]["State"] != eAnimalState.Inherd)
				{
					exitInfo = "Exited " + ((DateTime) dv[i]["DateOfMovement"]).ToShortDateString() + " to " + dv[i]["MarketPersonBought"].ToString().Trim();
				}
				else
				{
					exitInfo = "";
				}
				locationInfo = locationInfo + (string.Format("Owner {0}, Entered  {1} {2}</br></br>", dv[i]["CompanyName"].ToString().Trim(), ((DateTime) dv[i]["JoinDate"]).ToShortDateString(), exitInfo));
			}

			return locationInfo;
		}

		/// <summary>
		/// Runs an animal trace.  Produces information about every single herd/company the animal has been in.  Returns comma seperated list back to user.
		/// </summary>
		/// <param name="pNumber"></param>
		/// <returns></returns>
		public static string RunLocationTraceDetail(string pNumber, long pEnterpriseID, out string pOrigin)
		{
			// Set up default return string.
			string locationInfo = "No Animals found";
			pOrigin = "";

			// Loop through animals get all locations they have been in.
			DataAccess da = new DataAccess();
			// The herd filter is built as an OR list. For example, herds 5 and 9 give AND
			// Animal.Superceded = '0' AND ((Animal.InternalHerdID = 5)  OR (Animal.InternalHerdID
			// = 9) ).
			string extraParams = "AND Animal.Superceded = '0' AND (";

			// Get a list of a users herds, so we only give back locations of herds they have.
			Consultant cons = new Consultant(pEnterpriseID);
			DataTable herdList = cons.ListInUseHerds();

			// Returns a message early when the consultant has no herds in use.
			if (herdList.Rows.Count == 0)
			{
				return "No herds managed";
			}

			for (int i=0; i<herdList.Rows.Count; i++)
			{
				extraParams = extraParams + string.Format("(Animal.InternalHerdID = {0}) ", herdList.Rows[i]["InternalHerdID"]);
				if (i < herdList.Rows.Count - 1)
				{
					extraParams = extraParams + " OR ";
				}
			}

			extraParams = extraParams + ")";

			// Any input containing UK, in either case, is searched as a NationalID. Anything else
			// must parse as an electronic ID.
			if (pNumber.ToUpper().IndexOf("UK") >= 0)
			{
				da.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "NationalID", pNumber, "Animal", "Herd", "Enterprise", extraParams);
			}
			else
			{
				da.LoadDoubleJoinDatabaseTable("InternalHerdID", "EnterpriseID", "ElectronicID", long.Parse(pNumber), "Animal", "Herd", "Enterprise", extraParams);
			}

			DataTable mainTable = da.ds.Tables[0];

			// Build up location information.
			string exitInfo = "";

			// Loop through and build all locations.
			DataView dv = new DataView(mainTable);
			dv.Sort = "JoinDate";

			if (dv.Count > 0)
			{
				locationInfo = "";
			}

			for (int i=0; i<dv.Count; i++)
			{
				if (i == 0)
				{
					pOrigin = dv[i]["CompanyName"].ToString().Trim();
				}

				if ((eAnimalState) dv[i]["State"] != eAnimalState.Inherd)
				{
					exitInfo = "Exited " + ((DateTime) dv[i]["DateOfMovement"]).ToShortDateString() + " to " + dv[i]["MarketPersonBought"].ToString().Trim() + " " + dv[i]["DestructionDetails"].ToString().Trim();
				}
				else
				{
					exitInfo = "";
				}

				string prevAnimalIn = "";
				// A stored supplier enterprise, such as the one Duplicate sets, adds a "From"
				// company prefix to the line.
				if (dv[i]["SupplierEnterpriseID"].ToString().Trim() != ""
					&& dv[i]["SupplierEnterpriseID"].ToString().Trim() != "0")
				{
					DataRow compDr = EnterpriseManager.Enterprise.ViewEnterpriseContactDetails((long) dv[i]["SupplierEnterpriseID"]);
					prevAnimalIn = "From " + compDr["CompanyName"].ToString().Trim() + ",";
				}
				locationInfo = locationInfo + (string.Format("{3} Owner {0}, Entered  {1} {2}</br></br>", dv[i]["CompanyName"].ToString().Trim(), ((DateTime) dv[i]["JoinDate"]).ToShortDateString(), exitInfo, prevAnimalIn));
			}
			
			return locationInfo;
		}

		/// <summary>
		/// Builds a family tree of the given number of levels
		/// </summary>
		/// <returns></returns>
		public ArrayList BuildFamilyTree(long pInternalAnimalID, int levels, bool pIncludeBeefPerf, bool pIncludeDairyPerf, string pAbCode)
		{
			ArrayList levelArray = new ArrayList();

			int startPos = 0;
			long milkRecordPlugIn;
			bool firstRunBull = false;
			string firstRunBovNumber = "";
			DataTable milkRecords = new DataTable();

			// An ID of 0 means the tree starts from a bull code, not a herd animal. pAbCode is
			// then looked up in the Jersey SA bull table or, through buildTree, in the LIC bull
			// table.
			if (pInternalAnimalID == 0)
			{
				firstRunBovNumber = pAbCode;
				firstRunBull = true;
			}

			// With the milk-records plug-in and a recording type other than None, Sac or Dcc, an
			// ear-tag list is read from the herd's milk-recording files. It fills in dams not
			// found in the herd; cdl.dat is tried before DSMEMBER.DAT, and with neither file the
			// table stays empty.
			if (UserPlugIn.CheckForPlugInFromHerdID(internalHerdID, UserManager.ePlugIns.MilkRecords, out milkRecordPlugIn))
			{
				MilkRecordingProfileInfo recProf = new MilkRecordingProfileInfo(internalHerdID);
				recProf.LoadFromDatabase();
				if (recProf.RecordingType != (int) MilkRecordManager.eInformationSourceType.None
					&& recProf.RecordingType != (int) MilkRecordManager.eInformationSourceType.Sac
					&& recProf.RecordingType != (int) MilkRecordManager.eInformationSourceType.Dcc)
				{
					string recordsLoc = @"C:\MRec\" + internalHerdID.ToString();
					
					if (System.IO.File.Exists(recordsLoc + @"/cdl.dat"))
					{
						TorrovelCDL torrovelObject = new TorrovelCDL((MilkRecordManager.eInformationSourceType) recProf.RecordingType, recordsLoc, internalHerdID, recProf.TorrovelHerdNumber.Trim());
						milkRecords = torrovelObject.BuildEarTagFreezeBrandList(true);
					}
					else if (System.IO.File.Exists(recordsLoc + @"/DSMEMBER.DAT"))
					{
						TorrovelDataStream torrovelObject = new TorrovelDataStream((MilkRecordManager.eInformationSourceType) recProf.RecordingType, recordsLoc, internalHerdID, recProf.TorrovelHerdNumber.Trim());
						milkRecords = torrovelObject.BuildEarTagFreezeBrandList(true);
					}
				}
			}

			// One array of names per generation
			int[] lc = new int[levels];
			// levelArray[g] holds generation g+1 as 2^(g+1) names, with a sire at each even index
			// and the dam at the next index. For example, levels = 3 gives arrays of 2, 4 and 8.
			for (int i = 1; i < levels+1; i++ )
			{
				int qty = (int)Math.Pow(2,i);
				lc[i-1] = 0;
				string[] level = new string[qty];
				levelArray.Add(level);
			}

			// With the Jersey SA plug-in, one matching pedigree row fills up to three generations
			// and returns. The column letters read outward from the animal, so SD is the sire's
			// dam. Without exactly one row, the normal build below runs.
			if (UserPlugIn.CheckForPlugInFromHerdID(internalHerdID, UserManager.ePlugIns.TelnenoSA, out milkRecordPlugIn))
			{
				DataAccess da = new DataAccess();
				if (pInternalAnimalID > 0)
				{
					da.LoadDatabaseTable("InternalAnimalID", pInternalAnimalID, "JerseySAFamilyTree");

					DataTable individualPedigreeTable = da.ds.Tables[0];
					if (individualPedigreeTable.Rows.Count == 1)
					{
						((string[])levelArray[0])[1] = individualPedigreeTable.Rows[0]["D"].ToString().Trim();
						((string[])levelArray[0])[0] = individualPedigreeTable.Rows[0]["S"].ToString().Trim();

						if (levels > 1)
						{
							//sire's sire
							((string[])levelArray[1])[0] = individualPedigreeTable.Rows[0]["SS"].ToString().Trim();
							//sire's dam
							((string[])levelArray[1])[1] = individualPedigreeTable.Rows[0]["SD"].ToString().Trim();
							//dam's sire
							((string[])levelArray[1])[2] = individualPedigreeTable.Rows[0]["DS"].ToString().Trim();
							//dam's dam
							((string[])levelArray[1])[3] = individualPedigreeTable.Rows[0]["DD"].ToString().Trim();
						}

						if (levels > 2)
						{
							//sire's sire's sire
							((string[])levelArray[2])[0] = individualPedigreeTable.Rows[0]["SSS"].ToString().Trim();
							//sire's sire's dam
							((string[])levelArray[2])[1] = individualPedigreeTable.Rows[0]["SSD"].ToString().Trim();


							//dam's dam's sire
							((string[])levelArray[2])[6] = individualPedigreeTable.Rows[0]["DDS"].ToString().Trim();
							//dam's dam's dam
							((string[])levelArray[2])[7] = individualPedigreeTable.Rows[0]["DDD"].ToString().Trim();


							//sire's dam's sire
							((string[])levelArray[2])[2] = individualPedigreeTable.Rows[0]["SDS"].ToString().Trim();
							//sire's dam's dam
							((string[])levelArray[2])[3] = individualPedigreeTable.Rows[0]["SDD"].ToString().Trim();

							//dam's sire's dam
							((string[])levelArray[2])[5] = individualPedigreeTable.Rows[0]["DSD"].ToString().Trim();
							//dam's sire's sire
							((string[])levelArray[2])[4] = individualPedigreeTable.Rows[0]["DSS"].ToString().Trim();
						}

						return levelArray;
					}
				}
				else
				{
					// Uses the same layout, keyed by the bull code in the bull pedigree table.
					da.LoadDatabaseTable("DIERREK", firstRunBovNumber, "JerseySABullPedigree");

					DataTable bullTable = da.ds.Tables[0];
					if (bullTable.Rows.Count == 1)
					{
						((string[])levelArray[0])[1] = bullTable.Rows[0]["D"].ToString().Trim();
						((string[])levelArray[0])[0] = bullTable.Rows[0]["S"].ToString().Trim();

						if (levels > 1)
						{
							//sire's sire
							((string[])levelArray[1])[0] = bullTable.Rows[0]["SS"].ToString().Trim();
							//sire's dam
							((string[])levelArray[1])[1] = bullTable.Rows[0]["SD"].ToString().Trim();
							//dam's sire
							((string[])levelArray[1])[2] = bullTable.Rows[0]["DS"].ToString().Trim();
							//dam's dam
							((string[])levelArray[1])[3] = bullTable.Rows[0]["DD"].ToString().Trim();
						}

						if (levels > 2)
						{
							//sire's sire's sire
							((string[])levelArray[2])[0] = bullTable.Rows[0]["SSS"].ToString().Trim();
							//sire's sire's dam
							((string[])levelArray[2])[1] = bullTable.Rows[0]["SSD"].ToString().Trim();


							//dam's dam's sire
							((string[])levelArray[2])[6] = bullTable.Rows[0]["DDS"].ToString().Trim();
							//dam's dam's dam
							((string[])levelArray[2])[7] = bullTable.Rows[0]["DDD"].ToString().Trim();


							//sire's dam's sire
							((string[])levelArray[2])[2] = bullTable.Rows[0]["SDS"].ToString().Trim();
							//sire's dam's dam
							((string[])levelArray[2])[3] = bullTable.Rows[0]["SDD"].ToString().Trim();

							//dam's sire's dam
							((string[])levelArray[2])[5] = bullTable.Rows[0]["DSD"].ToString().Trim();
							//dam's sire's sire
							((string[])levelArray[2])[4] = bullTable.Rows[0]["DSS"].ToString().Trim();
						}

						return levelArray;
					}
				}
			}

			try
			{
				// milkRecordPlugIn now holds the out value of the last plug-in check above. It is
				// passed on as the enterprise ID for SireStock lookups.
				buildTree(pInternalAnimalID, startPos, 0, levels, ref levelArray, pIncludeBeefPerf, pIncludeDairyPerf, milkRecords, milkRecordPlugIn, firstRunBull, firstRunBovNumber);
			}
			catch(Exception ex)
			{
				// Wraps any failure in an exception whose message carries the debug trace and the
				// starting ID and code. The original exception is kept as the inner one.
				throw new Exception (debug + ":" + pInternalAnimalID + ":" + firstRunBovNumber + ":" + lc[0].ToString() + ":" + lc[1].ToString() + ":" + lc[2].ToString(), ex);
			}

			return levelArray;
		}

		/// <summary>
		/// Recursive step that fills one animal's sire slot at pPos and dam slot at pPos + 1 on
		/// level pCurrentGen, then recurses into the next level. The sire side recurses when a herd
		/// ID or LIC code was found, the dam side only with a herd ID.
		/// </summary>
		private void buildTree(long internalAnimalID, int pPos, int pCurrentGen, int pMax, ref ArrayList pTree, bool pIncludeBeefPerf, bool pIncludeDairyPerf, DataTable pMilkRecords, long pEnterpriseID, bool pTraverseLIC, string licABCode)
		{
			long damId = 0;
			long sireId = 0;
			bool nameEntry = false;

			// Recursion stops if we've reached our nominated level.
			if (pCurrentGen == pMax)
			{
				return;
			}

			// Each call appends its generation, limit, mode and code to debug, which builds the
			// trace shown if the tree fails.
			debug += pCurrentGen + "," + pMax + "," + pTraverseLIC + "," + licABCode;
			string[] thisLevel = (string[]) pTree[pCurrentGen];
			debug += "x";

			// pTraverseLIC tells us something about how to proceed.
			if (pTraverseLIC)
			{
				// In LIC mode the code must be numeric or it is dropped. It is matched as AB code
				// or Animal Key, then as International ID through LicInternationalIDs. A single
				// hit writes sire and dam names and carries on with the sire's AB code, but no dam
				// ID comes out of this mode.
				try
				{
					long.Parse(licABCode);
				}
				catch
				{
					licABCode = "";
				}

				if (licABCode != "")
				{
					DataAccess da = new DataAccess();
					string wString = string.Format("(([AB code] = '{0}') OR ([Animal Key] = '{0}'))", licABCode);
					da.LoadWhereDatabaseTable(wString, "LicBulls");

					DataTable hist = da.ds.Tables[0];
					if (hist.Rows.Count == 1)
					{
						thisLevel[pPos + 1] = hist.Rows[0]["Name of Dam"].ToString().Trim();
						thisLevel[pPos] = hist.Rows[0]["Name of Sire"].ToString().Trim();

						licABCode = hist.Rows[0]["AB Code of Sire"].ToString().Trim();
					}
					else
					{
						wString = string.Format("([International ID] = '{0}')", licABCode);
						da.LoadJoinDatabaseTable("[Animal Key]", "LicBulls", "LicInternationalIDs", wString);
						hist = da.ds.Tables[0];
						if (hist.Rows.Count == 1)
						{
							thisLevel[pPos + 1] = hist.Rows[0]["Name of Dam"].ToString().Trim();
							thisLevel[pPos] = hist.Rows[0]["Name of Sire"].ToString().Trim();

							licABCode = hist.Rows[0]["AB Code of Sire"].ToString().Trim();
						}
						else
						{
							licABCode = "";
						}
					}
				}
			}
			else
			{
				// If we are not trying to look up on LIC then proceed as normal.
				Animal a = new Animal(internalAnimalID);

				// Set the mother.
				thisLevel[pPos + 1] = a.DamNationalID;

				// Set the father.  Can be sire from AM or sire from SSM.  
				if (a.SireNationalID != "")
				{
					thisLevel[pPos] = a.SireNationalID;
				}
				else if (a.SireStockID != 0)
				{
					// A sire held only as sire stock is written by name, and the walk up its line
					// switches to LIC with its herd book number. nameEntry stops the national ID
					// lookup below.
					nameEntry = true;

					SireStock ss = new SireStock();
					DataRow dr = ss.View(a.SireStockID);
					thisLevel[pPos] = dr["Name"].ToString().Trim();

					pTraverseLIC = true;
					licABCode = dr["HerdBookNumber"].ToString().Trim();
				}
				else
				{
					// With neither a sire national ID nor a sire stock ID, the free-text sire name
					// is used and the sire line ends.
					thisLevel[pPos] = a.SireName;
				}

				// Find the id of the dam
				if (a.DamNationalID.Length > 3)
				{
					// The dam is looked up by exact tag among live rows of the same herd. When
					// found, her parents come from recursion.
					damId = GetInternalIDEverInHerdExact(a.DamNationalID, a.InternalHerdID);

					// Otherwise, a single milk-record row for the dam's tag fills in her parents
					// one level down. Her dam's parents are filled two levels down when a row for
					// that dam also exists and there is room.
					if (damId == 0 && pMilkRecords.Rows.Count > 0)
					{
						// See if we can find dam in milk record
						DataView mR = new DataView(pMilkRecords);
						mR.RowFilter = string.Format("et = '{0}'", ConvertToMRecEarTag(a.DamNationalID));
							
						if (mR.Count == 1)
						{
							if (pCurrentGen < pMax - 1)
							{
								int origPos = pPos;
								// This offset reaches the dam's slots on the next level. From pPos
								// 0 at generation 0 it gives 2, which is level 1 slots 2 and 3.
								pPos = pPos + ((2 * pCurrentGen) + 2);
								string[] thisLevelMilk = (string[]) pTree[pCurrentGen + 1];
								
								// UK is put in front of the dam tag from the milk record before it
								// is stored and matched again.
								string trialDam = "UK" + mR[0]["dam"].ToString().Trim();
								thisLevelMilk[pPos + 1] = trialDam;
								if (mR[0]["sire"].ToString().Trim() != "")
								{
									// A sire code that SireStock knows for this enterprise and
									// breed is shown by herd book number, otherwise as the raw
									// code. sireBreed must be numeric.
									SireStock ss = new SireStock(pEnterpriseID, mR[0]["sire"].ToString().Trim(), int.Parse(mR[0]["sireBreed"].ToString().Trim()));
									if (ss.DoesExist)
									{
										thisLevelMilk[pPos] = ss.HerdBookNumber;
									}
									else
									{
										thisLevelMilk[pPos] = mR[0]["sire"].ToString().Trim();
									}
								}

								DataView mR2 = new DataView(pMilkRecords);
								mR2.RowFilter = string.Format("et = '{0}'", ConvertToMRecEarTag(trialDam));

								if (mR2.Count == 1 && pCurrentGen < pMax - 2)
								{
									// From position 2 at generation 0 this gives 2 + 4 = 6, the
									// dam's dam's slots 6 and 7 on level 2.
									pPos = pPos + ((2 * pCurrentGen) + 4);
									thisLevelMilk = (string[]) pTree[pCurrentGen + 2];

									trialDam = "UK" + mR2[0]["dam"].ToString().Trim();
									thisLevelMilk[pPos + 1] = trialDam;
									if (mR2[0]["sire"].ToString().Trim() != "")
									{
										SireStock ss = new SireStock(pEnterpriseID, mR2[0]["sire"].ToString().Trim(), int.Parse(mR2[0]["sireBreed"].ToString().Trim()));
										if (ss.DoesExist)
										{
											thisLevelMilk[pPos] = ss.HerdBookNumber;
										}
										else
										{
											thisLevelMilk[pPos] = mR2[0]["sire"].ToString().Trim();
										}
									}
								}

								// Restores the position so the recursion below uses this animal's
								// own slots.
								pPos = origPos;
							}
						}
					}
				}

				// Find the Id of the sire 
				if (a.SireNationalID.Length > 3 && !nameEntry)
				{
					// A sire not found in the herd is passed to LIC with its national ID as the
					// code. The next call drops that code unless it is numeric.
					sireId = GetInternalIDEverInHerdExact(a.SireNationalID, a.InternalHerdID);

					if (sireId == 0)
					{
						pTraverseLIC = true;
						licABCode = a.SireNationalID;
					}
				}
			}

			// If not at termination level of recursion, and we have an id for either animals then recurse.
			pCurrentGen++;

			// Slots on the next level: the sire goes at pPos, or at pPos + 2 when pPos is not 0,
			// and the dam two further on. From the root this puts the sire's parents at 0-1 and
			// the dam's at 2-3, and one level further the dam side uses 4-7.
			if (pCurrentGen < pMax)
			{
				if (pPos > 0)
				{
					pPos = pPos + 2;
				}

				// Build down the left branch
				if (sireId > 0 || licABCode != "")
				{
					this.buildTree(sireId, pPos, pCurrentGen, pMax, ref pTree, pIncludeBeefPerf, pIncludeDairyPerf, pMilkRecords, pEnterpriseID, pTraverseLIC, licABCode);
				}

				pPos = pPos + 2;

				// Build down the right branch
				if (damId > 0)
				{
					// The dam branch always leaves LIC mode.
					this.buildTree(damId, pPos, pCurrentGen, pMax, ref pTree, pIncludeBeefPerf, pIncludeDairyPerf, pMilkRecords, pEnterpriseID, false, "");
				}
			}
		}

		/// <summary>
		/// Returns a sorted array of animal breeds.
		/// </summary>
		/// <returns></returns>
		public static ArrayList GetAnimalBreeds(EnterpriseManager.ePackages pPackage)
		{
			ListManager lm = new ListManager("AnimalBreeds");
			DataView tempView = new DataView(lm.GetList().Tables[0]);
			// Breeds are sorted by TypeName, then filtered by package. NI dairy needs an Aphis
			// name; GB dairy needs a BCMS name and no "(OLD)" after the first character; the dairy
			// and beef packages keep only their fixed names; any other package keeps every breed.
			tempView.Sort = "TypeName";

			ArrayList arr = new ArrayList();

			for (int i=0; i < tempView.Count; i++)
			{
				if (pPackage == EnterpriseManager.ePackages.NIDairyHerdManager)
				{
					if (tempView[i]["AphisTypeName"].ToString().Trim() == "")
					{
						continue;
					}
				}
				else if (pPackage == EnterpriseManager.ePackages.GBDairyHerdManager)
				{
					if (tempView[i]["BcmsTypeName"].ToString().Trim() == "")
					{
						continue;
					}
					else if (tempView[i]["TypeName"].ToString().Trim().IndexOf("(OLD)") > 0)
					{
						continue;
					}
				}
				else if (pPackage == EnterpriseManager.ePackages.DairyHerdManager)
				{
					string tName = tempView[i]["TypeName"].ToString().Trim();
					// Names must match exactly, including case.
					if (tName != "HOLSTEIN FRIESIAN" && tName != "HOLSTEIN FRIESIAN X" && tName != "Jersey" && tName != "Aberdeen-Angus" && tName != "ABERDEEN ANGUS X" && tName != "JERSEY X")
					{
						continue;
					}
				}
				else if (pPackage == EnterpriseManager.ePackages.HerdManager 
					|| pPackage == EnterpriseManager.ePackages.BeefContractManager)
				{
					string tName = tempView[i]["TypeName"].ToString().Trim();
					if (tName != "Angus X"
						&& tName != "Angus"
						&& tName != "BELGIAN BLUE X (OLD)"
						&& tName != "Belgian Blue(OLD)"
						&& tName != "Belted Galloway"
						&& tName != "BELTED GALLOWAY X"
						&& tName != "BLUE GREY"
						&& tName != "BLUE GREY X"
						&& tName != "BRITISH BLUE"
						&& tName != "BRITISH BLUE X"
						&& tName != "British White"
						&& tName != "BRITISH WHITE X"
						&& tName != "Canadian Black"
						&& tName != "Charolais"
						&& tName != "CHAROLAIS X"
						&& tName != "DEVON X"
						&& tName != "DEXTER X"
						&& tName != "Dun Galloway(OLD)"
						&& tName != "ENGLISH PARK"
						&& tName != "ENGLISH PARK X"
						&& tName != "Fleckvieh"
						&& tName != "Fleckvieh X"
						&& tName != "Friesian"
						&& tName != "FRIESIAN X (OLD)"
						&& tName != "Galloway"
						&& tName != "GALLOWAY X"
						&& tName != "Gelbvieh"
						&& tName != "GELBVIEH X"
						&& tName != "GUERNSEY X"
						&& tName != "Hereford"
						&& tName != "HEREFORD X"
						&& tName != "HIGHLAND X"
						&& tName != "HOLSTEIN X"
						&& tName != "JERSEY X"
						&& tName != "Limousin"
						&& tName != "LIMOUSIN BLACK"
						&& tName != "LIMOUSIN RED"
						&& tName != "LIMOUSIN RED X"
						&& tName != "LIMOUSIN X"
						&& tName != "LIMOUSIN X (DEP)"
						&& tName != "LONGHORN X"
						&& tName != "Main Anjou"
						&& tName != "MAINE ANJOU X"
						&& tName != "Murray Grey"
						&& tName != "MURRAY GREY X"
						&& tName != "NORMANDE X"
						&& tName != "Piemontese"
						&& tName != "PIEMONTESE X"
						&& tName != "Red Angus"
						&& tName != "Red Angus X"
						&& tName != "RED POLL"
						&& tName != "RED POLL X"
						&& tName != "Shorthorn Beef"
						&& tName != "SHORTHORN X"
						&& tName != "Simmental"
						&& tName != "SIMMENTAL X"
						&& tName != "South Devon"
						&& tName != "SOUTH DEVON X"
						&& tName != "WAGYU"
						&& tName != "WELSH BLACK X"
						&& tName != "WHITE GALLOWAY X"
						&& tName != "White Park"
						&& tName != "WHITE PARK X"
						&& tName != "WHITEBRED S/HORN X")
					{
						continue;
					}
				}

				arr.Add(tempView[i]["TypeName"].ToString().Trim());
			}
			return arr;
		}

		/// <summary>
		/// Returns a sorted array of animal colours.
		/// </summary>
		/// <returns></returns>
		public static ArrayList GetAnimalColours(EnterpriseManager.ePackages pPackage)
		{
			ListManager lm = new ListManager("AnimalColours");
			DataView tempView = new DataView(lm.GetList().Tables[0]);
			tempView.Sort = "TypeName";
			ArrayList arr = new ArrayList();

			for (int i=0; i < tempView.Count; i++)
			{
				// Only the NI dairy package filters colours, keeping those that have an Aphis
				// name.
				if (pPackage == EnterpriseManager.ePackages.NIDairyHerdManager)
				{
					if (tempView[i]["AphisTypeName"].ToString().Trim() == "")
					{
						continue;
					}
				}

				arr.Add(tempView[i]["TypeName"].ToString().Trim());
			}
			return arr;
		}

		public static long ConvertEID(string pFullEID)
		{
			// Longer input keeps its last 15 characters; for example "9826000000000123" gives
			// 826000000000123. The input must be digits.
			if (pFullEID.Length > 15)
			{
				return long.Parse(pFullEID.Substring(pFullEID.Length - 15));
			}

			return long.Parse(pFullEID);
		}

		/// <summary>
		/// Converts from human readable tagging format e.g. UK 808 1047 930019 to slimmed down version e.g. UK080847930019
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <returns></returns>
		public static string ConvertToBCMS(string pNationalID)
		{
			// Only strings longer than 14 characters are changed, losing their slashes and spaces;
			// for example "UK 123456 700001" gives "UK123456700001".
			if (pNationalID != "" && pNationalID.Length > 14)
			{
				pNationalID = pNationalID.Replace("/", "");
				return pNationalID.Replace(" ", "");
			}
			else
			{
				return pNationalID;
			}
		}

		public void SetGrade(string pGrade)
		{
			try
			{
				// An unknown grade is logged and leaves grade unchanged. The two Mirotia setters
				// below work the same way.
				grade = (int) Enum.Parse(typeof(eBeefGradeType), pGrade);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting Beef Grade Type {0} to enum  ",pGrade);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}
		}

		public void SetMirotiaGrade(string pGrade)
		{
			try
			{
				// A plus sign is spelled out before parsing, so "A+" is looked up as "APlus".
				grade = (int) Enum.Parse(typeof(eMirotiaGrade), pGrade.Replace("+","Plus"));
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting Mirotia Grade Type {0} to enum  ",pGrade);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}
		}

		public void SetMirotiaScheme(string pScheme)
		{
			try
			{
				schemeID = (int) Enum.Parse(typeof(eMirotiaCalfScheme), pScheme);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting Mirotia scheme {0} to enum  ",pScheme);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}
		}

		public static bool IsDairyBreed(string pBreed)
		{
			ListManager lm = new ListManager("AnimalBreeds");
			// pBreed is turned into a name through the breed list and matched by substring,
			// ignoring case, so any name containing a listed word counts.
			string breedName = lm.GetName(pBreed).ToLower();

			if (breedName.IndexOf("ayrshire") >= 0
				|| breedName.IndexOf("brown swiss") >= 0
				|| breedName.IndexOf("canadienne") >= 0
				|| breedName.IndexOf("dairy shorthorn") >= 0
				|| breedName.IndexOf("dutch belted") >= 0
				|| breedName.IndexOf("friesian") >= 0
				|| breedName.IndexOf("fr (old)") >= 0
				|| breedName.IndexOf("guernsey") >= 0
				|| breedName.IndexOf("kiwi") >= 0
				|| breedName.IndexOf("holstein") >= 0
				|| breedName.IndexOf("cross breed dairy") >= 0
				|| breedName.IndexOf("jersey") >= 0
				|| breedName.IndexOf("swedish red") >= 0
				|| breedName.IndexOf("kerry") >= 0
				|| breedName.IndexOf("fleckvieh") >= 0
				|| breedName.IndexOf("milking devon") >= 0
				|| breedName.IndexOf("montbeliard") >= 0
				|| breedName.IndexOf("meuse-rhine-yssel") >= 0
				|| breedName.IndexOf("norwegian red") >= 0)
				
			{
				return true;
			}

			return false;
		}

		public static bool IsNzBreed(string pBreed)
		{
			ListManager lm = new ListManager("AnimalBreeds");
			// Uses a shorter substring list than IsDairyBreed, with the same lookup.
			string breedName = lm.GetName(pBreed).ToLower();

			if (breedName.IndexOf("ayrshire") >= 0
				|| breedName.IndexOf("brown swiss") >= 0
				|| breedName.IndexOf("friesian") >= 0
				|| breedName.IndexOf("holstein") >= 0
				|| breedName.IndexOf("jersey") >= 0
				|| breedName.IndexOf("norwegian red") >= 0)
			{
				return true;
			}

			return false;
		}

		public static int GetShortTag(string pEarTag)
		{
			int newTag = 999999;

			char[] delimiters = " -".ToCharArray();
			string[] items = null;
			items = pEarTag.Split(delimiters);

			// A tag that is all digits comes back as its number. When TryParse fails it sets
			// newTag to 0, which remains the result if the fallbacks below also fail.
			if (!int.TryParse(pEarTag, out newTag))
			{
				if (items != null && items.Length > 1)
				{
					try
					{
						// IE tags combine the second part times 100000 with the third and fourth
						// parts; for example "IE 12 34567 8" gives 1200000 + 34567 + 8 = 1234575.
						if (items[0] == "IE")
						{
							newTag = (int.Parse(items[1]) * 100000) + int.Parse(items[2]) + int.Parse(items[3]);
						}
						else
						{
							if (items[0] == "UK")
							{
								// UK tags take the second-to-last part, so "UK 802 1533 630186"
								// gives 1533. Other prefixes take the last part.
								newTag = int.Parse(items[items.Length-2]);
							}
							else
							{
								newTag = int.Parse(items[items.Length-1]);
							}
						}
					}
					catch
					{
					}
				}
				else
				{
					try
					{
						// Without a space or dash the last four characters are used, so "AB123456"
						// gives 3456.
						newTag = int.Parse(pEarTag.Substring(pEarTag.Length - 1 - 3,4));
					}
					catch
					{
					}
				}
			}
			return newTag;
		}

		/// <summary>
		/// Returns true if there is a current breeding wait period in force.
		/// </summary>
		/// <param name="pInternalAnimalID"></param>
		/// <returns></returns>
		public static bool InVWP(long pInternalAnimalID)
		{
			BreedingEventList pxyBE = new BreedingEventList();
			DataView dv = new DataView(pxyBE.ListBreedingHistory(pInternalAnimalID).Tables[0]);
			// Only successful calvings count. If there are none, no waiting period applies and the
			// method returns false.
			dv.RowFilter = string.Format("EventType = '{0}' AND State = '{1}'", (int) eBreedingEvent.eevCalve, (int) eBreedingEventState.bsSucessful);

			if (dv.Count > 0)
			{
				// Found a successful calving, check if within wait period.
				dv.Sort = "DoneDate DESC";
				// The most recent calving date is used.
				DateTime dt = (DateTime) dv[0]["DoneDate"];
				Animal a = new Animal(pInternalAnimalID);
				// An animal not flagged for breeding is logged but still checked.
				if (a.UsedForBreeding != 1)
				{
					string testMessage = "Trying to check wait period of animal not on the BCM with ID-" + pInternalAnimalID.ToString();
					ErrorLog wError = new ErrorLog(new Exception(), testMessage);
				}
				HerdBreedingInfo hbi = new HerdBreedingInfo(a.InternalHerdID);
				hbi.LoadFromDatabase();
				int vWP = hbi.VoluntaryWaitingPeriod;

				// True when the calving is later than today minus the herd's waiting period. With
				// 45 days, a cow that calved 30 days ago is in the period and one that calved 50
				// days ago is not.
				int fromDays = -vWP;
				if (DateTime.Now.AddDays(fromDays) < dt)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Adds a new animal entry to the database.
		/// </summary>
		public void AddToDatabase()
		{
			DataAccess da = new DataAccess();
			// The saves without a transaction create their own DataAccess. The transaction
			// variants use the caller's DataAccess, so several writes commit together.
			writeToDatabase(true, da, false);
		}

		public void UpdateDatabase()
		{
			DataAccess da = new DataAccess();
			writeToDatabase(false, da, false);
		}

		public void AddToDatabaseTransaction(DataAccess pDa)
		{
			// The animal row is written before the side records, and all of them share pDa's
			// transaction.
			writeToDatabase(true, pDa, true);

			// Removes the tag used from the herd's free tag list.
			if (fromTagList)
			{
				TagList tl = new TagList(internalHerdID);
				tl.RemoveFreeTagTransaction(nationalID, pDa);
			}

			if (updateAphis)
			{
				// Queues an Aphis birth record built from this animal.
				AphisWrite aw = new AphisWrite();
				aw.SetValues(eAphisUpdateType.Birth, this);
				aw.AddToDatabaseTransaction(pDa);
			}

			// BCMS move-on and BCMS birth are separate flags, so both records can be added.
			if (updateBcmsMoveOn)
			{
				GovWrite wrt = new GovWrite(eGovDatabaseType.BCMS, internalHerdID);
				wrt.SetValues(eGovWriteType.MoveOn, internalAnimalID);
				wrt.AddToDatabaseTransaction(pDa);
			}

			if (updateBcmsBirth)
			{
				GovWrite wrt = new GovWrite(eGovDatabaseType.BCMS, internalHerdID);
				wrt.SetValues(eGovWriteType.Birth, internalAnimalID);
				wrt.AddToDatabaseTransaction(pDa);
			}

			if (regHolstein)
			{
				// The Holstein registration uses breedSocietyInfoID, which only the Herd Express
				// constructor sets.
				ExternalRegistration er = new ExternalRegistration();
				er.SetValues(internalAnimalID, breedSocietyInfoID);	
				er.AddToDatabaseTransaction(pDa);
			}
		}

		public void UpdateDatabaseTransaction(DataAccess pDa)
		{
			writeToDatabase(false, pDa, true);
		}

		private void writeToDatabase(bool pNewEntry, DataAccess pDa, bool pTransaction)
		{
			// Every save stamps DateOfLastUpdate with the current time.
			dateOfLastUpdate = DateTime.Now;

			SqlStringBuilder s;
			// An insert is used for a new animal or for a new version written by Update, an update
			// otherwise. The same column list serves both.
			if (pNewEntry)
			{
				s = new SqlStringBuilder(eSqlStringType.Insert);
			}
			else
			{
				s = new SqlStringBuilder(eSqlStringType.Update);
			}

			s.AddNameValue("InternalAnimalID", internalAnimalID);
			s.AddNameValue("InternalHerdID", internalHerdID);
			s.AddNameValue("MovementInID", movementInID);
			s.AddNameValue("MovementOutID", movementOutID);
			s.AddNameValue("NationalID", nationalID);
			s.AddNameValue("OldNationalID", oldNationalID);
			s.AddNameValue("FreezeBrand", freezeBrand);
			s.AddNameValue("CompositeBreedString", compositeBreedString);
			s.AddNameValue("CurrentBreedingWorth", currentBreedingWorth);
			s.AddNameValue("DateOfBirth", dateOfBirth);
			s.AddNameValue("JoinDate", joinDate);
			s.AddNameValue("Sex", sex);
			s.AddNameValue("Colour", colour);
			s.AddNameValue("Breed", breed);
			s.AddNameValue("Buyer", buyer);
			s.AddNameValue("BuyerID", buyerID);
			s.AddNameValue("AnalysisGroup", analysisGroup);
			// Group is in brackets because GROUP is an SQL keyword.
			s.AddNameValue("[Group]", group);
			s.AddNameValue("State", state);
			s.AddNameValue("LotNumber", lotNumber);
			s.AddNameValue("DamNationalID", damNationalID);
			s.AddNameValue("FosterDamNationalID", fosterDamNationalID);
			s.AddNameValue("ETDam", etDam);
			s.AddNameValue("SireNationalID", sireNationalID);
			s.AddNameValue("SireName", sireName);
			s.AddNameValue("HerdEntryType", herdEntryType);
			s.AddNameValue("ElectronicID", electronicID);
			s.AddNameValue("HolsteinUKID", holsteinUKID);
			s.AddNameValue("ReplacementTag", replacementTag);
			s.AddNameValue("Name", name);
			s.AddNameValue("CongenitalDefect", congenitalDefect);
			s.AddNameValue("LambingEase", lambingEase);
			s.AddNameValue("VigourScore", vigourScore);
			s.AddNameValue("InturnedEyelids", inturnedEyelids);
			s.AddNameValue("SizeScore", sizeScore);
			s.AddNameValue("SiblingInfo", siblingInfo);
			s.AddNameValue("IsCross", isCross);
			s.AddNameValue("Prefix", prefix);
			s.AddNameValue("LactationNo", lactationNo);
			s.AddNameValue("DateOfLastUpdate", dateOfLastUpdate);
			s.AddNameValue("HerdBookNumber", herdBookNumber);
			s.AddNameValue("CreationDate", creationDate);
			s.AddNameValue("Pedigree", pedigree);
			s.AddNameValue("PurchasedFrom", purchasedFrom);
			s.AddNameValue("UsedForBreeding", usedForBreeding);
			s.AddNameValue("Superceded", superceded);
			s.AddNameValue("ReasonForChange", reasonForChange);
			s.AddNameValue("ReasonForCull", reasonForCull);
			s.AddNameValue("SheepCategory", sheepCategory);
			s.AddNameValue("SheepMark", sheepMark);
			s.AddNameValue("DateOfMovement", dateOfMovement);
			s.AddNameValue("DestructionDetails", destructionDetails);
			s.AddNameValue("EarOfTagging", earOfTagging);
			s.AddNameValue("PaternityType", paternityType);
			s.AddNameValue("BreedingState", breedingState);
			s.AddNameValue("CurrentBreedingStage", currentBreedingStage);
			s.AddNameValue("MarketPersonBought", marketPersonBought);
			s.AddNameValue("SRGrade", sRGrade);
			s.AddNameValue("TORROVELBreedCode", torroVelBreedCode);
			s.AddNameValue("ReadyToMove", readyToMove);
			s.AddNameValue("MarkedForCull", markedForCull);
			s.AddNameValue("DateMarkedForCull", dateMarkedForCull);
			s.AddNameValue("TwinInfo", twinInfo);
			s.AddNameValue("Location", location);
			s.AddNameValue("Batch", batch);
			s.AddNameValue("Grade", grade);
			s.AddNameValue("AbbStatus", abbStatus);
			s.AddNameValue("SireStockID", sireStockID);
			s.AddNameValue("ConceptionDate", conceptionDate);
			s.AddNameValue("SerialNumber", serialNumber);
			s.AddNameValue("ManagementElectronicID", managementElectronicID);
			s.AddNameValue("Fqas", fqas);
			s.AddNameValue("PtaEvaluationDate", ptaEvaluationDate);
			s.AddNameValue("PtaMilk", ptaMilk);
			s.AddNameValue("PtaEvalGroup", ptaEvalGroup);
			s.AddNameValue("PtaFat", ptaFat);
			s.AddNameValue("PtaProtein", ptaProtein);
			s.AddNameValue("PtaFatPercent", ptaFatPercent);
			s.AddNameValue("PtaProteinPercent", ptaProteinPercent);
			s.AddNameValue("PtaReliability", ptaReliability);
			s.AddNameValue("CountryOfOrigin", countryOfOrigin);
			s.AddNameValue("NoOfFarmMoves", noOfFarmMoves);
			s.AddNameValue("PrevHerdJoinDate", prevHerdJoinDate);
			s.AddNameValue("LifeTimeFQA", lifeTimeFQA);
			s.AddNameValue("DamBreed", damBreed);
			s.AddNameValue("SireBreed", sireBreed);
			s.AddNameValue("SupplierEnterpriseID", supplierEnterpriseID);
			s.AddNameValue("BuyerEnterpriseID", buyerEnterpriseID);
			s.AddNameValue("SchemeID", schemeID);
			s.AddNameValue("LastProgenyDate", lastProgenyDate);
			s.AddNameValue("NFCID", nfcID);


			// ImportState is added last, through LastNameValue, the only call of that kind here.
			s.LastNameValue("ImportState", importState);

			if (pNewEntry)
			{
				string sql = String.Format("INSERT INTO [Animal] ({0}) VALUES ({1})", s.Columns, s.Values);
				pDa.InsertRow(sql, pTransaction);
			}
			else
			{
				// The update touches only the live row with this InternalAnimalID, so superseded
				// versions are never changed here.
				string sql = String.Format("UPDATE [Animal] SET {0} WHERE InternalAnimalID = '{1}' and Superceded = '0'", s.SetString, internalAnimalID);
				pDa.UpdateTable(sql, pTransaction, true);
			}
		}

		private static string escapeSql(string pValue)
		{
			if (pValue == null)
			{
				return pValue;
			}

			// Doubles single quotes so a value can sit inside a quoted SQL literal; for example
			// A'B becomes A''B. null is returned as null.
			return pValue.Replace("'", "''");
		}

		/// <summary>
		/// Checks for a freeze brand in the database by searching for any non-superceded animals currently in this herd.
		/// </summary>
		/// <param name="pFreezeBrand"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDFromFb(string pFreezeBrand, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Searches only animals now in this herd.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			da.CheckSingleRow(string.Format("Viewing Animal with FreezeBrand {0}", pFreezeBrand));

			// Unlike the GetCheck variants, a missing brand does not give 0; reading the first row
			// needs a match.
			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static int GetSiblingNo(DateTime pMyDob, string pMyDam, long pMyHerdID)
		{
			if (pMyDam.Trim() == "")
			{
				return 0;
			}

			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = {0} AND DateOfBirth = '{1}'", 
				pMyHerdID, pMyDob.ToString(SystemConstants.CULTURE));
			da.LoadDatabaseTable("DamNationalID", pMyDam, "Animal", whereString);

			// The animal itself is one of the rows, so a twin gives 1, and no matching row at all
			// gives -1.
			return (da.ds.Tables[0].Rows.Count - 1);
		}

		/// <summary>
		/// Checks for a name in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pName"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDFromName(string pName, long pInternalHerdID)
		{
			long inId = 0;
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", pInternalHerdID);
			da.LoadDatabaseTable("Name", pName, "Animal", whereString);

			// When several animals share the name the first row wins; with none the result is 0.
			if (da.ds.Tables[0].Rows.Count > 0)
			{
				inId = (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
			}
			
			return inId;
		}


		/// <summary>
		/// Checks for an EID in the database by searching for any non-superceded animals currently in this herd.
		/// </summary>
		/// <param name="pEID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDFromEID(long pEID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Needs a match in this herd. Nothing returns 0 here and no other herd is searched.
			string whereString = string.Format("Superceded = '0' AND State <> 4 AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			da.LoadDatabaseTable("ElectronicID", pEID, whereString, "Animal");

			da.CheckSingleRow(string.Format("Viewing Animal with EID {0}", pEID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}


		/// <summary>
		/// Checks for a management EID in the database by searching for any non-superceded animals currently in this herd.
		/// </summary>
		/// <param name="pEID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckInternalIDFromMgmtEID(long pEID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND State <> 4 AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			da.LoadDatabaseTable("ManagementElectronicID", pEID, whereString, "Animal");

			// Returns 0 when nothing matches, before the single-row check.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with Mgmt EID {0}", pEID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long GetCheckInternalIDFromNfcID(long pNfcID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();
			string whereString = string.Format("Superceded = '0' AND State <> 4 AND InternalHerdID = '{0}'", pInternalHerdID);

			// Check this herd first.
			da.LoadDatabaseTable("NFCID", pNfcID, whereString, "Animal");

			// With no match in this herd, the other herds of a multi-herd profile are searched.
			// Without that plug-in the result is 0.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				// Check other herds.
				long plugIn;
				// plugIn receives the profile's enterprise ID, which is used to list the herds to
				// search.
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(pInternalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != pInternalHerdID)
						{
							// The other herds have no State filter, so any live row there is
							// accepted. The first herd with a hit wins.
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"]);
							da.LoadDatabaseTable("NFCID", pNfcID, whereString, "Animal");
							if(da.ds.Tables[0].Rows.Count > 0)
							{
								break;
							}
						}
					}
				}
				else
				{
					return 0;
				}
			}

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}
			da.CheckSingleRow(string.Format("Viewing Animal with EID {0}", pNfcID));
			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EID in the database by searching for any non-superceded animals in this herd, then in the other herds of the profile.
		/// </summary>
		/// <param name="pEID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckInternalIDFromEID(long pEID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();
			string whereString = string.Format("Superceded = '0' AND State <> 4 AND InternalHerdID = '{0}'", pInternalHerdID);

			// Check this herd first.
			da.LoadDatabaseTable("ElectronicID", pEID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				// Check other herds.
				long plugIn;
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(pInternalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != pInternalHerdID)
						{
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"]);
							da.LoadDatabaseTable("ElectronicID", pEID, whereString, "Animal");
							if(da.ds.Tables[0].Rows.Count > 0)
							{
								break;
							}
						}
					}
				}
				else
				{
					return 0;
				}
			}

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with EID {0}", pEID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long GetCheckInternalIDFromEIDEverInHerd(long pEID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", pInternalHerdID);

			da.LoadDatabaseTable("ElectronicID", pEID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			// Several live rows with this EID in the herd are resolved by
			// GetCheckInternalIDFromEID, which leaves out State 4 and may look in other herds.
			if (da.ds.Tables[0].Rows.Count > 1)
			{
				return GetCheckInternalIDFromEID(pEID, pInternalHerdID);
			}
			
			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long GetCheckInternalIDFromFb(string pFreezeBrand, long pInternalHerdID)
		{
			return GetCheckInternalIDFromFb(pFreezeBrand, pInternalHerdID, 0);
		}

		public static long GetCheckInternalIDFromFb(string pFreezeBrand, long pInternalHerdID, int pGroupID)
		{
			DataAccess da = new DataAccess();

			// Check this herd first
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			// A group ID above 0 also limits the match to that group, both in this herd and in the
			// others.
			if (pGroupID > 0)
			{
				whereString = whereString + " AND [Group] = " + pGroupID;
			}
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				// Check every other herd if not found in this herd
				long plugIn;
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(pInternalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != pInternalHerdID)
						{
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"]);
							if (pGroupID > 0)
							{
								whereString = whereString + " AND [Group] = " + pGroupID;
							}
							da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);
							if(da.ds.Tables[0].Rows.Count > 0)
							{
								break;
							}
						}
					}

					// Returns 0 when no herd of the profile has the brand.
					if(da.ds.Tables[0].Rows.Count == 0)
					{
						return 0;
					}
				}
				else
				{
					return 0;
				}
			}

			da.CheckSingleRow(string.Format("Viewing Animal with FreezeBrand {0}", pFreezeBrand));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long GetCheckInternalIDFromHbn(string pHBN, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Check this herd first
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			// Only in-herd animals count, and 0 means none was found.
			da.LoadDatabaseTable("HerdBookNumber", pHBN, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with HBN {0}", pHBN));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long GetCheckInternalIDFromFb(string pFreezeBrand, long pInternalHerdID, out string pNationalID)
		{
			return GetCheckInternalIDFromFb(pFreezeBrand, pInternalHerdID, out pNationalID, 0);
		}

		public static long GetCheckInternalIDFromFb(string pFreezeBrand, long pInternalHerdID, out string pNationalID, int pGroupID)
		{
			pNationalID = "";
			DataAccess da = new DataAccess();

			// Check this herd first
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			if (pGroupID > 0)
			{
				whereString = whereString + " AND [Group] = " + pGroupID;
			}
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				// Check every other herd if not found in this herd
				long plugIn;
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(pInternalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != pInternalHerdID)
						{
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"]);
							if (pGroupID > 0)
							{
								whereString = whereString + " AND [Group] = " + pGroupID;
							}
							da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);
							if(da.ds.Tables[0].Rows.Count > 0)
							{
								break;
							}
						}
					}

					if(da.ds.Tables[0].Rows.Count == 0)
					{
						return 0;
					}
				}
				else
				{
					return 0;
				}
			}

			da.CheckSingleRow(string.Format("Viewing Animal with FreezeBrand {0}", pFreezeBrand));
			// The matched animal's trimmed NationalID is passed out with its ID.
			pNationalID = da.ds.Tables[0].Rows[0]["NationalID"].ToString().Trim();

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}


		/// <summary>
		/// Checks for a freeze brand in the database by searching for any non-superceded animals currently in this herd.
		/// </summary>
		/// <param name="pFreezeBrand"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckInternalIDFromFbEverInHerd(string pFreezeBrand, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Only animals with State Inherd in this herd match.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with FreezeBrand {0}", pFreezeBrand));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}


		/// <summary>
		/// Checks for a freeze brand in the database by searching for any non-superceded animals currently in this herd, then in the other herds of the profile.
		/// </summary>
		/// <param name="pFreezeBrand"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckInternalIDFromFbEverInHerdMulti(string pFreezeBrand, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			// Check other herds.
			if (da.ds.Tables[0].Rows.Count == 0)
			{
				long plugIn;
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(pInternalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != pInternalHerdID)
						{
							// The other herds keep the Inherd filter here, unlike the EID and NFC
							// searches.
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", (long) da2.ds.Tables[0].Rows[i]["InternalHerdID"], (int) (eAnimalState.Inherd));
							da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);
							if(da.ds.Tables[0].Rows.Count > 0)
							{
								break;
							}
						}
					}
				}
				else
				{
					return 0;
				}
			}

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with FB {0}", pFreezeBrand));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for a freeze brand in the database by searching for any non-superceded animals ever in this herd, returning the latest moved.
		/// </summary>
		/// <param name="pFreezeBrand"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckLatestInternalIDFromFbEverInHerd(string pFreezeBrand, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", pInternalHerdID);
			da.LoadDatabaseTable("FreezeBrand", pFreezeBrand, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			DataView animalView = new DataView(da.ds.Tables[0]);
			// Among several animals with the brand, the most recent DateOfMovement wins.
			animalView.Sort = "DateOfMovement desc";

			return (long) animalView[0]["InternalAnimalID"];
		}


		/// <summary>
		/// Given an ear tag without a country code, prefixes UK for animals born on or after 01/08/1996.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static string ConvertToNewAphisTagFormat(string pNationalID, long pInternalHerdID)
		{
			if (pNationalID.Length < 2)
			{
				return pNationalID;
			}

			try
			{
				// The regex matches when either of the first two characters is an upper-case
				// letter, so a tag that already has a letter prefix comes back unchanged.
				if(Regex.IsMatch(pNationalID.Substring(0, 2), "[A-Z]"))
				{
					return pNationalID;
				}
			}
			catch(Exception e)
			{
				ErrorLog err = new ErrorLog(e, "Bad ID is " + pNationalID);
			}

			DataAccess da = new DataAccess();
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", pInternalHerdID);

			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count > 0)
			{
				da.CheckSingleRow(string.Format("Viewing Animal with NationalID {0}", pNationalID));
				// The first matching row is read after CheckSingleRow. The UK prefix is added only
				// for a birth on or after the literal date, which is parsed in the current
				// culture.
				if ((DateTime) da.ds.Tables[0].Rows[0]["DateOfBirth"] >= DateTime.Parse("01/08/1996"))
				{
					return "UK " + pNationalID;
				}
			}

			return pNationalID;
		}

		public static string ConvertToAPHISIETag(string pNationalID)
		{
			if (pNationalID.Length < 2)
			{
				return pNationalID;
			}

			// Only IE tags with no dash and exactly 14 characters are reformatted; anything else
			// comes back as given.
			if (pNationalID.IndexOf("IE") < 0)
			{
				return pNationalID;
			}

			if (pNationalID.IndexOf("-") > 0)
			{
				return pNationalID;
			}

			if (pNationalID.Length != 14)
			{
				return pNationalID;
			}

			// For example "IE123456789012" gives "IE 12-34567-8-9012".
			return "IE " + pNationalID.Substring(2,2) + "-" + pNationalID.Substring(4,5) + '-' + pNationalID.Substring(9,1) + '-' + pNationalID.Substring(10,4);
		}

		/// <summary>
		/// Given an ear tag in retag human readable format e.g. UK 9 802 1533 630186 changes to pre-2005 Aphis human readable format UK 802 1533 630186.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <returns></returns>
		public static string ConvertToBeforeRetagFormat(string pNationalID)
		{
			if (pNationalID.Length < 2)
			{
				return pNationalID;
			}

			// Only UK tags with a space after UK are converted, and tags starting with "UK KN" are
			// left alone.
			if (pNationalID.IndexOf("UK ") < 0)
			{
				return pNationalID;
			}

			if (pNationalID.IndexOf("UK KN") == 0)
			{
				return pNationalID;
			}

			char[] zero = "0".ToCharArray();
			char[] delimiters = " ".ToCharArray();
			string[] items = null;

			items = pNationalID.Split(delimiters);

			if (items != null && items.Length >= 4)
			{								
				string myCountry;
				string myCountyParish;
				string myAnimalNumber = "";
				string myNewTag = "";

				// The last three parts are animal number, parish and country. With six parts,
				// country and parish sit one place further left.
				myAnimalNumber = items[items.Length - 1];

				myCountyParish = items[items.Length - 2];
				myCountry = items[items.Length - 3];

				if (items.Length == 6)
				{
					myCountyParish = items[items.Length - 3];
					myCountry = items[items.Length - 4];
				}

				myCountyParish = myCountyParish.TrimStart(zero);

				// Removes a zero at index 2 of the country part up to three times, undoing the
				// padding of ConvertToAphisRetagFormat. For example "UK 9 800002 0153 630186"
				// gives "UK 802 153 630186". A part too short to test returns the input.
				try
				{
					if (myCountry.Substring(2, 1) == "0")
					{
						myCountry = myCountry.Substring(0, 2) + myCountry.Substring(3);
					}
					if (myCountry.Substring(2, 1) == "0")
					{
						myCountry = myCountry.Substring(0, 2) + myCountry.Substring(3);
					}
					if (myCountry.Substring(2, 1) == "0")
					{
						myCountry = myCountry.Substring(0, 2) + myCountry.Substring(3);
					}
				}
				catch(Exception)
				{
					return pNationalID;
				}

				// Five or six parts give a spaced UK tag and four parts a dashed tag without UK.
				// Any other count is logged and an empty string is returned.
				if (items.Length == 5 || items.Length == 6)
				{
					myNewTag = "UK " + myCountry + " " + myCountyParish + " " + myAnimalNumber;
				}
				else if (items.Length == 4)
				{
					myNewTag = myCountry + "-" + myCountyParish + "-" + myAnimalNumber;
				}
				else
				{
					ErrorLog err = new ErrorLog(new Exception(), "Bad ID " + pNationalID + ":" + items.Length);
				}

				return myNewTag;
			}

			return pNationalID;
		}

		/// <summary>
		/// Given an ear tag in pre-2005 Aphis human readable format e.g. UK 802 1533 630186 changes to retag format UK 9 802 1533 630186.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <returns></returns>
		public static string ConvertToAphisRetagFormat(string pNationalID)
		{
			if (pNationalID.Length < 2)
			{
				return pNationalID;
			}

			// A tag starting with letters other than "UK " comes back unchanged.
			if (Regex.IsMatch(pNationalID.Substring(0, 2), "[A-Z]") && pNationalID.IndexOf("UK ") < 0)
			{
				return pNationalID;
			}

			char[] delimiters = " -".ToCharArray();
			string[] items = null;

			items = pNationalID.Split(delimiters);

			try
			{
				if (items != null && items.Length >= 3)
				{								
					string myCountry;
					string myCountyParish;
					string myAnimalNumber = "";
					string myNewTag = "";

					myAnimalNumber = items[items.Length - 1];
					myCountyParish = items[items.Length - 2];
					myCountry = items[items.Length - 3];

					// Add leading zero to get to correct bit length
					myCountyParish = myCountyParish.PadLeft(4,'0');
					if (myCountry.Length < 6)
					{
						int addems = 6 - myCountry.Length;
						for (int i=0; i<addems; i++)
						{
							myCountry = myCountry.Insert(2,"0");
						}
					}

					// Five parts gain "UK 9", three or four parts get a plain "UK" prefix, and any
					// other count is logged and returns an empty string.
					if (items.Length == 5)
					{
						myNewTag = "UK 9 " + myCountry + " " + myCountyParish + " " + myAnimalNumber;
					}
					else if (items.Length == 3)
					{
						myNewTag = "UK " + myCountry + " " + myCountyParish + " " + myAnimalNumber;
					}
					else if (items.Length == 4)
					{
						myNewTag = "UK " + myCountry + " " + myCountyParish + " " + myAnimalNumber;
					}
					else
					{
						ErrorLog err = new ErrorLog(new Exception(), "Bad ID " + pNationalID);
					}

					return myNewTag;
				}
			}
			catch{}

			return pNationalID;
		}

		/// <summary>
		/// Shows the new Aphis tag format for an animal
		/// </summary>
		/// <returns></returns>
		public string ShowNewAphisTagFormat()
		{
			// Only tags containing a dash and no upper-case letter in the first two characters can
			// gain the UK prefix, and only for animals born on or after the literal date.
			if (nationalID.IndexOf("-") < 0)
			{
				return nationalID;
			}

			if(Regex.IsMatch(nationalID.Substring(0, 2), "[A-Z]"))
			{
				return nationalID;
			}

			if (dateOfBirth >= DateTime.Parse("01/08/1996"))
			{
				return "UK " + nationalID;
			}

			return nationalID;
		}



		public int GetCalvingIndex()
		{
			int calTotalDays = 0;
			int calNumberPeriods = 0;
			int calAvDays = 0;

			// A non-female is only logged, and the calculation still runs.
			if (sex != (int) eAnimalSex.Female)
			{
				ErrorLog err = new ErrorLog(new Exception(), "Attempt to get calving index for none female animal ID " + internalAnimalID.ToString());
			}

			BreedingEventList bel = new BreedingEventList();
			DataView dv = new DataView(bel.ListBreedingHistory(internalAnimalID).Tables[0]);
			dv.RowFilter = string.Format("EventType = '{0}' and State = '{1}'", (int) eBreedingEvent.eevCalve, (int) eBreedingEventState.bsSucessful);

			dv.Sort = "DoneDate";

			for (int i=0; i<dv.Count; i++)
			{
				// Each pair of consecutive calvings gives one interval. Intervals of one whole day
				// or less are skipped, so a second calf recorded a day later does not shorten the
				// average.
				if ((i+1) != dv.Count)
				{
					DateTime calDate = (DateTime) dv[i]["DoneDate"];
					TimeSpan span = (DateTime) dv[i+1]["DoneDate"] - calDate;

					if (span.Days > 1)
					{
						calNumberPeriods ++;
						calTotalDays += span.Days;
					}
				}
			}

			if (calNumberPeriods > 0)
			{
				// The average is an integer. Calvings on days 0, 1 and 366 give one counted gap of
				// 365 and an index of 365. Fewer than two calvings give 0.
				calAvDays = calTotalDays / calNumberPeriods;
			}

			return calAvDays;
		}

		public double GetMortalityRate()
		{
			double mr = 0;
			int deadCalves = 0;
			int allCalves = 0;

			if (sex != (int) eAnimalSex.Female)
			{
				ErrorLog err = new ErrorLog(new Exception(), "Attempt to get calving index for none female animal ID " + internalAnimalID.ToString());
			}

			BreedingEventList bel = new BreedingEventList();
			DataView dv = new DataView(bel.ListBreedingHistory(internalAnimalID).Tables[0]);
			dv.RowFilter = string.Format("EventType = '{0}' and State = '{1}'", (int) eBreedingEvent.eevCalve, (int) eBreedingEventState.bsSucessful);

			dv.Sort = "DoneDate";

			for (int i=0; i<dv.Count; i++)
			{
				// Still births among successful calvings count as dead.
				if ((eBirthDifficulty) dv[i]["BirthDifficulty"] == eBirthDifficulty.StillBorn)
				{
					deadCalves ++;
				}
			}

			allCalves = dv.Count;

			DataAccess da = new DataAccess();
			// Offspring of this dam in the same herd with State Dead add a death when they left
			// less than 160 days after birth, judged from DateOfMovement.
			string whereString = string.Format("Superceded = '0' AND State = '{0}' and InternalHerdID = '{1}'", (int) eAnimalState.Dead, this.internalHerdID);

			da.LoadDatabaseTable("DamNationalID", nationalID, "Animal", whereString);

			DataTable dt = da.ds.Tables[0];

			for (int i=0; i<dt.Rows.Count; i++)
			{
				DateTime removed = (DateTime) dt.Rows[i]["DateOfMovement"];
				DateTime born = (DateTime) dt.Rows[i]["DateOfBirth"];

				if ((removed - born).Days < 160)
				{
					deadCalves ++;
				}
			}

			if (deadCalves > 0 && allCalves > 0)
			{
				// The rate is worked out in int before it becomes a double, so 2 dead out of 4
				// calvings gives 50 and 1 out of 3 gives 33. The divisor is the number of calvings
				// only.
				mr = deadCalves * 100 / allCalves;
			}

			return mr;
		}

		public double GetSireMortalityRate()
		{
			double mr = 0;
			int deadCalves = 0;
			int allCalves = 0;

			DataAccess da = new DataAccess();
			string whereString = string.Format("Superceded = '0' and InternalHerdID = '{1}'", (int) eAnimalState.Dead, internalHerdID);

			// Every live offspring row in the herd with this animal as sire counts toward the
			// total, whatever its state.
			da.LoadDatabaseTable("SireNationalID", nationalID, "Animal", whereString);

			DataTable dt = da.ds.Tables[0];
			allCalves = dt.Rows.Count;

			for (int i=0; i<dt.Rows.Count; i++)
			{
				if ((eAnimalState) dt.Rows[i]["State"] == eAnimalState.Dead)
				{
					DateTime removed = (DateTime) dt.Rows[i]["DateOfMovement"];
					DateTime born = (DateTime) dt.Rows[i]["DateOfBirth"];

					if ((removed - born).Days < 160)
					{
						deadCalves ++;
					}
				}
			}

			if (deadCalves > 0)
			{
				// Deaths within 160 days are divided by all offspring, again in integer
				// arithmetic. A sire with no early deaths gives 0.
				mr = deadCalves * 100 / allCalves;
			}

			return mr;
		}

		public DataTable GetCalves(DateTime pDOB)
		{
			DataAccess da = new DataAccess();
			// Finds calves of this dam in this herd born within six days either side of pDOB,
			// leaving out State 4.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND DateOfBirth >= '{1}' AND DateOfBirth <= '{2}' AND State <> {3}", 
				internalHerdID,
				pDOB.AddDays(-6).Date.ToString(SystemConstants.CULTURE),
				pDOB.AddDays(6).Date.ToString(SystemConstants.CULTURE),
				4);
			da.LoadDatabaseTable("DamNationalID", nationalID, "Animal", whereString);

			DataTable dt = da.ds.Tables[0];

			// With none here and a multi-herd profile, the other herds are searched without the
			// State filter, stopping at the first herd with a match.
			if (dt.Rows.Count == 0)
			{
				long plugIn;
				if (UserManager.UserPlugIn.CheckForPlugInFromHerdID(internalHerdID, UserManager.ePlugIns.MultiHerdProfile, out plugIn))
				{
					DataAccess da2 = new DataAccess();
					da2.LoadDatabaseTable("EnterpriseID", plugIn, "Herd");
					for (int i=0; i<da2.ds.Tables[0].Rows.Count; i++)
					{
						if ((long) da2.ds.Tables[0].Rows[i]["InternalHerdID"] != internalHerdID)
						{
							whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND DateOfBirth >= '{1}' AND DateOfBirth <= '{2}'", 
								(long) da2.ds.Tables[0].Rows[i]["InternalHerdID"],
								pDOB.AddDays(-6).Date.ToString(SystemConstants.CULTURE),
								pDOB.AddDays(6).Date.ToString(SystemConstants.CULTURE));
							da.LoadDatabaseTable("DamNationalID", nationalID, "Animal", whereString);
							dt = da.ds.Tables[0];
							if(dt.Rows.Count > 0)
							{
								break;
							}
						}
					}
				}
			}

			Herd h = new Herd(internalHerdID);
			// Formatting uses this animal's herd even when the rows came from another herd.
			h.FormatForDisplay(ref dt);

			return dt;
		}

		/// <summary>
		/// Finds animals currently in this herd by freeze brand, or else by part of the ear tag. Returns the number of animals found.
		/// </summary>
		/// <param name="pShortCode"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static int GetInternalIDFromShortCode(string pShortCode, long pInternalHerdID, out long pInternalAnimalID)
		{
			int foundAnimals = 0;
			pInternalAnimalID = 0;

			DataAccess da = new DataAccess();
			
			// Check for a freeze brand first.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' AND State = {1}", pInternalHerdID, (int) (eAnimalState.Inherd));
			// A freeze-brand match wins and counts as one animal even if several rows came back.
			da.LoadDatabaseTable("FreezeBrand", pShortCode, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				// Otherwise every live in-herd animal is loaded, and spaces are removed from its
				// NationalID in the in-memory table only.
				whereString = string.Format("Superceded = '0' AND State = {0}", (int) (eAnimalState.Inherd));
				da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

				// Remove spaces from the ear tags first.
				for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
				{
					da.ds.Tables[0].Rows[i]["NationalID"] = da.ds.Tables[0].Rows[i]["NationalID"].ToString().Replace(" ", "");
				}

				// Now match the last part of the eartag.
				DataView dv = new DataView(da.ds.Tables[0]);
				// The stars match the code anywhere in the tag, so 630186 matches UK8021533630186.
				string rowFilter = string.Format("NationalID LIKE '*{0}*'", pShortCode);

				dv.RowFilter = rowFilter;
				// The ID is passed out only when exactly one animal matches. The count lets the
				// caller tell no match from several.
				if ((foundAnimals = dv.Count) == 1)
				{
					pInternalAnimalID = (long) dv[0]["InternalAnimalID"];
				}
			}
			else
			{
				pInternalAnimalID = (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
				foundAnimals = 1;
			}

			return foundAnimals;
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals who are currently in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalID(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' and State = '{1}'", pInternalHerdID, (int) eAnimalState.Inherd);
			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", whereString);

			// Needs a match; there is no fallback to 0.
			da.CheckSingleRow(string.Format("Viewing Animal with EarTag {0} in herd {1}", pNationalID, pInternalHerdID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetCheckInternalID(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Any State except 4 matches, so animals that have left are found too. With several
			// rows the first one is returned.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' and State <>4", pInternalHerdID, (int) eAnimalState.Inherd);
			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals in this herd that joined before the exit date.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDForExitDate(string pNationalID, long pInternalHerdID, DateTime pExitDate)
		{
			DataAccess da = new DataAccess();

			long internalAnimalID = 0;

			// Tries three forms of the tag: as given, anything containing its pre-retag form, and
			// the tag without its first three characters, so "UK 802 1533 630186" also matches
			// "802 1533 630186". Only in-herd animals that joined before the exit date count.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}') AND State = '{3}' and JoinDate < '{4}' ", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)), (int) eAnimalState.Inherd, pExitDate.ToString(SystemConstants.CULTURE));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 1)
			{
				internalAnimalID = (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
			}
			else if (da.ds.Tables[0].Rows.Count == 0)
			{
				// With no hit, an animal that joined on the exit date itself is tried, this time
				// matching the pre-retag form exactly.
				whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID = '{1}' OR NationalID = '{2}') AND State = '{3}' and JoinDate = '{4}' ", 
					escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)), (int) eAnimalState.Inherd, pExitDate.ToString(SystemConstants.CULTURE));
				da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

				if (da.ds.Tables[0].Rows.Count == 1)
				{
					internalAnimalID = (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
				}
				else
				{
					ErrorLog err = new ErrorLog(new Exception(), string.Format("No animals of NationalID {0} who joined before {1} exist", pNationalID, pExitDate.ToShortDateString()));
				}
			}
			else
			{
				// With several hits the latest to join is taken.
				DataView dv = new DataView(da.ds.Tables[0]);
				dv.Sort = "JoinDate DESC";

				internalAnimalID = (long) dv[0]["InternalAnimalID"];
			}
			
			return internalAnimalID;
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDEverInHerd(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Uses the same three tag forms as GetInternalIDForExitDate with no state filter.
			// pNationalID needs at least three characters.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}')", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			int cnt = da.ds.Tables[0].Rows.Count;
			if (cnt == 0)
			{
				return 0;
			}

			// With several hits the last row is taken, in whatever order the data layer returned
			// them; no sort is applied.
			return (long) da.ds.Tables[0].Rows[cnt - 1]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDEverInHerdExact(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Exact match only. buildTree uses this to find dams and sires in the herd.
			string whereString = string.Format("Superceded = '0' AND NationalID = '{0}'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			int cnt = da.ds.Tables[0].Rows.Count;
			if (cnt == 0)
			{
				return 0;
			}

			return (long) da.ds.Tables[0].Rows[cnt - 1]["InternalAnimalID"];
		}


		
		public static long GetInternalIDEverInHerdWithDefects(string pNationalID, long pInternalHerdID, out int pCongenitalDefect, out int pSiblingInfo)
		{
			pCongenitalDefect = 0;
			pSiblingInfo = 0;

			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND NationalID = '{0}'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			int cnt = da.ds.Tables[0].Rows.Count;
			if (cnt == 0)
			{
				return 0;
			}

			// A null column turns into an empty string through ToString, so it leaves the out
			// value at 0.
			if (da.ds.Tables[0].Rows[cnt - 1]["CongenitalDefect"].ToString().Trim() != "")
			{
				pCongenitalDefect = (int)da.ds.Tables[0].Rows[cnt - 1]["CongenitalDefect"]; 
			}
			if (da.ds.Tables[0].Rows[cnt - 1]["SiblingInfo"].ToString().Trim() != "")
			{
				pSiblingInfo = (int) da.ds.Tables[0].Rows[cnt - 1]["SiblingInfo"];
			}

			return (long) da.ds.Tables[0].Rows[cnt - 1]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd, returning the earliest joined.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long GetInternalIDFirstTimeInHerdExact(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND NationalID = '{0}'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			int cnt = da.ds.Tables[0].Rows.Count;
			if (cnt == 0)
			{
				return 0;
			}

			// Among several rows the earliest JoinDate wins.
			if (cnt > 1)
			{
				DataView meView = new DataView(da.ds.Tables[0]);
				meView.Sort = "JoinDate";
				return (long) meView[0]["InternalAnimalID"];
			}

			return (long) da.ds.Tables[0].Rows[cnt - 1]["InternalAnimalID"];
		}

		/// <summary>
		/// Lists the number of births and still births for each animal in the herd over the last 36 months.
		/// </summary>
		/// <param name="pInternalHerdID"></param>
		public static DataTable GetAnimalStillBornList(long pInternalHerdID)
		{
			// Uses the 36 months up to now.
			return GetAnimalStillBornList(pInternalHerdID, DateTime.Now.AddMonths(-36), DateTime.Now);
		}

		/// <summary>
		/// Lists the number of births and still births for each animal in the herd between the given dates.
		/// </summary>
		/// <param name="pInternalHerdID"></param>
		public static DataTable GetAnimalStillBornList(long pInternalHerdID, DateTime pFrom, DateTime pTo)
		{
			DataTable stillBorn = new DataTable();
			stillBorn.Columns.Add("InternalAnimalID", typeof(long));
			stillBorn.Columns.Add("Sex", typeof(int));
			stillBorn.Columns.Add("State", typeof(int));
			stillBorn.Columns.Add("DateOfBirth", typeof(DateTime));
			stillBorn.Columns.Add("CreationDate", typeof(DateTime));
			stillBorn.Columns.Add("TotalBirths", typeof(int));
			stillBorn.Columns.Add("StillBorns", typeof(int));
			stillBorn.Columns.Add("CurrentBreedingStage", typeof(int));
			stillBorn.Columns.Add("Breed", typeof(int));
			stillBorn.Columns.Add("NationalID", typeof(string));

			//Get list of sheep categories
			ListManager lmBt = new ListManager("SheepCategories");

			DataAccess da = new DataAccess("60");
			// The outer joins pair each animal with its lifecycle and breeding rows. The Is Null
			// alternatives let rows with no type, event type or state through those three filters.
			string extraStatement = string.Format("  AND Animal.Superceded = 0 AND (LifecycleRecord.Type = '{0}' OR LifecycleRecord.Type Is Null)" +
				"AND (BreedingEvent.EventType = '{1}' OR BreedingEvent.EventType Is Null)" +
				"AND (LifecycleRecord.State = '{2}' OR LifecycleRecord.State Is Null)" +
				"AND LifecycleRecord.DoneDate >= '{3}' AND LifecycleRecord.DoneDate <= '{4}'",
				(int) eLifecycleType.sleBreedingEvent, (int) eBreedingEvent.eevCalve, (int) eBreedingEventState.bsSucessful, pFrom.ToString(SystemConstants.CULTURE), pTo.ToString(SystemConstants.CULTURE));
			da.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", pInternalHerdID, "Animal", "LifeCycleRecord", "BreedingEvent", extraStatement,
				"BreedingState", "FreezeBrand", "CreationDate", "InternalAnimalID", "NationalID", "CurrentBreedingStage", "Sex", "DateOfBirth", "State", "ElectronicID", "Breed", "Sex");

			DataView animalView = new DataView(da.ds.Tables[0]);
			// Sorting by animal and then date puts each animal's rows together for the loop below.
			animalView.Sort = "InternalAnimalID , DoneDate";

			int births = 0;
			int stillBirths = 0;

			for (int i=0; i<animalView.Count; i++)
			{
				long iid = (long) animalView[i]["InternalAnimalID"];
			
				// A row with a done date counts as a birth, and a still-born difficulty also
				// counts as a still birth.
				if(animalView[i]["DoneDate"].ToString().Trim() != "")
				{
					births ++;
					if ((eBirthDifficulty) animalView[i]["BirthDifficulty"] == eBirthDifficulty.StillBorn)
					{
						stillBirths ++;
					}
				}

				// At the last row of each animal's run one summary row is written and the counters
				// reset. Rows A, A, B give one row for A with both births counted and one row for
				// B.
				if ((i + 1) == animalView.Count || (long) animalView[i + 1]["InternalAnimalID"] != iid)
				{
					DataRow dr = stillBorn.NewRow();
					dr["InternalAnimalID"] = iid;
					dr["Sex"] = animalView[i]["Sex"];
					dr["State"] = animalView[i]["State"];
					dr["CurrentBreedingStage"] = animalView[i]["CurrentBreedingStage"];
					dr["NationalID"] = animalView[i]["NationalID"];
					dr["DateOfBirth"] = (DateTime) animalView[i]["DateOfBirth"];
					dr["CreationDate"] = (DateTime) animalView[i]["CreationDate"];
					dr["TotalBirths"] = births;
					dr["StillBorns"] = stillBirths;
					stillBorn.Rows.Add(dr);

					births = 0;
					stillBirths = 0;
				}
			}

			return stillBorn;
		}

		public static long CheckGetInternalIDEverInHerd(string pNationalID, long pInternalHerdID)
		{
			string noCountry = pNationalID;
			// The form without a country prefix is used only when the tag has at least four
			// characters, so short input does not throw here.
			if (pNationalID.Length >= 4)
			{
				noCountry = pNationalID.Substring(3);
			}
			
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}') ", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(noCountry));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			int cnt = da.ds.Tables[0].Rows.Count;
			if (cnt == 0)
			{
				return 0;
			}
			else if (cnt == 1)
			{
				return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
			}

			DataView animalView = new DataView(da.ds.Tables[0]);
			// With several hits the latest JoinDate wins, and the lowest InternalAnimalID breaks a
			// tie.
			animalView.Sort = "JoinDate desc,InternalAnimalID";

			return (long) animalView[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in the specified herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pMinistryNumber"></param>
		/// <returns></returns>
		public static long CheckGetInternalIDEverInHerdFromMinistryNo(string pNationalID, string pMinistryNumber)
		{
			long inId = 0;

			DataAccess da = new DataAccess();
			// One ministry number can match several herds. They are tried in turn until one yields
			// an animal.
			da.LoadDatabaseTable("MinistryHerdNumber", pMinistryNumber, "Herd");

			for (int i=0; i<da.ds.Tables[0].Rows.Count; i++)
			{
				inId = CheckGetInternalIDEverInHerd(pNationalID, (long) da.ds.Tables[0].Rows[i]["InternalHerdID"]);
				if (inId > 0)
				{
					break;
				}
			}

			return inId;
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long CheckGetExactInternalIDEverInHerd(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Exact tag, and State 4 is left out.
			string whereString = string.Format("Superceded = '0' AND State <> 4 AND NationalID = '{0}'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with EarTag {0}", pNationalID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for a herd book number in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pHBN"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long CheckGetExactInternalIDEverInHerdHBN(string pHBN, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND HerdBookNumber = '{0}'", escapeSql(pHBN));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with HBN {0}", pHBN));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long CheckGetLikeInternalID(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Matches tags that end with the input, and returns an ID only when exactly one animal
			// does.
			string whereString = string.Format("Superceded = '0' AND NationalID like '%{0}'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0 || da.ds.Tables[0].Rows.Count > 1)
			{
				return 0;
			}

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		public static long CheckGetBestMatchInternalID(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Matches tags containing the input; no match or several matches give 0.
			string whereString = string.Format("Superceded = '0' AND NationalID like '%{0}%'", escapeSql(pNationalID));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0 || da.ds.Tables[0].Rows.Count > 1)
			{
				return 0;
			}

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long CheckGetInternalIDEverInHerdUnformatted(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0'");

			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			DataTable aTable = da.ds.Tables[0];
			// A helper column holds each tag without spaces or dashes, and the input is stripped
			// the same way, so "UK 802-1533" equals "UK8021533".
			aTable.Columns.Add("NoSpaces", typeof(string));

			for (int i=0; i<aTable.Rows.Count; i++)
			{
				aTable.Rows[i]["NoSpaces"] = aTable.Rows[i]["NationalID"].ToString().Replace(" ", "").Replace("-", "");
			}

			DataView dv = new DataView(aTable);
			dv.RowFilter = string.Format("NoSpaces = '{0}'", pNationalID.Replace(" ", "").Replace("-", ""));

			// Exactly one match is needed; otherwise the result is 0.
			if (dv.Count == 1)
			{
				return (long) dv[0]["InternalAnimalID"];
			}

			return 0;
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals who are currently in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long CheckGetInternalIDIsInHerd(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Uses the three tag forms, limited to animals now in the herd.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}') AND State = '{3}'", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)), (int) eAnimalState.Inherd);
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with EarTag {0}", pNationalID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals who are currently in this herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static long CheckGetInternalIDIsInHerdExact(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND NationalID = '{0}' AND State = '{1}'", 
				escapeSql(pNationalID), (int) eAnimalState.Inherd);
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 0)
			{
				return 0;
			}

			da.CheckSingleRow(string.Format("Viewing Animal with EarTag {0}", pNationalID));

			return (long) da.ds.Tables[0].Rows[0]["InternalAnimalID"];
		}
		
		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals currently in herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static bool IsInHerd(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' and State = '{1}'", pInternalHerdID, (int) eAnimalState.Inherd);
			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", whereString);

			// More than one live in-herd row is logged and treated as not in the herd.
			if (da.ds.Tables[0].Rows.Count == 1)
			{
				return true;
			}
			else if (da.ds.Tables[0].Rows.Count > 1)
			{
				ErrorLog err = new ErrorLog(new Exception(), "More than one animal for NationalID " + pNationalID + " and herd " + pInternalHerdID.ToString());
			}

			return false;
		}

		public static bool IsInHerdBeforeDate(string pNationalID, long pInternalHerdID, DateTime pExitDate)
		{
			DataAccess da = new DataAccess();

			// Uses the same three tag forms as GetInternalIDForExitDate, with the pre-retag form
			// trimmed. Any number of hits gives true.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}') AND State = '{3}' and JoinDate < '{4}' ", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID).Trim()), escapeSql(pNationalID.Substring(3)), (int) eAnimalState.Inherd, pExitDate.ToString(SystemConstants.CULTURE));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count >= 1)
			{
				return true;
			}

			return false;
		}


		
		public static bool IsInHerdWithSpecifiedJoinDate(string pNationalID, long pInternalHerdID, DateTime pJoinDate)
		{
			DataAccess da = new DataAccess();

			// Exact tag, in-herd state and an exact join date.
			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}' and State = '{1}' and JoinDate = '{2}' ", 
				pInternalHerdID, (int) eAnimalState.Inherd, pJoinDate.ToString(SystemConstants.CULTURE));
			da.LoadDatabaseTable("NationalID", pNationalID, "Animal", whereString);

			if (da.ds.Tables[0].Rows.Count == 1)
			{
				return true;
			}
			else if (da.ds.Tables[0].Rows.Count > 1)
			{
				ErrorLog err = new ErrorLog(new Exception(), "More than one animal for NationalID " + pNationalID + " and herd " + pInternalHerdID.ToString() + " joining on " + pJoinDate.ToShortDateString());
			}

			return false;
		}

		public static bool EverInHerdWithSpecifiedJoinDate(string pNationalID, long pInternalHerdID, DateTime pJoinDate)
		{
			DataAccess da = new DataAccess();

			// Any state, the three tag forms and an exact join date; two or more hits are logged
			// and give false.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}') and JoinDate = '{3}' ", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)), pJoinDate.ToString(SystemConstants.CULTURE));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count == 1)
			{
				return true;
			}
			else if (da.ds.Tables[0].Rows.Count > 1)
			{
				ErrorLog err = new ErrorLog(new Exception(), "More than one animal for NationalID " + pNationalID + " and herd " + pInternalHerdID.ToString() + " joining on " + pJoinDate.ToShortDateString());
			}

			return false;
		}

		/// <summary>
		/// Checks for an EarTag in the database by searching for any non-superceded animals ever in herd.
		/// </summary>
		/// <param name="pNationalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static bool EverInHerd(string pNationalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			// Any state and the three tag forms; pNationalID needs at least three characters.
			string whereString = string.Format("Superceded = '0' AND (NationalID = '{0}' OR NationalID LIKE '%{1}%' OR NationalID = '{2}')", 
				escapeSql(pNationalID), escapeSql(ConvertToBeforeRetagFormat(pNationalID)), escapeSql(pNationalID.Substring(3)));
			da.LoadDatabaseTable("InternalHerdID", pInternalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count >= 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the ear tag of a non-superceded animal in this herd.
		/// </summary>
		/// <param name="pInternalAnimalID"></param>
		/// <param name="pInternalHerdID"></param>
		/// <returns></returns>
		public static string GetEarTag(long pInternalAnimalID, long pInternalHerdID)
		{
			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0' AND InternalHerdID = '{0}'", pInternalHerdID);
			// Returns the tag as stored, without trimming.
			da.LoadDatabaseTable("InternalAnimalID", pInternalAnimalID, whereString, "Animal");

			da.CheckSingleRow(string.Format("Viewing Animal with ID {0}", pInternalAnimalID));

			return da.ds.Tables[0].Rows[0]["NationalID"].ToString();
		}

		/// <summary>
		/// Loads all the animals details into instance variables.
		/// </summary>
		public void LoadFromDatabase()
		{
			// A zero ID is logged, but the query still runs.
			if (internalAnimalID == 0)
			{
				Exception e = new Exception();
				string eMess = string.Format("internal animal ID value not set");
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			DataAccess da = new DataAccess();

			string whereString = string.Format("Superceded = '0'");
			da.LoadDatabaseTable("InternalAnimalID", internalAnimalID, whereString, "Animal");

			da.CheckSingleRow(string.Format("Viewing Animal with ID {0}", internalAnimalID));

			// Fills this object's fields from the single live row.
			da.PopulateVariables(this);
		}

		public bool HasTwin()
		{
			DataAccess da = new DataAccess();

			// Looks for another live animal in the herd with the same dam and birth date. The
			// animal's own ID is left out.
			string whereString = string.Format("Superceded = '0' and DamNationalID = '{0}' and DateOfBirth = '{1}' and InternalAnimalID <> '{2}'", escapeSql(DamNationalID), dateOfBirth.ToString(SystemConstants.CULTURE), internalAnimalID);
			da.LoadDatabaseTable("InternalHerdID", internalHerdID, whereString, "Animal");

			if (da.ds.Tables[0].Rows.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Move an animal.
		/// </summary>
		/// <param name="pDisposedTo"></param>
		/// <param name="pMoveDate"></param>
		/// <param name="pUpdateAphis"></param>
		public void Move(eDisposalType pDisposalType, string pDisposedTo, string pMoveDate, DataAccess pDa, bool pUpdateAphis, int pReasonForCull, bool pUpdateBcms)
		{
			IFormatProvider myCultureInfo = new CultureInfo("en-GB", true);

			// Move and Update both set importState to 3.
			importState = 3;
			reasonForCull = pReasonForCull;

			try
			{
				// The date is read as en-GB, with the day first. A bad date is logged and the old
				// date of movement stays.
				dateOfMovement = DateTime.Parse(pMoveDate, myCultureInfo);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting to datestring from received strings {0} ", pMoveDate);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			// Sale and death set the state and record who received the animal. Other disposal
			// types leave the state alone but still save the date and reason.
			if (pDisposalType == eDisposalType.Sale)
			{
				state = (int) eAnimalState.Sold;
				marketPersonBought = pDisposedTo;
			}
			else if (pDisposalType == eDisposalType.Death)
			{
				state = (int) eAnimalState.Dead;
				destructionDetails = pDisposedTo;
			}

			// Written as an update inside the caller's transaction, together with the records
			// added below.
			writeToDatabase(false, pDa, true);

			// The Aphis death record is added only for a death. The BCMS move-off is added for any
			// disposal type when requested.
			if (pDisposalType == eDisposalType.Death & pUpdateAphis)
			{
				AphisWrite aw = new AphisWrite();
				aw.SetValues(eAphisUpdateType.Death, this);
				aw.AddToDatabaseTransaction(pDa);
			}

			if (pUpdateBcms)
			{
				GovWrite wrt = new GovWrite(eGovDatabaseType.BCMS, internalHerdID);
				wrt.SetValues(eGovWriteType.MoveOff, internalAnimalID);
				wrt.AddToDatabaseTransaction(pDa);
			}
		}

		/// <summary>
		/// Method to confirm a move off into BCMS
		/// </summary>
		/// <param name="pDa"></param>
		public void ConfirmMoveOff(DataAccess pDa, bool pUpdateBcms)
		{
			// Saves the current fields and can add the BCMS move-off record, without changing the
			// state or any date.
			writeToDatabase(false, pDa, true);
 
			if (pUpdateBcms)
			{
				GovWrite wrt = new GovWrite(eGovDatabaseType.BCMS, internalHerdID);
				wrt.SetValues(eGovWriteType.MoveOff, internalAnimalID);
				wrt.AddToDatabaseTransaction(pDa);
			}
		}

		/// <summary>
		/// Update details about an animal. Will supercede the old entry as well as create a new one.
		/// </summary>
		public void Update( string pDamNationalID,
							string pNationalID,
							string pFreezeBrand,
							string pSex,
							string pColour,
							string pBreed,
							string pPurchasedFrom,
							string pJoinDate,
							string pDateOfBirth,
							string pSireName,
							string pSireNationalID,
							string pName,
							string pReason,
							string pEarOfTagging,
							string pBreedingStage,
							bool pAddToBCM,
							string pHerdBookNumber,
							string pSerialNo,
							string pTwinInfo,
							string pConceptionDate,
							string pSrGrade,
							string pSireStockID,
							string pTORROVELBreedCode,
							string pPrefix,
							string pSheepMark,
							string pSheepCategory)
		{
			int colourChanged = 0;
			int breedChanged = 0; 
			int sexChanged = 0;
			int earOfTaggingChanged = 0;
			string compositeBreedName = "";
			DataAccess da = new DataAccess();

			// A conception date or sire stock ID replaces the stored one only when it is not
			// empty.
			if (pConceptionDate != "")
			{
				conceptionDate = Conversion.StringToDate(pConceptionDate);
			}

			DateTime myChangedDateOfBirth = Conversion.StringToDate(pDateOfBirth);
			DateTime myChangedJoinDate = Conversion.StringToDate(pJoinDate);
			currentBreedingStage = Conversion.StringToInt32(pBreedingStage);

			Herd h = new Herd(internalHerdID);
			DataRow dr = h.ViewHerd();

			// Herd type picks the lists: sheep also set category and mark, goats set only breed,
			// and other herds set colour and breed.
			if ((eAnimalType) dr["HerdType"] == eAnimalType.Sheep)
			{
				ListManager lmBt = new ListManager("SheepBreeds");
				breedChanged = lmBt.GetItemID(pBreed);
				ListManager lmChange = new ListManager("SheepCategories");
				sheepCategory = lmChange.GetItemID(pSheepCategory);
				sheepMark = pSheepMark;
			}
			else if ((eAnimalType) dr["HerdType"] == eAnimalType.Goat)
			{
				ListManager lmBt = new ListManager("GoatBreeds");
				breedChanged = lmBt.GetItemID(pBreed);
			}
			else
			{
				ListManager lmColour = new ListManager("AnimalColours");
				colourChanged = lmColour.GetItemID(pColour);
				ListManager lmBreed = new ListManager("AnimalBreeds");

				try
				{
					breedChanged = lmBreed.GetItemID(pBreed);
				}
				catch
				{
					// An unknown cattle breed keeps the current breed ID and stores the text as a
					// composite breed; a blank one is also logged.
					compositeBreedName = pBreed;
					breedChanged = breed;
					if (pBreed == "")
					{
						Exception e = new Exception();
						string eMess = string.Format("Composite breed is blank and selected not recognised");
						ErrorLog errLog = new ErrorLog(e, eMess); 
					}
				}
			}
			
			try
			{
				// A parse failure leaves the new value at 0, which then counts as a change when
				// the current value is not 0.
				sexChanged = (int) Enum.Parse(typeof(eAnimalSex), pSex);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting sex {0} to enum  ", pSex);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			if (pSireStockID != "")
			{
				sireStockID = long.Parse(pSireStockID);
			}

			try
			{
				earOfTaggingChanged = (int) Enum.Parse(typeof(eEarOfTagging), pEarOfTagging);
			}
			catch(Exception e)
			{
				string eMess = string.Format("Error when converting EarOfTagging {0} to enum  ", pEarOfTagging);
				ErrorLog errLog = new ErrorLog(e, eMess); 
			}

			// int.Parse throws on a non-numeric code before anything is written.
			torroVelBreedCode = int.Parse(pTORROVELBreedCode);

			// A change to identity data starts a new version: tag, dam, sex, colour, breed and
			// dates. Purchased-from, freeze brand and ear count only when the old value was set. A
			// change to the name or herd book number alone is an in-place update.
			if (pDamNationalID != damNationalID 
				|| pNationalID != nationalID
				|| sexChanged != sex
				|| colourChanged != colour 
				|| breedChanged != breed 
				|| (pPurchasedFrom != purchasedFrom && purchasedFrom != "")
				|| (pFreezeBrand != freezeBrand && freezeBrand != "")
				|| (earOfTagging != earOfTaggingChanged && earOfTagging != 0)
				|| myChangedDateOfBirth != dateOfBirth
				|| myChangedJoinDate != joinDate)
			{
				// The current row is rewritten as superseded, with the reason, inside a new
				// transaction before any field changes.
				superceded = 1;
				reasonForChange = pReason;
				da.StartTransaction();
				writeToDatabase(false, da, true);
			}
 
			// From here the new values are applied. reasonForChange is cleared so only the
			// superseded row carries it.
			reasonForChange = "";
			herdBookNumber = pHerdBookNumber;
			damNationalID = pDamNationalID;
			nationalID = pNationalID;
			freezeBrand = pFreezeBrand;
			purchasedFrom = pPurchasedFrom;
			joinDate = myChangedJoinDate;
			dateOfBirth = myChangedDateOfBirth;
			earOfTagging = earOfTaggingChanged;
			sireName = pSireName;
			sireNationalID = pSireNationalID;
			name = pName;
			prefix = pPrefix;
			breed = breedChanged;
			sex = sexChanged;
			compositeBreedString = compositeBreedName;
			colour = colourChanged;
			serialNumber = Conversion.StringToInt32(pSerialNo);
			twinInfo = pTwinInfo;
			sRGrade = pSrGrade;
			if (pAddToBCM)
			{
				UsedForBreeding = 1;
			}
			importState = 3;

			// After a supersede, the new version is inserted with the same InternalAnimalID and
			// committed together with the old row. Otherwise the live row is simply updated.
			if (superceded == 1)
			{
				superceded = 0;
				writeToDatabase(true, da, true);

				da.CommitTransaction();
			}
			else
			{
				writeToDatabase(false, da, false);
			}
		}

		/// <summary>
		/// Updates changes to breeding info.
		/// </summary>
		public void UpdateChanges(bool superceeded)
		{
			DataAccess da = new DataAccess();

			// The superceded field or the argument selects the insert-and-commit path. superceded
			// is reset to 0 first so the inserted row is live.
			if (superceded == 1 | superceeded)
			{
				superceded = 0;
				writeToDatabase(true, da, true);
				
				da.CommitTransaction();
			}
			else
			{
				writeToDatabase(false, da, false);
			}
		}

	}
}
