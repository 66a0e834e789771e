#!/usr/bin/env python3
# Stand-in for the internet, which these machines lack: an HTTP proxy on loopback that answers any
# GET with 200, so REGISTER's internet check (WebClient through http_proxy) finds it.
# Usage: internet.py PORT
import http.server, sys

class Ok(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        body = b"<html><body>ok</body></html>"
        self.send_response(200)
        self.send_header("Content-Type", "text/html")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass

http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Ok).serve_forever()
