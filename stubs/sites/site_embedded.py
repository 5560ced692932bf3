"""Stand-in (part of stubs/sites) for Dailymotion (the embedded site): video pages www.dailymotion.com/video/ID[_slug], MP4 files
on vid.dailymotion.com.

Videos come from the "embedded" section of library.json.  An "external" video is a player for
a YouTube video (its id, or "" when the partner gives none).  A "direct" player page gives the
"sd" file as an escaped video_url plus a key and the "hd" file as an escaped hd_video entry; a
"sequence" page gives escaped hash/file entries for "sd" and "hq".  Files:
/direct/ID.mp4?key=K and /NAME/HASH/ID.mp4, with K and HASH = sig(ID, NAME).
"""
import html, json, re
from urllib.parse import quote
from sites import Response, forbidden, media_response, not_found, sig, video

HOSTS = ["dailymotion.com"]
MEDIA = "http://vid.dailymotion.com"
SIZES = {"sd": "512x384", "hq": "848x480", "hd": "1280x720"}


def entry(v, name, path=True):
    file = f"/H264-{SIZES[name]}/video/{v['id']}.mp4" if path else f"{v['id']}.mp4"
    return {"name": name, "hash": sig(v["id"], name), "file": file}


def player(v):
    q = {q["name"] for q in v["qualities"]}
    if v["player"] == "direct":
        fv = {"video_url": quote(f"{MEDIA}/direct/{v['id']}.mp4", safe=""), "key": sig(v["id"], "sd")}
        if "hd" in q:
            fv["hd_video"] = quote(json.dumps(entry(v, "hd", False), separators=(",", ":")), safe="")
        return f"var flashvars = {json.dumps(fv, separators=(',', ':'))};"
    seq = {"qualities": [entry(v, n) for n in ("sd", "hq") if n in q]}
    return f'var sequence = "{quote(json.dumps(seq, separators=(",", ":")), safe="")}";'


def page(v):
    t = html.escape(v["title"])
    if "external" in v:
        ident = f' data-video-id="{v["external"]}"' if v["external"] else ""
        return Response(200, f'<!DOCTYPE html>\n<html><head><title>{t} - Dailymotion</title></head><body>\n'
                             f'<div id="player" class="external_player" data-provider="partner"{ident}></div>\n</body></html>')
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - Dailymotion</title>
<meta property="og:title" content="{t}" />
<meta property="og:description" content="{html.escape(v['description'])}" />
<meta property="video:duration" content="{v['duration']}" />
</head><body><h1 class="title">{t}</h1>
<div id="player"></div>
<script type="text/javascript">{player(v)}</script>
</body></html>""")


def handle(req):
    if req.host == "vid.dailymotion.com":
        m = re.fullmatch(r"/(?:direct|(sd|hq|hd)/(\w+))/(\w+)\.mp4", req.path)
        v = m and video("embedded", m.group(3))
        name, token = (m.group(1), m.group(2)) if m and m.group(1) else ("sd", req.query.get("key"))
        q = v and next((q for q in v.get("qualities", []) if q["name"] == name), None)
        if not q:
            return not_found()
        if token != sig(v["id"], name):
            return forbidden()
        return media_response(req, f"embedded:{v['id']}:{name}", q["size"], "video/mp4")
    m = re.fullmatch(r"/(?:embed/)?video/([a-z0-9]+)(?:_[\w-]*)?", req.path)
    v = m and video("embedded", m.group(1))
    return page(v) if v else not_found("This video does not exist or has been removed.")
