#!/usr/bin/python3
"""Stand-in for the registration server. It answers the program's request
("REGISTER <box code> <registration code> <name>", base64 fields) on HOST:PORT, and always
refuses: every answer is "REFUSED". The program finds it through its database setting
Registration/Server ("host:port").

Usage: registration.py HOST PORT
"""
import socketserver
import sys


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        self.rfile.readline()
        self.wfile.write(b'REFUSED\n')


if __name__ == '__main__':
    socketserver.TCPServer.allow_reuse_address = True
    socketserver.TCPServer((sys.argv[1], int(sys.argv[2])), Handler).serve_forever()
