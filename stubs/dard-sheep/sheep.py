#!/usr/bin/env python3
"""Stand-in for DARD's APHIS sheep services (https://ws-www2.dardni.gov.uk/AphisSheepServices/services/*) that
ExternalInterfaceManager.DARDWebServiceInterface calls through the proxies of src/AphisScc*. One HTTP server on
127.0.0.1 answering, whatever the path, the SOAP 1.1 (document/literal) operation the code calls so far:
  WS_SheepDocumentRequest  a run of movement document numbers of one type (a letter) for a flock: the next
                           documentsRequested numbers of that type, never handed out twice, as startNumber and
                           endNumber (the letter and nine digits), success 1; a flock or password it does not hold
                           answers success 0 with errorCode 1, a count that is not 1 to 500 errorCode 2.
It starts from a JSON data file: "flocks", each with herdNo, username and password (the keeper's account the herd's
GovUsername and GovPassword give), and keeps the numbers it handed out in memory.

    python3 stubs/dard-sheep/sheep.py --port 18087 --data flocks.json
"""
import argparse, datetime, json, threading, os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18087)
parser.add_argument("--data", required=True)
args = parser.parse_args()
flocks = {f["herdNo"]: f for f in json.load(open(args.data))["flocks"]}
issued = {}  # document type -> last number handed out
requests = []
lock = threading.Lock()


def document_request(p):
    spin = p.get("pobjInput") or {}
    g = spin.get("genericInput") or {}
    flock = flocks.get((g.get("herdNo") or "").strip())
    if flock is None or flock["username"] != g.get("username") or flock["password"] != g.get("password"):
        return {"error": "Flock or password not recognised", "errorCode": 1, "success": 0}
    kind, count = (spin.get("documentType") or "").strip(), (spin.get("documentsRequested") or "").strip()
    if len(kind) != 1 or not count.isdigit() or not 1 <= int(count) <= 500:
        return {"error": "Document type or number of documents invalid", "errorCode": 2, "success": 0}
    first = issued.get(kind, 0) + 1
    issued[kind] = first + int(count) - 1
    requests.append((flock["herdNo"], kind, first, issued[kind]))
    return {"endNumber": "%s%09d" % (kind, issued[kind]), "error": "", "errorCode": 0, "requestDate": datetime.date.today().strftime("%d/%m/%Y"),
            "requestId": len(requests), "startNumber": "%s%09d" % (kind, first), "success": 1}


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        name, p = self.soap_request()
        if name != "WS_SheepDocumentRequest":
            return self.soap_fault("Malformed SOAP request or no operation %s" % name)
        with lock:
            result = document_request(p)
        self.soap_answer(200, '<WS_SheepDocumentRequestResponse xmlns="services.AphisSheepServices"><out>%s</out></WS_SheepDocumentRequestResponse>'
                         % "".join("<a:%s>%s</a:%s>" % (k, standin.escape(str(v)), k) for k, v in result.items()),
                         ' xmlns:a="http://InfoObjects.aphisSheep.amtsybex.com"')


standin.serve(Handler, args.port)
