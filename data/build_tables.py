#!/usr/bin/env python3
"""Writes the game's data tables (src/Resources/Data/gamedata_*.bytes and text_*.bytes) in the packed
format that the CExcelData_* readers of src/ read, from the rows in data/tables/<TABLE>.csv.

Each reader's record layout (field, reader type, byte offset; text fields are ushort indexes into the
table's text file) is read from the reader's own source. A CSV's header names the fields as
SHEETPREFIX_FIELD (e.g. TEXT_DATABASE_KEY); a table without a CSV is written with no rows. A row goes
into each sheet for which it has a non-empty field. Also writes the maps' spawn files from data/spawns.
Run: python3 data/build_tables.py
"""
import csv, glob, os, re, struct

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
SRC, OUT, TABLES = os.path.join(ROOT, "src"), os.path.join(ROOT, "src", "Resources", "Data"), os.path.join(ROOT, "data", "tables")
SIZE = {"Uint8": 1, "Int8": 1, "Uint16": 2, "Int16": 2, "Uint24": 3, "Uint32": 4, "Int32": 4, "Float32": 4}
KEY = b"\x5a\x13\xc7\x2e"

def mac(msg, key):
    m, n = 0, len(msg)
    for i in range(n * 2):
        m ^= (((m << 4) + msg[i % n]) & 0xFFFFFFFF) ^ ((key[i % 4] + (m >> 5)) & 0xFFFFFFFF)
    return m

def readers():
    for path in glob.glob(os.path.join(SRC, "C[Ee][Xx][Cc][Ee][Ll][Dd][Aa][Tt][Aa]*.cs")):
        text = open(path, encoding="utf-8-sig").read()
        for cls in re.split(r"\bclass\s+(?=C[Ee][Xx][Cc][Ee][Ll])", text)[1:]:
            cls = re.sub(r'"\s*\+\s*"', "", cls)
            data = re.search(r'strDataFileName\s*=\s*"([^"]+)"', cls)
            if not data:
                continue
            txt = re.search(r'strTextFileName\s*=\s*"([^"]+)"', cls)
            sheets = {p: int(i) for i, p in re.findall(r"CreateGameData\s*\(\s*(\d+)\s*,\s*out\s+(?:this\.)?(\w+)_pData", cls)}
            fields = {}
            for prefix, name, body in re.findall(r"\b(\w+)_Get(\w+)\s*\(\s*int nIndex\s*\)[^{;]*\{(.*?)\}", cls, re.S):
                body = re.sub(r"//[^\n]*", "", body)
                read = re.search(r"MEM_Read(\w+?)\s*\(([^;]*?)\)\s*;", body, re.S)
                if prefix in sheets and read and read.group(1) in SIZE:
                    off = re.search(r"\+\s*(0x[0-9a-fA-F]+|\d+)[\s)]*$", read.group(2))
                    fields[prefix + "_" + name] = (prefix, read.group(1), int(off.group(1), 0) if off else 0, "MEMORYTEXT_GetText" in body)
            yield data.group(1), txt.group(1) if txt else None, sheets, fields

def pack(kind, value):
    if kind == "Float32":
        return struct.pack("<f", float(value or 0))
    v = int(float(value or 0))
    return struct.pack("<I", v & 0xFFFFFFFF)[:SIZE[kind]] if kind != "Int8" else struct.pack("<b", v)

def build(data_name, text_name, sheets, fields):
    table = data_name.split("_", 1)[1]
    rows = list(csv.DictReader(open(os.path.join(TABLES, table + ".csv"), encoding="utf-8"))) if os.path.exists(os.path.join(TABLES, table + ".csv")) else []
    texts, index = [], {}
    def text_index(s):
        if s not in index:
            index[s] = len(texts); texts.append(s)
        return index[s]
    blobs = []
    for prefix, sheet in sorted(sheets.items(), key=lambda p: p[1]):
        layout = [(f, k, o, t) for f, (p, k, o, t) in fields.items() if p == prefix]
        size = max([o + SIZE[k] for _, k, o, _ in layout] or [0])
        body = bytearray()
        mine = [r for r in rows if any(r.get(f) for f, _, _, _ in layout)]
        for row in mine:
            rec = bytearray(size)
            for f, k, o, t in layout:
                value = row.get(f, "") or ""
                rec[o:o + SIZE[k]] = pack(k, text_index(value) if t else value)
            body += rec
        blobs.append((sheet, struct.pack("<IH", len(mine), size) + bytes(body)))
    count = max([s for s, _ in blobs] or [-1]) + 1
    order = dict(blobs)
    offsets, payload = [], b""
    for s in range(count):
        offsets.append(len(payload)); payload += order.get(s, struct.pack("<IH", 0, 0))
    offsets.append(len(payload))
    content = struct.pack("<H", count) + b"".join(struct.pack("<I", o)[:3] for o in offsets) + payload
    write(data_name, content + struct.pack("<I", mac(content, KEY)) + KEY)
    if text_name:
        head = 4 + 3 * (len(texts) + 1)
        chunks, starts, pos = [b"\xff\xfe"], [head], head + 2
        for i, s in enumerate(texts):
            if i:
                starts.append(pos)
            enc = (s + "\r\n").encode("utf-16-le")
            chunks.append(enc); pos += len(enc)
        starts.append(pos)
        if not texts:
            starts = [head, head + 2]
        write(text_name, struct.pack("<I", len(texts)) + b"".join(struct.pack("<I", o)[:3] for o in starts) + b"".join(chunks))

def write(name, content):
    with open(os.path.join(OUT, name + ".bytes"), "wb") as f:
        f.write(content)

def spawns():
    """Writes Data/MapToolFileBinFile/<name>.bytes (read by SpawnDataManager) from data/spawns/<name>.csv:
    KIND (HERO/NPC), ID, GROUP, NPC_CODE, RADIUS, AI_GROUP, X, Y, Z, RY."""
    os.makedirs(os.path.join(OUT, "MapToolFileBinFile"), exist_ok=True)
    for path in glob.glob(os.path.join(ROOT, "data", "spawns", "*.csv")):
        rows = list(csv.DictReader(open(path, encoding="utf-8")))
        text = lambda v: bytes([len(v)]) + v.encode("ascii")
        content = struct.pack("<i", 1)
        for kind in ("HERO", "NPC"):
            mine = [r for r in rows if r["KIND"] == kind]
            content += struct.pack("<i", len(mine))
            for r in mine:
                content += struct.pack("<ii", int(r["ID"]), int(r["GROUP"]))
                if kind == "NPC":
                    content += struct.pack("<iii", int(r["NPC_CODE"]), int(r["RADIUS"]), int(r["AI_GROUP"]))
                content += b"".join(text(r[k]) for k in ("X", "Y", "Z")) + text("0") + text(r["RY"]) + text("0") + text("1") * 3
        write(os.path.join("MapToolFileBinFile", os.path.splitext(os.path.basename(path))[0]), content)

if __name__ == "__main__":
    os.makedirs(OUT, exist_ok=True)
    done = set()
    for reader in readers():
        if reader[0] not in done:
            done.add(reader[0]); build(*reader)
    spawns()
    print(f"{len(done)} tables written to {OUT}")
