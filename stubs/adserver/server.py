#!/usr/bin/env python3
"""Stand-in for the cross-promotion ad server (not the real one). It listens on 127.0.0.1 only and
answers a request for any host, so the game reaches it through http_proxy: /upload/reklamlar/NAME
gets the file of that name under upload/reklamlar/, any other path ending in a platform gets the ad
in PLATFORM.json beside this file, or paused.json when the server was started with --paused.
Usage: python3 stubs/adserver/server.py [--port 8765] [--paused]"""
import http.server
import os
import sys
import urllib.parse

here = os.path.dirname(os.path.abspath(__file__))
paused = '--paused' in sys.argv
port = int(sys.argv[sys.argv.index('--port') + 1]) if '--port' in sys.argv else 8765


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.unquote(urllib.parse.urlsplit(self.path).path)
        name = os.path.basename(path)
        if path.startswith('/upload/reklamlar/'):
            file = os.path.join(here, 'upload', 'reklamlar', name)
        else:
            file = os.path.join(here, ('paused' if paused else name) + '.json')
        if not name or not os.path.isfile(file):
            return self.send_error(404)
        with open(file, 'rb') as f:
            body = f.read()
        self.send_response(200)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()
