"""YouTube: watch pages, get_video_info, media on googlevideo.com, thumbnails on ytimg.com.

Videos come from the "youtube" section of library.json.  Stream URLs are
http://r1.googlevideo.com/videoplayback?id=ID&itag=N and need &signature=sig(ID, N).
"""
import html
from urllib.parse import quote, quote_plus
from sites import Response, media_response, not_found, png_bytes, redirect, sig, video

HOSTS = ["youtube.com", "youtu.be", "googlevideo.com", "ytimg.com"]

MEDIA_HOST = "r1.googlevideo.com"
TYPES = {22: "video/mp4", 18: "video/mp4", 43: "video/webm", 5: "video/x-flv", 17: "video/3gpp", 36: "video/3gpp"}
QUALITY = {22: "hd720", 43: "medium", 18: "medium", 36: "small", 5: "small", 17: "small"}


def thumb_url(vid):
    return f"http://i.ytimg.com/vi/{vid}/sddefault.jpg"


def media_url(vid, itag):
    return f"http://{MEDIA_HOST}/videoplayback?id={vid}&itag={itag}"


def watch_page(vid):
    v = video("youtube", vid)
    if v is None:
        return Response(200, "<html><head><title>YouTube</title></head><body>"
                             "<div id=\"unavailable-message\">This video is unavailable.</div></body></html>")
    t = html.escape(v["title"])
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - YouTube</title>
<meta property="og:title" content="{t}" />
<meta property="og:image" content="{thumb_url(vid)}" />
<meta itemprop="duration" content="PT{v['duration']}S" />
</head><body><h1 id="eow-title">{t}</h1>
<div id="player" data-video-id="{vid}"><img src="{thumb_url(vid)}" alt=""></div>
</body></html>""")


def video_info(vid):
    v = video("youtube", vid)
    if v is None:
        return Response(200, "status=fail&errorcode=100&reason=Video+unavailable", "text/plain; charset=utf-8")
    entries = [f"itag={q['itag']}&url={quote(media_url(vid, q['itag']), safe='')}"
               f"&quality={QUALITY[q['itag']]}&type={quote(TYPES[q['itag']], safe='')}"
               f"&fallback_host={MEDIA_HOST}&sig={sig(vid, q['itag'])}" for q in v["qualities"]]
    fmt_map = quote(",".join(entries), safe="")
    # The program's thumbnail regex ends in `"iurlsd": "(...)",\s*/>` (the `\s*/>` belongs to
    # its og:image alternative but is written outside the group), hence the "/>" after it.
    line = (f'ytplayer.config = {{"args": {{"title": "{quote_plus(v["title"])}", '
            f'"iurlsd": "{quote(thumb_url(vid), safe="")}", /> "length_seconds": {v["duration"]}, '
            f'"url_encoded_fmt_stream_map": "{fmt_map}", "video_id": "{vid}"}}}};')
    return Response(200, f"{line}\nstatus=ok&video_id={vid}\n", "text/plain; charset=utf-8")


def videoplayback(req):
    vid, itag = req.query.get("id", ""), req.query.get("itag", "")
    v = video("youtube", vid)
    q = v and next((q for q in v["qualities"] if str(q["itag"]) == itag), None)
    if not q:
        return not_found("No such stream")
    if req.query.get("signature") != sig(vid, q["itag"]):
        return Response(403, "Forbidden: bad signature", "text/plain; charset=utf-8")
    return media_response(req, f"youtube:{vid}:{q['itag']}", q["size"], TYPES[q["itag"]])


def handle(req):
    host, path = req.host, req.path
    if host.endswith("googlevideo.com"):
        return videoplayback(req) if path == "/videoplayback" else not_found()
    if host.endswith("ytimg.com"):
        parts = path.split("/")
        if len(parts) >= 4 and parts[1] == "vi":
            return Response(200, png_bytes(parts[2]), "image/png")
        return not_found()
    if host == "youtu.be" or host.endswith(".youtu.be"):
        return redirect(f"https://www.youtube.com/watch?v={path.strip('/')}", 301)
    if path == "/watch":
        return watch_page(req.query.get("v", ""))
    if path == "/get_video_info":
        return video_info(req.query.get("video_id", ""))
    # Later: playlist (/playlist?list=), channel (/user/NAME, /user/NAME/videos), search
    # (/results?search_query=), show (/show/NAME) and login pages go here.
    return not_found("This page isn't available.")
