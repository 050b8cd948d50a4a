#!/usr/bin/env python3
"""Stand-in for the Formula 1 data provider's server, which can't be had here.

Serves the .evx files of one folder to the race browser, which reaches it as its HTTP proxy
(http_proxy=http://127.0.0.1:PORT), whatever host the requests name:
  .../races             one line per .evx file: "date<TAB>race name<TAB>url", from the file's
                        Date and RaceName properties
  .../evx?file=NAME...  the file itself
Usage: python3 f1provider.py FOLDER [PORT]   (port 8765 by default)
"""
import os
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, quote, urlparse

FOLDER = sys.argv[1]


def race_of(path):
    props = {p.get('name'): p.get('value') for p in ET.parse(path).iter('property')}
    return props.get('Date', ''), props.get('RaceName', '')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        if url.path.endswith('/races'):
            lines = []
            for name in sorted(os.listdir(FOLDER)):
                if name.endswith('.evx'):
                    date, race = race_of(os.path.join(FOLDER, name))
                    lines.append('%s\t%s\tevx?file=%s' % (date, race, quote(name)))
            self.answer('\n'.join(lines).encode('utf-8'))
        elif url.path.endswith('/evx'):
            name = os.path.basename(parse_qs(url.query).get('file', [''])[0])
            path = os.path.join(FOLDER, name)
            if name and os.path.isfile(path):
                with open(path, 'rb') as f:
                    self.answer(f.read())
            else:
                self.send_error(404)
        else:
            self.send_error(404)

    def answer(self, body):
        self.send_response(200)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    HTTPServer(('127.0.0.1', int(sys.argv[2]) if len(sys.argv) > 2 else 8765), Handler).serve_forever()
