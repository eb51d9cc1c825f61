#!/usr/bin/env python3
"""Stand-in for the maker's update server, which can't be had here.

It answers as an HTTP proxy on this machine: with http_proxy pointing at it, the program's own
https request for the update feed reaches it through a CONNECT tunnel, and it serves the given
feed file at the feed's path. Other paths, and plain http requests, are not found. It shows a
certificate of its own for the feed's host, made on its first start in its certificate folder
(--certs); Mono trusts it once it is added with `cert-sync --user FOLDER/server.pem`.
"""
import argparse, http.server, os, ssl, subprocess, tempfile

FEED_HOST = "api.updates.example"
FEED_PATH = "/serial/update/SmartPrepUpdateCheck"


def certificate(folder):
    """The certificate and key for the feed's host, made once with openssl."""
    os.makedirs(folder, exist_ok=True)
    cert, key = os.path.join(folder, "server.pem"), os.path.join(folder, "server.key")
    if not os.path.exists(cert):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "365",
                        "-subj", "/CN=" + FEED_HOST, "-addext", "subjectAltName=DNS:" + FEED_HOST,
                        "-keyout", key, "-out", cert], check=True, capture_output=True)
    return cert, key


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("feed", help="the Updates feed (XML) to serve")
    parser.add_argument("--port", type=int, default=8642)
    parser.add_argument("--certs", default=os.path.join(tempfile.gettempdir(), "smartprep-update-server"),
                        help="the folder of its certificate")
    options = parser.parse_args()
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(*certificate(options.certs))

    class Handler(http.server.BaseHTTPRequestHandler):
        def do_CONNECT(self):
            self.send_response(200)
            self.end_headers()
            self.request = context.wrap_socket(self.request, server_side=True)
            self.setup()
            self.close_connection = False

        def do_GET(self):
            if self.path != FEED_PATH:
                self.send_error(404)
                return
            with open(options.feed, "rb") as f:
                body = f.read()
            self.send_response(200)
            self.send_header("Content-Type", "text/xml")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

    http.server.ThreadingHTTPServer(("127.0.0.1", options.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
