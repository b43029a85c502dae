#!/usr/bin/env python3
"""Stand-in for the receipt printer (a device): listens on 127.0.0.1:PORT, appends every byte it
receives to the file OUT and answers like a printer: DLE EOT n gets a status byte, GS ( H gets its
completion reply. Image and 2D-code data are passed over as data.  Usage: printer.py PORT OUT [--paper-empty] [--cover-open]"""
import re, socket, sys

port, out = int(sys.argv[1]), sys.argv[2]
paper_empty, cover_open = "--paper-empty" in sys.argv, "--cover-open" in sys.argv
drawer_kicked = False
server = socket.create_server(("127.0.0.1", port))
open(out, "ab").close()  # the file's presence says the port listens
REQUEST = re.compile(rb"\x10\x04(.)|\x1d\(H\x06\x00\x30\x30(....)|\x1bp|\x1dv0.(....)|\x1d\(k(..)", re.S)

while True:
    conn, _ = server.accept()
    try:
        with conn, open(out, "ab") as f:
            pending = b""
            while data := conn.recv(65536):
                f.write(data)
                f.flush()
                pending += data
                while m := REQUEST.search(pending):
                    if m.group(3) or m.group(4):  # GS v 0 xL xH yL yH or GS ( k pL pH, then data
                        size = m.group(3) or m.group(4) + b"\x01\x00"
                        end = m.end() + (size[0] + 256 * size[1]) * (size[2] + 256 * size[3])
                        if len(pending) < end:
                            break
                        pending = pending[end:]
                        continue
                    pending = pending[m.end():]
                    if m.group(1):
                        n = m.group(1)[0]
                        bits = {1: 0x04 if drawer_kicked else 0, 2: 0x04 if cover_open else 0, 4: 0x60 if paper_empty else 0}
                        conn.sendall(bytes([0x12 | bits.get(n, 0)]))
                    elif m.group(2):
                        conn.sendall(b"\x37\x22" + m.group(2) + b"\x00")
                    else:
                        drawer_kicked = True
                else:
                    pending = pending[-10:]
    except ConnectionResetError:
        pass
