"""Plumbing shared by the HTTP stand-ins of stubs/<name>/ (geoserver, usda, sms-gateway, holstein, aphis, bcms,
dard-sheep): a request handler that answers with a cp1252 body and logs nothing, SOAP 1.1 requests read and answered,
and a server on 127.0.0.1 that says when it is listening."""
import http.server
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"


def soap_value(e, arrays):
    """A request element as a string (None when nil), a list (its name in arrays) or a dict of its children."""
    name = e.tag.split("}")[-1]
    if name in arrays:
        return [soap_value(c, arrays) for c in e]
    if len(e) == 0:
        return None if e.get("{http://www.w3.org/2001/XMLSchema-instance}nil") == "true" else (e.text or "")
    return {c.tag.split("}")[-1]: soap_value(c, arrays) for c in e}


class Handler(http.server.BaseHTTPRequestHandler):
    content_type = "text/plain"

    def send(self, code, text, headers=()):
        data = text.encode("cp1252")
        self.send_response(code)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Type", self.content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *a):
        pass

    def soap_request(self, arrays=()):
        """The operation the posted SOAP request calls and its parameters; (None, None) when it is malformed."""
        try:
            call = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", 0)))).find("{%s}Body" % SOAP)[0]
        except (ET.ParseError, TypeError, IndexError):
            return None, None
        return call.tag.split("}")[-1], {c.tag.split("}")[-1]: soap_value(c, arrays) for c in call}

    def soap_answer(self, code, body, namespaces="", headers=()):
        self.send(code, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"%s><soap:Body>%s</soap:Body></soap:Envelope>'
                  % (SOAP, namespaces, body), headers)

    def soap_fault(self, text):
        self.soap_answer(500, "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring></soap:Fault>" % escape(text))


def serve(handler, port):
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
    print("listening on %d" % port, flush=True)
    server.serve_forever()
