#!/usr/bin/env python3
"""Stand-in for the sms2email gateways (http://gw1.sms2email.com/sms/postmsg.php and its fall-backs) that
ExternalInterfaceManager.SMSMessage.Send sends texts through. A plain HTTP server on 127.0.0.1 with one account:
GET /sms/postmsg.php?username=&password=&to_num=&orig=&message= keeps the text it is sent and answers
"OK <n>"; a wrong username or password is refused with 403, a text without a number or message with 400.
GET /sms/messages lists the texts kept, one a line: number, sender and message (its line breaks as \\n), tab-separated.

    python3 stubs/sms-gateway/gateway.py --port 18082 --username YOUR_SMS_USERNAME --password YOUR_SMS_PASSWORD
"""
import argparse, threading, urllib.parse, os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), ".."))
import standin

parser = argparse.ArgumentParser()
parser.add_argument("--port", type=int, default=18082)
parser.add_argument("--username", required=True)
parser.add_argument("--password", required=True)
args = parser.parse_args()
messages = []
lock = threading.Lock()


class Handler(standin.Handler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        get = lambda name: query.get(name, [""])[0]
        if url.path == "/sms/messages":
            with lock:
                self.send(200, "".join("%s\t%s\t%s\n" % (n, o, m.replace("\n", "\\n")) for n, o, m in messages))
        elif url.path != "/sms/postmsg.php":
            self.send(404, "no such page")
        elif get("username") != args.username or get("password") != args.password:
            self.send(403, "Invalid account")
        elif get("to_num").strip() == "" or get("message") == "":
            self.send(400, "No number or message")
        else:
            with lock:
                messages.append((get("to_num"), get("orig"), get("message")))
                self.send(200, "OK %d" % len(messages))


standin.serve(Handler, args.port)
