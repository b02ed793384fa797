/*
 * Reads one herd's stored government credentials and settings, then builds and sends sheep
 * movement, EID batch and document-number requests to several generated web service proxies,
 * reporting each outcome through public string fields. The constructor fills six generic-input
 * objects from a single herd row, choosing calling location, channel and environment from the
 * requested service type and the herd's test flag. Each upload method loads one movement row and
 * its animal rows, converts every electronic ID to tag text, packs the tags into the proxy's
 * request types and makes one service call. After every call, callers read Confirmation,
 * ErrorMessage and Warning, and only a Confirmation of "1" counts as success.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using Utilities;
using System.Data;
using IDManagement;
using AnimalManager;
using ExternalInterfaceManager;
using DorviLor;

namespace ExternalInterfaceManager
{
    /// <summary>
    /// Definition for interface to the government SCC database following dealer register as herds under the bTB scheme. 
    /// </summary>
    public class DARDWebServiceInterface
    {
        /// <summary>
        /// Set once in the constructor and used there to load the herd row that every generic input
        /// is built from.
        /// </summary>
        private long internalHerdID;
        /// <summary>
        /// Result fields overwritten by the upload methods; Confirmation holds the service's
        /// success flag as text, so "1" is success and an empty string means no flag was read from
        /// the response.
        /// </summary>
        public string Confirmation;
        public string ErrorMessage;
        /// <summary>
        /// Only LoadDocumentList writes a value here, and only on failure; the upload methods clear
        /// it to an empty string and never fill it.
        /// </summary>
        public string ErrorCode;
        public string AcceptanceCode;
        /// <summary>
        /// The EAC uploads replace this with the response's warning text, while the SCC uploads
        /// append each warning followed by a space to whatever it already holds.
        /// </summary>
        public string Warning;
        /// <summary>
        /// True only when the herd row's IsTest trims to "1"; it switches EAC environments to
        /// "TEST" and points the EAC proxies at their test endpoints.
        /// </summary>
        private bool isTest;
        /// <summary>
        /// The herd's trade type; when it is non-empty it replaces DIRECT_SLAUGHTER on EAC move-in
        /// requests.
        /// </summary>
        private string typeOfTrade;
        /// <summary>
        /// The herd's EacCountry value, sent as the country on EAC move-in requests.
        /// </summary>
        private string eacCountry;
        /// <summary>
        /// Default typeOfTrade for EAC move-in when the herd row supplies none.
        /// </summary>
        public const string DIRECT_SLAUGHTER = "DIRECT SLAUGHTER";
        /// <summary>
        /// Sent as the sex and the breed on every EAC move-in tag item.
        /// </summary>
        public const string EAC_SEX_MIXED = "";
        public const string EAC_BREED_CROSSED = "";
        /// <summary>
        /// Age labels chosen per animal by UploadEACMovementIn from the row's Age value.
        /// </summary>
        public const string EAC_AGE_LESS_12 = "<12 MONTHS";
        public const string EAC_AGE_MORE_12 = ">12 MONTHS";
        /// <summary>
        /// One generic input per proxy, built once in the constructor and reused by every request
        /// this instance sends.
        /// </summary>
        private AphisSccUploadMove.genericInput genInput;
        private AphisSccDownloadDoc.GenericInput genDocInput;
        private AphisSccToLairage.genericInput genLairageInput;
        private AphisEacMoveIn.GenericInput genEacInput;
        private AphisEacBatch.GenericInput genEacBatchInput;
        private AphisEacMoveOut.GenericInput genEacMoveOut;

        /// <summary>
        /// Create a new interface to the government systems for SCC or AIMs sheep for a specific internal herd ID. This is used for for cattle under the DEFRA bTB scheme and sheep under the SCC scheme.
        /// </summary>
        /// <param name="pInternalHerdID">The internal herd ID that cattle will be moved in or out of.</param>
        /// <param name="pType">Type of trading partner SCC or EAC.</param>
        public DARDWebServiceInterface(long pInternalHerdID, eDardWebServiceType pType)
        {
            // The herd row is read only here, so credential or setting changes made to the herd
            // after construction are not seen by this instance.
            internalHerdID = pInternalHerdID;
            Herd herd = new Herd(internalHerdID);
            DataRow dr = herd.ViewHerd();
            eacCountry = dr["EacCountry"].ToString().Trim();
            // Compared as trimmed text, so any value other than "1", including a null column
            // (DBNull converts to an empty string), leaves isTest false.
            if (dr["IsTest"].ToString().Trim() == "1")
                isTest = true;
            else
                isTest = false;
            // All six inputs are created whatever pType is; inputs for other services still get
            // credentials but no calling location, channel or environment.
            genInput = new AphisSccUploadMove.genericInput();
            genDocInput = new AphisSccDownloadDoc.GenericInput();
            genLairageInput = new AphisSccToLairage.genericInput();
            genEacInput = new AphisEacMoveIn.GenericInput();
            genEacBatchInput = new AphisEacBatch.GenericInput();
            genEacMoveOut = new AphisEacMoveOut.GenericInput();
            // The SCC upload input gets its location, channel and environment only when pType is
            // Scc; for other types they stay unset.
            genInput.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genInput.username = dr["GovUsername"].ToString().Trim();
            genInput.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genInput.password = dr["GovPassword"].ToString().Trim();
            if (pType == eDardWebServiceType.Scc)
            {
                genInput.callingLocation = "SCC";
                genInput.channel = "SCC";
                genInput.environment = "Live";
            }
            genDocInput.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genDocInput.username = dr["GovUsername"].ToString().Trim();
            genDocInput.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genDocInput.password = dr["GovPassword"].ToString().Trim();
            // The document input is the only one configured for all three types: Scc and
            // SheepMarket always use LIVE, while Eac chooses TEST or LIVE from isTest.
            if (pType == eDardWebServiceType.Scc)
            {
                genDocInput.callingLocation = "SCC";
                genDocInput.channel = "SCC";
                genDocInput.environment = "LIVE";
            }
            else if (pType == eDardWebServiceType.SheepMarket)
            {
                genDocInput.callingLocation = "SHEEP";
                genDocInput.channel = "SHEEP";
                genDocInput.environment = "LIVE";
            }
            else if (pType == eDardWebServiceType.Eac)
            {
                genDocInput.callingLocation = "EAC";
                genDocInput.channel = "EAC";
                if (isTest)
                    genDocInput.environment = "TEST";
                else
                    genDocInput.environment = "LIVE";
            }
            // Stored for UploadEACMovementIn, which sends it in place of the default trade type
            // when it is not empty.
            typeOfTrade = dr["TypeOfTrade"].ToString().Trim();
            genLairageInput.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genLairageInput.username = dr["GovUsername"].ToString().Trim();
            genLairageInput.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genLairageInput.password = dr["GovPassword"].ToString().Trim();
            // The lairage input follows the same rule as the SCC upload input, with location
            // details only for the Scc type.
            if (pType == eDardWebServiceType.Scc)
            {
                genLairageInput.callingLocation = "SCC";
                genLairageInput.channel = "SCC";
                genLairageInput.environment = "Live";
            }
            genEacInput.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genEacInput.username = dr["GovUsername"].ToString().Trim();
            genEacInput.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genEacInput.password = dr["GovPassword"].ToString().Trim();
            genEacMoveOut.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genEacMoveOut.username = dr["GovUsername"].ToString().Trim();
            genEacMoveOut.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genEacMoveOut.password = dr["GovPassword"].ToString().Trim();
            // The three EAC inputs share the EXPORT location and channel and the same environment.
            // The batch input's credentials are filled after this block, which works because each
            // field is set independently.
            if (pType == eDardWebServiceType.Eac)
            {
                genEacInput.callingLocation = "EXPORT";
                genEacInput.channel = "EXPORT";
                genEacMoveOut.callingLocation = "EXPORT";
                genEacMoveOut.channel = "EXPORT";
                genEacBatchInput.callingLocation = "EXPORT";
                genEacBatchInput.channel = "EXPORT";
                if (isTest)
                {
                    genEacInput.environment = "TEST";
                    genEacMoveOut.environment = "TEST";
                    genEacBatchInput.environment = "TEST";
                }
                else
                {
                    genEacInput.environment = "LIVE";
                    genEacMoveOut.environment = "LIVE";
                    genEacBatchInput.environment = "LIVE";
                }
            }
            genEacBatchInput.clntRefNo_BusId = dr["ClientRefNo"].ToString().Trim();
            genEacBatchInput.username = dr["GovUsername"].ToString().Trim();
            genEacBatchInput.herdNo = dr["MinistryHerdNumber"].ToString().Trim();
            genEacBatchInput.password = dr["GovPassword"].ToString().Trim();
        }

        /// <summary>
        /// Retrieve valid document numbers from the government scheme. 
        /// </summary>
        /// <param name="pTagNo">Number of document numbers required</param>
        /// <param name="pDocType">Type of documents required</param>
        /// <returns></returns>
        public ArrayList LoadDocumentList(int pTagNo, string pDocType)
        {
            // The list stays empty when the call fails or when pTagNo is zero or negative, since
            // the loop below then adds nothing.
            ArrayList rList = new ArrayList();
            AphisSccDownloadDoc.SheepDocumentRequestInput spin = new AphisSccDownloadDoc.SheepDocumentRequestInput();
            // The count is sent to the service as text.
            spin.documentsRequested = pTagNo.ToString();
            spin.documentType = pDocType;
            spin.genericInput = genDocInput;
            AphisSccDownloadDoc.WS_SheepDocumentRequestClass ws = new AphisSccDownloadDoc.WS_SheepDocumentRequestClass();
            AphisSccDownloadDoc.SheepDocumentRequestOutput spout = ws.WS_SheepDocumentRequest(spin);
            // On failure ErrorCode is set and an empty list is returned; ErrorCode is not cleared
            // on success, so callers should judge the result by the list's count.
            if (spout.success != 1)
            {
                ErrorCode = spout.errorCode.ToString();
                return rList;
            }
            // The first character of startNumber is dropped and the rest is parsed; for example, a
            // startNumber of "A100" with pTagNo 3 and pDocType "D" gives "D000000100",
            // "D000000101" and "D000000102". Text that does not parse throws FormatException.
            long start = long.Parse(spout.startNumber.Substring(1));
            for (int i = 0; i < pTagNo; i++)
            {
                // PadLeft only adds zeros, so a number longer than nine digits is kept in full.
                rList.Add(pDocType + (start + i).ToString().PadLeft(9, '0'));
            }
            return rList;
        }
        /// <summary>
        /// Upload EAC movement
        /// </summary>
        /// <param name="pMovementID">The movement ID</param>
        /// <param name="pEnterpriseID">The enterprise this move belongs to</param>
        public void UploadEACMovementIn(long pMovementID, long pEnterpriseID)
        {
            // Loads the movement, builds one SheepDetails entry holding every distinct tag, sends
            // it to the EAC move-in service and decodes the outcome into the result fields.
            SheepMovement move = new SheepMovement();
            DataRow dr = move.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            ListManager lm = new ListManager("NIMartSheepCategories");
            // A move type other than Presented is only logged, and the upload still goes ahead.
            eSheepMovementType moveType = (eSheepMovementType)dr["MoveType"];
            if (moveType != eSheepMovementType.Presented)
            {
                // Pretend it is anyway and continue            
                new ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }
            // The result fields are reset before the call, so a failure partway through leaves
            // ErrorMessage reading "Success" unless a later step overwrites it.
            ErrorCode = "";
            Confirmation = "";
            Warning = "";
            ErrorMessage = "Success";
            // Now prepare the real message
            ArrayList eidList = new ArrayList();
            // eidList, declared just above, tracks tag texts already added so that a repeated tag
            // on the same movement is sent once.
            AphisEacMoveIn.WS_SheepMoveIntoEac_Input dataIn = new AphisEacMoveIn.WS_SheepMoveIntoEac_Input();
            AphisEacMoveIn.WS_SheepMoveIntoEacRequest xdataIn = new AphisEacMoveIn.WS_SheepMoveIntoEacRequest();
            dataIn.genericInput = genEacInput;
            // ToShortDateString follows the current thread culture, so the date text sent depends
            // on the server's culture settings.
            dataIn.moveDate = ((DateTime)dr["MoveDate"]).ToShortDateString();
            dataIn.moveInDoc = dr["MoveDocumentNumber"].ToString().Trim();
            // Only this request upper-cases the flock number; EAC move-out sends
            // MinistryHerdNumber as stored.
            dataIn.fromFlock = dr["MinistryHerdNumber"].ToString().Trim().ToUpper();
            dataIn.country = eacCountry;
            dataIn.typeOfTrade = DIRECT_SLAUGHTER;
            if (typeOfTrade != "")
            {
                dataIn.typeOfTrade = typeOfTrade;
            }
            dataIn.comment = dr["Comment"].ToString().Trim();
            dataIn.meansOfTransport =  dr["MeansOfTransport"].ToString().Trim();
            dataIn.nameOfTransporter = dr["NameOfTransporter"].ToString().Trim();
            dataIn.transPermitNo = dr["TransPermitNumber"].ToString().Trim();
            dataIn.vehicleReg = dr["VehicleReg"].ToString().Trim();
            // now construct other information
            int lm_cat_id = int.Parse(dr["Classification"].ToString().Trim());
            // A Classification of 0 is replaced with category id 1, so EAC move-in always sends a
            // type; an empty or non-numeric Classification makes int.Parse throw before any call
            // is made.
            if (lm_cat_id == 0)
            {
                lm_cat_id = 1;
            }
            // The category name comes from the "NIMartSheepCategories" list and is sent
            // upper-cased.
            string category = lm.GetName(lm_cat_id.ToString()).ToString();
            AnimalMovementNumber amn = new AnimalMovementNumber(pMovementID);
            DataTable dt = amn.ListAllForPres(pEnterpriseID);
            AphisEacMoveIn.SheepDetails sui = new AphisEacMoveIn.SheepDetails();
            sui.type = category.ToUpper();
            System.Collections.ArrayList Finaleidlist = new System.Collections.ArrayList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The (long) unboxing requires the ElectronicID column to hold Int64 values; any
                // other stored type throws InvalidCastException.
                String currentMovementEidTag = Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                // The first row for a tag wins, so a later row with the same tag is dropped even
                // when its Age differs.
                if (!eidList.Contains(currentMovementEidTag))
                {  // Skip duplicate eids on the same movement
                    AphisEacMoveIn.EIDItem ue = new AphisEacMoveIn.EIDItem();
                    AphisEacMoveIn.EidTag ue_temp = new AphisEacMoveIn.EidTag();
                    eidList.Add(currentMovementEidTag);
                    ue_temp.Value = currentMovementEidTag;
                    ue.eidTag = ue_temp;
                    ue.sex = EAC_SEX_MIXED;
                    ue.breed = EAC_BREED_CROSSED;
                    // Only an Age of exactly 9 maps to "<12 MONTHS"; any other value, including 0,
                    // maps to ">12 MONTHS". The (int) unboxing needs the column to hold Int32.
                    if ((int)dt.Rows[i]["Age"] == 9)
                    {
                        ue.age = EAC_AGE_LESS_12;
                    }
                    else
                    {
                        ue.age = EAC_AGE_MORE_12;
                    }
                    Finaleidlist.Add(ue);
                }
            }
            // Copies the untyped list into the typed array the proxy expects, keeping row order.
            sui.eidList = new AphisEacMoveIn.EIDItem[Finaleidlist.Count];
            for (int i = 0; i < Finaleidlist.Count; i++)
            {
                sui.eidList[i] = (AphisEacMoveIn.EIDItem)Finaleidlist[i];
            }
            // All tags travel in a single SheepDetails entry with one type.
            dataIn.animalsOnMove = new AphisEacMoveIn.SheepDetails[1];
            dataIn.animalsOnMove[0] = sui;
            AphisEacMoveIn.WS_SheepMoveIntoEacClass ws = new AphisEacMoveIn.WS_SheepMoveIntoEacClass();
            ws.Timeout = 300000; // 5 minutes
            // Without the test flag the proxy keeps its built-in endpoint.
            if (isTest)
            {
                ws.Url = "http://xnet02t.dardni.gov.uk/AphisEacEidServicesTest/services/WS_SheepMoveIntoEac";
            }
            xdataIn.pobjInput = dataIn;
            // The @out property unwraps the service output from the response wrapper.
            AphisEacMoveIn.WS_SheepMoveIntoEac_Output spout = ws.WS_SheepMoveIntoEac(xdataIn).@out;
            // If the output is null, this block leaves Confirmation empty, so the failure branch
            // below runs and the support text is appended to "Success".
            try
            {
                Confirmation = spout.success.ToString();
                Warning = spout.warningMessage;
            }
            catch
            {
            }
            if (Confirmation != "1")
            {
                try
                {
                    ErrorMessage = spout.errorMessage;
                    // Each error group contributes its message, then each of its animals followed
                    // by a space, then a newline; for example, a message "Not found" with animals
                    // "A" and "B" adds "Not foundA B " and a newline.
                    if (spout.animalErrors != null)
                    {
                        for (int i = 0; i < spout.animalErrors.Length; i++)
                        {
                            var item = spout.animalErrors[i];
                            ErrorMessage += item.errorMessage;
                            for (int j = 0; j < item.animals.Length; j++)
                            {
                                ErrorMessage += item.animals[j] + " ";
                            }
                            ErrorMessage += "\n";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown while the error text is read is appended to
                    // ErrorMessage in full instead of reaching the caller.
                    ErrorMessage += " Call failed please contact support " + ex.ToString();
                }
            }
        }
        /// <summary>
        /// Assign EAC batch 
        /// </summary>
        /// <param name="pMovementID"></param>
        /// <param name="pEnterpriseID"></param>
        public void UploadEACBatchAssign(long pMovementID, long pEnterpriseID)
        {
            // Sends the movement's lot number and all of its tags to the EAC batch service in
            // "batch" mode.
            SheepMovement move = new SheepMovement();
            DataRow dr = move.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            eSheepMovementType moveType = (eSheepMovementType)dr["MoveType"];
            // Unlike the other uploads, this one expects an In movement, but a mismatch is only
            // logged.
            if (moveType != eSheepMovementType.In)
            {
                // Pretend it is anyway and continue            
                new ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }
            // Warning is neither reset nor set here, so it keeps any text from earlier calls on
            // this instance.
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";
            // Now prepare the real message
            AphisEacBatch.WS_SheepEacEidBatch_Input dataIn = new AphisEacBatch.WS_SheepEacEidBatch_Input();
            dataIn.genericInput = genEacBatchInput;
            dataIn.mode = "batch";
            // LotNo must parse as an int; an empty or non-numeric value throws before any request
            // is sent.
            dataIn.batchNumber = int.Parse(dr["LotNo"].ToString());
            AnimalMovementNumber amn = new AnimalMovementNumber(pMovementID);
            // ListAll takes no enterprise argument, and tags are not de-duplicated here, so a
            // repeated tag is sent more than once.
            DataTable dt = amn.ListAll();
            dataIn.eidTagList = new string[dt.Rows.Count];
            for(int i = 0; i < dt.Rows.Count; i++)
            {
                string eidTag = Animal.ConvertEidNoVis((long) dt.Rows[i]["ElectronicID"]);
                dataIn.eidTagList[i] = eidTag;
            }
            AphisEacBatch.WS_SheepEacEidBatchClass ws = new AphisEacBatch.WS_SheepEacEidBatchClass();
            if (isTest)
            {
                ws.Url = "http://xnet02t.dardni.gov.uk/AphisEacEidServicesTest/services/WS_SheepEacEidBatch";
            }
            AphisEacBatch.WS_SheepEacEidBatchRequest xdataIn = new AphisEacBatch.WS_SheepEacEidBatchRequest();
            xdataIn.pobjInput = dataIn;
            AphisEacBatch.WS_SheepEacEidBatchResponse spout = ws.WS_SheepEacEidBatch(xdataIn);            
            // There is no guard around the response, so a missing output throws
            // NullReferenceException to the caller.
            Confirmation = spout.@out.success.ToString();
            if (Confirmation != "1")
            {
                ErrorMessage = spout.@out.errorMessage;
                // Error groups are joined in the same message, animals, newline format as EAC
                // move-in.
                if (spout.@out.animalErrors != null)
                {
                    for (int i = 0; i < spout.@out.animalErrors.Length; i++)
                    {
                        var item = spout.@out.animalErrors[i];
                        ErrorMessage += item.errorMessage;
                        for (int j = 0; j < item.animals.Length; j++)
                        {
                            ErrorMessage += item.animals[j] + " ";
                        }
                        ErrorMessage += "\n";
                    }
                }
            }
        }
        /// <summary>
        /// Upload SCC movement name
        /// </summary>
        /// <param name="pMovementID">The movement ID</param>
        /// <param name="pEnterpriseID">The enterprise this move belongs to</param>
        public void UploadSCCMovementIn(long pMovementID, long pEnterpriseID)
        {
            // Sends a Presented movement and its tags to the SCC upload service as a single batch.
            SheepMovement move = new SheepMovement();
            DataRow dr = move.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            ListManager lm = new ListManager("NIMartSheepCategories");
            eSheepMovementType moveType = (eSheepMovementType)dr["MoveType"];
            if (moveType != eSheepMovementType.Presented)
            {
                // Pretend it is anyway and continue            
                new ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";
            // Now prepare the real message
            AphisSccUploadMove.sheepFM2SCCInput dataIn = new AphisSccUploadMove.sheepFM2SCCInput();
            dataIn.genericInput = genInput;
            // MoveDocumentNumber is sent as the document number, while the outbound uploads use
            // the GDocument column instead.
            dataIn.documentNumber = dr["MoveDocumentNumber"].ToString().Trim();
            dataIn.flockNumber = dr["MinistryHerdNumber"].ToString().Trim();
            dataIn.comment = dr["Comment"].ToString().Trim();
            dataIn.meansOfTransport = dr["MeansOfTransport"].ToString().Trim();
            dataIn.nameOfTransporter = dr["NameOfTransporter"].ToString().Trim();
            dataIn.transPermitNo = dr["TransPermitNumber"].ToString().Trim();
            dataIn.vehicleReg = dr["VehicleReg"].ToString().Trim();
            // now construct other information
            int lm_cat_id = int.Parse(dr["Classification"].ToString().Trim());
            AnimalMovementNumber amn = new AnimalMovementNumber(pMovementID);
            DataTable dt = amn.ListAll();
            AphisSccUploadMove.sheepBatch sui = new AphisSccUploadMove.sheepBatch();
            // The count is the number of animal rows, duplicates included, and the same number is
            // sent on both the batch and the request.
            sui.animalCount = dt.Rows.Count;
            // A Classification of 0 leaves animalType unset instead of falling back to category 1;
            // when set, the name is sent without upper-casing.
            if (!(lm_cat_id == 0))
            {
                string category = lm.GetName(lm_cat_id.ToString()).ToString();
                sui.animalType = category;
            }
            System.Collections.ArrayList Finaleidlist = new System.Collections.ArrayList();
            dataIn.animalCount = dt.Rows.Count;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AphisSccUploadMove.eid ue = new AphisSccUploadMove.eid();
                String currentMovementEidTag = Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                ue.Value = currentMovementEidTag;
                Finaleidlist.Add(ue);
            }
            sui.eidList = new AphisSccUploadMove.eid[Finaleidlist.Count];
            for (int i = 0; i < Finaleidlist.Count; i++)
            {
                sui.eidList[i] = (AphisSccUploadMove.eid)Finaleidlist[i];
            }
            dataIn.sheepBatchList = new AphisSccUploadMove.sheepBatch[1];
            dataIn.sheepBatchList[0] = sui;
            // No test endpoint is chosen here, so this call always uses the proxy's built-in
            // endpoint.
            AphisSccUploadMove.WS_SheepMoveToSccImplService ws = new AphisSccUploadMove.WS_SheepMoveToSccImplService();
            AphisSccUploadMove.sheepFM2SCCOutput spout = ws.WS_SheepFM2SCC(dataIn);
            // Each warning is appended with a trailing space to the current Warning text, which
            // this method does not reset.
            for (int i = 0; i < spout.warningCount; i++)
            {
                Warning += spout.warnings[i] + " ";
            }
            Confirmation = spout.success.ToString();
            // Only the service's error text is copied; this output offers no per-animal error
            // list.
            if (Confirmation != "1")
            {
                ErrorMessage = spout.error;
            }
        }
        /// <summary>
        /// Upload SCC movement out
        /// </summary>
        /// <param name="pMovementID">The movement to upload</param>
        /// <param name="pEnterpriseID">the enterprise the movement belongs to</param>
        public void UploadSCCMovementOut(long pMovementID, long pEnterpriseID)
        {
            // Sends an Out movement's tags to the SCC-to-lairage service inside one movement
            // detail that holds one batch.
            SheepMovement move = new SheepMovement();
            DataRow dr = move.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            ListManager lm = new ListManager("NIMartSheepCategories");
            eSheepMovementType moveType = (eSheepMovementType)dr["MoveType"];
            if (moveType != eSheepMovementType.Out)
            {
                // Pretend it is anyway and continue            
                new ErrorLog(new Exception(), "Bad move type " + moveType.ToString());
            }
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";
            // Now prepare the real message
            AphisSccToLairage.sheepSCC2LairageInput dataIn = new AphisSccToLairage.sheepSCC2LairageInput();
            dataIn.genericInput = genLairageInput;
            dataIn.toFlockNumber = dr["MinistryHerdNumber"].ToString().Trim();
            // The first character is dropped and "S" is appended, so "X12345" becomes "12345S"; a
            // one-character value becomes "S", and an empty value makes Substring throw
            // ArgumentOutOfRangeException.
            dataIn.toFlockNumber = dataIn.toFlockNumber.Substring(1) + "S";
            int lm_cat_id = int.Parse(dr["Classification"].ToString().Trim());
            AnimalMovementNumber amn = new AnimalMovementNumber(pMovementID);
            // Animal rows come from ListAllForOut for the given enterprise.
            DataTable dt = amn.ListAllForOut(pEnterpriseID);
            AphisSccToLairage.sheepBatch sui = new AphisSccToLairage.sheepBatch();
            // When set, the category name is upper-cased, as in EAC move-in but unlike SCC
            // move-in.
            if (!(lm_cat_id == 0))
            {
                string category = lm.GetName(lm_cat_id.ToString()).ToString();
                sui.animalType = category.ToUpper();
            }
            System.Collections.ArrayList Finaleidlist = new System.Collections.ArrayList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AphisSccToLairage.eid ue = new AphisSccToLairage.eid();
                String currentMovementEidTag = Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                ue.Value = currentMovementEidTag;
                Finaleidlist.Add(ue);
            }
            sui.eidList = new AphisSccToLairage.eid[Finaleidlist.Count];
            for (int i = 0; i < Finaleidlist.Count; i++)
            {
                sui.eidList[i] = (AphisSccToLairage.eid)Finaleidlist[i];
            }
            AphisSccToLairage.movementDetail movementDetail = new AphisSccToLairage.movementDetail();
            // The outbound document number comes from the GDocument column.
            movementDetail.documentNumber = dr["GDocument"].ToString().Trim();
            // The count is taken from the rows, so it always matches the number of tags in the
            // batch.
            movementDetail.animalCount = dt.Rows.Count;
            movementDetail.sheepBatchList = new AphisSccToLairage.sheepBatch[1];
            movementDetail.sheepBatchList[0] = sui;
            dataIn.movementDetailList = new AphisSccToLairage.movementDetail[1];
            dataIn.movementDetailList[0] = movementDetail;
            AphisSccToLairage.WS_SheepSccToLairageImplService ws = new AphisSccToLairage.WS_SheepSccToLairageImplService();
            AphisSccToLairage.sheepFM2SCCOutput spout = ws.WS_SheepSCC2Lairage(dataIn);
            // Warnings are appended to Warning in the same way as in UploadSCCMovementIn.
            for (int i = 0; i < spout.warningCount; i++)
            {
                Warning += spout.warnings[i] + " ";
            }
            Confirmation = spout.success.ToString();
            if (Confirmation != "1")
            {
                ErrorMessage = spout.error;
            }
        }
        /// <summary>
        /// Upload EAC movement out
        /// </summary>
        /// <param name="pMovementID">The movement to upload</param>
        /// <param name="pEnterpriseID">the enterprise the movement belongs to</param>
        public void UploadEACMovementOut(long pMovementID, long pEnterpriseID)
        {
            // Sends the movement's tags to the EAC move-out service; unlike the other uploads, the
            // move type is read but never compared or logged.
            SheepMovement move = new SheepMovement();
            DataRow dr = move.ShowSingleMoveDetails(pMovementID, pEnterpriseID);
            ListManager lm = new ListManager("NIMartSheepCategories");
            eSheepMovementType moveType = (eSheepMovementType)dr["MoveType"];
            ErrorCode = "";
            Confirmation = "";
            ErrorMessage = "Success";
            // Now prepare the real message
            AphisEacMoveOut.WS_EIDMoveOutOfEAC_Input dataIn = new AphisEacMoveOut.WS_EIDMoveOutOfEAC_Input();
            dataIn.genericInput = genEacMoveOut;
            dataIn.moveDate = ((DateTime)dr["MoveDate"]).ToShortDateString();
            // The outbound document comes from GDocument, and toFlock below is sent as stored,
            // without the prefix change applied for lairage.
            dataIn.moveOutDoc = dr["GDocument"].ToString().Trim();
            dataIn.toFlock = dr["MinistryHerdNumber"].ToString().Trim();
            dataIn.comment = dr["Comment"].ToString().Trim();
            dataIn.meansOfTransport = dr["MeansOfTransport"].ToString().Trim();
            dataIn.nameOfTransporter = dr["NameOfTransporter"].ToString().Trim();
            dataIn.transPermitNo = dr["TransPermitNumber"].ToString().Trim();
            dataIn.vehicleReg = dr["VehicleReg"].ToString().Trim();
            AnimalMovementNumber amn = new AnimalMovementNumber(pMovementID);
            // Tags are not de-duplicated here, so repeated electronic IDs are all sent.
            DataTable dt = amn.ListAllForOut(pEnterpriseID);
            int lm_cat_id = int.Parse(dr["Classification"].ToString().Trim());
            AphisEacMoveOut.SheepDetails sui = new AphisEacMoveOut.SheepDetails();
            // A Classification of 0 leaves type unset; otherwise the category name is sent without
            // upper-casing.
            if (!(lm_cat_id == 0))
            {
                string category = lm.GetName(lm_cat_id.ToString()).ToString();
                sui.type = category;
            }
            System.Collections.ArrayList Finaleidlist = new System.Collections.ArrayList();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                AphisEacMoveOut.EIDItem ue = new AphisEacMoveOut.EIDItem();
                String currentMovementEidTag = Animal.ConvertEidNoVis((long)dt.Rows[i]["ElectronicID"]);
                ue.Value = currentMovementEidTag;
                Finaleidlist.Add(ue);
            }
            sui.eidList = new AphisEacMoveOut.EIDItem[Finaleidlist.Count];
            for (int i = 0; i < Finaleidlist.Count; i++)
            {
                sui.eidList[i] = (AphisEacMoveOut.EIDItem)Finaleidlist[i];
            }
            dataIn.animalsOnMove = new AphisEacMoveOut.SheepDetails[1];
            dataIn.animalsOnMove[0] = sui;
            AphisEacMoveOut.WS_EIDMoveOutOfEACClass ws = new AphisEacMoveOut.WS_EIDMoveOutOfEACClass();
            // Only the test flag changes the endpoint; a live herd uses the proxy's built-in
            // address.
            if (isTest)
            {
                ws.Url = "http://xnet02t.dardni.gov.uk/AphisEacEidServicesTest/services/WS_EIDMoveOutOfEAC";
            }
            AphisEacMoveOut.WS_EIDMoveOutOfEACRequest xdataIn = new AphisEacMoveOut.WS_EIDMoveOutOfEACRequest();
            xdataIn.pobjInput = dataIn;
            AphisEacMoveOut.WS_EIDMoveOutOfEACResponse spout = ws.WS_EIDMoveOutOfEAC(xdataIn);
            // With no guard here, a missing output throws NullReferenceException to the caller.
            Confirmation = spout.@out.success.ToString();
            Warning = spout.@out.warningMessage;
            if (Confirmation != "1")
            {
                ErrorMessage = spout.@out.errorMessage;
                // Error groups are joined in the same message, animals, newline format as EAC
                // move-in.
                if (spout.@out.animalErrors != null)
                {
                    for (int i = 0; i < spout.@out.animalErrors.Length; i++)
                    {
                        var item = spout.@out.animalErrors[i];
                        ErrorMessage += item.errorMessage;
                        for (int j = 0; j < item.animals.Length; j++)
                        {
                            ErrorMessage += item.animals[j] + " ";
                        }
                        ErrorMessage += "\n";
                    }
                }
            }
        }
    }
}
