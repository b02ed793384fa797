#!/usr/bin/env python3
"""Stand-in for BCMS, the British Cattle Movement Service: the DEFRA data transfer web service
(https://webservice.secure.ddts.defra.gov.uk/DefraDataTransferPublicNWSE.asmx) that ExternalInterfaceManager's
CTSWebServiceInterface calls, and the BCMS agent that answers the AARequest rows of the database. One HTTP server on
127.0.0.1 answering the SOAP 1.1 operation TransferData(username, password, serviceName, data, type) with XML:
  Get_Cattle_On_Holding         <Request><Holding/></Request>: an <Animal> (AnimalNumber, Col, Brd, Sex, DOB,
                                InDate, GenDamNo, SurDamNo, Sire) for each animal on the holding;
  Register_Births_Asynchronous, Register_Movements_Asynchronous
                                <Request><Holding/><Registration>columns</Registration>...</Request>: checks each
                                registration (WriteID, WriteType 1 birth, 2 off, 3 on; NationalID, DamNationalID,
                                DateOfBirthText, SexText, BcmsBreedText, DateOfMovementText, JoinDate) against the
                                cattle it holds and keeps what fits; answers <RequestID>;
  Get_Register_*_Validation_Results  <Request><RequestID/></Request>: <Result WriteID= Written=1|0>text</Result> each.
A wrong username or password for the holding is answered <Error>. Every half second the agent answers the outstanding
AARequest rows (through psql) of herds whose MinistryHerdNumber is a holding it keeps: a movement in "date,from", a
movement off "date,to", the holding's unused tags (a calf registered takes its tag) and its births one a line; a
request it cannot answer stays outstanding. It starts from a JSON data file: "holdings", each with holding, username, password, tags and animals
(the columns above, Sex M or F, dates dd/mm/yyyy, and the holding it came from), and keeps what it is told in memory.

    python3 stubs/bcms/bcms.py --port 18086 --database jaldezo --data bcms.json
"""
import argparse, datetime, json, subprocess, threading, time, os, sys
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18086)
parser.add_argument("--database", default="jaldezo")
parser.add_argument("--data", required=True)
args = parser.parse_args()
holdings = {h["holding"]: h for h in json.load(open(args.data))["holdings"]}
cattle = {}
for h in holdings.values():
    for a in h.pop("animals", []):
        a.update(holding=h["holding"], moves=[{"date": a["InDate"], "from": a.pop("from", ""), "to": h["holding"]}])
        cattle[a["AnimalNumber"]] = a
results = {}
lock = threading.Lock()
SEX = {"Female": "F", "Male": "M", "Bull": "M", "Castrated": "M"}
COLUMNS = ("AnimalNumber", "Col", "Brd", "Sex", "DOB", "InDate", "GenDamNo", "SurDamNo", "Sire")


def day(text):
    try:
        return datetime.datetime.strptime((text or "").strip()[:10], "%d/%m/%Y").date()
    except ValueError:
        return None


def register(holding, r):
    """Keeps one registration when it fits the cattle held: (written, reply)."""
    tag, kind = r.get("NationalID", ""), r.get("WriteType")
    a = cattle.get(tag)
    if kind == "1":
        born, dam = day(r.get("DateOfBirthText")), cattle.get(r.get("DamNationalID", ""))
        if a is not None:
            return 0, "Animal %s is already registered" % tag
        if born is None or born > datetime.date.today():
            return 0, "Date of birth invalid"
        if dam is None or dam["holding"] != holding or dam["Sex"] != "F":
            return 0, "Dam %s is not a female on holding %s" % (r.get("DamNationalID", ""), holding)
        if r.get("SexText") not in SEX or not r.get("BcmsBreedText"):
            return 0, "Sex or breed invalid"
        if tag in holdings[holding].get("tags", []):
            holdings[holding]["tags"].remove(tag)
        born = born.strftime("%d/%m/%Y")
        cattle[tag] = {"AnimalNumber": tag, "Col": "", "Brd": r["BcmsBreedText"], "Sex": SEX[r["SexText"]], "DOB": born, "InDate": born,
                       "GenDamNo": dam["AnimalNumber"], "SurDamNo": "", "Sire": "", "holding": holding,
                       "moves": [{"date": born, "from": "Born", "to": holding}], "born": True}
        return 1, "Birth of %s registered" % tag
    if kind == "2":
        moved = day(r.get("DateOfMovementText"))
        if a is None or a["holding"] != holding:
            return 0, "Animal %s is not on holding %s" % (tag, holding)
        if moved is None or moved < day(a["InDate"]):
            return 0, "Movement date invalid"
        a["holding"] = ""
        a["moves"].append({"date": moved.strftime("%d/%m/%Y"), "from": holding, "to": ""})
        return 1, "Movement off %s registered" % holding
    if kind == "3":
        moved = day(r.get("JoinDate"))
        if a is None:
            return 0, "Animal %s is not known to BCMS" % tag
        if a["holding"] == holding or moved is None:
            return 0, "Animal %s is already on holding %s or the date is invalid" % (tag, holding)
        last, moved = a["moves"][-1], moved.strftime("%d/%m/%Y")
        if a["holding"] or last["to"]:
            # no movement off was reported: the move on stands for both
            a["moves"].append({"date": moved, "from": a["holding"], "to": holding})
        else:
            last["to"] = holding
        a["holding"], a["InDate"] = holding, moved
        return 1, "Movement on %s registered" % holding
    return 0, "Unknown registration type %s" % kind


def transfer(p):
    try:
        data = ET.fromstring(p.get("data") or "")
    except ET.ParseError:
        return "<Error>Malformed data</Error>"
    service = p.get("serviceName")
    if service.startswith("Get_Register_"):
        kept = results.get(data.findtext("RequestID", "").strip())
        if kept is None:
            return "<Error>No such request</Error>"
        return "<Results>%s</Results>" % "".join('<Result WriteID="%s" Written="%d">%s</Result>' % (escape(w), n, escape(t)) for w, n, t in kept)
    holding_no = data.findtext("Holding", "").strip()
    h = holdings.get(holding_no)
    if h is None or h["username"] != p.get("username") or h["password"] != p.get("password"):
        return "<Error>Invalid username or password for holding %s</Error>" % escape(holding_no)
    if service == "Get_Cattle_On_Holding":
        return "<Answer>%s</Answer>" % "".join("<Animal>%s</Animal>" % "".join("<%s>%s</%s>" % (c, escape(a[c]), c) for c in COLUMNS)
                                               for a in cattle.values() if a["holding"] == holding_no)
    if service in ("Register_Births_Asynchronous", "Register_Movements_Asynchronous"):
        kept = []
        for r in data.findall("Registration"):
            fields = {c.tag: (c.text or "").strip() for c in r}
            kept.append((fields.get("WriteID", ""),) + register(holding_no, fields))
        request = str(len(results) + 1)
        results[request] = kept
        return "<Receipt><RequestID>%s</RequestID></Receipt>" % request
    return "<Error>No service %s</Error>" % escape(service)


def psql(sql):
    return subprocess.run(["psql", "-d", args.database, "-qAt", "-F", "\t", "-c", sql], capture_output=True, text=True).stdout


def agent_answer(holding, kind, tag):
    """The agent's answer to one AARequest (1 move in, 2 move off, 3 tags, 4 calving history), or None."""
    if kind == 3:
        return "\n".join(holdings[holding].get("tags", []))
    if kind == 4:
        return "\n".join("%s,%s,%s" % (a["AnimalNumber"], a["DOB"], a["GenDamNo"]) for a in cattle.values()
                         if a.get("born") and a["moves"][0]["to"] == holding)
    a = cattle.get(tag)
    moves = [m for m in (a["moves"] if a else []) if (m["to"] if kind == 1 else m["from"]) == holding]
    if not moves:
        return None
    return "%s,%s" % (moves[-1]["date"], moves[-1]["from"] if kind == 1 else (moves[-1]["to"] or "Unknown"))


def agent():
    while True:
        rows = psql("SELECT r.aarequestid, h.ministryherdnumber, r.requesttype, r.nationalid FROM aarequest r "
                    "JOIN herd h ON h.internalherdid = r.internalherdid WHERE r.state = 0")
        for line in rows.splitlines():
            request, holding, kind, tag = (line.split("\t") + ["", "", "", ""])[:4]
            with lock:
                answer = agent_answer(holding.strip(), int(kind), tag.strip()) if holding.strip() in holdings else None
            if answer is not None:
                psql("UPDATE aarequest SET state = 1, answer = '%s' WHERE aarequestid = %s" % (answer.replace("'", "''"), int(request)))
        time.sleep(0.5)


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def do_POST(self):
        name, p = self.soap_request()
        if name != "TransferData":
            return self.soap_fault("Malformed SOAP request or no operation %s" % name)
        with lock:
            answer = transfer(p)
        self.soap_answer(200, '<TransferDataResponse xmlns="http://www.defra.gov.uk"><TransferDataResult>%s</TransferDataResult>'
                         '</TransferDataResponse>' % escape(answer))


threading.Thread(target=agent, daemon=True).start()
standin.serve(Handler, args.port)
