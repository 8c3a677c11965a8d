# Generates the designer's two-tone glyphs (black is recoloured to the highlight colour, white to the highlight
# text colour by DesignerUtils.GetImage) and its cursors, drawn from the ASCII art below, into 022_C1/added/Resources.
import struct, os
OUT = os.path.dirname(os.path.abspath(__file__))
def bmp24(art, name):
    rows = [r for r in art.strip('\n').split('\n')]
    h = len(rows); w = max(len(r) for r in rows)
    rows = [r.ljust(w, '.') for r in rows]
    rowbytes = (w*3 + 3) & ~3
    data = b''
    for r in reversed(rows):
        line = b''.join(b'\0\0\0' if c == '#' else b'\xff\xff\xff' for c in r)
        data += line + b'\0'*(rowbytes - len(line))
    hdr = struct.pack('<2sIHHI', b'BM', 54+len(data), 0, 0, 54)
    info = struct.pack('<IiiHHIIiiII', 40, w, h, 1, 24, 0, len(data), 2835, 2835, 0, 0)
    open(os.path.join(OUT, name), 'wb').write(hdr+info+data)
def cur(art, name, hx, hy):
    # 32x32 monochrome cursor: '#' black, 'o' white, '.' transparent.
    rows = [r.ljust(32, '.')[:32] for r in art.strip('\n').split('\n')]
    rows += ['.'*32] * (32 - len(rows))
    xor = b''; andm = b''
    for r in reversed(rows):
        xb = 0; ab = 0; xs = b''; as_ = b''
        for i, c in enumerate(r):
            bit = 7 - (i % 8)
            if c == 'o': xb |= 1 << bit
            if c == '.': ab |= 1 << bit
            if i % 8 == 7:
                xs += bytes([xb]); as_ += bytes([ab]); xb = 0; ab = 0
        xor += xs; andm += as_
    info = struct.pack('<IiiHHIIiiII', 40, 32, 64, 1, 1, 0, len(xor)+len(andm), 0, 0, 2, 0)
    palette = b'\0\0\0\0' + b'\xff\xff\xff\0'
    img = info + palette + xor + andm
    d = struct.pack('<HHH', 0, 2, 1) + struct.pack('<BBBBHHII', 32, 32, 2, 0, hx, hy, len(img), 22)
    open(os.path.join(OUT, name), 'wb').write(d + img)

# selection handle: hollow square; the reference field's handle: filled
bmp24('''
#######
#.....#
#.....#
#.....#
#.....#
#.....#
#######
''', 'SelHandle.bmp')
bmp24('''
#######
#######
#######
#######
#######
#######
#######
''', 'SelHandleRef.bmp')
# locked field: padlock outline; the reference field's: filled padlock
bmp24('''
..###..
.#...#.
.#...#.
#######
#.....#
#..#..#
#######
''', 'Locked.bmp')
bmp24('''
..###..
.#...#.
.#...#.
#######
#######
###.###
#######
''', 'LockedRef.bmp')
ARROW = '''
#...........
##..........
#o#.........
#oo#........
#ooo#.......
#oooo#......
#ooooo#.....
#oooooo#....
#ooooooo#...
#oooo#####..
#oo#oo#.....
#o#.#oo#....
##..#oo#....
#....#oo#...
.....#oo#...
......##....
'''
cur(ARROW + '''
...##########
...#oooooooo#
...#oooooooo#
...##########
''', 'Drag.cur', 0, 0)
cur(ARROW + '''
.......###...
.......#o#...
.....###o###.
.....#ooooo#.
.....###o###.
.......#o#...
.......###...
''', 'Copy.cur', 0, 0)
cur('''
......###......
......#o#......
......#o#......
......#o#......
......#o#......
......#o#......
...####o####...
....#ooooo#....
.....#ooo#.....
......#o#......
.......#.......
''', 'RulerH.cur', 7, 10)
cur('''
......#....
......##...
......#o#..
......#oo#.
###########o#
#ooooooooooooo#
###########o#
......#oo#.
......#o#..
......##...
......#....
''', 'RulerV.cur', 14, 5)
