# Music filter for Jalrivio's PythonFilter: reads the ID3v1 tag at the end of an mp3 file.

def _text(data):
    return data.decode('latin-1').split('\x00')[0].strip()

def process(path):
    try:
        f = open(path, 'rb')
        try:
            f.seek(-128, 2)
            tag = f.read(128)
        finally:
            f.close()
    except (IOError, OSError):
        return None
    if len(tag) != 128 or tag[0:3] != b'TAG':
        return {'mediatype': 'music'}
    comment = tag[97:127]
    track = ''
    # ID3v1.1 keeps the track number in the last byte of the comment, after a zero byte.
    if comment[28] == 0 and comment[29] != 0:
        track = str(comment[29])
        comment = comment[0:28]
    return {
        'title': _text(tag[3:33]),
        'artist': _text(tag[33:63]),
        'album': _text(tag[63:93]),
        'year': _text(tag[93:97]),
        'comment': _text(comment),
        'genre': str(tag[127]),
        'track': track,
        'mediatype': 'music',
    }

def getschema():
    return {
        'title': 'string;Title of the track',
        'artist': 'string;Artist of the track',
        'album': 'string;Album of the track',
        'year': 'int;Year of the recording',
        'comment': 'string;Comment of the tag',
        'genre': 'int;Genre number of the ID3v1 tag',
        'track': 'int;Track number on the album',
        'mediatype': 'string;Type of the retrieved media',
    }
