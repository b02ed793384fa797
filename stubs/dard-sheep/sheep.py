#!/usr/bin/env python3
"""Stand-in for DARD's APHIS sheep services (https://ws-www2.dardni.gov.uk/AphisSheepServices, AphisSccServices and
AphisEacEidServices) that ExternalInterfaceManager.DARDWebServiceInterface calls through the proxies of src/AphisScc* and
src/AphisEac*. One HTTP server on 127.0.0.1 answering, whatever the path, the SOAP 1.1 (document/literal) operations:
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
                           animalErrors (5 already in an EAC, 6 not in this EAC, 7 not in a batch).
It starts from a JSON data file: "flocks", each with herdNo, username and password (the account the herd's
GovUsername and GovPassword give), and keeps in memory the documents it handed out and used and where each EID is.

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
at = {}  # EID -> {"flock": where the sheep is, "eac": True in an EAC, "batch": its batch there}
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


def document_request(p):
    spin = p.get("pobjInput") or {}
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


def element(name, value, prefix="e:"):
    return "<%s%s>%s</%s%s>" % (prefix, name, standin.escape(str(value)), prefix, name)


EAC = {"WS_SheepMoveIntoEac": "http://WS_SheepMoveIntoEac.AphisEacEidServices.services",
       "WS_SheepEacEidBatch": "http://WS_SheepEacEidBatch.AphisEacEidServices.services",
       "WS_EIDMoveOutOfEAC": "http://WS_EIDMoveOutOfEAC.AphisEacEidServices.services"}
SCC = {"WS_SheepFM2SCC": ("http://sheepFM2SCC.aphisSccServices.services", "SheepFM2SCCOutput"),
       "WS_SheepSCC2Lairage": ("http://sheepSCC2Lairage.aphisSccServices.services", "SheepSCC2LairageOutput")}


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        name, p = self.soap_request(("sheepBatchList", "eidList", "movementDetailList", "animalsOnMove", "eidTagList"))
        if name is not None and name.endswith("Request") and name[:-7] in EAC:
            name = name[:-7]
        if name not in EAC and name not in SCC and name != "WS_SheepDocumentRequest":
            return self.soap_fault("Malformed SOAP request or no operation %s" % name)
        with lock:
            if name == "WS_SheepDocumentRequest":
                result = document_request(p)
            elif name in SCC:
                result = scc_move(name, p.get(name + "Input") or {})
            else:
                result = eac_move(name, p.get("pobjInput") or {})
        if name == "WS_SheepDocumentRequest":
            return self.soap_answer(200, '<WS_SheepDocumentRequestResponse xmlns="services.AphisSheepServices"><out>%s</out>'
                                    '</WS_SheepDocumentRequestResponse>' % "".join(element(k, v, "a:") for k, v in result.items()),
                                    ' xmlns:a="http://InfoObjects.aphisSheep.amtsybex.com"')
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
