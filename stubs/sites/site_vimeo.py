"""Stand-in (part of stubs/sites) for Vimeo: clip pages, play_redirect on player.vimeo.com, media on av.vimeo.com.

Videos come from the "vimeo" section of library.json ("qualities": sd/hd -> size).
vimeo.com/ID is the clip page (clip id in the moogaloop og:video); vimeo.com/channels/NAME/ID
is the channel form (clip id in the player div).  Both carry the signature and timestamp that
play_redirect?clip_id=&sig=&time=&quality= checks before answering 302 with the media link.
"""
import html, json, re, time
from sites import Response, forbidden, media_response, not_found, redirect, sig, video

HOSTS = ["vimeo.com"]


def clip_page(vid, channel):
    v = video("vimeo", vid)
    if v is None:
        return not_found("Sorry, we couldn't find that page.")
    ts = int(time.time())
    conf = json.dumps({"clip_id": int(vid), "title": v["title"], "duration": v["duration"],
                       "signature": sig("vimeo", vid, ts), "timestamp": ts},
                      ensure_ascii=False, separators=(",", ":"))
    t = html.escape(v["title"])
    head = "" if channel else f'<meta property="og:video" content="http://vimeo.com/moogaloop.swf?clip_id={vid}">'
    player = f'<div class="player" data-clip-id="{vid}"></div>' if channel else ""
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} on Vimeo</title>
<meta property="og:title" content="{t}">
<meta property="og:url" content="http://vimeo.com/{vid}">
{head}</head><body><h1>{t}</h1>
{player}<script>var clip = {conf};</script>
</body></html>""")


def play_redirect(req):
    q = req.query
    vid, quality = q.get("clip_id", ""), q.get("quality", "sd")
    v = video("vimeo", vid)
    if v is None:
        return not_found("No such clip")
    if q.get("sig") != sig("vimeo", vid, q.get("time", "")):
        return forbidden("Forbidden: bad signature")
    if quality not in v["qualities"]:
        return not_found("This quality is not available")
    return redirect(f"http://av.vimeo.com/{vid}/{quality}.mp4?token={sig('vimeo-media', vid, quality)}")


def handle(req):
    host, path = req.host, req.path
    if host == "player.vimeo.com":
        return play_redirect(req) if path == "/play_redirect" else not_found()
    if host == "av.vimeo.com":
        m = re.fullmatch(r"/(\d+)/(\w+)\.mp4", path)
        v = m and video("vimeo", m[1])
        if not v or m[2] not in v["qualities"] or req.query.get("token") != sig("vimeo-media", m[1], m[2]):
            return forbidden()
        return media_response(req, f"vimeo:{m[1]}:{m[2]}", v["qualities"][m[2]], "video/mp4")
    m = re.fullmatch(r"/(?:channels/[\w-]+/)?(\d+)/?", path)
    if m:
        return clip_page(m[1], path.startswith("/channels/"))
    return not_found("Sorry, we couldn't find that page.")
