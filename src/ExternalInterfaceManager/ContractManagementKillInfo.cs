/*
 * Reads a comma-separated kill sheet, with one carcass per line after a header line, and turns
 * each line into pending carcass, liveweight, price and move-off changes for animals in the
 * enterprise's managed herds. Each line is matched to a herd through the consultant's in-use herd
 * list and to an animal by its plant number. Its grade and fat-class codes are rewritten into
 * word-style names, and a liveweight is found or estimated from the carcass weight. Changes are
 * only gathered in lists while lines are read, then written in one database transaction after the
 * loop, so an early false return or a parse exception writes nothing. A text log of each animal's
 * outcome and a final summary are built up in pDebug.
 */
using System;
using System.Linq;
using System.Data;
using Utilities;
using AdminManager;
using System.Collections;
using AnimalManager;
using LifecycleManager;
using DatabaseInteraction;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Imports kill results for the enterprise whose ID is given at construction.
    /// </summary>
    public class ContractManagementKillInfo
    {
        /// <summary>
        /// Enterprise whose in-use herds limit which herd numbers the upload may name; it also
        /// appears in the closing summary.
        /// </summary>
        private Int64 enterpriseID;

        public ContractManagementKillInfo(Int64 pEnterpriseID)
        {
            enterpriseID = pEnterpriseID;
        }

        /// <summary>
        /// Returns false, with nothing written, as soon as a line names a herd outside the managed
        /// herds; otherwise returns true after committing all queued changes. Non-empty pMovedTo
        /// marks still-alive animals as moved off to that buyer on their kill date. Expected
        /// columns are 0 kill date, 1 herd number, 2 plant number, 3 prior weight, 4 carcass
        /// weight, 5 dental, 6 grade, 7 fat class, and an optional 8 sale price.
        /// </summary>
        public bool ParseCarcassUploadString(string inputString, out string pDebug, string pMovedTo)
        {
            // Each list below holds pending work that is applied only after every line is parsed,
            // in the fixed order of the transaction block at the end.
            ArrayList UpdatedAnimals = new ArrayList();
            ArrayList SkippedMasterResults = new ArrayList();
            ArrayList CarcassUpdates = new ArrayList();
            ArrayList CarcassAdds = new ArrayList();
            ArrayList BeefEventUpdates = new ArrayList();
            ArrayList PriceAdds = new ArrayList();
            ArrayList BeefEventDeletes = new ArrayList();
            int priceUpdateCount = 0;
            int priceAddCount = 0;
            ArrayList UploadUnknownKPIs = new ArrayList();
            ArrayList MoveOffList = new ArrayList();

            pDebug = "";
            char[] newLineChar = new char[1] { '\n' };
            // Trimming first drops a trailing newline so it does not yield an empty last record;
            // any carriage returns stay on each record and are removed later by the per-field Trim
            // calls.
            string[] records = inputString.Trim().Split(newLineChar);

            Consultant c = new Consultant(enterpriseID);
            // Loaded once and refiltered per line by herd number, so each line costs no extra herd
            // query.
            DataView myHerds = new DataView(c.ListInUseHerds());

            int lineNo = 0;

            // Set per matched animal from its own herd's type and used only by the liveweight
            // estimate below.
            bool sheepFlag = false;
            foreach (string record in records)
            {
                lineNo++;
                // skip headers
                if (lineNo != 1)
                {
                    char[] firstSplitChar = new char[1] { ',' };
                    // Fields 1 and 2 are read before the blank-date check, so every non-header
                    // line, even a blank-date one, needs at least three comma-separated fields.
                    string[] fields = record.Split(firstSplitChar);
                    string herdNoKill = fields[1].Trim();
                    string plantNo = fields[2].Trim().Replace(" ", "");
                    // Lines with an empty kill date are skipped without a log entry.
                    if (fields[0].Trim() != "")
                    {

                        // DateTime.Parse and Double.Parse throw on malformed text, which aborts
                        // the whole upload before anything is written.
                        DateTime killDate = DateTime.Parse(fields[0].Trim());

                        // Sale price is optional: a ninth column sets it, and 0 means no price
                        // event is queued and the dress percent stays 0.
                        double salePrice = 0;
                        if (fields.Length > 8)
                        {
                            salePrice = Double.Parse(fields[8].Trim());
                        }

                        double carcaseWgt = Double.Parse(fields[4].Trim());

                        double priorWeight = 0;
                        if (fields[3].Trim() != "")
                        {
                            priorWeight = Double.Parse(fields[3].Trim());
                        }
                        string gradeAsCondition = fields[6].Trim();
                        string dentalAsCondition = fields[5].Trim();
                        // Normalises grade signs: "-R" has the sign at index 0 and "R-" at index
                        // 1, both giving "RMinus", and "R+" gives "RPlus"; only the first
                        // character is kept before the suffix.
                        if (gradeAsCondition.IndexOf("-") == 0)
                        {
                            gradeAsCondition = gradeAsCondition.Substring(1, 1) + "Minus";
                        }
                        else if (gradeAsCondition.IndexOf("-") == 1)
                        {
                            gradeAsCondition = gradeAsCondition.Substring(0, 1) + "Minus";
                        }
                        else if (gradeAsCondition.IndexOf("+") > 0)
                        {
                            gradeAsCondition = gradeAsCondition.Substring(0, 1) + "Plus";
                        }


                        string fatClass = fields[7].Trim();
                        // A line with no fat class is logged and skipped, and the rest of the file
                        // still continues.
                        if (fatClass == "")
                        {
                            pDebug += String.Format("Unable to get fat class for {0} lineNo {1}", plantNo, lineNo);
                            continue;
                        }

                        // Maps digit-plus-L or minus codes to "...L" names and H or plus codes to
                        // "...H", e.g. "4-" becomes "FourL"; other values pass through unchanged.
                        if (fatClass == "4L" || fatClass == "4-")
                        {
                            fatClass = "FourL";
                        }
                        else if (fatClass == "5L" || fatClass == "5-")
                        {
                            fatClass = "FiveL";
                        }
                        else if (fatClass == "4H" || fatClass == "4+")
                        {
                            fatClass = "FourH";
                        }
                        else if (fatClass == "5H" || fatClass == "5+")
                        {
                            fatClass = "FiveH";
                        }
                        else if (fatClass == "1L" || fatClass == "1-")
                        {
                            fatClass = "OneL";
                        }
                        else if (fatClass == "2L" || fatClass == "2-")
                        {
                            fatClass = "TwoL";
                        }
                        else if (fatClass == "3L" || fatClass == "3-")
                        {
                            fatClass = "ThreeL";
                        }
                        else if (fatClass == "1H" || fatClass == "1+")
                        {
                            fatClass = "OneH";
                        }
                        else if (fatClass == "2H" || fatClass == "2+")
                        {
                            fatClass = "TwoH";
                        }
                        else if (fatClass == "3H" || fatClass == "3+")
                        {
                            fatClass = "ThreeH";
                        }
                        const int ok = 1;  // issues no longer treated as skips


                        long herdID = 0;
                        // Single quotes are doubled so a herd number containing one cannot break
                        // the RowFilter expression.
                        myHerds.RowFilter = String.Format("MinistryHerdNumber = '{0}'", herdNoKill.Replace("'", "''"));
                        // Only an exact single match is accepted; zero or several matches leave
                        // herdID at 0 and end the import.
                        if (myHerds.Count == 1)
                        {
                            herdID = (long)myHerds[0]["EnterpriseID"];
                        }

                        if (herdID == 0)
                        {
                            pDebug += String.Format("Error, herd no {0} is not configured to be one of your managed herds", herdNoKill);
                            return false;
                        }

                        // A zero result means the plant number was never found in that herd; the
                        // line is logged and no changes are queued for it.
                        long animalID = AnimalManager.Animal.CheckGetInternalIDEverInHerdFromMinistryNo(plantNo, herdNoKill);

                        if (animalID == 0)
                        {
                            pDebug += String.Format("Unable to locate {0} lineNo {1}", plantNo, lineNo);
                            UploadUnknownKPIs.Add(plantNo);
                        }
                        else
                        {
                            AnimalManager.Animal animal = new AnimalManager.Animal(animalID);


                            // Reads the herd type from the herd the animal currently belongs to.
                            sheepFlag = ((AnimalManager.eAnimalType)new AnimalManager.Herd(animal.InternalHerdID).ViewHerd()["HerdType"]) == AnimalManager.eAnimalType.Sheep;

                            // check movement date
                            if (animal.State == (int)eAnimalState.Alive)
                            {
                                // Alive animals are only retired when a buyer is given; with an
                                // empty pMovedTo they keep their state and their carcass data is
                                // still recorded.
                                if (pMovedTo != "")
                                {
                                    animal.State = (int)eAnimalState.Dead;
                                    animal.MarketPersonBought = pMovedTo;
                                    animal.DateOfMovement = killDate;
                                    MoveOffList.Add(animal);
                                    pDebug += String.Format("{0} being removed from herd/movement book\n", plantNo);
                                }
                            }
                            else
                            {
                                // Allows up to three days between recorded movement and kill date.
                                // Movement on the 10th with a kill on the 12th passes and the kill
                                // date becomes the 10th; a kill on the 14th fails because the 13th
                                // is before it, and the line is skipped.
                                if (animal.DateOfMovement.Date != killDate.Date && (animal.DateOfMovement.Date.AddDays(-3) > killDate.Date || animal.DateOfMovement.Date.AddDays(3) < killDate.Date))
                                {
                                    pDebug += String.Format("Animal {0} date of movement on JaldeZo {1} is not same as kill date {2}\n", plantNo, animal.DateOfMovement.ToShortDateString(), killDate.ToShortDateString());
                                    SkippedMasterResults.Add(plantNo);
                                    continue;
                                }
                                else if (animal.DateOfMovement.Date != killDate.Date)
                                {
                                    killDate = animal.DateOfMovement;
                                }
                            }

                            // Looks for a weigh event on the kill date; one with zero weight is
                            // queued for deletion and the search moves on to earlier days.
                            BeefEvent weight = new BeefEvent(animalID, killDate, eBeefEventType.Weigh);
                            if (weight.Weight == 0)
                            {
                                BeefEventDeletes.Add(weight);
                                pDebug += String.Format("Removing dud zero weight from {0}\n", plantNo);
                            }

                            // Steps back one day at a time, to at most four days before the kill
                            // date, for an earlier weighing.
                            if (!weight.Exists || weight.Weight == 0)
                            {
                                    weight = new BeefEvent(animalID, killDate.AddDays(-1), eBeefEventType.Weigh);
                                    if (!weight.Exists)
                                    {
                                        weight = new BeefEvent(animalID, killDate.AddDays(-2), eBeefEventType.Weigh);
                                    }

                                    if (!weight.Exists)
                                    {
                                        weight = new BeefEvent(animalID, killDate.AddDays(-3), eBeefEventType.Weigh);
                                    }

                                    if (!weight.Exists)
                                    {
                                        weight = new BeefEvent(animalID, killDate.AddDays(-4),
                                                               eBeefEventType.Weigh);
                                    }

                            }

                            // An existing weighing overrides the sheet's prior weight, and the
                            // dental field is reused to carry kill-out percent, e.g. 300 kg
                            // carcass over 550 kg live gives about 54.5.
                            if (weight.Exists)
                            {
                                pDebug += String.Format("{0} Existing liveweight exists\n", plantNo);
                                priorWeight = weight.Weight;

                                dentalAsCondition = ((carcaseWgt * 100) / priorWeight).ToString();
                            }
                            // With no weight from the sheet or history, liveweight is estimated
                            // from carcass weight: a 300 kg steer gives 300 × 1.82 = 546 kg and a
                            // stored percent of about 54.9; females use 1.85 and sheep 2.2.
                            if (priorWeight == 0)
                            {
                                double myKillPercentage = 0;
                                if (sheepFlag)
                                {
                                    // animal is sheep
                                    myKillPercentage = 2.2;
                                }
                                else
                                {
                                    int animalSex = animal.Sex;
                                    myKillPercentage = 1.82;
                                    if (animalSex == (int)eAnimalSex.Female)
                                    {
                                        myKillPercentage = 1.85;
                                    }
                                }
                                priorWeight = carcaseWgt * myKillPercentage;
                                dentalAsCondition = ((1 / myKillPercentage) * 100).ToString();
                            }
                            // A new weigh event at the kill date is always queued, including when
                            // an older weighing was found, and it goes into the same list as new
                            // prices.
                            weight = new BeefEvent(eBeefEventType.Weigh, priorWeight.ToString(), killDate.ToShortDateString(), "", "Auto Download", animalID);
                            PriceAdds.Add(weight);
                            pDebug += String.Format("{0} weight to be added\n", plantNo);

                            double carcassDressPercent = 0;
                            if (salePrice > 0)
                            {
                                // Sale price as a percentage of liveweight, e.g. 1000 over 500 kg
                                // gives 200.
                                carcassDressPercent = (salePrice * 100) / priorWeight;
                            }

                            CarcassInfo carcassInfo = new CarcassInfo(animalID);
                            carcassInfo.LoadFromDatabase();

                            try
                            {
                                // Any failure in SetValues is rethrown with the line number and
                                // the derived values, so the bad row can be found.
                                carcassInfo.SetValues(gradeAsCondition.ToString(), fatClass.ToString(),
                                                      carcassDressPercent.ToString(), priorWeight.ToString(), dentalAsCondition);
                            }
                            catch (Exception e)
                            {
                                throw new Exception(lineNo + " " + priorWeight.ToString() + " " + carcassDressPercent.ToString(), e);
                            }
                            carcassInfo.IgnoreGutContent = 1;

                            // Because ok is fixed at 1, existing carcass records are queued for
                            // overwrite rather than skipped.
                            if (carcassInfo.Exists)
                            {
                                if (ok == 0)
                                {
                                    SkippedMasterResults.Add(plantNo);
                                    pDebug += String.Format("{0} already exists and wont be overwritten\n", plantNo);
                                    continue;
                                }
                                else
                                {
                                    CarcassUpdates.Add(carcassInfo);
                                    pDebug += String.Format("{0} carcass info to be updated\n", plantNo);
                                }
                            }
                            else
                            {
                                CarcassAdds.Add(carcassInfo);
                                pDebug += String.Format("{0} carcass info to be added\n", plantNo);
                            }

                            if (salePrice > 0)
                            {
                                // add price
                                BeefEvent price = new BeefEvent(animalID, killDate, eBeefEventType.Price);
                                // An existing price event on the kill date is overwritten with the
                                // new sale price instead of being added again.
                                if (price.Exists)
                                {
                                    if (ok == 0)
                                    {
                                        new Utilities.ErrorLog(new Exception(), "Unreachable unless corrupt");
                                    }
                                    else
                                    {
                                        price.Price = salePrice;
                                        BeefEventUpdates.Add(price);
                                        priceUpdateCount++;
                                        pDebug += String.Format("{0} price to be updated\n", plantNo);
                                    }
                                }
                                else
                                {
                                    price = new BeefEvent(eBeefEventType.Price, salePrice.ToString(), killDate.ToShortDateString(), "", "AutoDownload", animalID);
                                    PriceAdds.Add(price);
                                    pDebug += String.Format("{0} price to be added\n", plantNo);
                                    priceAddCount++;
                                }
                            }
                        }
                    }
                }
            }


            // All writes share one transaction and begin only after every line has been parsed
            // successfully.
            DataAccess dataAccess = new DataAccess();
            dataAccess.StartTransaction();
            for (int i = 0; i < CarcassUpdates.Count; i++)
            {
                ((CarcassInfo)CarcassUpdates[i]).UpdateDatabaseTransaction(dataAccess);
            }

            for (int i = 0; i < CarcassAdds.Count; i++)
            {
                ((CarcassInfo)CarcassAdds[i]).AddToDatabaseTransaction(dataAccess);
            }

            for (int i = 0; i < BeefEventUpdates.Count; i++)
            {
                ((BeefEvent)BeefEventUpdates[i]).UpdateDatabaseTransaction(dataAccess);
            }
            // Deletes of zero-weight events run before PriceAdds, so the zero weight on a kill
            // date is removed before the new weight for that date is added.
            for (int i = 0; i < BeefEventDeletes.Count; i++)
            {
                ((BeefEvent)BeefEventDeletes[i]).DeleteFromDatabaseTransaction(dataAccess);
            }
            for (int i = 0; i < PriceAdds.Count; i++)
            {
                ((BeefEvent)PriceAdds[i]).AddToDatabaseTransaction(dataAccess);
            }

            // Move-offs run last, after every carcass and event change for the same animals has
            // been queued into the transaction.
            for (int i = 0; i < MoveOffList.Count; i++)
            {
                ((AnimalManager.Animal)MoveOffList[i]).ConfirmMoveOff(dataAccess, false);
            }
            dataAccess.CommitTransaction();


            // Summary counts come from the queued lists and counters; skipped animals are those
            // whose movement date was out of range.
            pDebug += String.Format("\n\n{0} kills added {1} kills updated, {2} prices added, {3} prices updated, {4} animals move date did not match kill date,{6} animals moved out of herd. Details will be emailed to {4}, records uploaded by {5}",
                            CarcassAdds.Count, CarcassUpdates.Count, priceAddCount, priceUpdateCount, SkippedMasterResults.Count, enterpriseID, MoveOffList.Count);
            return true;
        }
    }
}
