#!/usr/bin/env python3
"""Stand-in for the maker's update server, which can't be had here.

It answers as an HTTP proxy on this machine: with http_proxy pointing at it, the program's own
request for the update feed reaches it unchanged, and it serves the given feed file at the feed's
path. Other paths are not found.
"""
import argparse, http.server, urllib.parse

FEED_PATH = "/serial/update/SmartPrepUpdateCheck"


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("feed", help="the Updates feed (XML) to serve")
    parser.add_argument("--port", type=int, default=8642)
    options = parser.parse_args()

    class Handler(http.server.BaseHTTPRequestHandler):
        def do_GET(self):
            if urllib.parse.urlsplit(self.path).path != FEED_PATH:
                self.send_error(404)
                return
            with open(options.feed, "rb") as f:
                body = f.read()
            self.send_response(200)
            self.send_header("Content-Type", "text/xml")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

    http.server.HTTPServer(("127.0.0.1", options.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
