#!/usr/bin/env python3
"""Stand-in for the JaldeZo web site (www.jaldezo.example, www.herdservice.example) that the console programs
call at /public/*.aspx. The site's pages are not in this repository: this plain HTTP server on 127.0.0.1 writes each
request it gets to the log folder (NNNN.request: the method and the path with its query on the first line, an empty
line, then the body as sent) and answers with the reply file named after the page (REPLIES/UploadFromParlour.aspx,
say) when there is one, else 200 with an empty body. Programs reach it through http_proxy=http://127.0.0.1:PORT.

    python3 stubs/jaldezo-site/site.py --port 8080 --log site-log --replies site-replies
"""
import argparse, http.server, os, re, threading, urllib.parse

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=8080)
parser.add_argument("--log", default="site-log")
parser.add_argument("--replies", default="site-replies")
args = parser.parse_args()
os.makedirs(args.log, exist_ok=True)
counter = [0]
lock = threading.Lock()


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self):
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length) if length else b""
        url = urllib.parse.urlsplit(self.path)
        path = re.sub("/+", "/", url.path)
        target = path + ("?" + url.query if url.query else "")
        with lock:
            counter[0] += 1
            name = os.path.join(args.log, "%04d.request" % counter[0])
        with open(name + ".part", "wb") as f:
            f.write(("%s %s\n\n" % (self.command, target)).encode("latin-1", "replace") + body)
        os.replace(name + ".part", name)
        reply = os.path.join(args.replies, os.path.basename(path))
        data = b""
        if os.path.basename(path) and os.path.isfile(reply):
            with open(reply, "rb") as f:
                data = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=windows-1252")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    do_GET = do_POST = answer

    def log_message(self, format, *a):
        pass


server = http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
print("JaldeZo site stand-in listening on 127.0.0.1:%d" % args.port, flush=True)
server.serve_forever()
