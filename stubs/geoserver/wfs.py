#!/usr/bin/env python3
"""Stand-in for the GeoServer WFS (http://geo.example:8080/geoserver/wfs) that ExternalInterfaceManager.GeoServer
asks which field holds a map point. A plain HTTP server on 127.0.0.1 that keeps features as polygons in memory:
a WFS Transaction with an Insert of a feature whose geometry is a gml:Polygon (coordinates "x,y x,y ...") is kept
under the next fid (<type>.<n>) and answered with that fid; a GetFeature with an Intersects filter on a gml:Point
is answered with a GML2 FeatureCollection of the features whose polygon holds the point. Anything else is refused
with 400.

    python3 stubs/geoserver/wfs.py --port 18080
"""
import argparse, re, threading, os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18080)
args = parser.parse_args()
features = []  # (fid, [(x, y), ...])
lock = threading.Lock()


def points(text):
    return [tuple(float(v) for v in pair.split(",")) for pair in text.split()]


def holds(polygon, x, y):
    inside = False
    for (x1, y1), (x2, y2) in zip(polygon, polygon[1:] + polygon[:1]):
        if (y1 > y) != (y2 > y) and x < x1 + (y - y1) * (x2 - x1) / (y2 - y1):
            inside = not inside
    return inside


class Handler(standin.Handler):
    content_type = "text/xml"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("cp1252")
        coordinates = re.findall(r"<gml:coordinates[^>]*>([^<]*)</gml:coordinates>", body)
        insert = re.search(r"<wfs:Insert>\s*<(\w+:)?(\w+)", body)
        if insert and coordinates and "<gml:Polygon" in body:
            with lock:
                fid = "%s.%d" % (insert.group(2), len(features) + 1)
                features.append((fid, points(coordinates[0])))
            self.send(200, '<wfs:WFS_TransactionResponse xmlns:wfs="http://www.opengis.net/wfs" xmlns:ogc="http://www.opengis.net/ogc">'
                           '<wfs:InsertResult><ogc:FeatureId fid="%s"/></wfs:InsertResult>'
                           '<wfs:TransactionResult><wfs:Status><wfs:SUCCESS/></wfs:Status></wfs:TransactionResult>'
                           '</wfs:WFS_TransactionResponse>' % fid)
            return
        query = re.search(r'<wfs:Query typeName="(\w+:)?(\w+)"', body)
        if "<wfs:GetFeature" in body and query and "<Intersects>" in body and "<gml:Point" in body and coordinates:
            try:
                (x, y), = points(coordinates[0])
            except ValueError:
                self.send(400, "bad point")
                return
            with lock:
                found = [fid for fid, polygon in features if fid.startswith(query.group(2) + ".") and holds(polygon, x, y)]
            self.send(200, '<wfs:FeatureCollection xmlns:wfs="http://www.opengis.net/wfs" xmlns:gml="http://www.opengis.net/gml" '
                           'xmlns:topp="http://www.openplans.org/topp">' +
                      "".join('<gml:featureMember><topp:%s fid="%s"></topp:%s></gml:featureMember>' % (query.group(2), fid, query.group(2))
                              for fid in found) + "</wfs:FeatureCollection>")
            return
        self.send(400, "not a WFS request this stand-in knows")


standin.serve(Handler, args.port)
