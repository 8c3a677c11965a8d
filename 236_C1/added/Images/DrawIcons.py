# Draws the designer's icons for this build (plain glyphs) as 32-bit PNG files.
import zlib, struct
def png(name, w, h, pix):
    raw = b''.join(b'\x00' + b''.join(struct.pack('BBBB', *pix(x, y)) for x in range(w)) for y in range(h))
    def chunk(t, d): return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    data = b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b'')
    open(name, 'wb').write(data)
T = (0, 0, 0, 0); K = (64, 64, 64, 255); B = (40, 90, 170, 255); R = (200, 40, 40, 255); W = (255, 255, 255, 255); G = (120, 120, 120, 255)
def box(w, h, inner):
    def f(x, y):
        if x in (1, w - 2) and 1 <= y <= h - 2 or y in (1, h - 2) and 1 <= x <= w - 2: return K
        if 1 < x < w - 2 and 1 < y < h - 2: return inner(x, y) or W
        return T
    return f
def plus(w, h, c):
    return box(w, h, lambda x, y: c if (y == h // 2 and 3 <= x <= w - 4) or (x == w // 2 and 3 <= y <= h - 4) else None)
def minus(w, h, c):
    return box(w, h, lambda x, y: c if y == h // 2 and 3 <= x <= w - 4 else None)
png('BandExpanded.png', 14, 14, minus(14, 14, K))
png('BandCollapsed.png', 14, 14, plus(14, 14, K))
png('SectionExpanded.png', 14, 14, minus(14, 14, B))
png('SectionCollapsed.png', 14, 14, plus(14, 14, B))
png('SectionSemiExpanded.png', 14, 14, box(14, 14, lambda x, y: B if y == 7 and 3 <= x <= 10 or x == 7 and 5 <= y <= 9 else None))
png('ExpandSection.png', 14, 14, lambda x, y: B if 3 <= y <= 10 and abs(x - 7) <= (y - 3) // 2 else T)
png('CollapseSection.png', 14, 14, lambda x, y: B if 3 <= x <= 10 and abs(y - 7) <= (x - 3) // 2 else T)
png('ItemLocked.png', 12, 12, lambda x, y: K if (y >= 5 and 1 <= x <= 10) or (y in (1, 2) and 3 <= x <= 8) or (2 <= y <= 5 and x in (3, 8)) else T)
png('ItemDataBound.png', 16, 16, lambda x, y: B if ((x - 7.5) ** 2 / 36 + (y - 3) ** 2 / 4 <= 1) or (3 <= y <= 12 and x in (2, 13)) or ((x - 7.5) ** 2 / 36 + (y - 12) ** 2 / 4 <= 1 and y >= 12) else T)
png('PageSideMarker.png', 14, 14, lambda x, y: G if 2 <= x <= 11 and 1 <= y <= 12 and (x in (2, 11) or y in (1, 12)) else T)
png('ColumnDivMarker.png', 13, 14, lambda x, y: G if x == 6 or (y == 0 and 3 <= x <= 9) else T)
png('MoveHandle.png', 14, 14, lambda x, y: K if (x == 7 and 1 <= y <= 12) or (y == 7 and 1 <= x <= 12) or (abs(x - 7) + abs(y - 1) <= 2 and y <= 3) or (abs(x - 7) + abs(y - 12) <= 2 and y >= 10) or (abs(y - 7) + abs(x - 1) <= 2 and x <= 3) or (abs(y - 7) + abs(x - 12) <= 2 and x >= 10) else T)
png('RenderError.png', 14, 14, lambda x, y: (W if (x == 7 and 3 <= y <= 8) or (x == 7 and y == 10) else R) if (x - 6.5) ** 2 + (y - 6.5) ** 2 <= 42 else T)
