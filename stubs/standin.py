"""Plumbing shared by the HTTP stand-ins of stubs/<name>/ (geoserver, usda, sms-gateway, holstein): a request handler
that answers with a cp1252 body and logs nothing, and a server on 127.0.0.1 that says when it is listening."""
import http.server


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


def serve(handler, port):
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), handler)
    print("listening on %d" % port, flush=True)
    server.serve_forever()
