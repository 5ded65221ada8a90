# Stands in for the camera's RTSP server (the live view over the LAN).
# Serves each media path of --media on --rtsp-port in the form Debian's libvlc can play
# (its satip module): SETUP <url of a path>, then PLAY, OPTIONS, TEARDOWN on .../stream=0;
# after PLAY, RTP carrying MPEG-TS is sent to the client's port by ffmpeg, from a clip made
# at start. A path the camera does not have is refused with 404.
import ctypes
import os
import re
import socket
import subprocess
import sys
import tempfile
import threading

# The clip each path plays, with a tone: H.264 in TS; MJPEG in TS does not play in libvlc, so the MJPG
# path carries MPEG-2 video, with another test picture to tell the two apart.
SOURCES = {"mjwebcam": ("testsrc2", "mpeg2video")}
clips = {}
clips_ready = threading.Event()


def make_clips(paths):
    folder = os.path.join(tempfile.gettempdir(), "camera-rtsp")
    os.makedirs(folder, exist_ok=True)
    try:
        for path in paths:
            src, codec = SOURCES.get(path, ("testsrc", "libx264"))
            clip = os.path.join(folder, path + ".ts")
            subprocess.run(["ffmpeg", "-v", "error", "-y", "-f", "lavfi", "-i", src + "=size=320x240:rate=15",
                            "-f", "lavfi", "-i", "sine=frequency=440", "-t", "20", "-c:v", codec, "-pix_fmt", "yuv420p",
                            "-g", "15", "-c:a", "mp2", "-f", "mpegts", clip + ".new%d" % os.getpid()],
                           stdin=subprocess.DEVNULL, check=True)
            # Replaced whole: another stand-in may be sending the clip it made before.
            os.replace(clip + ".new%d" % os.getpid(), clip)
            clips[path] = clip
    finally:
        clips_ready.set()


def die_with_camera():
    # PR_SET_PDEATHSIG: a sender never outlives the stand-in, even when it is killed.
    ctypes.CDLL(None).prctl(1, 9)


def serve(args, conn):
    path, client_port, sender = None, None, None
    data = b""
    try:
        while True:
            while b"\r\n\r\n" not in data:
                chunk = conn.recv(4096)
                if not chunk:
                    return
                data += chunk
            head, data = data.split(b"\r\n\r\n", 1)
            lines = head.decode("latin-1").split("\r\n")
            method, url = lines[0].split(" ")[:2]
            headers = dict(l.split(":", 1) for l in lines[1:] if ":" in l)
            headers = {k.strip().lower(): v.strip() for k, v in headers.items()}
            status = "200 OK"
            print("rtsp %s %s" % (method, url), flush=True)
            if method == "SETUP":
                path = re.sub(r"^rtsp://[^/]*/?", "", url).strip("/")
                m = re.search(r"client_port=(\d+)", headers.get("transport", ""))
                if path not in args.media.split(";") or path == "" or m is None:
                    status, path = "404 Not Found", None
                else:
                    client_port = int(m.group(1))
            elif method == "PLAY":
                clips_ready.wait()
                if path is None:
                    status = "454 Session Not Found"
                elif path not in clips:
                    status = "500 Internal Server Error"
                elif sender is None:
                    # The stand-in serves only this machine: RTP goes to 127.0.0.1.
                    sender = subprocess.Popen(["ffmpeg", "-v", "error", "-re", "-stream_loop", "-1", "-i", clips[path],
                                               "-c", "copy", "-f", "rtp_mpegts", "rtp://127.0.0.1:%d" % client_port],
                                              stdin=subprocess.DEVNULL, preexec_fn=die_with_camera)
            elif method == "TEARDOWN":
                if sender:
                    sender.kill()
                    sender.wait()
                    sender = None
            elif method != "OPTIONS":
                status = "501 Not Implemented"
            reply = "RTSP/1.0 %s\r\nCSeq: %s\r\n" % (status, headers.get("cseq", "0"))
            if status.startswith("200"):
                reply += "Session: 12345678;timeout=60\r\n"
            conn.sendall((reply + "\r\n").encode())
    except (OSError, ValueError) as e:
        print("rtsp: %s" % e, file=sys.stderr, flush=True)
    finally:
        if sender:
            sender.kill()
            sender.wait()
        conn.close()


def start(args):
    paths = [p for p in args.media.split(";") if p]
    threading.Thread(target=make_clips, args=(paths,), daemon=True).start()
    srv = socket.socket()
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind((args.host, args.rtsp_port))
    srv.listen(8)

    def accept():
        while True:
            conn, _ = srv.accept()
            threading.Thread(target=serve, args=(args, conn), daemon=True).start()
    threading.Thread(target=accept, daemon=True).start()
