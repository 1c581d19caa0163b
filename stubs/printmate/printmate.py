#!/usr/bin/env python3
# Stand-in for a PrintMate cassette printer on a serial line (a device is not rebuilt). It sits on
# the peer end of a socat pty pair, answers what the program waits for and appends every byte it
# receives to a record file, so a run can be checked:
#   socat pty,raw,echo=0,link=/dev/ttyUSB90 pty,raw,echo=0,link=./serial-peer &
#   python3 printmate.py ./serial-peer received.bin
# Frames are: command byte, length byte, that many bytes. Each command is answered with status
# 1 (OK); reads of a property get the 16-bit value 1, version/ID reads get their byte count of 0s,
# and the label data download (command 16) gets no answer, as the program reads none.
import os, sys

REPLY = {0x10: b"", 0x1E: b"\x00\x01", 0x24: bytes(4), 0x2E: bytes(8), 0x30: bytes(4), 0x46: b"000"}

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
			os.write(fd, REPLY.get(buf[0], b"\x01"))
			buf = buf[2 + buf[1]:]
