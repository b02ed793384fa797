#!/usr/bin/env python3
"""Stand-in for the USDA AIPL public query (http://aipl.arsusda.gov/cgi-bin/general/Qpublic/proc.Q.cgi) that
ExternalInterfaceManager.UsdaEval posts each cow's herd-book number to (qname=getcow&id=<id>&single=Y).
A plain HTTP server on 127.0.0.1 holding the evaluations of its data file, one cow a line:
    id,run (yymm),birth date (yyyy/mm/dd),breed (HO, JE, ...),milk,fat,protein (lbs),fat %,protein % (PTA),reliability
It answers a cow it holds with a page whose <pre> block gives her evaluation after PUBRUN= in fixed columns, a cow
it does not hold with "<id> is not in system", and a query without qname=getcow and an id with 400.

    python3 stubs/usda/usda.py --port 18081 --data evaluations.csv
"""
import argparse, urllib.parse, os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18081)
parser.add_argument("--data", required=True)
args = parser.parse_args()
cows = {}
for line in open(args.data, encoding="cp1252"):
    fields = [f.strip() for f in line.split(",")]
    if len(fields) == 10:
        cows[fields[0]] = fields


def evaluation(cow):
    id, run, born, breed, milk, fat, protein, fat_pct, protein_pct, rel = cow
    return ("%s %-17s born %s Milk%6s Fat%7s Prot%6s Fat PTA%%%9s Prot PTA%%%8s Yield Rel%8s Eval Breed%3s"
            % (run, id, born, "%+d" % int(milk), "%+d" % int(fat), "%+d" % int(protein),
               "%+.2f" % float(fat_pct), "%+.2f" % float(protein_pct), "%.2f" % float(rel), breed))


class Handler(standin.Handler):
    content_type = "text/html"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("cp1252")
        query = urllib.parse.parse_qs(body)
        id = query.get("id", [""])[0].strip()
        if query.get("qname") != ["getcow"] or id == "":
            self.send(400, "<html><body>Bad query</body></html>")
        elif id in cows:
            self.send(200, "<html><body><pre>PUBRUN=%s</pre></body></html>" % evaluation(cows[id]))
        else:
            self.send(200, "<html><body><pre>%s is not in system</pre></body></html>" % id)


standin.serve(Handler, args.port)
