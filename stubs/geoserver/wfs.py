#!/usr/bin/env python3
"""Stand-in for the GeoServer WFS (http://geo.example:8080/geoserver/wfs) that ExternalInterfaceManager.GeoServer
asks which field holds a map point. A plain HTTP server on 127.0.0.1 that keeps features as polygons in memory:
a WFS Transaction with an Insert of a feature whose geometry is a gml:Polygon (coordinates "x,y x,y ...") is kept
under the next fid (<type>.<n>) and answered with that fid; a GetFeature with an Intersects filter on a gml:Point
is answered with a GML2 FeatureCollection of the features whose polygon holds the point. Anything else is refused
with 400.

    python3 stubs/geoserver/wfs.py --port 18080
"""
import argparse, http.server, re, threading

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


class Handler(http.server.BaseHTTPRequestHandler):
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

    def send(self, code, text):
        data = text.encode("cp1252")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *a):
        pass


server = http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
print("listening on %d" % args.port, flush=True)
server.serve_forever()
