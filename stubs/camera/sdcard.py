"""Stands in for the camera's SD card: camera.py hands it the control frames 0xa1..0xa5
(list, delete, protect, unprotect, read; shared/PROTOCOL.md, "Files on the camera's SD card").

The card is the folder given by --sd. Its recordings are the files with 8.3 names (8 + 3 characters,
the client keys rows by the 11-character name without its dot), listed by name with their modification
date and time, RW from the owner's write bit (a read-only file is a protected one) and their length.
A recording's thumbnail is the file BASE.THN beside it (a JPEG, or 8 header bytes and the YUV groups),
which the listing leaves out. Without --sd the list answers NOSD and the other commands fail.
"""
import os
import stat
import struct
import time

CHUNK = 16384  # data bytes per record; three records and their headers fit one frame


def frame(code, payload):
    return bytes([0, code]) + struct.pack('>H', len(payload)) + payload


def recordings(sd):
    return [n for n in sorted(os.listdir(sd)) if len(n) == 12 and n[8] == '.' and '.' not in n[:8]
            and n[9:].upper() != 'THN' and os.path.isfile(os.path.join(sd, n))]


def find(sd, key):
    """The client names a file by its name without the dot: MOV00001AVI, or MOV00001THN for its thumbnail."""
    for n in os.listdir(sd):
        if n.replace('.', '', 1).upper() == key.upper() and os.path.isfile(os.path.join(sd, n)):
            return os.path.join(sd, n)
    return None


def entry(sd, name):
    st = os.stat(os.path.join(sd, name))
    t = time.localtime(st.st_mtime)
    text = '%s,%s,%s,%s' % (name, time.strftime('%Y%m%d', t), time.strftime('%H%M%S', t),
                            '1' if st.st_mode & stat.S_IWUSR else '0')
    return struct.pack('>H', len(text)) + text.encode('ascii') + struct.pack('>I', st.st_size)


def record(data):
    return struct.pack('>H', 0x0c) + bytes(16) + struct.pack('>H', len(data)) + data


def handle(args, code, payload):
    sd = getattr(args, 'sd', None)
    if code == 0xa1:
        if not sd or not os.path.isdir(sd):
            return frame(code, b'NOSD')
        start, size = struct.unpack('>II', payload[:8])
        return frame(code, b''.join(entry(sd, n) for n in recordings(sd)[start:start + size]))
    if code in (0xa2, 0xa3, 0xa4):
        path = find(sd, payload.decode('ascii', 'replace')) if sd else None
        if path is None:
            return frame(code, b'\x01')
        mode = os.stat(path).st_mode
        if code == 0xa2:
            if not mode & stat.S_IWUSR:
                return frame(code, b'\x01')  # a protected file stays
            os.remove(path)
            thumb = find(sd, os.path.basename(path)[:8] + 'THN')
            if thumb:
                os.remove(thumb)
        elif code == 0xa3:
            os.chmod(path, mode & ~(stat.S_IWUSR | stat.S_IWGRP | stat.S_IWOTH))
        else:
            os.chmod(path, mode | stat.S_IWUSR)
        return frame(code, b'\x00')
    if code == 0xa5:
        n = struct.unpack('>H', payload[:2])[0]
        offset = struct.unpack('>I', payload[2 + n:6 + n])[0]
        path = find(sd, payload[2:2 + n].decode('ascii', 'replace')) if sd else None
        data = b''
        if path:
            with open(path, 'rb') as f:
                f.seek(offset)
                data = f.read(3 * CHUNK)
        # Past the end, or for a missing file, one record of length 0.
        return frame(code, b''.join(record(data[i:i + CHUNK]) for i in range(0, len(data), CHUNK)) or record(b''))
    return frame(code, b'\x01')
