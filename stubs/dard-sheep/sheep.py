#!/usr/bin/env python3
"""Stand-in for DARD's APHIS sheep services (https://ws-www2.dardni.gov.uk/AphisSheepServices, AphisSheepEIDServices,
AphisSccServices, AphisEacEidServices and AphisMeatServices) that ExternalInterfaceManager.DARDWebServiceInterface calls
through the proxies of src/AphisScc* and src/AphisEac*, and WebServiceInterface with envelopes it builds by hand and the
proxies of src/AphisSheepMarketList and src/AphisSheepEIDCheckService. One HTTP server on 127.0.0.1 answering, whatever
the path, the SOAP 1.1 (document/literal) operations:
  WS_SheepDocumentRequest  a run of movement document numbers of one type (a letter) for a flock: the next
                           documentsRequested numbers of that type, never handed out twice, as startNumber and
                           endNumber (the letter and nine digits), success 1; a flock or password it does not hold
                           answers success 0 with errorCode 1, a count that is not 1 to 500 errorCode 2;
  WS_SheepFM2SCC           a lot of sheep from a flock (flockNumber) to the calling SCC under a document that flock was
                           given and has not used: their EIDs (as the tag reads them: "UK 0123456 00001") are then at
                           the SCC, success 1 with a warning for an EID given twice; else success 0 with errorCode 1
                           (account), 3 (document) or 4 (animal count or EIDs);
  WS_SheepSCC2Lairage      sheep at the calling SCC to a lairage (toFlockNumber) under the SCC's own unused document:
                           errorCode 3 (document), 4 (count, or sheep not at the SCC);
  WS_SheepMoveIntoEac      sheep from a flock (fromFlock) into the calling export assembly centre under the flock's
  WS_SheepEacEidBatch      unused document; sheep in the EAC assigned to a batch (mode "batch"); batched sheep out of
  WS_EIDMoveOutOfEAC       the EAC to toFlock under the EAC's own unused document. Refusals answer success 0 with an
                           errorMessage and errorCode (1 account, 3 document, 4 animals), the sheep at fault listed in
                           animalErrors (5 already in an EAC, 6 not in this EAC, 7 not in a batch);
  WS_SheepEIDUpload        a market's lots in (each from a flock under its unused document; one already taken in
  WS_Sheep_Upload          stands, operMode EDIT replaces its sheep) and out (under the market's own document, of sheep
                           at the market), all or nothing: confirm 1, else 0 with the error, the flock at fault and the
                           sheep refused (the older WS_Sheep_Upload counts the lots' sheep instead of EIDs);
  SheepMarketList          a market's lots in on a day and where they went (their tags when Detailed);
  WS_SheepEIDCheckService  each tag of a presented lot: valid, and whether its flock is the presenting one or it came
                           under the lot's document, with where it last was; a document not the flock's is an error;
  WS_SheepMoveToLairage    an abattoir's lot into its lairage under the flock's unused permit as a batch
  WS_SheepAssignBatchNo    (confirmationStatus 4, or 1 for a flock marked "restricted"), the batch's EIDs, the batch
  WS_SheepMoveToAbat       killed once, and the tags of a lot not recorded in the presenting flock (inferred moves).
  WS_SheepEIDCheck
It starts from a JSON data file: "flocks", each with herdNo, username and password (the account the herd's
GovUsername and GovPassword give) and optionally pin (an abattoir's), surname, address and restricted, and keeps in
memory the documents it handed out and used, where each EID is, and the lots of each market and lairage.

    python3 stubs/dard-sheep/sheep.py --port 18087 --data flocks.json
"""
import argparse, datetime, json, re, threading, os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18087)
parser.add_argument("--data", required=True)
args = parser.parse_args()
flocks = {f["herdNo"]: f for f in json.load(open(args.data))["flocks"]}
issued = {}  # document type -> last number handed out
requests = []  # (flock, type, first number, last number)
used = set()  # documents moves were made under
at = {}  # EID -> {"flock": where the sheep is, "eac": True in an EAC, "batch": its batch there, "document": it came under}
marts = []  # lots into a market: {"mart", "date", "lotNo", "fromFlock", "document", "count", "eids", "outs": [(flock, document, eids)]}
lairages = {}  # (abattoir, batch number) -> {"flock", "document", "eids", "killed"}
lock = threading.Lock()
EID = re.compile(r"^[A-Z]{2} \d{7} \d{5}$")


def account_flock(spin):
    """The flock a request's genericInput names, when its username and password are the flock's."""
    g = spin.get("genericInput") or {}
    flock = flocks.get((g.get("herdNo") or "").strip())
    return flock if flock is not None and flock["username"] == g.get("username") and flock["password"] == g.get("password") else None


def unused_document(document, flockNo):
    """True when the document was handed to the flock and no move was made under it yet."""
    return document not in used and any(f == flockNo and k == document[:1] and document[1:].isdigit() and a <= int(document[1:]) <= b
                                        for f, k, a, b in requests)


def document_request(spin):
    flock = account_flock(spin)
    if flock is None:
        return {"error": "Flock or password not recognised", "errorCode": 1, "success": 0}
    kind, count = (spin.get("documentType") or "").strip(), (spin.get("documentsRequested") or "").strip()
    if len(kind) != 1 or not count.isdigit() or not 1 <= int(count) <= 500:
        return {"error": "Document type or number of documents invalid", "errorCode": 2, "success": 0}
    first = issued.get(kind, 0) + 1
    issued[kind] = first + int(count) - 1
    requests.append((flock["herdNo"], kind, first, issued[kind]))
    return {"endNumber": "%s%09d" % (kind, issued[kind]), "error": "", "errorCode": 0, "requestDate": datetime.date.today().strftime("%d/%m/%Y"),
            "requestId": len(requests) + len(used), "startNumber": "%s%09d" % (kind, first), "success": 1}


def scc_move(name, spin):
    """WS_SheepFM2SCC (a flock's lot to the calling SCC) or WS_SheepSCC2Lairage (the SCC's sheep to a lairage)."""
    flock = account_flock(spin)
    refused = {"requestId": 0, "success": 0, "warningCount": 0}
    if flock is None:
        return dict(refused, error="Flock or password not recognised", errorCode=1)
    lots = [spin] if name == "WS_SheepFM2SCC" else spin.get("movementDetailList") or []
    owner = (spin.get("flockNumber") or "").strip() if name == "WS_SheepFM2SCC" else flock["herdNo"]
    checked = []
    for lot in lots:
        document = (lot.get("documentNumber") or "").strip()
        if not unused_document(document, owner):
            return dict(refused, error="Document %s not issued to flock %s or already used" % (document, owner), errorCode=3)
        eids = [e or "" for b in lot.get("sheepBatchList") or [] for e in (b or {}).get("eidList") or []]
        away = [e for e in eids if name == "WS_SheepSCC2Lairage" and at.get(e, {}).get("flock") != flock["herdNo"]]
        if not eids or str(len(eids)) != (lot.get("animalCount") or "").strip() or any(not EID.match(e) for e in eids) or away:
            return dict(refused, error="Animal count or EIDs invalid" + "".join(" %s not at %s" % (e, flock["herdNo"]) for e in away), errorCode=4)
        checked.append((document, eids))
    if name == "WS_SheepSCC2Lairage" and not (spin.get("toFlockNumber") or "").strip():
        return dict(refused, error="No lairage flock", errorCode=4)
    twice = []
    for document, eids in checked:
        used.add(document)
        twice += sorted(set(e for e in eids if eids.count(e) > 1))
        for e in eids:
            at[e] = {"flock": flock["herdNo"] if name == "WS_SheepFM2SCC" else spin["toFlockNumber"].strip()}
    return {"error": "", "errorCode": 0, "requestId": len(requests) + len(used), "success": 1, "warningCount": len(twice),
            "warnings": ["EID %s given twice" % e for e in twice]}


def eac_move(name, spin):
    """WS_SheepMoveIntoEac, WS_SheepEacEidBatch or WS_EIDMoveOutOfEAC for the calling EAC."""
    flock = account_flock(spin)
    if flock is None:
        return {"success": 0, "errorCode": 1, "errorMessage": "Flock or password not recognised"}
    if name == "WS_SheepEacEidBatch":
        eids, document, owner = [e or "" for e in spin.get("eidTagList") or []], None, None
        if spin.get("mode") != "batch" or not (spin.get("batchNumber") or "").isdigit():
            return {"success": 0, "errorCode": 4, "errorMessage": "Mode or batch number invalid"}
    else:
        eids = [(e.get("eidTag") if isinstance(e, dict) else e) or "" for s in spin.get("animalsOnMove") or [] for e in (s or {}).get("eidList") or []]
        document = (spin.get("moveInDoc") if name == "WS_SheepMoveIntoEac" else spin.get("moveOutDoc")) or ""
        owner = (spin.get("fromFlock") or "").strip() if name == "WS_SheepMoveIntoEac" else flock["herdNo"]
        if not unused_document(document.strip(), owner):
            return {"success": 0, "errorCode": 3, "errorMessage": "Document %s not issued to flock %s or already used" % (document, owner)}
    here = lambda e: at.get(e, {}).get("eac") and at[e]["flock"] == flock["herdNo"]
    faults = [(2, "Not a valid EID: ", [e for e in eids if not EID.match(e)])]
    if name == "WS_SheepMoveIntoEac":
        faults.append((5, "Already in an EAC: ", [e for e in eids if at.get(e, {}).get("eac")]))
    else:
        faults.append((6, "Not in this EAC: ", [e for e in eids if EID.match(e) and not here(e)]))
    if name == "WS_EIDMoveOutOfEAC":
        faults.append((7, "Not assigned to a batch: ", [e for e in eids if here(e) and at[e].get("batch") is None]))
    faults = [f for f in faults if f[2]]
    if not eids or faults:
        return {"success": 0, "errorCode": 4, "errorMessage": "Animals refused. ", "animalErrors": faults}
    for e in eids:
        if name == "WS_SheepMoveIntoEac":
            at[e] = {"flock": flock["herdNo"], "eac": True, "batch": None}
        elif name == "WS_SheepEacEidBatch":
            at[e]["batch"] = int(spin["batchNumber"])
        else:
            at[e] = {"flock": (spin.get("toFlock") or "").strip()}
    if document is not None:
        used.add(document.strip())
    return {"requestId": len(requests) + len(used), "success": 1, "errorCode": 0, "errorMessage": ""}


def market_upload(spin, eid_moves):
    """WS_SheepEIDUpload (eid_moves) or WS_Sheep_Upload from a market: its moves in (each lot from a flock under the flock's
    document; a lot already taken in under that document stands, EDIT replaces its sheep) and out (under the market's own
    G document, to a flock, of sheep at the market). All or nothing: (confirm, error, flock at fault, warnings, animal errors)."""
    flock = account_flock(spin)
    if flock is None:
        return 0, "Flock or password not recognised", "", [], []
    mart, date = flock["herdNo"], (spin.get("moveDate") or "").strip()
    if eid_moves:
        ins, outs = spin.get("movementInList") or [], spin.get("movementOutList") or []
    else:
        move = (spin.get("movementList") or [{}])[0] or {}
        ins, outs = move.get("moveInList") or [], [dict(move, moveOutDoc=move.get("moveOutDocument"), animalsOnMove=[])]
    warnings, faults, taken = [], [], {}
    in_documents = [(i.get("moveInDoc") or "").strip() for i in ins]
    for m in ins:
        document, source = (m.get("moveInDoc") or "").strip(), (m.get("fromFlock") or "").strip()
        lots = [s or {} for s in (m.get("animalsOnMove") or [])]
        eids = [e or "" for s in lots for e in (s.get("eidList") or [])]
        lot = (lots[0].get("lotNumber") or "").strip() if lots else (m.get("lotNo") or "").strip()
        count = len(eids) if eid_moves else int(m.get("numInBatch") or 0)
        known = [l for l in marts if l["mart"] == mart and l["document"] == document and l["fromFlock"] == source]
        if not known and not unused_document(document, source):
            return 0, "Document %s not issued to flock %s or already used" % (document, source), source, [], []
        if known and m.get("operMode") != "EDIT":
            warnings.append("Move in %s already recorded" % document)
            continue
        bad = [e for e in eids if not EID.match(e)]
        if bad:
            faults.append(("Not a valid EID", bad))
        taken[document] = (source, lot, count, eids, known)
    for m in outs:
        document, to = (m.get("moveOutDoc") or "").strip(), (m.get("toFlock") or m.get("eac") or "").strip()
        if not unused_document(document, mart) or not to:
            return 0, "Document %s not issued to market %s or already used, or no destination" % (document, mart), mart, [], []
        eids = [e or "" for s in (m.get("animalsOnMove") or []) for e in ((s or {}).get("eidList") or [])]
        here = set(e for v in taken.values() for e in v[3]) | set(e for e, w in at.items() if w["flock"] == mart)
        away = [e for e in eids if e not in here]
        if away:
            faults.append(("Not at market %s" % mart, away))
        if not eid_moves and not all(d in taken or any(l["document"] == d for l in marts) for d in in_documents):
            return 0, "Lots not taken into market %s" % mart, mart, [], []
    if faults:
        return 0, "Animals refused", mart, warnings, faults
    for document, (source, lot, count, eids, known) in taken.items():
        for l in known:
            marts.remove(l)
        used.add(document)
        marts.append({"mart": mart, "date": date, "lotNo": lot, "fromFlock": source, "document": document, "count": count, "eids": eids, "outs": []})
        for e in eids:
            at[e] = {"flock": mart, "document": document}
    for m in outs:
        document, to = m["moveOutDoc"].strip(), (m.get("toFlock") or m.get("eac")).strip()
        used.add(document)
        eids = [e for s in (m.get("animalsOnMove") or []) for e in (s.get("eidList") or [])]
        for l in marts:
            if l["mart"] == mart and (set(eids) & set(l["eids"]) or not eid_moves and l["document"] in in_documents):
                l["outs"].append((to, document, [e for e in eids if e in l["eids"]] if eid_moves else [], len(set(eids) & set(l["eids"])) if eid_moves else l["count"]))
        for e in eids:
            at[e] = {"flock": to, "document": document}
    return 1, "", "", warnings, []


def market_list(spin):
    """SheepMarketList: a market's lots in on a day with where they went."""
    flock = account_flock(spin)
    lots = [l for l in marts if flock and l["mart"] == flock["herdNo"] and l["date"] == (spin.get("marketDate") or "").strip()]
    detail = spin.get("mode") == "Detailed"
    moves = "".join("<m:MoveIn>%s%s%s%s<movesOut>%s</movesOut></m:MoveIn>" % (
        element("lotNo", l["lotNo"], ""), element("fromFlockNo", l["fromFlock"], ""), element("noAnimalsOnMoveIn", l["count"], ""),
        element("moveInDocNo", l["document"], ""),
        "".join("<m:moveOutDetails>%s%s%s<animalTags>%s</animalTags></m:moveOutDetails>" % (
            element("toFlockNo", to, ""), element("moveOutDocNo", d, ""), element("noAnimalsOnMoveOut", n, ""),
            "".join(element("string", e, "m:") for e in eids if detail)) for to, d, eids, n in l["outs"])) for l in lots)
    return "<output>%s%s<movesIn>%s</movesIn></output>" % (element("totalAnimalsMovedIn", sum(l["count"] for l in lots), ""),
                                                           element("totalAnimalsMovedOut", sum(n for l in lots for *_, n in l["outs"]), ""), moves)


def last_flock(eid):
    """The flock a tag was last recorded in: where a move took it, else the flock its designator names."""
    return at.get(eid, {}).get("flock") or (str(int(eid[3:10])) if EID.match(eid) else "")


def recorded_in(eid, flockNo, document):
    """True when a tag presented by a flock under a document is recorded there: its last flock, or it came under the document."""
    return last_flock(eid).lstrip("0") == flockNo.lstrip("0") or at.get(eid, {}).get("document") == document


def tag_check(spin):
    """WS_SheepEIDCheckService: each tag of a lot presented by a flock under a document, as this service knows it."""
    flock = account_flock(spin)
    if flock is None:
        return "<success>false</success><requestId>0</requestId>" + element("error", "Flock or password not recognised", "")
    source, document = (spin.get("flockNo") or "").strip(), (spin.get("moveDocNo") or "").strip()
    tags = [e or "" for e in (spin.get("tagList") or [])]
    infos, formats = "", {}
    for e in tags:
        where = last_flock(e)
        kind = "EID" if EID.match(e) else "UNKNOWN"
        formats[kind] = formats.get(kind, 0) + 1
        keeper = flocks.get(where, {})
        infos += "<m:EIDInfo>%s</m:EIDInfo>" % "".join(element(k, v, "") for k, v in (
            ("eid", e), ("status", "VALID" if EID.match(e) else "INVALID"), ("validFlockFlag", 0 if recorded_in(e, source, document) else 1),
            ("format", kind), ("colour", ""), ("moveDocNo", at.get(e, {}).get("document", "")), ("presentingFlockNo", where),
            ("presentingSurname", keeper.get("surname", "")), ("presentingAddress", keeper.get("address", ""))))
    errors = "" if unused_document(document, source) or any(l["document"] == document and l["fromFlock"] == source for l in marts) else \
        "<m:ErrorItem>%s%s</m:ErrorItem>" % (element("code", "DOC", ""), element("description", "Document %s not issued to flock %s" % (document, source), ""))
    return "<success>true</success>%s<tagFormatTotals>%s</tagFormatTotals><tagInfoList>%s</tagInfoList><errorList>%s</errorList>" % (
        element("requestId", len(requests) + len(used), ""), "".join("<m:TagFormatTotal>%s%s</m:TagFormatTotal>" % (element("format", k, ""), element("total", n, ""))
                                                                    for k, n in formats.items()), infos, errors)


def meat(name, spin):
    """The abattoir services: lot into the lairage (WS_SheepMoveToLairage), its EIDs given a batch (WS_SheepAssignBatchNo),
    the batch into the abattoir (WS_SheepMoveToAbat) and the inferred-move check of a lot's tags (WS_SheepEIDCheck)."""
    flock = account_flock(spin)
    if flock is None or flock.get("pin", spin.get("pinNo")) != spin.get("pinNo"):
        return {"success": 0, "confirmationStatus": 0, "error": "Abattoir, password or PIN not recognised"}
    abattoir = flock["herdNo"]
    if name == "WS_SheepEIDCheck":
        check = (spin.get("inferredMoveCheck") or [{}])[0] or {}
        source, document = (check.get("flockNo") or "").strip(), (check.get("moveDocNo") or "").strip()
        return {"checks": [(e, "INFERRED", "Last recorded at flock %s" % last_flock(e)) for e in check.get("tagNoList") or []
                           if not recorded_in(e, source, document)]}
    if name == "WS_SheepMoveToAbat":
        lot = lairages.get((abattoir, (spin.get("batchNo") or "").strip()))
        if lot is None or lot["killed"]:
            return {"success": 0, "error": "Batch %s not in the lairage of %s" % (spin.get("batchNo"), abattoir)}
        lot["killed"] = True
        for e in lot["eids"]:
            at[e] = {"flock": abattoir, "document": lot["document"]}
        return {"success": 1, "error": ""}
    source, document = (spin.get("fromFlockNo") or "").strip(), (spin.get("permitNo") or "").strip()
    batches = [b or {} for b in spin.get("sheepBatchList") or []]
    if name == "WS_SheepAssignBatchNo":
        batch = batches[0] if batches else {}
        lot = lairages.get((abattoir, (batch.get("batchNo") or "").strip()))
        eids = [e or "" for e in (batch.get("eidList") or [])]
        if lot is None or lot["flock"] != source or str(len(eids)) != (batch.get("noOfAnimals") or "").strip():
            return {"success": 0, "error": "Batch %s of flock %s not in the lairage or count wrong" % (batch.get("batchNo"), source)}
        lot["eids"] = eids
        return {"success": 1, "error": ""}
    eids = [e or "" for d in (spin.get("sheepDetailList") or []) for e in ((d or {}).get("eidList") or [])]
    batch = (batches[0].get("batchNo") or "").strip() if batches else ""
    if not unused_document(document, source) or not batch or (abattoir, batch) in lairages:
        return {"confirmationStatus": 0, "error": "Permit %s not issued to flock %s or already used, or batch %s taken" % (document, source, batch)}
    if any(not EID.match(e) for e in eids) or not (spin.get("noOfAnimals") or "").isdigit():
        return {"confirmationStatus": 0, "error": "Animal count or EIDs invalid"}
    used.add(document)
    lairages[(abattoir, batch)] = {"flock": source, "document": document, "eids": eids, "killed": False}
    for e in eids:
        at[e] = {"flock": abattoir, "document": document}
    return {"confirmationStatus": 1 if flocks.get(source, {}).get("restricted") else 4, "error": ""}


def element(name, value, prefix="e:"):
    return "<%s%s>%s</%s%s>" % (prefix, name, standin.escape(str(value)), prefix, name)


EAC = {"WS_SheepMoveIntoEac": "http://WS_SheepMoveIntoEac.AphisEacEidServices.services",
       "WS_SheepEacEidBatch": "http://WS_SheepEacEidBatch.AphisEacEidServices.services",
       "WS_EIDMoveOutOfEAC": "http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services"}
SCC = {"WS_SheepFM2SCC": ("http://sheepFM2SCC.aphisSccServices.services", "SheepFM2SCCOutput"),
       "WS_SheepSCC2Lairage": ("http://sheepSCC2Lairage.aphisSccServices.services", "SheepSCC2LairageOutput")}


MARKET = {"WS_SheepMarketListRequest": "http://WS_SheepMarketList.AphisSheepEIDServices.services",
          "WS_SheepEIDCheckServiceRequest": "http://WS_SheepEIDCheckService.AphisSheepEIDServices.services"}
MEAT = ("WS_SheepMoveToLairage", "WS_SheepAssignBatchNo", "WS_SheepMoveToAbat", "WS_SheepEIDCheck")
INFO = "http://InfoObjects.aphisSheep.amtsybex.com"


def animal_errors(faults):
    return "<animalErrors>%s</animalErrors>" % "".join("<animalError>%s<animals>%s</animals></animalError>" % (
        element("errorMessage", m, ""), "".join(element("tagNo", e, "") for e in tags)) for m, tags in faults) if faults else ""


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        name, p = self.soap_request(("sheepBatchList", "eidList", "movementDetailList", "animalsOnMove", "eidTagList", "movementInList", "movementOutList",
                                     "movementList", "moveInList", "tagList", "tagNoList", "inferredMoveCheck", "sheepDetailList"))
        if name is not None and name.endswith("Request") and name[:-7] in EAC:
            name = name[:-7]
        if name not in EAC and name not in SCC and name not in MARKET and name not in MEAT and \
                name not in ("WS_SheepDocumentRequest", "WS_SheepEIDUploadRequest", "WS_Sheep_Upload"):
            return self.soap_fault("Malformed SOAP request or no operation %s" % name)
        spin = next(iter(p.values()), None) or {}
        with lock:
            if name == "WS_SheepDocumentRequest":
                return self.soap_answer(200, '<WS_SheepDocumentRequestResponse xmlns="services.AphisSheepServices"><out>%s</out>'
                                        '</WS_SheepDocumentRequestResponse>' % "".join('<%s xmlns="%s">%s</%s>' % (k, INFO, standin.escape(str(v)), k)
                                                                                       for k, v in document_request(spin).items()))
            if name in ("WS_SheepEIDUploadRequest", "WS_Sheep_Upload"):
                confirm, error, flockInfo, warnings, faults = market_upload(spin, name != "WS_Sheep_Upload")
                fields = element("requestId", len(requests) + len(used), "") + element("confirm", confirm, "") + element("errorMessage", error, "ns3:")
                if name == "WS_Sheep_Upload":
                    return self.soap_answer(200, '<ns3:WS_Sheep_UploadResponse xmlns:ns3="%s"><out>%s%s%s</out></ns3:WS_Sheep_UploadResponse>'
                                            % (INFO, fields, element("fromHerd", flockInfo, ""), animal_errors(faults)))
                return self.soap_answer(200, '<ns3:WS_SheepEIDUploadResponse xmlns:ns3="http://WS_SheepEIDUpload.AphisSheepEIDServices.services"><ns3:out>'
                                        '%s%s%s%s</ns3:out></ns3:WS_SheepEIDUploadResponse>' % (fields, element("flockInfo", flockInfo, "ns3:"),
                                                                                               element("warningMessage", " ".join(warnings), "ns3:"), animal_errors(faults)))
            if name in MARKET:
                body = market_list(spin) if name == "WS_SheepMarketListRequest" else "<out>%s</out>" % tag_check(spin)
                return self.soap_answer(200, '<m:%s xmlns:m="%s">%s</m:%s>' % (name[:-7] + "Response", MARKET[name], body, name[:-7] + "Response"))
            if name in MEAT:
                result = meat(name, spin)
                checks = "".join(element("eid", e, "") + element("status", s, "") + element("causeInferredMove", c, "") for e, s, c in result.pop("checks", []))
                return self.soap_answer(200, '<%sResponse><out>%s%s</out></%sResponse>' % (name, "".join(element(k, v, "") for k, v in result.items()), checks, name))
            if name in SCC:
                result = scc_move(name, spin)
            else:
                result = eac_move(name, spin)
        if name in EAC:
            errors = "".join("<e:animalError>%s%s<animals>%s</animals></e:animalError>" % (element("errorCode", c, ""), element("errorMessage", m, ""),
                                                                                        "".join(element("tagNo", e, "") for e in tags))
                             for c, m, tags in result.pop("animalErrors", []))
            return self.soap_answer(200, '<e:%sResponse xmlns:e="%s"><e:out>%s%s</e:out></e:%sResponse>'
                                    % (name, EAC[name], "".join(element(k, v) for k, v in result.items()),
                                       "<e:animalErrors>%s</e:animalErrors>" % errors if errors else "", name))
        warnings = "".join(element("warning", w, "") for w in result.pop("warnings", []))
        self.soap_answer(200, '<s:%sResponse xmlns:s="%s"><%s>%s%s</%s></s:%sResponse>'
                         % (name, SCC[name][0], SCC[name][1], "".join(element(k, v, "") for k, v in result.items()),
                            "<warnings>%s</warnings>" % warnings if warnings else "", SCC[name][1], name))


standin.serve(Handler, args.port)
