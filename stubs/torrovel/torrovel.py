#!/usr/bin/env python3
"""Stand-in for TORROVEL's event-capture web service (Torrovel_BizTalk_EventCapture_TagData_Events.asmx) that
ExternalInterfaceManager.TagTORROVELInterface sends a flock's sheep tag events to through the SybeTix proxy (src/SybeTix).
One HTTP server on 127.0.0.1 answering the SOAP 1.1 operation Tag: a SYBETIXFile of AnimalEvents (Tag, Parturition,
OnFarmMove, OffFarmMove, Weighing, Scan, Health) for a customer. The file is taken whole or refused whole: the customer
must be one it holds, TotalRecords the number of events, each EventID new for the customer, each event's holding (CPH)
the customer's, each EID fifteen digits and, but for the animals a Tag or OnFarmMove event brings on or a Parturition's
lambs, an animal it knows on the holding. An OffFarmMove or a death takes the animal off. The answer is a SYBETIXResponse:
Accepted, and an Error (Description, Field, Value) for each fault.
It starts from a JSON data file: "customers", each with id (the herd's TagProjectID) and cph (its MinistryHerdNumber),
and keeps the events and the animals on each holding in memory.

    python3 stubs/torrovel/torrovel.py --port 18088 --data customers.json
"""
import argparse, json, re, threading, os, sys
import xml.etree.ElementTree as ET
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18088)
parser.add_argument("--data", required=True)
args = parser.parse_args()
customers = {str(c["id"]): c for c in json.load(open(args.data))["customers"]}
events = {}  # customer -> {EventID: (kind, EIDs)}
on = {}  # customer -> EIDs on the holding
lock = threading.Lock()
DATA = "{http://www.TORROVEL.co.uk/Public/XMLschemas/TORROVEL/1/SYBETIXData}"
BRINGS = ("Tag", "OnFarmMove")
TAKES = ("OffFarmMove", "Slaughter", "MarketSales", "Death")


def tag_file(sybetix):
    """The faults of a SYBETIXFile (Description, Field, Value); none when it was taken."""
    info = sybetix.find(DATA + "GeneralInfo")
    customer = customers.get(info.get("CustomerID") if info is not None else None)
    if customer is None:
        return [("Customer not known", "CustomerID", info.get("CustomerID") if info is not None else "")]
    cid, faults, kept, holding = str(customer["id"]), [], {}, set(on.get(str(customer["id"]), set()))
    sent = sybetix.findall(DATA + "AnimalEvent")
    if info.get("TotalRecords") != str(len(sent)):
        faults.append(("TotalRecords is not the number of events", "TotalRecords", info.get("TotalRecords")))
    for event in sent:
        number, body = event.get("EventID"), event[0] if len(event) else None
        if body is None:
            faults.append(("Event without content", "EventID", number))
            continue
        kind = body.tag.replace(DATA, "")
        if kind == "Health" and len(body):
            body = body[0]
            kind = body.tag.replace(DATA, "")
        if number in events.get(cid, {}) or number in kept:
            faults.append(("Event already received", "EventID", number))
        cph = body.find(DATA + "CPH")
        if cph is None or cph.get("CPH") != customer["cph"]:
            faults.append(("Holding is not the customer's", "CPH", cph.get("CPH") if cph is not None else ""))
        dam = body.find(DATA + "Dam")
        animals = [a.get("EID") or "" for a in body.findall(DATA + "Animals/" + DATA + "Animal")]
        for eid in ([dam.get("EID") or ""] if dam is not None else []) + animals:
            if not re.match(r"^\d{15}$", eid):
                faults.append(("EID is not fifteen digits", "EID", eid))
        needed = [dam.get("EID")] if kind == "Parturition" and dam is not None else [] if kind in BRINGS or kind == "Parturition" else animals
        for eid in needed:
            if eid not in holding:
                faults.append(("Animal not known on holding %s" % customer["cph"], "EID", eid))
        holding |= set(animals) if kind in BRINGS or kind == "Parturition" else set()
        holding -= set(animals) if kind in TAKES else set()
        kept[number] = (kind, animals)
    if not faults:
        events.setdefault(cid, {}).update(kept)
        on[cid] = holding
    return faults


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        try:
            body = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0)))).find("{%s}Body" % standin.SOAP)
            sybetix = body.find("{http://www.eventcapture.example/}Tag/" + DATA + "SYBETIXFile")
        except (ET.ParseError, AttributeError):
            sybetix = None
        if sybetix is None:
            return self.soap_fault("Malformed SOAP request or no Tag operation")
        with lock:
            faults = tag_file(sybetix)
        self.soap_answer(200, '<TagResponse xmlns="http://www.eventcapture.example/"><r:SYBETIXResponse xmlns:r="http://www.TORROVEL.co.uk/Public/'
                         'XMLschemas/TORROVEL/1/SYBETIXResponse"><r:Accepted>%s</r:Accepted><r:Errors>%s</r:Errors></r:SYBETIXResponse></TagResponse>'
                         % ("false" if faults else "true", "".join("<r:Error><r:Description>%s</r:Description><r:Field>%s</r:Field><r:Value>%s</r:Value>"
                                                                  "</r:Error>" % tuple(standin.escape(v or "") for v in f) for f in faults)))


standin.serve(Handler, args.port)
