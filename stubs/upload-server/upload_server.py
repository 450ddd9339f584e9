#!/usr/bin/env python3
"""Stand-in for the upload server (a host that can't be had here).

Usage: upload_server.py PORT FOLDER

Listens on 127.0.0.1:PORT, takes the multipart POST to upload.php whose field "file" holds
the file, stores it in FOLDER under the last part of its file name (which may arrive as a
whole Windows path) and answers 200. Point the program at it with http_proxy.
"""
import email.parser
import http.server
import os
import re
import sys


class UploadHandler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        message = email.parser.BytesParser().parsebytes(
            b"Content-Type: " + self.headers.get("Content-Type", "").encode() + b"\r\n\r\n" + body)
        for part in message.get_payload() if message.is_multipart() and self.path.endswith("/upload.php") else []:
            # The file name is taken as sent: a Windows path keeps its backslashes until split here.
            field = re.search(r'\bname="([^"]*)"(?:.*\bfilename="([^"]*)")?', part.get("Content-Disposition", ""))
            if field and field.group(1) == "file" and field.group(2):
                name = re.split(r"[\\/]", field.group(2))[-1]
                with open(os.path.join(sys.argv[2], name), "wb") as stored:
                    stored.write(part.get_payload(decode=True))
                self.answer(200, b"OK\n")
                return
        self.answer(400, b"no file\n")

    def answer(self, status, text):
        self.send_response(status)
        self.send_header("Content-Length", str(len(text)))
        self.end_headers()
        self.wfile.write(text)


if __name__ == "__main__":
    os.makedirs(sys.argv[2], exist_ok=True)
    http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), UploadHandler).serve_forever()
