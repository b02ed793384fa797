/*
 * Builds per-animal breeding summaries for the current herd as DataTables. The sheep/goat method
 * loads animals joined to their lifecycle and breeding-event rows, sorts them so each animal's
 * rows sit together, and folds each group into one output row. It carries scan, birth and service
 * dates in local variables that must be reset after each animal. The cattle overloads only build a
 * filter and a column list, load the joined data, and pass the table, with the pInsemsOnly flag,
 * to the overload that takes a DataTable. They differ by scope: this herd, this herd plus
 * milk-record columns, or every herd matched to an enterprise.
 */
using LifecycleManager;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;

namespace AnimalManager
{
    public partial class Herd
    {
        /// <summary>
        /// returns all breeding animals in the herd according to the list of breeding animals that has all details filled out
        /// </summary>
        public DataTable FastListBreedingAnimalsWithDetails()
        {
            // Each ListManager maps stored IDs to display names. categoriesList is also used in
            // the filter below to look up the "Ewe" ID, so it is created even for non-sheep herds.
            IDManagement.ListManager categoriesList = new IDManagement.ListManager("SheepCategories");
            IDManagement.ListManager breedsList = new IDManagement.ListManager("AnimalBreeds");
            IDManagement.ListManager sheepBreedsList = new IDManagement.ListManager("SheepBreeds");

            //need to check what kind of herd this is
            Herd herd = new Herd(internalHerdID);
            // The herd type picks the breed list. Sheep use SheepBreeds, goats swap in GoatBreeds,
            // and any other type keeps the generic AnimalBreeds list. Only sheep get the ClassText
            // category column.
            DataRow herdData = herd.ViewHerd();
            bool sheepHerd = false;
            if ((eAnimalType)herdData["HerdType"] == eAnimalType.Sheep)
            {
                sheepHerd = true;
            }
            else if ((eAnimalType)herdData["HerdType"] == eAnimalType.Goat)
            {
                breedsList = new IDManagement.ListManager("GoatBreeds");
            }

            // The 0 and 1 are concatenated into quoted literals. The result keeps non-superceded,
            // current animals that are flagged for breeding or are in the Ewe sheep category.
            string whereString = " AND Animal.Superceded = '" + 0 + "' AND (Animal.UsedForBreeding = '" + 1 + "' OR Animal.SheepCategory = '" + categoriesList.GetItemID("Ewe") + "') AND Animal.State = '" + (int)AnimalManager.Animal.eStates.Current + "'";

            // The loaded rows come back in data.ds.Tables[0]. An animal with several lifecycle
            // events appears once per event, and an animal with none appears once, with empty
            // event columns.
            DatabaseInteraction.DataAccess data = new DatabaseInteraction.DataAccess("60");
            data.LoadDoubleOuterJoinDatabaseTable("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord",
                "BreedingEvent", whereString, "Breed", "FreezeBrand", "Sex", "InternalAnimalID", "SireName", "[Group]", "NationalID", "DateOfBirth", "JoinDate", "ElectronicID", "SheepCategory", "OldNationalID", "IsCross", "SireStockID", "CurrentBreedingStage", "BreedingState", "DamNationalID", "SireName", "PurchasedFrom");

            BreedingEventList events = new BreedingEventList();

            // The output has one row per animal. Date columns are plain strings, so a missing date
            // is an empty string, not DBNull. ShortTag and ReportGroupMembership are never
            // assigned in this method, so they stay DBNull.
            DataTable resultData = new DataTable();
            resultData.Columns.Add("InternalAnimalID", typeof(long));
            resultData.Columns.Add("ElectronicID", typeof(long));
            resultData.Columns.Add("FreezeBrand", typeof(string));
            resultData.Columns.Add("NationalID", typeof(string));
            resultData.Columns.Add("CalfDate", typeof(string));
            resultData.Columns.Add("ServeDate", typeof(string));
            resultData.Columns.Add("ScanDate", typeof(string));
            resultData.Columns.Add("ScanNo", typeof(string));
            resultData.Columns.Add("DueCalfDate", typeof(string));
            resultData.Columns.Add("DateOfBirthText", typeof(string));
            resultData.Columns.Add("JoinDateText", typeof(string));
            resultData.Columns.Add("BreedText", typeof(string));
            resultData.Columns.Add("SexText", typeof(string));
            resultData.Columns.Add("ClassText", typeof(string));
            //Extra columns for reporting services
            resultData.Columns.Add("ShortTag", typeof(int));
            resultData.Columns.Add("Breed", typeof(string));
            resultData.Columns.Add("PurchasedFrom", typeof(string));
            resultData.Columns.Add("Sex", typeof(string));
            resultData.Columns.Add("SheepCategory", typeof(string));
            resultData.Columns.Add("Group", typeof(string));
            resultData.Columns.Add("IsCross", typeof(int));
            resultData.Columns.Add("OldNationalID", typeof(string));
            resultData.Columns.Add("ReportGroupMembership", typeof(string));

            //do data reading flags
            bool scanFound = false;
            // These accumulators collect one animal's event data across its consecutive rows. They
            // are written into the output row and cleared when the last row for that animal is
            // reached.
            bool expectingBirth = false;
            string expectedCalfDate = "";
            string scanDate = "";
            string calfDate = "";
            string scanNoText = "";
            string serveDate = "";

            // Sorting by InternalAnimalID then DueDate groups each animal's rows together, which
            // the end-of-group test below relies on. Within an animal, earlier due dates come
            // first.
            DataView animalsView = new DataView(data.ds.Tables[0]);
            animalsView.Sort = "InternalAnimalID, DueDate";

            for (int i = 0; i < animalsView.Count; i++)
            {
                // The empty-State test runs first, so an animal without lifecycle rows never
                // reaches the Type cast. Such an animal skips straight to the end-of-group check
                // and gets a row with all date fields empty.
                long currentID = (long)animalsView[i]["InternalAnimalID"];
                //need to allow for multiple lifecycle events for this animal
                if (animalsView[i]["State"].ToString() != "" && (eLifeCycleEventType)animalsView[i]["Type"] == eLifeCycleEventType.Breeding)   //event or type will be null if no lifecycle event records for animal
                {
                    eBreedingEventType eventType = (eBreedingEventType)animalsView[i]["EventType"];
                    eEventState state = (eEventState)animalsView[i]["State"];
                    if (state == eEventState.Due)
                    {
                        // Because of the DueDate sort, the expectingBirth guard keeps the earliest
                        // due birth and ignores later ones. A due scan is likewise kept only while
                        // no scan has been recorded yet.
                        if (eventType == eBreedingEventType.Birth && !expectingBirth)
                        {
                            expectingBirth = true;
                            expectedCalfDate = ((DateTime)animalsView[i]["DueDate"]).ToShortDateString();
                        }
                        else if (eventType == eBreedingEventType.Scan && !scanFound)
                        {
                            // The "Due-" prefix separates a scheduled scan from a completed one in
                            // ScanDate, e.g. "Due-" plus the short date string, against a bare
                            // date.
                            scanFound = true;
                            scanDate = "Due-" + ((DateTime)animalsView[i]["DueDate"]).ToShortDateString();
                        }
                    }
                    else if (state == eEventState.Done)
                    {
                        // Done births and services have no guard, so each later row in sort order
                        // overwrites the earlier one. The row sorted last for the animal wins.
                        if (eventType == eBreedingEventType.Birth)
                        {
                            calfDate = ((DateTime)animalsView[i]["DoneDate"]).ToShortDateString();
                        }
                        else if (eventType == eBreedingEventType.Scan)     //Last Scan = Confirmed Scan
                        {
                            // A done scan always overwrites ScanDate and sets scanFound. For
                            // example, rows [Done scan on date A, Due scan on date B] give
                            // ScanDate = A, because the due scan is then skipped. With [Due scan
                            // B, Done scan A], the done scan replaces "Due-B" with A.
                            scanFound = true;
                            scanDate = ((DateTime)animalsView[i]["DoneDate"]).ToShortDateString();
                            scanNoText = animalsView[i]["NumInUtero"].ToString().Trim();
                        }
                        else if (eventType == eBreedingEventType.AIService || eventType == eBreedingEventType.BullService)
                        {
                            serveDate = ((DateTime)animalsView[i]["DoneDate"]).ToShortDateString();
                        }
                    }
                }

                // This row is the animal's last when it is the final row or when the next row has
                // a different ID. The || short-circuit stops the read of i + 1 from running past
                // the end of the view.
                if ((i + 1 == animalsView.Count) || ((long)animalsView[i + 1]["InternalAnimalID"] != currentID))
                {
                    //need to add a new row to the results table
                    DataRow newRow = resultData.NewRow();
                    // Animal columns repeat on every joined row, so reading them from the group's
                    // last row gives the same values as any other row.
                    newRow["InternalAnimalID"] = currentID;
                    string breed = animalsView[i]["Breed"].ToString();
                    // Breed and SheepCategory IDs are stored as strings and turned into names
                    // through the list chosen earlier. For non-sheep herds, ClassText stays
                    // DBNull.
                    if (sheepHerd)
                    {
                        string category = animalsView[i]["SheepCategory"].ToString();
                        newRow["BreedText"] = sheepBreedsList.GetName(breed);
                        newRow["ClassText"] = categoriesList.GetName(category);
                    }
                    else
                    {
                        newRow["BreedText"] = breedsList.GetName(breed);
                    }
                    // These direct casts expect ElectronicID, Sex, DateOfBirth and JoinDate to be
                    // non-null on every animal row. SexText is the eAnimalSex member name.
                    newRow["ElectronicID"] = (long)(animalsView[i]["ElectronicID"]);
                    newRow["FreezeBrand"] = animalsView[i]["FreezeBrand"];
                    newRow["OldNationalID"] = animalsView[i]["OldNationalID"];
                    newRow["NationalID"] = animalsView[i]["NationalID"];
                    newRow["PurchasedFrom"] = animalsView[i]["PurchasedFrom"];
                    newRow["Breed"] = animalsView[i]["Breed"];
                    newRow["IsCross"] = animalsView[i]["IsCross"];
                    newRow["Sex"] = animalsView[i]["Sex"];
                    newRow["SheepCategory"] = animalsView[i]["SheepCategory"];
                    newRow["Group"] = animalsView[i]["Group"];
                    eAnimalSex sex = (eAnimalSex)animalsView[i]["Sex"];
                    newRow["SexText"] = sex.ToString();
                    DateTime birthDate = (DateTime)animalsView[i]["DateOfBirth"];
                    newRow["DateOfBirthText"] = birthDate.ToShortDateString();
                    DateTime joinDate = (DateTime)animalsView[i]["JoinDate"];
                    newRow["JoinDateText"] = joinDate.ToShortDateString();
                    // These write the values accumulated over the whole group. An animal whose
                    // only done scan had no NumInUtero gets an empty ScanNo.
                    newRow["CalfDate"] = calfDate;
                    newRow["ServeDate"] = serveDate;
                    newRow["ScanDate"] = scanDate;
                    newRow["ScanNo"] = scanNoText;
                    newRow["DueCalfDate"] = expectedCalfDate;
                    resultData.Rows.Add(newRow);

                    //end of this animal's information, so need to reset flags and move to the next animal
                    scanFound = false;
                    // The reset must happen after the row is added. Otherwise the next animal
                    // would inherit this animal's dates, and the guards on due births and scans
                    // would block its own values.
                    expectingBirth = false;
                    expectedCalfDate = "";
                    scanDate = "";
                    calfDate = "";
                    scanNoText = "";
                    serveDate = "";
                }
            }

            // If the query returns no rows, the loop never runs and the table has its columns but
            // no rows.
            return resultData;
        }

        /// <summary>
        /// returns all breeding animals in the herd according to the list of cattle breeding animals that has all details filled out
        /// </summary>
        public DataTable CattleFastListAnimalsWithBreedingDetails()
        {
            // Same as calling the bool overload with pInsemsOnly false.
            return CattleFastListAnimalsWithBreedingDetails(false);
        }

        /// <summary>
        /// returns all breeding animals in the herd according to the list of cattle breeding animals that has all details filled out
        /// </summary>
        public DataTable CattleFastListAnimalsWithBreedingMilkDetails(bool pInsemsOnly)
        {  
            // Unlike the sheep/goat filter, this one has no UsedForBreeding or category condition.
            // It keeps every non-superceded, current animal, and drops lifecycle rows of Type 6
            // while still keeping animals that have no lifecycle row (Type Is Null).
            string whereString = " AND Animal.Superceded = '" + 0 + "' AND Animal.State = '" + (int)AnimalManager.Animal.eStates.Current + "' AND ( LifecycleRecord.Type <> 6 OR LifecycleRecord.Type Is Null)";

            DatabaseInteraction.DataAccess data = new DatabaseInteraction.DataAccess("60");
            // Joins Animal, LifeCycleRecord and BreedingEvent as in the herd-only overload, plus
            // MilkRecordsStaticView on InternalAnimalID. Its column list matches that overload's
            // except for the two lactation view columns.
            data.LoadTripleAllOuterJoinDatabaseTableSpecificColumns("InternalAnimalID", "LifecycleEventID", "InternalAnimalID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord",
                "BreedingEvent", "MilkRecordsStaticView", whereString,
                new string[] { "Animal.BreedingState", "Animal.FreezeBrand", "BreedingEvent.EarTagBullPresent", "Animal.InternalAnimalID", "Animal.SireName", "Animal.SireStockID", 
                "Animal.UsedForBreeding", "Animal.NationalID", "Animal.DateOfBirth", "Animal.JoinDate", "Animal.ElectronicID", "Animal.NFCID", "Animal.DamNationalID", "Animal.PurchasedFrom",
                "LifecycleRecord.Type", "LifecycleRecord.State", "BreedingEvent.EventType", "LifecycleRecord.DoneDate", "LifecycleRecord.DueDate", "BreedingEvent.PregnancyResult",
                "BreedingEvent.BreedingStage", "BreedingEvent.FertilityDiagnosis", "BreedingEvent.FertilityTreatment", "BreedingEvent.AfterBirthDelivered", "BreedingEvent.SireStockID", "BreedingEvent.NameOfService",
                "BreedingEvent.WeeksPregnant", "BreedingEvent.NameBullPresent", "BreedingEvent.BirthDifficulty", "LifecycleRecord.Notes", "BreedingEvent.LifecycleEventID", "Animal.Sex", 
                "Animal.Breed", "Animal.CompositeBreedString", "Animal.[Group]", "Animal.Name", "BreedingEvent.DaysPregnant", "BreedingEvent.HeatCode", "BreedingEvent.BreedCode", "LifecycleRecord.NoteType", 
                "BreedingEvent.OvarianState", "BreedingEvent.UterianCondition", "BreedingEvent.UterineGrade", "BreedingEvent.DoNotBreedReason", "BreedingEvent.NumInUtero", "Animal.CurrentBreedingStage",
                "Animal.InternalHerdID", "MilkRecordsStaticView.MobileCurrentLactView", "MilkRecordsStaticView.MobilePreviousLactView", "Animal.SireNationalID"
                });
            // The loaded table and pInsemsOnly go to the DataTable overload, which produces the
            // result.
            return CattleFastListAnimalsWithBreedingDetails(pInsemsOnly, data.ds.Tables[0]);
        }

        /// <summary>
        /// returns all breeding animals in the herd according to the list of cattle breeding animals that has all details filled out
        /// </summary>
        public DataTable CattleFastListAnimalsWithBreedingDetails(bool pInsemsOnly)
        {
            // This uses the same filter as the milk variant, so both herd-scoped cattle lists
            // include the same animals and lifecycle rows.
            string whereString = " AND Animal.Superceded = '" + 0 + "' AND Animal.State = '" + (int)AnimalManager.Animal.eStates.Current + "' AND ( LifecycleRecord.Type <> 6 OR LifecycleRecord.Type Is Null)";

            DatabaseInteraction.DataAccess data = new DatabaseInteraction.DataAccess("60");
            // The loader is keyed on this herd's internalHerdID. The column list has no
            // MilkRecordsStaticView columns, so the table passed on lacks MobileCurrentLactView
            // and MobilePreviousLactView.
            data.LoadDoubleOuterJoinDatabaseTableSpecificColumns("InternalAnimalID", "LifecycleEventID", "InternalHerdID", internalHerdID, "Animal", "LifeCycleRecord",
                "BreedingEvent", whereString, 
                new string[] { "Animal.BreedingState", "Animal.FreezeBrand", "BreedingEvent.EarTagBullPresent", "Animal.InternalAnimalID", "Animal.SireName", "Animal.SireStockID", 
                "Animal.UsedForBreeding", "Animal.NationalID", "Animal.DateOfBirth", "Animal.JoinDate", "Animal.ElectronicID", "Animal.NFCID", "Animal.DamNationalID", "Animal.PurchasedFrom",
                "LifecycleRecord.Type", "LifecycleRecord.State", "BreedingEvent.EventType", "LifecycleRecord.DoneDate", "LifecycleRecord.DueDate", "BreedingEvent.PregnancyResult",
                "BreedingEvent.BreedingStage", "BreedingEvent.FertilityDiagnosis", "BreedingEvent.FertilityTreatment", "BreedingEvent.AfterBirthDelivered", "BreedingEvent.SireStockID", "BreedingEvent.NameOfService",
                "BreedingEvent.WeeksPregnant", "BreedingEvent.NameBullPresent", "BreedingEvent.BirthDifficulty", "LifecycleRecord.Notes", "BreedingEvent.LifecycleEventID", "Animal.Sex", 
                "Animal.Breed", "Animal.CompositeBreedString", "Animal.[Group]", "Animal.Name", "BreedingEvent.DaysPregnant", "BreedingEvent.HeatCode", "BreedingEvent.BreedCode", "LifecycleRecord.NoteType", 
                "BreedingEvent.OvarianState", "BreedingEvent.UterianCondition", "BreedingEvent.UterineGrade", "BreedingEvent.DoNotBreedReason", "BreedingEvent.NumInUtero", "Animal.CurrentBreedingStage",
                "Animal.InternalHerdID", "Animal.SireNationalID"
                });
            // Same hand-off as the milk variant, but with the table from the three-table load.
            return CattleFastListAnimalsWithBreedingDetails(pInsemsOnly, data.ds.Tables[0]);
        }

        /// <summary>
        /// returns all breeding animals in the herd according to the list of cattle breeding animals that has all details filled out
        /// </summary>
        public DataTable CattleFastListAnimalsWithBreedingDetails(bool pInsemsOnly, long pEnterpriseID)
        {
            // The filter text is the same as in the herd-scoped overloads. What changes is the
            // loader, which selects by enterprise instead of by internalHerdID.
            string whereString = " AND Animal.Superceded = '" + 0 + "' AND Animal.State = '" + (int)AnimalManager.Animal.eStates.Current + "' AND ( LifecycleRecord.Type <> 6 OR LifecycleRecord.Type Is Null)";

            DatabaseInteraction.DataAccess data = new DatabaseInteraction.DataAccess("60");
            // Rows are selected by pEnterpriseID matched against
            // ConsultantMapper.ConsultantEnterpriseID, and ConsultantMapper, Animal, Herd,
            // BreedingEvent, LifeCycleRecord and MilkRecordsStaticView are joined. The result can
            // therefore span several herds. The column list is the same as the milk variant's,
            // including Animal.InternalHerdID.
            data.LoadSextetOuterJoinDatabaseTableSpecificColumns("InternalHerdID", "EnterpriseID", "LifecycleEventID", "InternalAnimalID", "InternalAnimalID", "ConsultantMapper.ConsultantEnterpriseID", pEnterpriseID,
                "ConsultantMapper", "Animal", "Herd",
                "BreedingEvent", "LifeCycleRecord", "MilkRecordsStaticView", whereString,
                new string[] { "Animal.BreedingState", "Animal.FreezeBrand", "BreedingEvent.EarTagBullPresent", "Animal.InternalAnimalID", "Animal.SireName", "Animal.SireStockID", 
                "Animal.UsedForBreeding", "Animal.NationalID", "Animal.DateOfBirth", "Animal.JoinDate", "Animal.ElectronicID", "Animal.NFCID", "Animal.DamNationalID", "Animal.PurchasedFrom",
                "LifecycleRecord.Type", "LifecycleRecord.State", "BreedingEvent.EventType", "LifecycleRecord.DoneDate", "LifecycleRecord.DueDate", "BreedingEvent.PregnancyResult",
                "BreedingEvent.BreedingStage", "BreedingEvent.FertilityDiagnosis", "BreedingEvent.FertilityTreatment", "BreedingEvent.AfterBirthDelivered", "BreedingEvent.SireStockID", "BreedingEvent.NameOfService",
                "BreedingEvent.WeeksPregnant", "BreedingEvent.NameBullPresent", "BreedingEvent.BirthDifficulty", "LifecycleRecord.Notes", "BreedingEvent.LifecycleEventID", "Animal.Sex", 
                "Animal.Breed", "Animal.CompositeBreedString", "Animal.[Group]", "Animal.Name", "BreedingEvent.DaysPregnant", "BreedingEvent.HeatCode", "BreedingEvent.BreedCode", "LifecycleRecord.NoteType",
                "BreedingEvent.OvarianState", "BreedingEvent.UterianCondition", "BreedingEvent.UterineGrade", "BreedingEvent.DoNotBreedReason", "BreedingEvent.NumInUtero", "Animal.CurrentBreedingStage",
                "Animal.InternalHerdID", "MilkRecordsStaticView.MobileCurrentLactView", "MilkRecordsStaticView.MobilePreviousLactView", "Animal.SireNationalID"
                });
            // The enterprise-wide table goes to the same DataTable overload as the herd-scoped
            // variants.
            return CattleFastListAnimalsWithBreedingDetails(pInsemsOnly, data.ds.Tables[0]);
        }
    }
}
