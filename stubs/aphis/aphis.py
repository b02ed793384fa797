#!/usr/bin/env python3
"""Stand-in for DARD's APHIS web services (https://www2.dardni.gov.uk: AphisWebservices/*.asmx,
aolmobilews/AphisViewAnimalAOL.asmx) and the Government Gateway log-in (GatewayWebServices/Gateway.asmx) that
ExternalInterfaceManager.APHIS_WS calls through the proxies of src/Aphis*NS and src/DardGateway. One HTTP server on
127.0.0.1 answering the SOAP 1.1 (document/literal) operations the code calls, whatever the path:
  Login                  the agent and password it was started with: true and a session cookie, else false;
  GetListOfAnimals       the animals now in a herd;          GetRegisterBirthInfo  its unused tags and its cows;
  ViewAnimalAOL          an animal, its moves and calves;    GetAnimalMovementInfo moves in or out between two dates;
  RegisterBirth          calves on unused tags of the herd, of a cow in it;
  RegisterDeath          a death of an animal in the herd (without a date: confirms a death registered elsewhere);
  RegisterStillborn      a still-birth of a cow in the herd;
  AnimalMovement         "Create": moves animals of the herd to a farm, market or abattoir (its number with an A),
                         "Retrieve": the facilities of that kind;
  BuyerConfirmation      the buyer confirms a movement notified to its herd.
It also serves the pages of the legacy APHIS Online site (eservices/aphis/*.asp, and AphisPortals/Login.aspx) that
ExternalInterfaceManager.APHIS posts forms to and reads back, built from the same herds in the shape its parser reads:
  Login.aspx (PortalID, password: a herd's portal account) "You have successfully logged in" and a session cookie;
  RB-Process.asp, RD-Process.asp, RS-Process.asp  a birth, death or still-birth of the session's herd: a "Confirmation
                         ID" table with the confirmation in bold, else a cell "ERROR: <why>";
  AN-Process.asp (txtNumber)  the animal's details (its herd, "Dead" when dead), else a cell "ERROR: ...";
  MV-Animal-Nav.asp?Direction=IN|OUT then MV-Animal-Process.asp (dayFrom, monthFrom, yearFrom, dayTo, ...)
                         the herd's moves in or out: under "Animals Moved In" (or Out) a table whose rows after its
                         title and heading rows hold tag, colour, sex, breed, DOB, move date, document and from (to);
  MV-Process.asp, MV-Process-Nav.asp (hidFacility ABAT or MARK, hidToHerd)  the herd's animals to choose from;
  MV-Move-Nav.asp (hidToHerd, hidAddedAnimals |tag|tag, hidMoveDate)  notifies the movement to the abattoir (its
                         number with an A) or market: a page of hidden fields naming the movement document and, in
                         hidBase, the address of the MC2 print page (MV-MC2a.asp) on its HTTPS port, else a cell
                         "ERROR: ..."; MV-MC2a.asp (PrintInfo: the document) the MC2 of the movement;
  other pages: an empty page of the site.
With --tls-port it also listens there over HTTPS (a certificate for 127.0.0.1 made with openssl when it starts), as
the site sends the MC2 print to https://<hidBase>.
Every operation but Login wants the session; without it the answer is a SOAP fault. A herd is known by the customer
number it belongs to; what is refused comes back in the answer's error fields. It starts from a JSON data file:
"herds", each with herdNo, customer, type (Farm, Market or Abattoir), forename, surname, addressLine1-4, postcode,
portal and portalPassword (the keeper's legacy site account), tags (unused) and animals (animalNo, DOB dd/mm/yyyy, sex M or F, breed, colour, damNo, inDate, FQAS), and keeps what
it is told in memory.

    python3 stubs/aphis/aphis.py --port 18085 --agent YOUR_GATEWAY_ID --password YOUR_PASSWORD --data aphis.json
"""
import argparse, datetime, http.cookies, json, threading, urllib.parse, uuid, os, sys
from xml.sax.saxutils import escape
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18085)
parser.add_argument("--agent", required=True)
parser.add_argument("--password", required=True)
parser.add_argument("--data", required=True)
parser.add_argument("--tls-port", type=int)
args = parser.parse_args()
herds = {h["herdNo"]: h for h in json.load(open(args.data))["herds"]}
animals = {}
for h in herds.values():
    for a in h.pop("animals", []):
        a.update(herdNo=h["herdNo"], moves=[], stillborn=[])
        animals[a["animalNo"]] = a
notifications = {}
sessions = set()
portal_sessions = {}  # legacy site cookie -> {"herd": herdNo, "direction": IN or OUT}
counter = [0]
lock = threading.Lock()
ARRAYS = {"animalInfoList", "animalsInMovement", "animalsOnMovement"}
KEEPER = ("forename", "surname", "addressLine1", "addressLine2", "addressLine3", "addressLine4", "postcode")


def reference(prefix):
    counter[0] += 1
    return "%s%06d" % (prefix, counter[0])


def date(text):
    try:
        return datetime.datetime.strptime((text or "").strip(), "%d/%m/%Y").date()
    except ValueError:
        return None


def xml(name, v):
    """An answer's member in the proxies' namespace: a list is an array of strings or of (type, fields)."""
    if v is None:
        return ""
    if isinstance(v, bool):
        v = "true" if v else "false"
    if isinstance(v, dict):
        return "<a:%s>%s</a:%s>" % (name, "".join(xml(k, x) for k, x in v.items()), name)
    if isinstance(v, list):
        items = "".join("<s:string>%s</s:string>" % escape(i) if isinstance(i, str) else xml(i[0], i[1]) for i in v)
        return "<a:%s>%s</a:%s>" % (name, items, name)
    return "<a:%s>%s</a:%s>" % (name, escape(str(v)), name)


def age_months(a):
    born = date(a["DOB"])
    return 0 if born is None else (datetime.date.today() - born).days // 30


def herd_animals(herd_no):
    return sorted((a for a in animals.values() if a["herdNo"] == herd_no), key=lambda a: a["animalNo"])


def own_herd(customer, herd_no):
    h = herds.get((herd_no or "").strip())
    return h if h is not None and str(h["customer"]) == str(customer).strip() else None


def caller_herd(request):
    """The herd a request's genericInput names, when it is its customer's."""
    g = request.get("genericInput") or {}
    return own_herd(g.get("clntRefNo_BusId"), g.get("herdNo"))


def unknown_herd(p):
    """The answer to a query naming a herd that is not its customer's."""
    return {"error": "Herd %s not found for customer %s" % (p["herdNo"], p["customerId"])}


def list_of_animals(p):
    h = own_herd(p["customerId"], p["herdNo"])
    if h is None:
        return unknown_herd(p)
    herd = herd_animals(h["herdNo"])
    ages = [age_months(a) for a in herd]
    return {"animals": [("AnimalStatusInfo", {"DAMNo": a.get("damNo", ""), "DOB": a["DOB"], "FQASCode": a.get("FQAS", ""),
                        "animalNo": a["animalNo"], "breed": a["breed"], "colour": a["colour"], "inDate": a["inDate"],
                        "sex": a["sex"], "sireNo": a.get("sireNo", ""), "statusCode": "OTMS" if m > 30 else ""})
                        for a, m in zip(herd, ages)],
            "between6And24Months": sum(1 for m in ages if 6 <= m <= 24), "error": "", "herdNo": h["herdNo"],
            "over24Months": sum(1 for m in ages if m > 24), "totalAnimals": len(herd),
            "under6Months": sum(1 for m in ages if m < 6)}


def birth_info(p):
    h = own_herd(p["customerId"], p["herdNo"])
    if h is None:
        return unknown_herd(p)
    cows = [("DamInfo", {"damNo": a["animalNo"], "inDate": a["inDate"], "outDate": ""})
            for a in herd_animals(h["herdNo"]) if a["sex"] == "F"]
    return {"damInfo": cows, "error": "", "herdNo": h["herdNo"], "unusedTags": list(h["tags"]), "warning": ""}


def view_animal(p):
    if own_herd(p["customerId"], p["herdNo"]) is None:
        return unknown_herd(p)
    a = animals.get((p["AnimalNo"] or "").strip())
    if a is None:
        return {"error": "Animal %s not found" % p["AnimalNo"]}
    dam = animals.get(a.get("damNo", ""), {})
    places = [herds[m[k]] for m in a["moves"] for k in ("fromHerd", "toHerd") if m[k] in herds]
    return {"DOB": a["DOB"], "FQAS": a.get("FQAS", ""), "animalNo": a["animalNo"], "breed": a["breed"], "colour": a["colour"],
            "damBreed": dam.get("breed", ""), "damColour": dam.get("colour", ""), "damDOB": dam.get("DOB", ""),
            "damNo": a.get("damNo", ""), "error": "", "herdNo": a["herdNo"], "inDate": a["inDate"],
            "movementDetails": {"herdAddressDetails": [("HerdView", dict((k, h[k]) for k in ("herdNo",) + KEEPER)) for h in places],
                                "movementHistory": [("Movement", {k: v for k, v in m.items() if k != "document"}) for m in a["moves"]]},
            "progenyList": [("Progeny", {"DOB": c["DOB"], "animalNo": c["animalNo"], "breed": c["breed"], "colour": c["colour"],
                                         "sex": c["sex"]}) for c in animals.values() if c.get("damNo") == a["animalNo"]],
            "sex": a["sex"], "sireName": a.get("sireName", ""),
            "statusString": ["Dead"] if a["herdNo"] == "DEAD" else ["Alive in herd " + a["herdNo"]]}


def movement_info(p):
    ami = p["ami"]
    h = own_herd(p["customerId"], p["herdNo"])
    start, end = date(ami.get("startDate")), date(ami.get("endDate"))
    if h is None or start is None or end is None or ami.get("direction") not in ("IN", "OUT"):
        return {"error": "Invalid herd, dates or direction", "success": 0}
    side = "toHerd" if ami["direction"] == "IN" else "fromHerd"
    moves = [("AnimalMovement", {"DOB": a["DOB"], "animalNo": a["animalNo"], "breed": a["breed"], "colour": a["colour"],
                                 "fromHerd": m["fromHerd"], "moveDate": m["moveDate"], "movementDocument": m["document"],
                                 "sex": a["sex"], "toHerd": m["toHerd"]})
             for a in animals.values() for m in a["moves"] if m[side] == h["herdNo"] and start <= date(m["moveDate"]) <= end]
    return {"animalMovementInfo": moves, "direction": ami["direction"], "endDate": ami["endDate"], "error": "",
            "startDate": ami["startDate"], "success": 1}


def move(a, to_herd, when, kind, document):
    a["moves"].append({"buyerConfirmed": "N", "fromHerd": a["herdNo"], "moveDate": when, "moveType": kind, "toHerd": to_herd,
                       "document": document})
    a["herdNo"] = to_herd


def register_birth(p):
    rbi = p["rbi"]
    h = caller_herd(rbi)
    if h is None:
        return {"error": "Herd not found for customer"}
    done, refused = [], []
    for c in rbi.get("animalInfoList") or []:
        tag, dam, born = (c.get("animalNo") or "").strip(), animals.get((c.get("damNo") or "").strip()), date(c.get("DOB"))
        fault = ("Animal %s is already registered" % tag if tag in animals else
                 "Tag %s is not issued to herd %s" % (tag, h["herdNo"]) if tag not in h["tags"] else
                 "Date of birth is invalid" if born is None or born > datetime.date.today() else
                 "Dam number entered is invalid" if dam is None or dam["herdNo"] != h["herdNo"] or dam["sex"] != "F" else
                 "Sex, breed or colour is missing" if not (c.get("sex") in ("M", "F") and c.get("breed") and c.get("colour")) else "")
        fields = {"DOB": c.get("DOB"), "animalNo": tag, "breed": c.get("breed"), "colour": c.get("colour"), "damNo": c.get("damNo"),
                  "sex": c.get("sex"), "sireName": c.get("sireName"), "sireTag": c.get("sireMenu")}
        if fault:
            refused.append(("AnimalOutput", dict(fields, errorMessage=fault)))
            continue
        h["tags"].remove(tag)
        calf = {"animalNo": tag, "herdNo": "BIRTH", "DOB": c["DOB"], "sex": c["sex"], "breed": c["breed"], "colour": c["colour"],
                "damNo": dam["animalNo"], "sireNo": c.get("sireMenu") or "", "sireName": c.get("sireName") or "",
                "inDate": c["DOB"], "FQAS": "", "moves": [], "stillborn": []}
        animals[tag] = calf
        confirmation = reference("B")
        move(calf, h["herdNo"], c["DOB"], "Birth", confirmation)
        late = date(c.get("dateInOffice")) and (date(c["dateInOffice"]) - born).days > 27
        done.append(("AnimalOutput", dict(fields, confirmationId=confirmation,
                                          warningMessage="Registered more than 27 days after birth" if late else "")))
    return {"animalsSuccessful": done, "animalsUnSuccessful": refused, "error": ""}


def register_death(p):
    rdi = p["rdi"]
    h = caller_herd(rdi)
    a = animals.get((rdi.get("animalNo") or "").strip())
    if h is None or a is None:
        return {"error": "ANIMAL TAG INVALID"}
    if rdi.get("deathDate") is None:
        # no date: the keeper confirms a death that a knackery or abattoir registered
        if not a.get("unconfirmedDeath") or a["moves"][-1]["fromHerd"] != h["herdNo"]:
            return {"error": "Animal %s with unconfirmed death registration was not found" % a["animalNo"]}
        a["unconfirmedDeath"] = False
        return {"confirmationId": reference("D"), "error": "", "warning": ""}
    died = date(rdi["deathDate"])
    if a["herdNo"] != h["herdNo"]:
        return {"error": "ANIMAL TAG INVALID: %s is not in herd %s" % (a["animalNo"], h["herdNo"])}
    if died is None or died < date(a["DOB"]) or died > datetime.date.today() or not rdi.get("disposalManner") or not rdi.get("disposalPlace"):
        return {"error": "Death date or disposal details invalid"}
    confirmation = reference("D")
    move(a, "DEAD", rdi["deathDate"], "Death", confirmation)
    late = date(rdi.get("dateInOffice")) and (date(rdi["dateInOffice"]) - died).days > 7
    return {"confirmationId": confirmation, "error": "", "warning": "Death notified more than 7 days after it" if late else ""}


def register_stillborn(p):
    rsi = p["rsi"]
    h = caller_herd(rsi)
    dam = animals.get((rsi.get("damNo") or "").strip())
    if h is None or dam is None or dam["herdNo"] != h["herdNo"] or dam["sex"] != "F":
        return {"error": "Dam number entered is invalid"}
    if date(rsi.get("DOB")) is None:
        return {"error": "Date of birth is invalid"}
    confirmation = reference("S")
    dam["stillborn"].append({"DOB": rsi["DOB"], "comment": rsi.get("comment") or "", "confirmationId": confirmation})
    return {"confirmationId": confirmation, "error": ""}


def animal_movement(p):
    n = p["wsIn"]
    h = caller_herd(n)
    kind = n.get("facility")
    if h is None or kind not in ("Farm", "Market", "Abattoir"):
        return {"error": "Invalid herd or facility", "success": 0}
    if n.get("mode") == "Retrieve":
        return {"error": "", "success": 1, "facilities": [("FacilityInfo", dict([("herdNo", f["herdNo"]), ("enterType", f["type"])] +
                [(k, f[k]) for k in KEEPER])) for f in herds.values() if f.get("type") == kind]}
    to_herd = ("A" if kind == "Abattoir" else "") + (n.get("toHerd") or "").strip()
    tags = [t.strip() for t in n.get("animalsInMovement") or [] if t and t.strip()]
    alerts = ["Animal %s is not in herd %s" % (t, h["herdNo"]) for t in tags if t not in animals or animals[t]["herdNo"] != h["herdNo"]]
    if n.get("mode") != "Create" or herds.get(to_herd, {}).get("type") != kind or date(n.get("moveDate")) is None or not tags or alerts:
        return {"alerts": alerts, "error": "Movement refused: check the animals, the %s %s and the date" % (kind, to_herd), "success": 0}
    document = reference("N")
    for t in tags:
        move(animals[t], to_herd, n["moveDate"], kind, document)
    notifications[document] = {"from": h["herdNo"], "to": to_herd, "date": n["moveDate"], "animals": tags, "confirmed": False}
    return {"alerts": [], "completionMessages": ["%d animal(s) notified moving to %s %s" % (len(tags), kind, to_herd)],
            "error": "", "notification": document, "success": 1}


def buyer_confirmation(p):
    c = p["mci"]
    h = caller_herd(c)
    note = notifications.get((c.get("movementDocument") or "").strip())
    blank = {"comments": "", "criticalAlerts": "", "error": "", "success": 0}
    if h is None or note is None or note["to"] != h["herdNo"] or note["from"] != (c.get("sellersHerdNo") or "").strip():
        return dict(blank, error="Movement document %s not found for herd %s" % (c.get("movementDocument"), (c.get("genericInput") or {}).get("herdNo")))
    if note["confirmed"]:
        return dict(blank, error="Movement document %s is already confirmed" % c["movementDocument"])
    missing = [t for t in c.get("animalsOnMovement") or [] if t not in note["animals"]]
    if missing:
        return dict(blank, criticalAlerts="Not on the movement: " + ", ".join(missing))
    note["confirmed"] = True
    for t in note["animals"]:
        animals[t]["moves"][-1]["buyerConfirmed"] = "Y"
    return dict(blank, success=1, completionMessages=["Movement %s confirmed" % c["movementDocument"]],
                confirmationStickers=[reference("C")], moveDate=note["date"])


OPERATIONS = {"GetListOfAnimals": list_of_animals, "GetRegisterBirthInfo": birth_info, "ViewAnimalAOL": view_animal,
              "GetAnimalMovementInfo": movement_info, "RegisterBirth": register_birth, "RegisterDeath": register_death,
              "RegisterStillborn": register_stillborn, "AnimalMovement": animal_movement, "BuyerConfirmation": buyer_confirmation}


def page(body):
    return "<html><head><title>APHIS Online</title></head><body>%s</body></html>" % body


def confirmation(result, key):
    """A registration's answer page: the confirmation table, or the error cell."""
    if result.get("error") or not result.get(key, "x"):
        return page("<table><tr><td>ERROR: %s</td></tr></table>" % escape(result.get("error") or "Not registered"))
    return page("<table><tr><th>Confirmation ID</th></tr><tr><td>Confirmation ID</td><td><b>%s</b></td></tr></table>" % escape(result[key]))


def site_page(name, form, session):
    """A page of the legacy APHIS Online site for the herd the session's keeper logged in to."""
    h = herds[session["herd"]]
    g = {"clntRefNo_BusId": str(h["customer"]), "herdNo": h["herdNo"]}
    when = lambda prefix="": "%s/%s/%s" % (form.get("day" + prefix, "").zfill(2), form.get("month" + prefix, "").zfill(2), form.get("year" + prefix, ""))
    if name in ("RB-Process.asp", "RD-Process.asp", "RS-Process.asp") and form.get("txtPassword") != h.get("portalPassword"):
        return page("<table><tr><td>ERROR: Password incorrect</td></tr></table>")
    if name == "RB-Process.asp":
        result = register_birth({"rbi": {"genericInput": g, "animalInfoList": [{"animalNo": form.get("selTagNo"), "sex": form.get("selSex"),
                                 "colour": form.get("selColour"), "breed": form.get("selBreed"), "DOB": when(), "damNo": form.get("hidDamNo")}]}})
        done = result.get("animalsSuccessful") or []
        refused = result.get("animalsUnSuccessful") or []
        return confirmation({"confirmationId": done[0][1]["confirmationId"]} if done else {"error": refused[0][1]["errorMessage"] if refused else result["error"]},
                            "confirmationId")
    if name == "RD-Process.asp":
        return confirmation(register_death({"rdi": {"genericInput": g, "animalNo": form.get("selTagNo"), "deathDate": when(),
                                                    "disposalManner": form.get("hidManner"), "disposalPlace": form.get("hidPlace")}}), "confirmationId")
    if name == "RS-Process.asp":
        return confirmation(register_stillborn({"rsi": {"genericInput": g, "damNo": form.get("hidDamNo"), "DOB": when(),
                                                        "comment": form.get("hidComment")}}), "confirmationId")
    if name == "AN-Process.asp":
        a = animals.get((form.get("txtNumber") or "").strip())
        if a is None:
            return page("<table><tr><td>ERROR: Animal number %s not found</td></tr></table>" % escape(form.get("txtNumber", "")))
        return page("<table><tr><td>Animal No</td><td>%s</td></tr><tr><td>DOB</td><td>%s</td></tr><tr><td>Herd</td><td>%s</td></tr>"
                    "<tr><td>Status</td><td>%s</td></tr></table>" % (escape(a["animalNo"]), a["DOB"], a["herdNo"], "Dead" if a["herdNo"] == "DEAD" else "Alive"))
    if name in ("MV-Process.asp", "MV-Process-Nav.asp"):
        return page("<table>%s</table>" % "".join("<tr><td>%s</td></tr>" % escape(a["animalNo"]) for a in herd_animals(h["herdNo"])))
    if name == "MV-Move-Nav.asp":
        kind = {"ABAT": "Abattoir", "MARK": "Market"}.get(form.get("hidFacility"))
        result = animal_movement({"wsIn": {"genericInput": g, "mode": "Create", "facility": kind, "toHerd": form.get("hidToHerd"),
                                           "moveDate": form.get("hidMoveDate"), "animalsInMovement": (form.get("hidAddedAnimals") or "").split("|")}})
        if not result["success"]:
            return page("<table><tr><td>ERROR: %s %s</td></tr></table>" % (escape(result["error"]), escape(" ".join(result.get("alerts", [])))))
        fields = {"hidType": "MC2", "hidDBEnv": "", "hidClient": str(h["customer"]), "hidPortalID": h.get("portal", ""), "hidCode": "MV",
                  "hidDocNo": result["notification"], "hidFromHerdNo": h["herdNo"], "hidToHerdNo": notifications[result["notification"]]["to"],
                  "hidBase": "127.0.0.1:%s/eservices/aphis/MV-MC2a.asp" % args.tls_port}
        return page("<form>%s</form>" % "".join('<input type="hidden" id="%s" value="%s">' % (k, escape(v)) for k, v in fields.items()))
    if name == "MV-MC2a.asp":
        note = notifications.get(form.get("PrintInfo", ""))
        if note is None or note["from"] != h["herdNo"]:
            return page("<table><tr><td>ERROR: No movement document %s</td></tr></table>" % escape(form.get("PrintInfo", "")))
        return page("<h1>MC2 %s</h1><p>From herd %s to %s on %s</p><table>%s</table>" % (escape(form["PrintInfo"]), note["from"], note["to"], note["date"],
                    "".join("<tr><td>%s</td></tr>" % escape(t) for t in note["animals"])))
    if name == "MV-Animal-Process.asp":
        into = session.get("direction") == "IN"
        result = movement_info({"customerId": h["customer"], "herdNo": h["herdNo"], "ami": {"direction": session.get("direction"),
                                "startDate": when("From"), "endDate": when("To")}})
        if result["error"]:
            return page("<table><tr><td>ERROR: %s</td></tr></table>" % escape(result["error"]))
        title = "Animals Moved In" if into else "Animals Moved Out"
        rows = "".join("<tr>%s</tr>" % "".join("<td>%s</td>" % escape(m[k]) for k in ("animalNo", "colour", "sex", "breed", "DOB", "moveDate",
                       "movementDocument", "fromHerd" if into else "toHerd")) for _, m in result["animalMovementInfo"])
        return page("<h1>%s</h1><h2>%s</h2><table><tr><td>Herd %s</td></tr><tr><th>Animal No</th><th>Colour</th><th>Sex</th><th>Breed</th>"
                    "<th>DOB</th><th>Move Date</th><th>Document</th><th>%s</th></tr>%s</table>" % (title, title, h["herdNo"], "From" if into else "To", rows))
    return page("")


class Handler(standin.Handler):
    content_type = "text/xml; charset=utf-8"

    def answer(self, body, headers=()):
        self.soap_answer(200, body, ' xmlns:a="http://InfoObjects.aphis.amtsybex.com" xmlns:s="services.AphisServices"', headers)

    def site(self):
        """The legacy site's pages: the log-in, then the session's pages."""
        url = urllib.parse.urlsplit(self.path)
        name = url.path.rsplit("/", 1)[-1]
        length = int(self.headers.get("Content-Length", 0) or 0)
        form = {k: v[0] for k, v in urllib.parse.parse_qs(self.rfile.read(length).decode("cp1252") if length else "").items()}
        cookie = http.cookies.SimpleCookie(self.headers.get("Cookie", ""))
        self.content_type = "text/html"
        with lock:
            if name == "Login.aspx":
                h = next((h for h in herds.values() if h.get("portal") and h["portal"] == form.get("PortalID") and h.get("portalPassword") == form.get("password")), None)
                key = uuid.uuid4().hex
                if h is not None:
                    portal_sessions[key] = {"herd": h["herdNo"]}
                return self.send(200, page("You have successfully logged in" if h else "Login failed: check your Portal ID and password"),
                                 [("Set-Cookie", "ASPSESSION=%s; path=/" % key)])
            session = portal_sessions.get(cookie["ASPSESSION"].value) if "ASPSESSION" in cookie else None
            if session is None:
                return self.send(200, page("Your session has expired, please log in"))
            if name == "MV-Animal-Nav.asp":
                session["direction"] = urllib.parse.parse_qs(url.query).get("Direction", [""])[0]
            self.send(200, site_page(name, form, session))

    def do_GET(self):
        self.site()

    def do_POST(self):
        if not self.headers.get("Content-Type", "").startswith("text/xml"):
            return self.site()
        name, p = self.soap_request(ARRAYS)
        if name is None:
            return self.soap_fault("Malformed SOAP request")
        cookie = http.cookies.SimpleCookie(self.headers.get("Cookie", ""))
        with lock:
            if name == "Login":
                ok = p.get("userId") == args.agent and p.get("password") == args.password
                key = uuid.uuid4().hex
                if ok:
                    sessions.add(key)
                return self.answer('<LoginResponse xmlns="http://tempuri.org/"><LoginResult>%s</LoginResult></LoginResponse>'
                                   % ("true" if ok else "false"), [("Set-Cookie", "APHISSESSION=%s; path=/" % key)] if ok else [])
            if name not in OPERATIONS:
                return self.soap_fault("No operation " + name)
            if "APHISSESSION" not in cookie or cookie["APHISSESSION"].value not in sessions:
                return self.soap_fault("Not logged in through the Government Gateway")
            try:
                result = OPERATIONS[name](p)
            except (KeyError, AttributeError, TypeError) as e:
                return self.soap_fault("Malformed %s request: %s" % (name, e))
            self.answer('<%sResponse xmlns="http://www.dardni.gov.uk/"><%sResult>%s</%sResult></%sResponse>'
                        % (name, name, "".join(xml(k, v) for k, v in result.items()), name, name))


if args.tls_port:
    import http.server, ssl, subprocess, tempfile
    folder = tempfile.mkdtemp()
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=127.0.0.1", "-keyout",
                    folder + "/key.pem", "-out", folder + "/cert.pem"], check=True, capture_output=True)
    tls = http.server.ThreadingHTTPServer(("127.0.0.1", args.tls_port), Handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(folder + "/cert.pem", folder + "/key.pem")
    tls.socket = context.wrap_socket(tls.socket, server_side=True)
    threading.Thread(target=tls.serve_forever, daemon=True).start()
standin.serve(Handler, args.port)
