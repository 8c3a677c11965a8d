import struct, zlib
# The toolkit's glyph strips, which no part holds, drawn here (96 dpi, frames side by side). The recolouring effect
# paints a glyph's black, white and blue in the style's colours: '#' black, '.' white, '+' blue, ' ' transparent.
COLORS = {'#': (0, 0, 0, 255), '.': (255, 255, 255, 255), '+': (0, 0, 255, 255), ' ': (0, 0, 0, 0)}

def png(name, frames):
    frames = [f.split('\n')[1:-1] for f in frames]
    h = len(frames[0]); w = max(len(r) for f in frames for r in f)
    raw = bytearray()
    for y in range(h):
        raw.append(0)
        for f in frames:
            for ch in f[y].ljust(w):
                raw += bytes(COLORS[ch])
    def chunk(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    data = b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w * len(frames), h, 8, 6, 0, 0, 0))
    data += chunk(b'IDAT', zlib.compress(bytes(raw))) + chunk(b'IEND', b'')
    open(name, 'wb').write(data)

# The scroll bar's arrows: left, right, up, down.
png('ScrollBarArrows.png', ["""
        
    #   
   ##   
  ###   
 ####   
  ###   
   ##   
    #   
""", """
        
  #     
  ##    
  ###   
  ####  
  ###   
  ##    
  #     
""", """
        
        
   #    
  ###   
 #####  
####### 
        
        
""", """
        
        
####### 
 #####  
  ###   
   #    
        
        
"""])

# The outline's expand and collapse buttons: a box (border black, back white) with a blue plus or minus.
png('OutlineButtons.png', ["""
#########
#.......#
#...+...#
#...+...#
#.+++++.#
#...+...#
#...+...#
#.......#
#########
""", """
#########
#.......#
#.......#
#.......#
#.+++++.#
#.......#
#.......#
#.......#
#########
"""])

# The scroll viewer's pan spot (middle-button panning): both ways, vertical, horizontal (arrows black on white).
def spot(up_down, left_right):
    n = 25; c = 12; rows = []
    for y in range(n):
        row = ''
        for x in range(n):
            d = ((x - c) ** 2 + (y - c) ** 2) ** 0.5
            dx, dy = abs(x - c), abs(y - c)
            if d > 12.2:
                ch = ' '
            elif d > 11.2:
                ch = '#'
            elif d <= 1.5:
                ch = '#'
            elif up_down and 5 <= dy <= 9 and 4 * dx <= 3 * (9 - dy):
                ch = '#'
            elif left_right and 5 <= dx <= 9 and 4 * dy <= 3 * (9 - dx):
                ch = '#'
            else:
                ch = '.'
            row += ch
        rows.append(row)
    return '\n' + '\n'.join(rows) + '\n'

png('PanningSpot.png', [spot(True, True), spot(True, False), spot(False, True)])
