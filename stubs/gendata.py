#!/usr/bin/env python3
# Placeholder data tool: writes the blank placeholder art, silent sound and level files of OMG-Z.
# The real art, sound and music are not part of this source; this tool stands beside the PSM runtime's
# stand-in (stubs/). Run from the checkout root: python3 stubs/gendata.py
# It (re)writes OMGZ/Application/GameData (mounted as /Application/GameData), same bytes every run.
# Formats: .edb banks as parsed by Nereid.EditorBank (doc: gamedata.md section 2), level XML as read by
# OMGZ.LevelData.LoadLevel; PNG 8-bit RGBA, fully transparent; WAV 16-bit PCM mono; MP3 MPEG-1 Layer III.
import math, os, struct, zlib

OUT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'OMGZ', 'Application', 'GameData')


def put(rel, data):
    path = os.path.join(OUT, rel)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


# ---- blank art -------------------------------------------------------------------------------------
def png(w, h):
    def c(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
    raw = (b'\0' * (1 + 4 * w)) * h  # filter byte 0 + transparent RGBA pixels, per row
    return (b'\x89PNG\r\n\x1a\n' + c(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0))
            + c(b'IDAT', zlib.compress(raw, 9)) + c(b'IEND', b''))


FRONT = ['Front_%d' % i for i in range(1, 10)]
ENDA = ['EndingA_%d' % i for i in range(1, 8)]
ENDB = ['EndingB_%d' % i for i in range(3, 8)]
ENDC = ['EndingC_%d' % i for i in range(6, 9)]
BACKGROUND = 'Level/Backgrounds/LevelBackground'  # one background shared by all 81 levels
PNGS = {  # size: files (without .png); everything drawn through Nereid.Background is 512x512
    512: ['Font/Menufont', 'Menu/Stats_Screen', 'Tutorial/TutorialSelect', BACKGROUND]
         + ['Tutorial/Page%d' % i for i in range(1, 19)],
    256: ['Font/Gamefontlarge'],
    128: ['Font/Gamefontsmall'],
    64: ['Intro/WELROREN', 'Sprites/zombies', 'Sprites/death', 'Sprites/death2', 'Sprites/player']
        + ['Menu/' + n for n in 'Upgrades_GUI Zombies_Logo FrontEnd_GUI Sky Middle_Far_buildings Options_1 '
                                'Options_2 FrontEnd_Splat SceneSelection'.split()]
        + ['Cutscenes/' + n for n in FRONT + ENDA + ENDB + ENDC],
}


# ---- sprite banks (.edb) -----------------------------------------------------------------------------
def chunk(cc, payload):
    return cc.encode('ascii') + struct.pack('<I', len(payload)) + payload


def quad(x0, y0, x1, y1, tex=0, uv=(0, 0, 1, 1)):
    """A textured strip quad (format 0x183: UV + constant colour), corners relative to the sprite origin."""
    u0, v0, u1, v1 = uv
    corners = [(u0, v0, x0, y0), (u0, v1, x0, y1), (u1, v0, x1, y0), (u1, v1, x1, y1)]
    return chunk('VTXB', struct.pack('<iiiiI', 4, 4, 0x183, tex, 0xFFFFFFFF)
                 + b''.join(struct.pack('<5f', u, v, x, y, 0) for u, v, x, y in corners))


def G(x, y):  # GenericNode
    return chunk('HLPR', b'GNND' + struct.pack('<2f', x, y))


def C(x, y, r):  # CirclePath, radius in m_Width
    return chunk('HLPR', b'CPTH' + struct.pack('<5f', x, y, r, r, 0))


def P(x0, y0, x1, y1):  # PolygonRegion: a box as two triangles, centre inside it
    pts = [(x0, y0), (x1, y0), (x1, y1), (x0, y0), (x1, y1), (x0, y1)]
    return chunk('HLPR', b'PRGN' + struct.pack('<i3f', 6, (x0 + x1) / 2, (y0 + y1) / 2, math.hypot(x1 - x0, y1 - y0) / 2)
                 + b''.join(struct.pack('<2f', *p) for p in pts))


def bank(rel, keys, segs, helpers={}):
    """segs: (count, rect or None, texture index[, uv]) runs of sprites; helpers: {sprite: [helper chunks]}."""
    sprites = []
    for n, rect, tex, *uv in segs:
        sprites += [quad(*rect, tex, *uv) if rect else b''] * n
    for i, hs in helpers.items():
        sprites[i] += b''.join(hs)
    put(rel, chunk('EDB1', b''.join(chunk('TXTR', k.encode('ascii')) for k in keys)
                   + b''.join(chunk('CNVS', s) for s in sprites)))


FULL = (0, 0, 480, 272)
Z, DIE, FZ = (-12, -16, 12, 16), (-16, -16, 16, 16), (-16, -20, 16, 20)  # zombie, dying, fat zombie
HEALTH, POOL, BARREL = (-10, -22, 10, -19), (-32, -4, 32, 28), (-10, -12, 10, 12)
FEET = P(-8, 8, 8, 16)
FIRE = [G(0, 4), G(0, -8)]  # burning-zombie flame anchors A, B


def body(r):  # idle N/S/W/E collision clumps on sprites 1..3
    return {i: [P(*r)] for i in (1, 2, 3)}


def shots(n, s, w, e):  # shot spawn points on the named dying sprites
    return {n: [G(0, -16)], s: [G(0, 16)], w: [G(-12, 0)], e: [G(12, 0)]}


def write_banks():
    zk = ['zombies', 'death', 'Upgrades_GUI']
    bank('Intro/Intro.edb', ['WELROREN'], [(1, (-64, -32, 64, 32), 0)])
    bank('Sprites/PlainZombie.edb', zk, [(44, Z, 0), (11, DIE, 1), (4, Z, 0), (6, HEALTH, 2)],
         {0: [P(*Z), C(0, 0, 12), C(0, 0, 48), FEET], **body(Z), **{i: FIRE for i in range(55, 59)}})
    bank('Sprites/FatZombie.edb', zk, [(44, FZ, 0), (12, (-20, -20, 20, 20), 1), (4, FZ, 0)],
         {0: [P(*FZ), C(0, 0, 16), C(0, 0, 56), P(-10, 12, 10, 20)], **body(FZ), **{i: FIRE for i in range(56, 60)}})
    for name, sh in (('Police', shots(47, 58, 69, 80)), ('Rifleman', shots(70, 81, 59, 48))):
        bank('Sprites/%sZombie.edb' % name, zk, [(44, Z, 0), (48, DIE, 1), (4, Z, 0)],
             {0: [P(*Z), C(0, 0, 12), FEET], **body(Z), **sh, **{i: FIRE[:1] for i in range(92, 96)}})
    bank('Sprites/BilliousZombie.edb', ['zombies', 'death', 'death2'], [(44, Z, 0), (11, DIE, 1), (15, POOL, 2), (4, Z, 0)],
         {0: [P(*Z), C(0, 0, 12), C(0, 0, 48), FEET], **body(Z), 55: [P(*POOL)], **{i: FIRE[:1] for i in range(70, 74)}})
    bank('Sprites/Bullet.edb', ['zombies'], [(1, (-2, -4, 2, 4), 0)], {0: [P(-2, -4, 2, 4), C(0, 0, 2)]})
    bank('Sprites/Barrels.edb', ['zombies', 'death2'], [(5, BARREL, 0), (15, (-48, -48, 48, 48), 1), (5, (-8, -16, 8, 0), 1)],
         {0: [C(0, 0, 48), P(*BARREL), C(0, 0, 48)]})
    bank('Loading/LoadingIcon.edb', ['Zombies_Logo'], [(16, (416, 208, 464, 256), 0)])
    bank('Sprites/Player.edb', ['player'], [(147, (-16, -16, 16, 16), 0)])
    bank('GUI/Cursor.edb', ['FrontEnd_GUI'], [(10, (-8, -8, 8, 8), 0)], {0: [P(-2, -2, 2, 2), C(0, 0, 8)]})
    # In-game UI: 0 level-over panel (rewards, kill counts, title), 1 progress bar, 2 HUD (shots, zombies left), 3 pause, 4 buttons
    over = [G(260, 200)] + [G(260, 60 + 25 * i) for i in range(4)] + [G(100, 60 + 25 * i) for i in range(5)] + [G(240, 24)]
    bank('Menu/LevelUI.edb', ['FrontEnd_GUI'],
         [(1, (40, 16, 440, 256), 0), (1, (-6, -64, 6, 64), 0), (1, (0, 240, 480, 272), 0), (1, (140, 90, 340, 180), 0),
          (1, (300, 200, 470, 270), 0)], {0: over, 2: [G(30, 246), G(400, 246)]})
    # Front end: 0-3 buildings, 4 sky, 5-14 title, 15-20 options layers, 21-30 SFX bars, 31-40 music bars
    bars = [(1, (0, 0, 12 * (k + 1), 12), 4) for k in range(10)]
    bank('Menu/FrontEnd.edb', ['Middle_Far_buildings', 'Sky', 'Options_1', 'Options_2', 'FrontEnd_GUI'],
         [(4, FULL, 0), (1, FULL, 1), (10, (0, 0, 410, 96), 4), (3, FULL, 2), (3, FULL, 3)] + bars + bars)
    # Level select. Sprite 55: preview top-left, grid points A/B/C (column step B.X-A.X = 24, row step B.Y-C.Y = 11:
    # 9 columns x 17 rows span x 262..454, y 28..204), level text, money, progress, 5 counts, upgrade text.
    main = [G(8, 100), G(262, 116), G(286, 127), G(286, 116), G(10, 69), G(10, 8), G(10, 40)] \
        + [G(20 + 44 * i, 244) for i in range(5)] + [G(240, 20)]
    # Sprite 71 (upgrades): top/middle/(width)/bottom bar points, grid start/+x/+y, info A/B, money, selection,
    # current/next text, current box TL/BR, next box TL/BR, two-tier texts, two-tier bars, bar width, text.
    upg = [G(*p) for p in ((8, 40), (8, 120), (30, 40), (8, 196), (64, 60), (76, 60), (64, 112), (200, 56), (200, 108),
                           (330, 8), (4, 40), (300, 120), (410, 120), (250, 134), (350, 194), (360, 134), (460, 194),
                           (300, 221), (300, 241), (353, 221), (353, 241), (375, 221), (240, 20))]
    tier3 = [G(*p) for p in ((300, 208), (300, 228), (300, 247), (351, 208), (351, 228), (352, 247), (389, 208), (380, 247))]
    preview, box, bar = (8, 100, 248, 236), (-6, -5, 6, 5), (0, 0, 10, 8)
    bank('Menu/LevelSelect.edb', ['FrontEnd_Splat', 'FrontEnd_GUI', 'Upgrades_GUI'],
         [(56, FULL, 0), (1, preview, 1)] + [(1, (130, 72, 146 + 16 * k, 88), 1) for k in range(5)]
         + [(4, (224, 72, 240, 88), 1), (3, preview, 1), (1, (-8, -7, 8, 7), 1), (1, box, 1), (1, FULL, 2), (1, bar, 2),
            (1, (0, 0, 240, 272), 2), (1, (0, 0, 240, 48), 2), (4, box, 1), (1, (290, 200, 470, 262), 2),
            (1, (0, 0, 34, 14), 2), (1, (0, 0, 24, 14), 2), (1, (0, 0, 18, 14), 2), (7, (240, 40, 290, 90), 2), (1, bar, 2),
            (1, (0, 0, 34, 14), 2), (1, (0, 0, 24, 14), 2), (1, (0, 0, 18, 14), 2)],
         {55: main, 71: upg, 79: tier3})
    slot = [(1, (16 + 116 * i, 96, 116 + 116 * i, 176), 0) for i in range(4)]  # intro + three endings
    bank('Menu/SceneSelect.edb', ['SceneSelection'], [(1, FULL, 0)] + slot[1:] + slot)
    for name, keys in (('Intro', FRONT), ('EndingA', ENDA), ('EndingB', ENDA[:2] + ENDB),
                       ('EndingC', ENDA[:2] + ENDB[:3] + ENDC)):
        bank('Cutscenes/%s.edb' % name, keys, [(1, FULL, i) for i in range(len(keys))])  # one 480-wide panel each

    def boxes(n, top, step):  # tutorial text boxes: top-left, bottom-right pairs
        return sum(([G(20, top + step * k), G(420, top + step * k + step - 4)] for k in range(n)), [])
    bank('Tutorial/TutorialBank.edb', [], [(18, None, 0)],
         {**{i: boxes(1, 176, 52) for i in range(18)}, 1: boxes(2, 160, 36), 5: boxes(4, 120, 32), 6: boxes(3, 140, 34)})
    for n in range(1, 82):  # overlay: the foreground strip y 256..272 cut from the 512x512 level background
        bank('Level/Overlays/Level_%d.edb' % n, ['LevelBackground'], [(1, (0, 256, 480, 272), 0, (0, 0.5, 0.9375, 0.53125))])


# ---- silent sound ----------------------------------------------------------------------------------
SFX = ('Barrel_Explode Bilious_Acid_Puddle Cop_Gunshot Fattie_Burst Menu_Cancel Menu_Movement Money_Counter_Roll '
       'Nonlethal_Hit_01 Nonlethal_Hit_02 Player_Rifle_Fire Reload Ricochet_01 Ricochet_02 Ricochet_03 '
       'Soldier_Gunshot').split() + ['Zombie_Burst_%02d' % i for i in range(1, 14)] \
    + ['Zombie_Rollover_%02d' % i for i in range(1, 9)]
MUSIC = ('dont_look_back the_3rd_place crypt_creeper the_axeman_cometh eerie40 drama_rama yard_stomp hot_rods '
         'lost_in_florence high_tower shoe_gazer').split()


def wav(rate=22050, samples=3300):  # 0.15 s of 16-bit mono silence
    data = b'\0' * (2 * samples)
    return (b'RIFF' + struct.pack('<I', 36 + len(data)) + b'WAVEfmt ' + struct.pack('<IHHIIHH', 16, 1, 1, rate, 2 * rate, 2, 16)
            + b'data' + struct.pack('<I', len(data)) + data)


def mp3(frames=57):  # about 1.5 s: MPEG-1 Layer III, 32 kbps, 44.1 kHz, mono; 104-byte frames, zero side info/data
    return (b'\xff\xfb\x10\xc0' + b'\0' * 100) * frames


# ---- levels ----------------------------------------------------------------------------------------
KINDS = ['Plain', 'Fat', 'Police', 'Rifleman', 'Billious', 'Barrels']
COUNTS = [3, 1, 1, 1, 1, 1]


def level(n):
    r = math.isqrt(n - 1) + 1  # level-select row (column on screen) 1..9, width 2r-1
    w = 2 * r - 1
    exits = (n + w + 1, n + w, n + w + 2) if n <= 64 else (-1 - (n - 65) % 3, 0, 0)  # bronze=middle, silver=upper, gold=lower
    a = [('LevelID', n), ('Seed', n), ('LevelName', 'Level %d' % n)]
    a += [('Money' + m, 25 * (i + 1)) for i, m in enumerate(['Bronze', 'Silver', 'Gold', 'Platinum'])]
    a += [('TotalZombies', sum(COUNTS))] + [('Total' + k, c) for k, c in zip(KINDS, COUNTS)]
    a += [(f + k, v) for f, v in (('Health', 1), ('MaxPercent', 100), ('MaxUpgrade', 0)) for k in KINDS]
    a += [('PlayerX', 240), ('PlayerY', 236), ('LevelDifficulty', 1 + (r - 1) // 2),
          ('StartShots', sum(COUNTS[:5]) + 2), ('ImageLoadDir', BACKGROUND[6:] + '.png')]
    return ('<OMGZ>\n<Level %s>\n<GridData Data="%s"/>\n<LevelLinks BronzeExit="%d" SilverExit="%d" GoldExit="%d"/>\n'
            '</Level>\n</OMGZ>\n' % (' '.join('%s="%s"' % kv for kv in a), ' '.join(['1'] * 408), *exits)).encode('ascii')


def main():
    for size, names in PNGS.items():
        for name in names:
            put(name + '.png', png(size, size))
    write_banks()
    for name in SFX:
        put('SFX/%s.wav' % name, wav())
    for name in MUSIC:
        put('Music/%s.mp3' % name, mp3())
    for n in range(1, 82):
        put('Level/Level_%d.OMGZ' % n, level(n))


if __name__ == '__main__':
    main()
