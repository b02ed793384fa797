#!/usr/bin/env python3
"""Stand-in for DARD's APHIS sheep services (https://ws-www2.dardni.gov.uk/AphisSheepServices/services/*) that
ExternalInterfaceManager.DARDWebServiceInterface calls through the proxies of src/AphisScc*. One HTTP server on
127.0.0.1 answering, whatever the path, the SOAP 1.1 (document/literal) operations the code calls so far:
  WS_SheepDocumentRequest  a run of movement document numbers of one type (a letter) for a flock: the next
                           documentsRequested numbers of that type, never handed out twice, as startNumber and
                           endNumber (the letter and nine digits), success 1; a flock or password it does not hold
                           answers success 0 with errorCode 1, a count that is not 1 to 500 errorCode 2;
  WS_SheepFM2SCC           a flock's sheep moved to the SCC under a document the flock was given and has not used:
                           their EIDs (as the tag reads them: "UK 0123456 00001") are kept with the movement, success
                           1 with a warning for an EID given twice; else success 0 with errorCode 1 (account), 3
                           (document) or 4 (animal count or EIDs).
It starts from a JSON data file: "flocks", each with herdNo, username and password (the keeper's account the herd's
GovUsername and GovPassword give), and keeps the numbers it handed out in memory.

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
requests = []
moves = {}  # document -> (flock, EIDs)
lock = threading.Lock()


def account_flock(spin):
    """The flock a request's genericInput names, when its username and password are the flock's."""
    g = spin.get("genericInput") or {}
    flock = flocks.get((g.get("herdNo") or "").strip())
    return flock if flock is not None and flock["username"] == g.get("username") and flock["password"] == g.get("password") else None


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
            "requestId": len(requests) + len(moves), "startNumber": "%s%09d" % (kind, first), "success": 1}


def move_to_scc(p):
    spin = p.get("WS_SheepFM2SCCInput") or {}
    flock = account_flock(spin)
    if flock is None:
        return {"error": "Flock or password not recognised", "errorCode": 1, "requestId": 0, "success": 0, "warningCount": 0}
    document = (spin.get("documentNumber") or "").strip()
    mine = any(f == flock["herdNo"] and k == document[:1] and document[1:].isdigit() and a <= int(document[1:]) <= b for f, k, a, b in requests)
    if not mine or document in moves:
        return {"error": "Document %s not issued to flock %s or already used" % (document, flock["herdNo"]), "errorCode": 3, "requestId": 0,
                "success": 0, "warningCount": 0}
    eids = [e or "" for b in spin.get("sheepBatchList") or [] for e in (b or {}).get("eidList") or []]
    if not eids or str(len(eids)) != (spin.get("animalCount") or "").strip() or any(not re.match(r"^[A-Z]{2} \d{7} \d{5}$", e) for e in eids):
        return {"error": "Animal count or EIDs invalid", "errorCode": 4, "requestId": 0, "success": 0, "warningCount": 0}
    moves[document] = (flock["herdNo"], eids)
    twice = sorted(set(e for e in eids if eids.count(e) > 1))
    return {"error": "", "errorCode": 0, "requestId": len(requests) + len(moves), "success": 1, "warningCount": len(twice),
            "warnings": ["EID %s given twice" % e for e in twice]}


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        name, p = self.soap_request(("sheepBatchList", "eidList"))
        if name not in ("WS_SheepDocumentRequest", "WS_SheepFM2SCC"):
            return self.soap_fault("Malformed SOAP request or no operation %s" % name)
        with lock:
            result = document_request(p) if name == "WS_SheepDocumentRequest" else move_to_scc(p)
        if name == "WS_SheepDocumentRequest":
            return self.soap_answer(200, '<WS_SheepDocumentRequestResponse xmlns="services.AphisSheepServices"><out>%s</out>'
                                    '</WS_SheepDocumentRequestResponse>' % "".join("<a:%s>%s</a:%s>" % (k, standin.escape(str(v)), k) for k, v in result.items()),
                                    ' xmlns:a="http://InfoObjects.aphisSheep.amtsybex.com"')
        warnings = "".join("<warning>%s</warning>" % standin.escape(w) for w in result.pop("warnings", []))
        self.soap_answer(200, '<s:WS_SheepFM2SCCResponse xmlns:s="http://sheepFM2SCC.aphisSccServices.services"><SheepFM2SCCOutput>%s%s'
                         '</SheepFM2SCCOutput></s:WS_SheepFM2SCCResponse>' % ("".join("<%s>%s</%s>" % (k, standin.escape(str(v)), k) for k, v in result.items()),
                                                                              "<warnings>%s</warnings>" % warnings if warnings else ""))


standin.serve(Handler, args.port)
