# Music filter for Jalrivio's PythonFilter: reads the ID3v1 tag at the end of an mp3 file.

def _text(data):
    return data.decode('latin-1').split('\x00')[0].strip()

# Layer III bitrates in kbit/s by the header's bitrate index: MPEG 1, and MPEG 2 and 2.5.
_BITRATES_MPEG1 = (0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320)
_BITRATES_MPEG2 = (0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160)

def _length(f, end):
    # Whole seconds of the audio bytes after any ID3v2 tag and before end, at the bitrate of
    # the first MPEG audio frame header, as for a constant bitrate; None without a header.
    f.seek(0)
    head = f.read(10)
    start = 0
    if len(head) == 10 and head[0:3] == b'ID3':
        start = 10 + ((head[6] & 0x7f) << 21 | (head[7] & 0x7f) << 14 | (head[8] & 0x7f) << 7 | (head[9] & 0x7f))
        if head[5] & 0x10:
            start += 10
    f.seek(start)
    data = f.read(65536)
    for i in range(len(data) - 2):
        # 11 sync bits, then version, and layer bits 01 for Layer III.
        if data[i] == 0xff and data[i + 1] & 0xe6 == 0xe2:
            version = (data[i + 1] >> 3) & 3
            index = data[i + 2] >> 4
            if version != 1 and 0 < index < 15:
                kbps = (_BITRATES_MPEG1 if version == 3 else _BITRATES_MPEG2)[index]
                return str((end - start - i) * 8 // (kbps * 1000))
    return None

def process(path):
    try:
        f = open(path, 'rb')
        try:
            f.seek(-128, 2)
            tag = f.read(128)
            end = f.tell()
            if tag[0:3] == b'TAG':
                end -= 128
            length = _length(f, end)
        finally:
            f.close()
    except (IOError, OSError):
        return None
    result = {'mediatype': 'music'}
    if length is not None:
        result['length'] = length
    if len(tag) != 128 or tag[0:3] != b'TAG':
        return result
    comment = tag[97:127]
    track = ''
    # ID3v1.1 keeps the track number in the last byte of the comment, after a zero byte.
    if comment[28] == 0 and comment[29] != 0:
        track = str(comment[29])
        comment = comment[0:28]
    result.update({
        'title': _text(tag[3:33]),
        'artist': _text(tag[33:63]),
        'album': _text(tag[63:93]),
        'year': _text(tag[93:97]),
        'comment': _text(comment),
        'genre': str(tag[127]),
        'track': track,
    })
    return result

def getschema():
    return {
        'title': 'string;Title of the track',
        'artist': 'string;Artist of the track',
        'album': 'string;Album of the track',
        'year': 'int;Year of the recording',
        'comment': 'string;Comment of the tag',
        'genre': 'int;Genre number of the ID3v1 tag',
        'track': 'int;Track number on the album',
        'length': 'timespan;Length of the track in seconds',
        'mediatype': 'string;Type of the retrieved media',
    }
