/*
 * Turns one herd's slaughter records into queued database changes and then writes them.
 * BuildBeefEvents walks parallel lists, one index per animal. For each animal it splits the
 * carcass grade string into a tooth part and a quality part. It derives a live weight, a
 * dead-to-live weight percentage and a price per live weight, then queues carcass records, kill
 * weigh and price events, and move-off updates in private lists. Nothing reaches the database
 * until WriteToDatabase replays those lists against a supplied DataAccess, so a build call must
 * come first.
 */
using System;
using System.Collections;
using Utilities;
using DatabaseInteraction;
using LifecycleManager;
namespace AnimalManager
{
    /// <summary>
    /// Holds one herd's queued changes between BuildBeefEvents and WriteToDatabase; the lists grow
    /// with each build call and writing does not empty them.
    /// </summary>
    public class KillInfo
    {
        /// <summary>
        /// Herd used to check that each animal ID was ever in it before any records for that animal
        /// are queued.
        /// </summary>
        private Int64 internalHerdID;
        /// <summary>
        /// Carcass and event records are split by whether the loaded record already exists, so
        /// existing rows are updated and the rest inserted.
        /// </summary>
        private ArrayList carcassToUpdateList  = new ArrayList();
        private ArrayList carcassToAddList = new ArrayList();
        private ArrayList beefEventToUpdateList = new ArrayList();
        private ArrayList  beefEventToAddList = new ArrayList();
        /// <summary>
        /// Animals to mark as moved off; updateBCMSList holds the matching flag at the same index,
        /// so the two lists must stay the same length.
        /// </summary>
        private ArrayList updateAnimalList = new ArrayList();
        private ArrayList updateBCMSList = new ArrayList();
        /// <summary>
        /// Gets one line per animal ID that was never in the herd; no records are queued for such
        /// an animal.
        /// </summary>
        private string ErrorMessage ="";
        public KillInfo(Int64 pInternalHerdID)
        {
            internalHerdID = pInternalHerdID;
        }
        /// <summary>
        /// Overload for callers without live weights: supplies one empty string per animal, so the
        /// main overload estimates each live weight from the dead weight.
        /// </summary>
        public void BuildBeefEvents(System.Collections.ArrayList pAnimalIDs, System.Collections.ArrayList pDeadWeights, System.Collections.ArrayList pPrices
            , System.Collections.ArrayList pCarcassStrings, System.Collections.ArrayList pKillDates, System.Collections.ArrayList pUpdateBCMS, string pMovedTo)
        {
            ArrayList liveWeights = new ArrayList();
            for (int i = 0; i < pAnimalIDs.Count; i++)
            {
                liveWeights.Add("");
            }
            BuildBeefEvents(pAnimalIDs, pDeadWeights, liveWeights, pPrices, pCarcassStrings, pKillDates, pUpdateBCMS, pMovedTo);
        }
        /// <summary>
        /// Element i of every list belongs to the same animal. Dead weight and kill date must
        /// parse, while a blank live weight or price counts as zero.
        /// </summary>
        public void BuildBeefEvents(System.Collections.ArrayList pAnimalIDs, System.Collections.ArrayList pDeadWeights, ArrayList pLiveWeights, System.Collections.ArrayList pPrices
            , System.Collections.ArrayList pCarcassStrings, System.Collections.ArrayList pKillDates, System.Collections.ArrayList pUpdateBCMS, string pMovedTo)
        {
            // A length mismatch is only logged and the loop still indexes every list up to
            // pAnimalIDs.Count; pLiveWeights, pKillDates and pUpdateBCMS are not compared at all.
            if (pAnimalIDs.Count != pDeadWeights.Count || pAnimalIDs.Count != pPrices.Count || pAnimalIDs.Count != pCarcassStrings.Count)
            {
                new ErrorLog(new Exception(), "Bad nos in array");
            }
            for (int i = 0; i < pAnimalIDs.Count; i++)
            {
                string toothString;
                string qualityString;
                string carcassString = pCarcassStrings[i].ToString();
                string animalID = pAnimalIDs[i].ToString();
                double deadWeight = double.Parse(pDeadWeights[i].ToString());
                double liveWeight = 0;
                // A blank live weight stays zero, which later triggers the estimate from dead
                // weight.
                if (pLiveWeights[i].ToString().Trim() != "")
                {
                    liveWeight = double.Parse(pLiveWeights[i].ToString());
                }
                double price = 0;
                if (pPrices[i].ToString().Trim() != "")
                {
                    price = double.Parse(pPrices[i].ToString());
                }
                DateTime killDate = DateTime.Parse(pKillDates[i].ToString());
                int toothStart =0;
                // The position of the first sign picks the split. "A+4L" has '+' at index 1,
                // giving tooth "APlus" and quality "4L". "-A3" has '-' at index 0, giving "AMinus"
                // and "3". With no sign in the first two places, as in "A4-", the tooth is the
                // single character "A" and the quality is "4-".
                if (carcassString.IndexOf("-") == 0)
                {
                    toothString = carcassString.Substring(1, 1) + "Minus";
                    toothStart = 2;
                }
                else if (carcassString.IndexOf("-") == 1)
                {
                    toothString = carcassString.Substring(0, 1) + "Minus";
                    toothStart = 2;
                }
                else if (carcassString.IndexOf("+") == 1)
                {
                    toothString = carcassString.Substring(0, 1) + "Plus";
                    toothStart = 2;
                }
                else if (carcassString.IndexOf("=") == 1)
                {
                    toothString = carcassString.Substring(0, 1);
                    toothStart = 2;
                }
                else
                {
                    toothString = carcassString.Substring(0, 1);
                    toothStart = 1;
                }
                qualityString = carcassString.Substring(toothStart);
                // A digit with L or '-' maps to the low word form, with H or '+' to the high form,
                // and a bare digit or '=' to the plain word, so "4-" becomes "FourL"; any other
                // text passes on unchanged.
                if (qualityString == "4L" || qualityString == "4-")
                {
                    qualityString = "FourL";
                }
                else if (qualityString == "5L" || qualityString == "5-")
                {
                    qualityString = "FiveL";
                }
                else if (qualityString == "3L" || qualityString == "3-")
                {
                    qualityString = "ThreeL";
                }
                else if (qualityString == "4H" || qualityString == "4+")
                {
                    qualityString = "FourH";
                }
                else if (qualityString == "1L" || qualityString == "1-")
                {
                    qualityString = "OneL";
                }
                else if (qualityString == "1H" || qualityString == "1+")
                {
                    qualityString = "OneH";
                }
                else if (qualityString == "2L" || qualityString == "2-")
                {
                    qualityString = "TwoL";
                }
                else if (qualityString == "2H" || qualityString == "2+")
                {
                    qualityString = "TwoH";
                }
                else if (qualityString == "3H" || qualityString == "3+")
                {
                    qualityString = "ThreeH";
                }
                else if (qualityString == "5H" || qualityString == "5+")
                {
                    qualityString = "FiveH";
                }
                else if (qualityString == "5" || qualityString == "5=")
                {
                    qualityString = "Five";
                }
                else if (qualityString == "4" || qualityString == "4=")
                {
                    qualityString = "Four";
                }
                else if (qualityString == "3" || qualityString == "3=")
                {
                    qualityString = "Three";
                }
                else if (qualityString == "2" || qualityString == "2=")
                {
                    qualityString = "Two";
                }
                else if (qualityString == "1" || qualityString == "1=")
                {
                    qualityString = "One";
                }
                // Zero means the animal was never in this herd, so it gets no carcass, events or
                // move-off.
                long animalInternalID = Animal.CheckGetInternalIDEverInHerd(animalID, internalHerdID);
                if (animalInternalID == 0)
                {
                    ErrorMessage += String.Format("Animal {0} never in herd\n", animalID);
                }
                else
                {
                    Animal tempAnimal = new Animal(animalInternalID);
                    tempAnimal.LoadFromDatabase();

                    // Only animals still recorded as alive and given a destination are queued to
                    // move off; their state, buyer and movement date are set here but saved only
                    // in WriteToDatabase.
                    if (tempAnimal.State == (int)Animal.eLifecycleStatusType.Alive) //check that it still shows as alive, if so the outside vendor has it
                    {
                        if (pMovedTo != "")
                        {
                            tempAnimal.State = (int)Animal.eLifecycleStatusType.Behold;
                            tempAnimal.MarketPersonBought = pMovedTo;
                            tempAnimal.DateOfMovement = killDate;
                            updateAnimalList.Add(tempAnimal); 
                            // Added at the same index as the animal just queued, so
                            // WriteToDatabase can pair them.
                            updateBCMSList.Add(pUpdateBCMS[i]);
                        }
                    }
                    
                        // The carcass and event steps below run for every animal found in the
                        // herd, whatever its state.
                        string weightingMethod = "";

                        // Estimates live weight from dead weight: 300 dead gives 546 with factor
                        // 1.82, or 555 with 1.85 when Sex equals the Adult value.
                        if (liveWeight == 0)
                        {
                            int animalSex = tempAnimal.Sex;
                            double multiplyFactor = 1.82;
                            if (animalSex == (int)AnimalManager.Animal.eChildAdultType.Adult)
                            {
                                multiplyFactor = 1.85;
                            }
                            liveWeight = deadWeight * multiplyFactor;
                        }

                        // Dead weight as a percentage of live weight, stored as text: 300 over 546
                        // gives about 54.9.
                        weightingMethod = ((deadWeight ) * 100 / liveWeight).ToString();

                        double revenueDollars = 0;
                        if (price > 0)
                        {
                            // Price per 100 units of live weight: a price of 1000 on 546 gives
                            // about 183.2.
                            revenueDollars = (price * 100) / liveWeight;
                        }
                        CarcassInfo newCarcass = new CarcassInfo(animalInternalID);
                        newCarcass.LoadFromDatabase();
                        // A failure in SetValues is logged with the carcass string, and the
                        // carcass is still queued below.
                        try
                        {
                            newCarcass.SetValues(toothString.ToString(), qualityString.ToString(), revenueDollars.ToString(), liveWeight.ToString(), weightingMethod);
                        }
                        catch (Exception x)
                        {
                            new ErrorLog(x, carcassString);
                        }
                        if (newCarcass.Exists)
                        {
                            carcassToUpdateList.Add(newCarcass);
                        }
                        else
                        {
                            carcassToAddList.Add(newCarcass);
                        }
                        // Looks up a weigh event for this animal on the kill date; if one exists
                        // only its weight is replaced, otherwise a new event noted as the kill
                        // weight is queued.
                        BeefEvent killWeighEvent = new BeefEvent(animalInternalID, killDate, LifecycleManager.eBeefEventType.Weigh);
                        if (killWeighEvent.Exists)
                        {
                            killWeighEvent.Weight = liveWeight;
                            beefEventToUpdateList.Add(killWeighEvent);
                        }
                        else
                        {
                            killWeighEvent = new BeefEvent(LifecycleManager.eBeefEventType.Weigh, liveWeight.ToString(), killDate.ToShortDateString(), "", "Kill weight", animalInternalID);
                            beefEventToAddList.Add(killWeighEvent);
                        }
                        // The price event follows the same update-or-add pattern, but only when a
                        // positive price was given.
                        if (price > 0)
                        {
                            BeefEvent killPriceEvent = new BeefEvent(animalInternalID, killDate, LifecycleManager.eBeefEventType.Price);
                            if (killPriceEvent.Exists)
                            {
                                killPriceEvent.Price = price;
                                beefEventToUpdateList.Add(killPriceEvent);
                            }
                            else
                            {
                                killPriceEvent = new BeefEvent(LifecycleManager.eBeefEventType.Price, price.ToString(), killDate.ToShortDateString(), "", "Kill Price", animalInternalID);
                                beefEventToAddList.Add(killPriceEvent);
                            }
                        }
                   
                }
            }
        }
        /// <summary>
        /// Applies the queued changes in a fixed order through the same DataAccess: carcass
        /// updates, carcass inserts, event updates, event inserts, then move-offs. Each animal is
        /// paired with the BCMS flag at its index. The lists are not cleared, so a second call
        /// repeats the same writes.
        /// </summary>
        public void WriteToDatabase(DataAccess pDa)
        {
            for (int j = 0; j < carcassToUpdateList.Count; j++)
            {
                ((CarcassInfo)carcassToUpdateList[j]).UpdateDatabaseTransaction(pDa);
            }
            for (int k = 0; k < carcassToAddList.Count; k++)
            {
                ((CarcassInfo)carcassToAddList[k]).AddToDatabaseTransaction(pDa);
            }
            for (int c = 0; c < beefEventToUpdateList.Count; c++)
            {
                ((BeefEvent)beefEventToUpdateList[c]).UpdateDatabaseTransaction(pDa);
            }
            for (int l = 0; l < beefEventToAddList.Count; l++)
            {
                ((BeefEvent)beefEventToAddList[l]).AddToDatabaseTransaction(pDa);
            }
            for (int l = 0; l < updateAnimalList.Count; l++)
            {
                ((Animal)updateAnimalList[l]).ConfirmMoveOff(pDa, (bool)updateBCMSList[l]);
            }
        }
    }
}
