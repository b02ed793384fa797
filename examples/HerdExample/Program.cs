/*
 * Builds a small sample herd in the database and prints what the library reports back about it. It
 * creates a business and one herd, adds two cows, and records an AI service on one cow and a
 * calving on the other, both dated forty days ago. It then lists the herd and asks the library for
 * its breeding action lists. Every record depends on the IDs of the records made before it, so the
 * order of the steps matters.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Threading;
using AnimalManager;
using EnterpriseManager;
using LifecycleManager;

namespace HerdExample
{
    /// <summary>
    /// The library's example: a business and its herd, two cows, a service and a calving, then the herd list and the
    /// breeding action list the library gives back.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Returns today moved by pDays as a day/month/year string; for example, day(-40) gives the
        /// date forty days ago.
        /// </summary>
        static string day(int pDays)
        {
            return DateTime.Today.AddDays(pDays).ToString("dd/MM/yyyy");
        }

        static void Main(string[] args)
        {
            // Set first because the "/" in the format string is the culture's date separator, so
            // day() writes slashes under en-GB.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");

            Enterprise business = new Enterprise();
            business.SetQuickValues("Example Farm", "3 Hill", "", "Enniskillen", "BT74 1AA", "028 2222", 0, "HerdManager");
            business.AddToDatabase();
            // The herd is tied to business.EnterpriseID, so it can only be added after the
            // business has been saved.
            long herdID = new FarmEnterprise(business.EnterpriseID).AddHerd("UK 123456", "Dairy", false, "4", "u", "p", eGovRegType.APHIS, false, "");

            // Each animal is saved before any event is recorded, because the events use its
            // InternalAnimalID.
            Animal daisy = new Animal("101", herdID);
            daisy.AddToDatabase();
            Animal bella = new Animal("102", herdID);
            bella.AddToDatabase();

            BreedingEvent service = new BreedingEvent(eBreedingEventType.AIService);
            service.AddAIServiceEvent(daisy.InternalAnimalID, day(-40), "", "", "Bull X", "AI tech", true);
            service.AddToDatabase();

            // Registers the calf's tag as a free tag before the birth event below uses that same
            // tag number.
            new TagList(herdID).AddFreeTagList(new ArrayList { "UK 123456 700022" }, true);
            BreedingEvent calving = new BreedingEvent(eBreedingEventType.Birth);
            calving.AddBirthEvent(bella.InternalAnimalID, "UK 123456 700022", "Female", "Black and White", "Holstein", day(-40), "Left", "Bella's calf",
                "herdsman", "NoAssistance", "Yes", "", "", "Bull X", "UK 999 1", "Straw", true, false, false, false, false, "", "",
                0, "", "", 0, false, "", 2, 1, false, 3);
            calving.AddToDatabase();

            Console.WriteLine("Herd list of Example Farm:");
            foreach (DataRow row in new Herd(herdID).ListHerd().Tables[0].Rows)
            {
                // Sex is stored as a number and cast to eAnimalSex so its name is printed, and
                // trimming removes padding from the stored text.
                Console.WriteLine("  " + row["NationalID"].ToString().Trim() + "  " + row["FreezeBrand"].ToString().Trim() + "  " + (eAnimalSex)Convert.ToInt32(row["Sex"]) + "  born " + ((DateTime)row["DateOfBirth"]).ToString("dd/MM/yyyy"));
            }

            ArrayList ready, repeat, sixty, fortyTwo, more, missed, inVwp, scannable, negative, dry, calf;
            // The lists are built for the whole enterprise, not just this herd, with today as the
            // reference date.
            new BreedingEventList().BuildBreedMgmtLists(business.EnterpriseID, out ready, out repeat, out sixty, out fortyTwo, out more, out missed,
                out inVwp, out scannable, out negative, out dry, out calf, 7, DateTime.Today);
            Console.WriteLine("Breeding action list:");
            Console.WriteLine("  ready for service: " + string.Join(", ", ready.ToArray()));
            Console.WriteLine("  repeat: " + string.Join(", ", repeat.ToArray()));
            Console.WriteLine("  not seen bulling in 42 days: " + string.Join(", ", fortyTwo.ToArray()));
            Console.WriteLine("  to scan: " + string.Join(", ", scannable.ToArray()));
            Console.WriteLine("  in the voluntary waiting period: " + string.Join(", ", inVwp.ToArray()));
            Console.WriteLine("  to dry off: " + string.Join(", ", dry.ToArray()));
            Console.WriteLine("  due to calve: " + string.Join(", ", calf.ToArray()));
        }
    }
}
