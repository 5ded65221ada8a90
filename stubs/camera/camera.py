#!/usr/bin/env python3
"""Stand-in for the IP camera (the device these machines lack).

It answers the control protocol of shared/PROTOCOL.md on a TCP port of 127.0.0.1 as a camera
would: login, control root, every setting held in memory, firmware version, record poll and
record start/stop (a recording ends by itself after the clip length), snapshots, restore
defaults, password change, talk audio (written to a WAV file). It answers the client's network
search on UDP. The SD card codes go to sdcard.py beside it, RTSP and P2P to rtsp.py and p2p.py,
when those files exist.

    python3 stubs/camera/camera.py [--port 5566] [--password admin] [--sd DIR] ...
"""
import argparse
import datetime
import importlib
import os
import socket
import struct
import sys
import threading
import time
import wave

sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))

VENDOR = 0xff
OK, FAIL = b"\x30", b"\x31"
SEARCH_PROBE = b"Client5350 search"

# get code -> (setting, payload bytes of its value, lowest, highest)
SETTINGS = {
    0x10: ("framerate", 1, 5, 30),
    0x14: ("resolution", 1, 1, 3),
    0x15: ("cliplen", 2, 1, 3600),
    0x18: ("ir", 1, 0, 1),
    0x1a: ("interval", 1, 1, 30),
    0x1b: ("freq", 1, 100, 120),
    0x1c: ("contrast", 1, 0, 15),
    0x1d: ("saturation", 1, 0, 15),
    0x1e: ("brightness", 1, 0, 15),
    0x16: ("md", 1, 0, 1),          # set 0x56; its get also answers the sensitivity
    0x17: ("sensitivity", 1, 0, 30),  # set 0x57; read through get 0x16
}


class Camera:
    def __init__(self, args):
        self.args = args
        self.password = args.password
        self.values = {"framerate": 25, "resolution": 2, "cliplen": 60, "ir": 0, "interval": 10,
                       "freq": 100, "contrast": 8, "saturation": 8, "brightness": 8, "md": 0,
                       "sensitivity": 10}
        self.clock = 0.0          # the camera's clock, as an offset from this machine's
        self.rec_until = 0.0      # a recording runs until then
        self.root = None          # the session that holds the control root
        self.lock = threading.Lock()
        self.talk = None
        try:
            self.sdcard = importlib.import_module("sdcard")
        except ImportError:
            self.sdcard = None

    def rec_state(self):
        if not self.args.sd:
            return 3
        return 1 if time.time() < self.rec_until else 0

    def setting(self, code, value):
        name, size, low, high = SETTINGS[code]
        v = int.from_bytes(value, "big")
        if len(value) != size or not low <= v <= high or (name == "freq" and v not in (100, 120)):
            return FAIL
        self.values[name] = v
        return OK

    def set(self, code, value):
        """A set frame's work; the one-byte answer."""
        if code == 0x52:
            if value not in (b"\x00", b"\x01") or self.rec_state() == 3:
                return FAIL
            self.rec_until = time.time() + self.values["cliplen"] if value == b"\x01" else 0.0
            return OK
        if code == 0x53:
            if len(value) != 7:
                return FAIL
            try:
                t = datetime.datetime(value[0] + value[1] * 256, *value[2:7])
            except ValueError:
                return FAIL
            self.clock = (t - datetime.datetime.now()).total_seconds()
            return OK
        if code - 0x40 in SETTINGS:
            return self.setting(code - 0x40, value)
        return FAIL

    def get(self, code):
        """A get's answer payload: status 0 and the value."""
        if code == 0x12:
            return bytes([0, self.rec_state()])
        if code == 0x13:
            t = datetime.datetime.now() + datetime.timedelta(seconds=self.clock)
            return bytes([0, t.year & 0xff, t.year >> 8, t.month, t.day, t.hour, t.minute, t.second])
        if code == 0x16:
            return bytes([0, self.values["sensitivity"], self.values["md"]])
        name, size = SETTINGS[code][:2]
        return b"\x00" + self.values[name].to_bytes(size, "big")

    def write_talk(self, samples):
        if self.talk is None:
            self.talk_file = open(self.args.talk_wav, "wb")
            self.talk = wave.open(self.talk_file, "wb")
            self.talk.setnchannels(1)
            self.talk.setsampwidth(2)
            self.talk.setframerate(8000)
        self.talk.writeframes(samples[:len(samples) & ~1])  # patches the header's lengths
        self.talk_file.flush()

    def answer(self, session, kind, code, payload):
        """The reply frame to one request frame, or None when the camera sends nothing back."""
        def reply(data):
            return bytes([kind, code]) + struct.pack(">H", len(data)) + data

        if kind == VENDOR:
            if code in (0x03, 0x04):    # login, change password: [n][user][m][password]
                n = payload[0] if payload else 0
                user = payload[1:1 + n]
                pw = payload[2 + n:2 + n + payload[1 + n]].decode("ascii", "replace") if len(payload) > 1 + n else ""
                if user != b"admin" or (code == 0x03 and pw != self.password) or (code == 0x04 and not session["login"]):
                    return reply(FAIL)
                if code == 0x03:
                    session["login"] = True
                else:
                    self.password = pw
                return reply(OK)
            if code == 0x07:            # control root: one session at a time
                if self.root is not None and self.root is not session:
                    return reply(FAIL)
                self.root = session
                return reply(OK)
            if code == 0x02 and session["login"] and len(payload) >= 4:  # a wrapped set frame
                self.set(payload[1], payload[4:4 + (payload[2] << 8 | payload[3])])
            return None                 # 0x01 (restore defaults) and 0x02 send nothing back
        if 0xa1 <= code <= 0xa5:
            if self.sdcard:
                return self.sdcard.handle(self.args, code, payload)
            return reply({0xa1: b"NOSD", 0xa5: b""}.get(code, b"\x01"))
        if code == 0xa7:
            self.write_talk(payload)
            return None
        if code == 0xa0:
            return reply(b"CAM-FW 1.0.0  " + b"MCU-FW 1.0.0  ")  # camera, MCU: 14 ASCII each
        if code == 0x12:                # the record poll is answered to anyone
            return reply(self.get(code))
        if code in SETTINGS or code == 0x13:
            return reply(self.get(code) if session["login"] else b"\x01")
        if code in (0x51, 0x59):        # snapshot, burst snapshot: to the SD card
            return reply(OK if session["login"] and self.rec_state() != 3 else FAIL)
        if 0x50 <= code <= 0x5e:
            return reply(self.set(code, payload) if session["login"] else FAIL)
        return None

    def serve(self, conn):
        session = {"login": False}
        f = conn.makefile("rb")
        try:
            while True:
                head = f.read(4)
                if len(head) < 4:
                    break
                payload = f.read(head[2] << 8 | head[3])
                with self.lock:
                    out = self.answer(session, head[0], head[1], payload)
                if out:
                    conn.sendall(out)
        except OSError:
            pass
        finally:
            with self.lock:
                if self.root is session:
                    self.root = None
            conn.close()

    def search_answer(self):
        a = self.args
        fields = [("serial", a.serial), ("address", a.host), ("name", a.name), ("rtsp", a.rtsp_port),
                  ("rc", a.port), ("media", a.media), ("auth", 1), ("root", 8), ("tutkid", a.uid or "")]
        return "\n".join("%s=%s" % f for f in fields).encode("ascii")

    def search(self, udp):
        while True:
            data, peer = udp.recvfrom(512)
            if data == SEARCH_PROBE:
                udp.sendto(self.search_answer(), peer)


def main():
    p = argparse.ArgumentParser(description="Camera stand-in")
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, default=5566)
    p.add_argument("--password", default="admin")
    p.add_argument("--serial", default="CAM0001")
    p.add_argument("--name", default="Camera1")
    p.add_argument("--media", default="mjwebcam;webcam")
    p.add_argument("--rtsp-port", type=int, default=7070)
    p.add_argument("--sd")
    p.add_argument("--talk-wav", default="talk.wav")
    p.add_argument("--uid")
    p.add_argument("--tutk-password")
    p.add_argument("--p2p-port", type=int, default=32100)
    p.add_argument("--search-port", type=int, default=5566)
    args = p.parse_args()

    cam = Camera(args)
    srv = socket.socket()
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind((args.host, args.port))
    srv.listen(4)
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.bind((args.host, args.search_port))
    threading.Thread(target=cam.search, args=(udp,), daemon=True).start()
    for name in ("rtsp", "p2p"):
        if os.path.exists(os.path.join(os.path.dirname(os.path.abspath(__file__)), name + ".py")):
            importlib.import_module(name).start(args)
    print("camera ready", flush=True)
    while True:
        conn, _ = srv.accept()
        threading.Thread(target=cam.serve, args=(conn,), daemon=True).start()


if __name__ == "__main__":
    main()
