#!/usr/bin/env python3
# Stand-in for a PrintMate cassette printer on a serial line (a device is not rebuilt). It sits on
# the peer end of a socat pty pair, answers what the program waits for and appends every byte it
# receives to a record file, so a run can be checked:
#   socat pty,raw,echo=0,link=/dev/ttyUSB90 pty,raw,echo=0,link=./serial-peer &
#   python3 printmate.py ./serial-peer received.bin [system-version [axis-version]]
# A version is a ddmmyymm firmware stamp as the program reads it, the last pair minutes (default
# 01061000, an old one, minutes under 30: the Colorflex model;
# the axis version defaults to the system version).
# Frames are: command byte, length byte, that many bytes. Each command is answered with status
# 1 (OK), firmware blocks included; version reads get the stamp's four two-digit numbers as bytes;
# a property read gets the 16-bit value last set for it (1 before any set); an axis firmware block
# read (command 35) gets the 64 bytes last written to that module and address (command 34); the
# ID read gets 0s; the label data download (command 16) and the switch to the bootstrap (command
# 71) get no answer, as the program reads none.
import os, sys

system = sys.argv[3] if len(sys.argv) > 3 else "01061000"
axis = sys.argv[4] if len(sys.argv) > 4 else system
stamp = lambda v: bytes(int(v[i:i + 2]) for i in range(0, 8, 2))
REPLY = {0x10: b"", 0x24: stamp(axis), 0x2E: bytes(8), 0x30: stamp(system), 0x46: b"000", 0x47: b""}
properties = {}
blocks = {}

fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
buf = b""
with open(sys.argv[2], "ab", buffering=0) as rec:
	while True:
		data = os.read(fd, 4096)
		if not data:
			break
		rec.write(data)
		buf += data
		while len(buf) >= 2 and len(buf) >= 2 + buf[1]:
			cmd, body = buf[0], buf[2:2 + buf[1]]
			if cmd == 0x1D:
				properties[body[:1]] = body[1:3]
			elif cmd == 0x22:
				blocks[body[:3]] = body[3:]
			os.write(fd, {0x1E: properties.get(body, b"\x00\x01"), 0x23: blocks.get(body, bytes(64))}.get(cmd, REPLY.get(cmd, b"\x01")))
			buf = buf[2 + buf[1]:]
