#!/usr/bin/env python3
"""Stand-in for Holstein UK's calf registration service (http://dairyfacts.co.uk/CalfRegistration) that
ExternalInterfaceManager.HolsteinSocietyInterface logs in to, reads its bull and dam lists from and registers calves
with. A plain HTTP server on 127.0.0.1 holding the herd book of its data file (JSON: "members", each with society,
prefix and pin; "bulls" and "cows", each with prefix, name, hbn, breed, srcode and eartag, a cow also with dob,
lineno and the member prefix she belongs to). Pages, under /CalfRegistration/:
  login.asp?UPID=&Society=&Prefix=&PIN=&APPID=  RC 0 for a member (the session cookie, sent with every answer, is then
                                               logged in), else RC 1 and STRMSG;
  bullList.asp, cowList.asp                    the herd book's bulls, the member's cows (calves registered included);
  AddAnimalXML.asp (POST, the CalfRegistration XML)
                                               checks the calf against the herd book: its sire a bull of the book, its dam
                                               a cow of the member, their breeds and SR codes as the book has them; keeps
                                               the calf under the next herd-book number and answers RC 0 with ACCEPTCODE,
                                               else RC 1 with a MESSAGE for each fault.
Without a logged-in session a list or registration answers RC 2.

    python3 stubs/holstein/holstein.py --port 18084 --data herdbook.json
"""
import argparse, http.cookies, json, threading, urllib.parse, uuid, os, sys
import xml.etree.ElementTree as ET
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18084)
parser.add_argument("--data", required=True)
args = parser.parse_args()
book = json.load(open(args.data))
sessions = {}  # cookie -> member prefix, or None before a login
lock = threading.Lock()


def element(tag, fields):
    return "<%s>%s</%s>" % (tag, "".join("<%s>%s</%s>" % (k.upper(), v, k.upper()) for k, v in fields.items()), tag)


def same_hbn(a, b):
    return a.strip().lstrip("0") == b.strip().lstrip("0")


class Handler(standin.Handler):
    content_type = "text/xml"

    def session(self):
        cookie = http.cookies.SimpleCookie(self.headers.get("Cookie", ""))
        key = cookie["HUKSESSION"].value if "HUKSESSION" in cookie else None
        with lock:
            if key not in sessions:
                key = uuid.uuid4().hex
                sessions[key] = None
        return key

    def do_GET(self):
        key = self.session()
        url = urllib.parse.urlsplit(self.path)
        page = url.path.rsplit("/", 1)[-1]
        if page == "login.asp":
            q = {k: v[0] for k, v in urllib.parse.parse_qs(url.query).items()}
            member = next((m for m in book["members"] if m["society"] == q.get("Society") and m["prefix"] == q.get("Prefix")
                           and m["pin"] == q.get("PIN")), None)
            with lock:
                sessions[key] = member["prefix"] if member else None
            self.answer(key, '<RC VALUE="0"/>' if member else '<RC VALUE="1"/><STRMSG VALUE="Prefix or PIN not recognised"/>')
        elif sessions.get(key) is None:
            self.answer(key, '<RC VALUE="2"/><STRMSG VALUE="Not logged in"/>')
        elif page == "bullList.asp":
            self.answer(key, "".join(element("BULL", {k: b[k] for k in ("prefix", "name", "hbn", "breed", "srcode", "eartag")}) for b in book["bulls"]))
        elif page == "cowList.asp":
            self.answer(key, "".join(element("COW", {k: c[k] for k in ("id", "prefix", "name", "hbn", "breed", "srcode", "eartag", "dob", "lineno")})
                                     for c in book["cows"] if c["member"] == sessions[key]))
        else:
            self.send(404, "no such page")

    def do_POST(self):
        key = self.session()
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("cp1252")
        if not self.path.endswith("/AddAnimalXML.asp"):
            self.send(404, "no such page")
            return
        if sessions.get(key) is None:
            self.answer(key, '<RC VALUE="2"/><STRMSG VALUE="Not logged in"/>')
            return
        try:
            animal = ET.fromstring(body.split("?>", 1)[-1]).find("Animal")
            calf = {e.tag: (e.text or "").strip() for e in animal}
        except (ET.ParseError, AttributeError):
            self.answer(key, '<RC VALUE="1"/><STRMSG VALUE="Malformed registration"/>')
            return
        faults = []
        sire = next((b for b in book["bulls"] if same_hbn(b["hbn"], calf.get("SireHBN", ""))), None)
        dam = next((c for c in book["cows"] if same_hbn(c["hbn"], calf.get("DamHBN", "")) and c["member"] == sessions[key]), None)
        if sire is None:
            faults.append("Sire HBN %s not in the herd book" % calf.get("SireHBN"))
        elif int(sire["breed"]) != int(calf.get("SireBreed") or 0) or sire["srcode"] != calf.get("SireSRCode"):
            faults.append("Sire breed or SR code does not match the herd book")
        if dam is None:
            faults.append("Dam HBN %s not a cow of your herd" % calf.get("DamHBN"))
        elif int(dam["breed"]) != int(calf.get("DamBreed") or 0) or dam["srcode"] != calf.get("DamSRCode"):
            faults.append("Dam breed or SR code does not match the herd book")
        if calf.get("Sex") not in ("F", "M") or len(calf.get("DOB", "")) != 8:
            faults.append("Sex or date of birth missing")
        if faults:
            self.answer(key, '<RC VALUE="1"/><STRMSG VALUE="Registration refused"/>' + "".join("<MESSAGE>%s</MESSAGE>" % f for f in faults))
            return
        with lock:
            hbn = "%012d" % (max(int(a["hbn"]) for a in book["bulls"] + book["cows"]) + 1)
            book["cows"].append({"id": str(len(book["cows"]) + 1), "prefix": sessions[key], "name": calf.get("Name", ""), "hbn": hbn,
                                 "breed": sire["breed"], "srcode": calf.get("DamSRCode"), "sex": calf["Sex"],
                                 "eartag": calf.get("EarTagPrefix", "") + calf.get("EarTagSuffix", ""), "dob": calf["DOB"],
                                 "lineno": calf.get("LineNo", ""), "member": sessions[key] if calf["Sex"] == "F" else ""})
        self.answer(key, '<RC VALUE="0"/><ACCEPTCODE VALUE="HUK%s"/>' % hbn)

    def answer(self, key, inner):
        self.send(200, '<?xml version="1.0" encoding="UTF-8"?><RESPONSE>%s</RESPONSE>' % inner, [("Set-Cookie", "HUKSESSION=%s; Path=/" % key)])


standin.serve(Handler, args.port)
