"""Stand-in (part of stubs/sites) for Kewego (the fallback stream parser's site): pages www.kewego.co.uk/video/ID.html, the stream API
and media files.

A page names its source and video id in <meta name="kewego:source|kewego:video_id">: videos with
"source" are imported from that site (the id is the source's id); the others are Kewego's own,
with a player whose flashVars hold sig=ID.  The API
(api.kewego.co.uk/video/getStream/?format=normal&sig=ID) answers the stream URL in CDATA, or an
empty body when there is no stream (unknown id, or "size" 0: withdrawn).
Videos: "kewego" section of library.json.
"""
import html, re
from sites import Response, media_response, not_found, sig, video

HOSTS = ["kewego.co.uk"]


def video_page(vid):
    v = video("kewego", vid)
    if v is None:
        return not_found("This video does not exist.")
    t = html.escape(v["title"])
    source, ref = v.get("source", "kewego"), v.get("source_id", vid)
    player = "" if "source" in v else (
        '<object id="kplayer" type="application/x-shockwave-flash" data="/swf/kp.swf">'
        f'<param name="flashVars" value="playerKey=7b9c1d2e&amp;sig={vid}&amp;autostart=false" /></object>')
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - Kewego</title>
<meta name="kewego:source" content="{source}" />
<meta name="kewego:video_id" content="{ref}" />
</head><body><div class="video_title"><h1>{t}</h1></div>
{player}
</body></html>""")


def stream(vid):
    v = video("kewego", vid)
    if v is None or "source" in v or not v.get("size"):
        return Response(200, "", "text/plain; charset=utf-8")
    url = f"http://media.kewego.co.uk/v/{vid}/{vid}_normal.mp4?s={sig('kewego', vid)}"
    return Response(200, f"<![CDATA[{url}]]>", "text/plain; charset=utf-8")


def media(req):
    m = re.fullmatch(r"/v/(\w+)/(\w+)_normal\.mp4", req.path)
    v = m and m.group(1) == m.group(2) and video("kewego", m.group(1))
    if not v or not v.get("size") or req.query.get("s") != sig("kewego", v["id"]):
        return not_found("No such file")
    return media_response(req, f"kewego:{v['id']}", v["size"], "video/mp4")


def handle(req):
    if req.host == "media.kewego.co.uk":
        return media(req)
    if req.host == "api.kewego.co.uk":
        return stream(req.query.get("sig", "")) if req.path == "/video/getStream/" else not_found()
    m = re.fullmatch(r"/video/(\w+)\.html", req.path)
    return video_page(m.group(1)) if m else not_found()
