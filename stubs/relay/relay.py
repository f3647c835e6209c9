#!/usr/bin/python3
"""Stand-in for the alert relay server that passes on the program's HQ alerts, e-mails and SMS.

It answers the program's one-line requests on HOST:PORT (PING -> PONG; EMAIL and SMS with their
base64 fields -> OK) and keeps what it is sent in FOLDER: messages.jsonl gets one JSON line a
message with its fields decoded, and an e-mail's attachment is written beside it as <n>.jpg.
The program finds it through its database setting Connection/AlertServer ("host:port").

Usage: relay.py HOST PORT FOLDER
"""
import base64
import json
import os
import socketserver
import sys
import threading

FIELDS = {'EMAIL': ['recipient', 'sender', 'subject', 'elements', 'body'],
          'SMS': ['recipient', 'text', 'elements']}
lock = threading.Lock()


def keep(kind, words):
    names = FIELDS[kind]
    message = {'kind': kind}
    for name, word in zip(names, words):
        message[name] = base64.b64decode(word).decode('utf-8', 'replace')
    with lock:
        path = os.path.join(FOLDER, 'messages.jsonl')
        count = sum(1 for _ in open(path)) if os.path.exists(path) else 0
        if len(words) > len(names) and words[len(names)]:
            message['attachment'] = '%d.jpg' % count
            with open(os.path.join(FOLDER, message['attachment']), 'wb') as f:
                f.write(base64.b64decode(words[len(names)]))
        with open(path, 'a') as f:
            f.write(json.dumps(message) + '\n')


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        words = self.rfile.readline().decode('ascii', 'replace').strip().split(' ')
        answer = 'ERROR'
        if words[0] == 'PING':
            answer = 'PONG'
        elif words[0] in FIELDS and len(words) > len(FIELDS[words[0]]):
            keep(words[0], words[1:])
            answer = 'OK'
        self.wfile.write((answer + '\n').encode('ascii'))


if __name__ == '__main__':
    HOST, PORT, FOLDER = sys.argv[1], int(sys.argv[2]), sys.argv[3]
    os.makedirs(FOLDER, exist_ok=True)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer((HOST, PORT), Handler).serve_forever()
