#!/usr/bin/env python3
# STAND-IN: the game's real XACT audio (HypotenuseAudio.xgs, soundBank.xsb,
# waveBank.xwb) is missing, so this script writes blank (silent) XACT files in
# their place. Every cue the code asks for plays the same 0.1 s of silence.
#
# The binary layout follows the readers in MonoGame.Framework 3.8.3
# (AudioEngine, AudioCategory, SoundBank, XactSound and WaveBank constructors).
# Run from the repository root:  python3 stubs/make_blank_audio.py
# Output: stubs/Content/Audio/{HypotenuseAudio.xgs,soundBank.xsb,waveBank.xwb}
import os
import struct

OUT_DIR = os.path.join(os.path.dirname(os.path.abspath(__file__)), "Content", "Audio")
WAVE_BANK_NAME = "waveBank"      # the sound bank refers to the wave bank by this name
VOLUME_0DB = 180                 # XACT's byte encoding of 0 dB

# Every cue name passed to SoundBank.GetCue in src/ (including "Splat_" + 0001..0010).
FOLEY_CUES = (
    ["Ding_%04d" % i for i in range(1, 3)]
    + ["Footstep_%04d" % i for i in range(1, 4)]
    + ["Gong_%04d" % i for i in range(1, 3)]
    + ["NinjaStarClash_%04d" % i for i in range(1, 5)]
    + ["NinjaStarThrow_%04d" % i for i in range(1, 7)]
    + ["Splat_%04d" % i for i in range(1, 12)]
    + ["SwordClash_%04d" % i for i in range(1, 7)]
    + ["WindAttack_%04d" % i for i in range(1, 6)]
)
AMBIENT_CUES = ["ichigenkin_%04d" % i for i in range(1, 10)]  # music notes

# (name, parent index or 0xFFFF, public/background-music flags). XACT's own
# Global/Default/Music first, then the two the game asks for.
CATEGORIES = [("Global", 0xFFFF, 2), ("Default", 0, 2), ("Music", 0, 3),
              ("Foley", 0, 2), ("Ambient", 0, 2)]
# XACT's default variables: (name, flags, init, min, max).
# flags: 1 = public, 2 = read-only, 4 = per-cue-instance (Apply3D needs
# "Distance" and "OrientationAngle" as cue-instance variables).
FLT_MAX = 3.402823e38
VARIABLES = [("SpeedOfSound", 1, 343.5, 0.0, 1000000.0),
             ("ReleaseTime", 7, 0.0, 0.0, 15000.0),
             ("AttackTime", 7, 0.0, 0.0, 15000.0),
             ("NumCueInstances", 7, 0.0, 0.0, 1024.0),
             ("Distance", 5, 0.0, 0.0, FLT_MAX),
             ("DopplerPitchScalar", 5, 1.0, 0.0, 4.0),
             ("OrientationAngle", 5, 0.0, -180.0, 180.0)]

SAMPLE_RATE = 22050
SILENCE = bytes(2 * SAMPLE_RATE // 10)   # 0.1 s, 16-bit PCM mono, all zeros


def cstrings(names):
    return b"".join(n.encode("ascii") + b"\0" for n in names)


def fixed(name, size=64):
    return name.encode("ascii").ljust(size, b"\0")


def make_xgs():
    header_size = 77
    cats_off = header_size
    cats = b"".join(struct.pack("<BHHBHBB", 255, 0, 0, 0, parent, VOLUME_0DB, vis)
                    for _, parent, vis in CATEGORIES)
    vars_off = cats_off + len(cats)
    variables = b"".join(struct.pack("<Bfff", fl, init, lo, hi)
                         for _, fl, init, lo, hi in VARIABLES)
    cat_names_off = vars_off + len(variables)
    cat_names = cstrings(n for n, _, _ in CATEGORIES)
    var_names_off = cat_names_off + len(cat_names)
    var_names = cstrings(v[0] for v in VARIABLES)
    header = struct.pack(
        "<4sHHHIIB" "HHHHHHH" "IIIIIIIIIII",
        b"XGSF", 46, 42, 0, 0, 0, 1,
        len(CATEGORIES), len(VARIABLES), 0, 0,
        0,                  # RPC curves
        0, 0,               # DSP presets, DSP parameters (0 = no reverb)
        cats_off, vars_off, 0, 0, 0, 0,
        cat_names_off, var_names_off,
        0, 0, 0)            # RPC, DSP preset and DSP parameter offsets
    assert len(header) == header_size
    return header + cats + variables + cat_names + var_names


def make_xsb():
    cat_index = [c[0] for c in CATEGORIES].index
    cues = [(n, cat_index("Foley")) for n in FOLEY_CUES] + \
           [(n, cat_index("Ambient")) for n in AMBIENT_CUES]
    header_size = 74 + 64                       # fixed header + bank name
    wb_names_off = header_size
    wb_names = fixed(WAVE_BANK_NAME)
    cues_off = wb_names_off + len(wb_names)
    sounds_off = cues_off + 5 * len(cues)       # simple cue: flags u8, sound offset u32
    sound_size = 12
    names_off = sounds_off + sound_size * len(cues)
    names = cstrings(n for n, _ in cues)
    simple_cues = b"".join(struct.pack("<BI", 0, sounds_off + i * sound_size)
                           for i in range(len(cues)))
    # Simple sound: flags, category, volume, pitch, priority, entry size,
    # then track index and wave bank index.
    sounds = b"".join(struct.pack("<BHBhBHHB", 0, cat, VOLUME_0DB, 0, 0, sound_size, 0, 0)
                      for _, cat in cues)
    header = struct.pack(
        "<4sHHHIIB" "HHHH" "BHHH" "IIIIIIIIII",
        b"SDBK", 46, 43, 0, 0, 0, 1,
        len(cues), 0, 0, 0,                     # simple cues, complex cues, unused
        1, len(cues), len(names), 0,            # wave banks, sounds, name table size
        cues_off, 0, names_off, 0, 0, 0,        # simple cues, complex cues, names
        wb_names_off, 0, 0, sounds_off)
    assert len(header) == 74
    return header + fixed("soundBank") + wb_names + simple_cues + sounds + names


def make_xwb():
    header_size = 4 + 4 + 4 + 5 * 8
    bank_data_off, bank_data_size = header_size, 96
    meta_off, meta_size = bank_data_off + bank_data_size, 24
    data_off = meta_off + meta_size
    segments = [(bank_data_off, bank_data_size), (meta_off, meta_size),
                (0, 0), (0, 0),                 # no seek tables, no entry names
                (data_off, len(SILENCE))]
    header = struct.pack("<4sii", b"WBND", 46, 44) + \
        b"".join(struct.pack("<ii", o, n) for o, n in segments)
    # flags 0 = in-memory (not streaming), 1 entry, name, meta size,
    # name size, alignment, compact format, build time (FILETIME).
    bank_data = struct.pack("<ii64siiiiQ", 0, 1, fixed(WAVE_BANK_NAME), meta_size,
                            64, 4, 0, 0)
    # Mini wave format: PCM(0) | channels << 2 | rate << 5 | block align << 23 | 16-bit.
    fmt = 0 | (1 << 2) | (SAMPLE_RATE << 5) | (2 << 23) | (1 << 31)
    samples = len(SILENCE) // 2
    meta = struct.pack("<IIIIII", samples << 4, fmt, 0, len(SILENCE), 0, 0)
    assert len(header) == bank_data_off and len(bank_data) == bank_data_size
    return header + bank_data + meta + SILENCE


def main():
    os.makedirs(OUT_DIR, exist_ok=True)
    for name, data in (("HypotenuseAudio.xgs", make_xgs()),
                       ("soundBank.xsb", make_xsb()),
                       ("waveBank.xwb", make_xwb())):
        path = os.path.join(OUT_DIR, name)
        with open(path, "wb") as f:
            f.write(data)
        print("wrote %s (%d bytes)" % (path, len(data)))


if __name__ == "__main__":
    main()
