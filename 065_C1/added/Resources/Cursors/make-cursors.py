import struct, sys
# The viewer's hand cursors (32x32, 1 bit per pixel, drawn here): '#' black, '.' white, ' ' transparent.
HOVER = """
          ##
      ## #..# ##
     #..##..##..#
     #..##..##..# #
     #..##..##..##.#
     #..##..##..#..#
   ## #..........#..#
  #..##.............#
  #...#............#
   #...............#
    #..............#
    #..............#
     #............#
      #...........#
       #.........#
       #.........#
"""
GRAB = """


      ## ## ##
     #..#..#..##
     #.........#.#
   ## #...........#
  #..#............#
  #...............#
   #..............#
    #.............#
    #............#
     #...........#
      #.........#
      #.........#
"""
def cur(art, hotspot):
    rows = art.split('\n')[1:]
    rows = (rows + [''] * 32)[:32]
    xor = []; andm = []
    for y in range(31, -1, -1):   # bottom-up
        row = rows[y].ljust(32)[:32]
        xb = 0; ab = 0; xr = bytearray(); ar = bytearray()
        for x, ch in enumerate(row):
            xbit = 1 if ch == '.' else 0
            abit = 1 if ch == ' ' else 0
            xb = (xb << 1) | xbit; ab = (ab << 1) | abit
            if x % 8 == 7:
                xr.append(xb); ar.append(ab); xb = ab = 0
        xor += xr; andm += ar
    header = struct.pack('<IiiHHIIiiII', 40, 32, 64, 1, 1, 0, 0, 0, 0, 2, 0)
    palette = bytes([0, 0, 0, 0, 255, 255, 255, 0])
    image = header + palette + bytes(xor) + bytes(andm)
    d = struct.pack('<HHH', 0, 2, 1) + struct.pack('<BBBBHHII', 32, 32, 2, 0, hotspot[0], hotspot[1], len(image), 22)
    return d + image
open('hand-hover.cur', 'wb').write(cur(HOVER, (11, 9)))
open('hand-grab.cur', 'wb').write(cur(GRAB, (11, 9)))
