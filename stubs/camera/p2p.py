"""Stand-in for the camera's P2P (TUTK) device side, reached through the IOTC/AV library stand-in
(stubs/iotc). Listens on --p2p-port; a session opens only for the UID --uid; an AV login needs
account "admin" and --tutk-password. IO control 0x1FF starts the pictures (JPEGs of a folder made
at start, 10 a second), 0x300 the sound (8 kHz 16-bit mono PCM of a WAV made at start, 20 ms
frames); both carry millisecond timestamps. Messages as in stubs/iotc/iotc.h."""
import glob
import itertools
import os
import shutil
import socket
import struct
import subprocess
import tempfile
import threading
import time
import wave

T0 = time.monotonic()


def start(args):
    if not args.uid:
        return
    server = socket.create_server((args.host, args.p2p_port))
    folder = tempfile.mkdtemp(prefix="p2p-")
    subprocess.run(["ffmpeg", "-loglevel", "error", "-f", "lavfi", "-i", "testsrc=size=320x240:rate=10:duration=3",
                    "-f", "lavfi", "-i", "sine=frequency=440:sample_rate=8000:duration=3",
                    "-map", "0:v", os.path.join(folder, "%03d.jpg"),
                    "-map", "1:a", "-ac", "1", "-c:a", "pcm_s16le", os.path.join(folder, "sound.wav")], check=True)
    pictures = []
    for name in sorted(glob.glob(os.path.join(folder, "*.jpg"))):
        with open(name, "rb") as f:
            pictures.append(f.read())
    with wave.open(os.path.join(folder, "sound.wav")) as w:
        sound = w.readframes(w.getnframes())
    shutil.rmtree(folder)
    threading.Thread(target=accept, args=(server, args, pictures, sound), daemon=True).start()


def accept(server, args, pictures, sound):
    while True:
        conn, _ = server.accept()
        threading.Thread(target=session, args=(conn, args, pictures, sound), daemon=True).start()


def recv_exact(conn, n):
    data = b""
    while len(data) < n:
        part = conn.recv(n - len(data))
        if not part:
            raise EOFError
        data += part
    return data


def send(conn, lock, kind, payload):
    with lock:
        conn.sendall(kind + struct.pack(">I", len(payload)) + payload)


def stream(conn, lock, kind, frames, period):
    """Sends the frames round and round, one every period seconds, until the link ends."""
    due = time.monotonic()
    try:
        for i in itertools.count():
            ms = int((time.monotonic() - T0) * 1000) & 0xFFFFFFFF
            send(conn, lock, kind, struct.pack(">I", ms) + frames[i % len(frames)])
            due += period
            time.sleep(max(0, due - time.monotonic()))
    except OSError:
        pass


def session(conn, args, pictures, sound):
    lock = threading.Lock()
    state = 0  # 1 after the UID, 2 after the AV login
    sound_frames = [sound[i:i + 320] for i in range(0, len(sound) - 319, 320)]
    try:
        while True:
            kind, length = struct.unpack(">cI", recv_exact(conn, 5))
            data = recv_exact(conn, length)
            if kind == b"U":
                ok = data.decode() == args.uid
                state = 1
            elif kind == b"P" and state == 1:
                account, _, password = data.decode().partition("\0")
                ok = account == "admin" and password == (args.tutk_password or "")
                state = 2
            elif kind == b"C" and state == 2:
                code = struct.unpack(">I", data)[0]
                if code in (0x1FF, 0x300):
                    threading.Thread(target=stream, daemon=True, args=(
                        conn, lock, b"V" if code == 0x1FF else b"S",
                        pictures if code == 0x1FF else sound_frames, 0.1 if code == 0x1FF else 0.02)).start()
                continue
            else:
                return
            send(conn, lock, kind, bytes([0 if ok else 1]))
            if not ok:
                return
    except (EOFError, OSError):
        pass
    finally:
        conn.close()
