/*
 * Moves data between the herd database and a directory of text files, in one of two modes chosen
 * by the first argument. Export mode lists the herds and collects each herd's insemination events
 * over the last few days. It writes one comma-separated line per event into a dated file. Import
 * mode reads every other .txt file in the same directory and skips its header. It builds a bull
 * object for each data line, adds the queued bulls in one database transaction, and then archives
 * the file. Any other argument only prints a message.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections;
using System.Data;
using DatabaseInteraction;
using ExternalInterfaceManager;

/// <summary>
/// Summary description for SyncWithCogentNavision
/// </summary>
class SyncWithCogentNavision
{
    private const string COG_NAV_DIR = "C:/inetpub/navision/";
    private const string VERSION = "1.0";
    

    public static void Main(string[] args)
    {
           ArrayList cogentBulls = new ArrayList();
           // args[0] must be present; with no arguments, indexing throws.
           string dir = args[0];

           // With en-GB, the short "d" pattern below formats each event date as day/month/year.
           System.IFormatProvider iProv = new System.Globalization.CultureInfo("en-GB", true);
           // Task to Allow JaldeZo Data to be sent to Navision
           if (dir == "JaldeZoNavision")
           {
                  // get all cogent herds
               int daysToGo = 1;
               // The optional second argument sets how many days back to look, with a default of
               // 1; int.Parse throws on non-numeric text.
               if (args.Length > 1)
               {
                   daysToGo = int.Parse(args[1]);
               }
                  System.Data.DataTable cHerds = new AdminManager.Consultant().ListAllCogentHerds();

                  // The name is the date as ddMMyy plus a fixed suffix, so a second run on the
                  // same day writes the same file, and CreateText overwrites the earlier one.
                  string dateStr = DateTime.Now.ToString("ddMMyy")+ "Navision";

                  FileInfo fi = new FileInfo(COG_NAV_DIR + "\\" + dateStr + ".txt");
                  StreamWriter sw = fi.CreateText();

                  IDManagement.ListManager LocList = new IDManagement.ListManager("CogentLocationList");
                  IDManagement.ListManager BinList = new IDManagement.ListManager("CogentBinCodeList");
                 
                  // for each herd get list if events
                  for (int i = 0; i < cHerds.Rows.Count; i++)
                  {
                         // get cogent code

                         string code = cHerds.Rows[i]["ThirdPartyAccountNo"].ToString().Trim();
                         // The cast requires InternalHerdID to be stored as a 64-bit integer; any
                         // other stored type throws.
                         long ihid = (long)cHerds.Rows[i]["InternalHerdID"];

                         
                         
                         LifecycleManager.BreedingEventList bel = new LifecycleManager.BreedingEventList();
                         // The window runs from daysToGo days before now up to now, so the default
                         // of 1 covers the last 24 hours.
                         DataView ds = new DataView(bel.ListAllHerdBreedingEventsIncMoves(ihid,DateTime.Now.AddDays(-daysToGo),DateTime.Now));
                        
                         // Filter by Insemination events only
                         ds.RowFilter = "EventType = " +((int)LifecycleManager.BreedingEvent.eEvent.INSEMINATION);

                         // for each get address
                         for (int j = 0; j < ds.Count; j++)
                         {
                                // The address is the freeze brand, with the national ID added
                                // after a space only when the two differ: brand "A12" and ID "B34"
                                // give "A12 B34", while equal values give just "A12".
                                string addr = ds[j]["FreezeBrand"].ToString().Trim();
                                if (ds[j]["FreezeBrand"].ToString().Trim() != ds[j]["NationalID"].ToString().Trim())
                                {
                                addr += " " + ds[j]["NationalID"].ToString().Trim();
                                }

                                // Each flag becomes "Y" only when its column text is exactly "1";
                                // any other value, including empty, leaves "N". trtFee follows
                                // InseminationCharge and chargeInFee follows SemenCharge.
                                string trtFee = "N";
                                string chargeInFee = "N";
                                if (ds[j]["SemenCharge"].ToString().Trim() == "1")
                                {
                                       chargeInFee = "Y";
                                }

                                if (ds[j]["InseminationCharge"].ToString().Trim() == "1")
                                {
                                       trtFee = "Y";
                                }

                                // Sire stock details are fetched with one lookup per event row.
                                DataRow r = new EnterpriseManager.SireStock().View((long)ds[j]["SireStockID"]);
                                // Field order: date, herd account code, straws used, AI code,
                                // batch number, location name, classification, bin name, address,
                                // insemination flag, done-by, semen flag. Location and bin codes
                                // are turned into names through the two lists built before the
                                // herd loop.
                                string line = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                                       ((DateTime)ds[j]["DoneDate"]).ToString("d", iProv), code,
                                       ds[j]["StrawsUsed"].ToString().Trim(), 
                                       r["AiCode"].ToString().Trim(), r["BatchNo"].ToString().Trim(), 
                                       LocList.GetName(r["LocationCode"].ToString().Trim()), 
                                       r["Classification"].ToString().Trim(),
                                       BinList.GetName(r["BinCode"].ToString().Trim()),
                                       addr, trtFee,
                                       ds[j]["DoneBy"].ToString().Trim(),
                                       chargeInFee);

                                sw.WriteLine(line);
                         }
                  }

                  // Closing flushes the writer; the return keeps the import block below from
                  // running in the same call.
                  sw.Close();
                  return;
                  
                 
           }

           if (dir == "NavisionJaldeZo")
           {
                  Console.WriteLine("Looking for Cogent navision data in " + COG_NAV_DIR);

                  DirectoryInfo objDir = new DirectoryInfo(COG_NAV_DIR);
                  FileInfo[] files = objDir.GetFiles("*.txt");

                  for (int i = 0; i < files.Length; i++)
                  {
                         // Files written by the JaldeZoNavision task are not bull data
                         if (files[i].Name.EndsWith("Navision.txt", StringComparison.OrdinalIgnoreCase))
                         {
                                // Export files share this directory and end with this suffix;
                                // skipping them stops them being read back as bull data.
                                continue;
                         }

                         Console.WriteLine("Loading Cogent bulls onto JaldeZo");

                         // Read data from file
                         StreamReader sr = files[i].OpenText();
                         char[] splitChar = ",".ToCharArray();

                         // Skip header
                         string line = sr.ReadLine();

                         // The header was consumed by the read just above; the loop ends at end of
                         // file.
                         while ((line = sr.ReadLine()) != null)
                         {
                                // Split on all commas
                                string[] sections = line.Split(splitChar);

                                // Each line must hold at least five fields, and no field may
                                // contain a comma, since Split cuts at every comma; fields after
                                // the fifth are ignored.
                                string orig = sections[0].Trim();
                                string issue = sections[1].Trim();
                                string breed = sections[2].Trim();
                                string strawCode = sections[3].Trim();
                                string sire = sections[4].Trim();
                                
                                CogentBull cb = new CogentBull();
                                // No error
                                if (!cb.AddBullIfDoesNotExist(orig, issue, breed, strawCode, sire))
                                {
                                       // Only bulls for which AddBullIfDoesNotExist returns false
                                       // are queued for the transaction.
                                       cogentBulls.Add(cb);

                                }
                              


                         }
                         sr.Close();

                         DataAccess da = new DataAccess();
                         // All queued bulls from one file go into one transaction, committed once
                         // after the loop.
                         da.StartTransaction();

                         for (int k = 0; k < cogentBulls.Count; k++)
                         {
                                ((CogentBull)cogentBulls[k]).AddToDatabaseTransaction(da);
                         }
                         da.CommitTransaction();
                         // Clearing keeps one file's bulls out of the next file's transaction.
                         cogentBulls.Clear();

                         

                         Console.WriteLine("File successfully uploaded\n");
                         // Move Cogent nav to old
                         files[i].CopyTo(COG_NAV_DIR + files[i].Name + ".bup");
                         // The copy gets a .bup suffix and the original is deleted, so the *.txt
                         // scan no longer matches it; CopyTo throws if that .bup name already
                         // exists.
                         files[i].Delete();

                         

                  }
              
                  return;
           }

           // Reached only when neither mode matched, since both mode blocks return.
           Console.WriteLine("Dont recognise paramter " + dir);





    }
}
