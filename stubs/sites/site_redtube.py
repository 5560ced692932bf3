"""Stand-in (part of stubs/sites) for RedTube: watch pages www.redtube.com/ID, the player API and media on media.redtube.com.

The API (/api/player?id=ID&token=T) wants T = sha256(ID + SUFFIX) in lower-case hex and a
Referer that is the video's own page; it answers JSON with the stream URL, which needs
?s=sig(ID).  Videos come from the "redtube" section of library.json.
"""
import hashlib, html, json, re
from sites import Response, forbidden, media_response, not_found, sig, video

HOSTS = ["redtube.com"]
SUFFIX = "rt-player-9f3c"


def token(vid):
    return hashlib.sha256((vid + SUFFIX).encode("utf-8")).hexdigest()


def as_json(status, data):
    return Response(status, json.dumps(data), "application/json; charset=utf-8")


def watch_page(vid):
    v = video("redtube", vid)
    if v is None:
        return not_found("This video has been removed.")
    t = html.escape(v["title"])
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - RedTube</title></head><body>
<h1 class="videoTitle">{t}
</h1>
<div id="redtube_flv_player" data-video-id="{vid}"></div>
</body></html>""")


def player_api(req):
    vid = req.query.get("id", "")
    v = video("redtube", vid)
    if v is None:
        return as_json(404, {"code": 2002, "message": "No video with this ID."})
    ref = re.search(r"redtube\.com/(\d+)", req.headers.get("Referer", ""))
    if req.query.get("token") != token(vid) or not ref or ref.group(1) != vid:
        return as_json(403, {"code": 1003, "message": "Invalid token."})
    url = f"https://media.redtube.com/videos/{vid}/{vid}_480p.mp4?s={sig('redtube', vid)}"
    return as_json(200, {"video_id": vid, "title": v["title"], "video_url": url})


def media(req):
    m = re.fullmatch(r"/videos/(\d+)/(\d+)_480p\.mp4", req.path)
    v = m and m.group(1) == m.group(2) and video("redtube", m.group(1))
    if not v:
        return not_found("No such file")
    if req.query.get("s") != sig("redtube", v["id"]):
        return forbidden()
    return media_response(req, f"redtube:{v['id']}", v["size"], "video/mp4")


def handle(req):
    if req.host == "media.redtube.com":
        return media(req)
    if req.path == "/api/player":
        return player_api(req)
    m = re.fullmatch(r"/(\d+)/?", req.path)
    return watch_page(m.group(1)) if m else not_found()
