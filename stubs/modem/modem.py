#!/usr/bin/python3
"""Stand-in for a GSM modem on a serial line. socat runs it on the far end of a pty pair; it
answers the AT commands the program sends (AT, AT+CMGF=1, then AT+CMGS="<number>" and the text
ended by Ctrl-Z) and appends each SMS to FILE as "<number><TAB><text>".

Usage: socat pty,link=/dev/ttyUSB9,raw,echo=0 EXEC:'/usr/bin/python3 -u modem.py FILE'
"""
import sys

read, write = sys.stdin.buffer.read, sys.stdout.buffer.write


def reply(text):
    write(text.encode('ascii'))
    sys.stdout.flush()


number, line = None, b''
while True:
    c = read(1)
    if not c:
        break
    if number is not None:
        if c == b'\x1a':
            with open(sys.argv[1], 'a') as f:
                f.write(number + '\t' + line.decode('utf-8', 'replace') + '\n')
            number, line = None, b''
            reply('\r\n+CMGS: 1\r\n\r\nOK\r\n')
        else:
            line += c
    elif c == b'\r':
        command, line = line.decode('ascii', 'replace').strip().upper(), b''
        if command.startswith('AT+CMGS='):
            number = command[8:].strip('"')
            reply('\r\n> ')
        elif command in ('AT', 'AT+CMGF=1'):
            reply('\r\nOK\r\n')
        else:
            reply('\r\nERROR\r\n')
    elif c != b'\n':
        line += c
