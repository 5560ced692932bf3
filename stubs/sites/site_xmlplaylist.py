"""Stand-in (part of stubs/sites) for Brightcove: the player links (link.brightcove.com ...?bctid=VIDEO or ?bclid=PLAYLIST), the
XML media API on api.brightcove.com and media files on media.brightcove.com.

Videos and playlists come from the "brightcove" section of library.json.  find_video_by_id
gives the media path relative to the media host, find_playlist_by_id absolute URLs; a video
with "ready": false has no media yet.  Unknown ids get an <error> document.
"""
import html
from sites import Response, library, media_response, not_found, png_bytes, video

HOSTS = ["brightcove.com"]
MEDIA = "http://media.brightcove.com/media/"


def video_xml(v, absolute):
    media = "" if v.get("ready", True) is False else f"<FLVURL>{MEDIA if absolute else ''}videos/{v['id']}.mp4</FLVURL>"
    return (f"<video><id>{v['id']}</id><name>{html.escape(v['title'])}</name><length>{v['duration']}</length>"
            f"<linkURL>http://link.brightcove.com/services/player/bcpid1?bctid={v['id']}</linkURL>"
            f"<thumbnailURL>{MEDIA}thumbs/{v['id']}.jpg</thumbnailURL>{media}</video>")


def api(q):
    cmd = q.get("command")
    if cmd == "find_video_by_id" and (v := video("brightcove", q.get("video_id"))):
        body = video_xml(v, False)
    elif cmd == "find_playlist_by_id" and (p := next((p for p in library()["brightcove"]["playlists"]
                                                     if p["id"] == q.get("playlist_id")), None)):
        body = (f"<playlist><id>{p['id']}</id><name>{html.escape(p['title'])}</name>"
                f"<linkURL>http://link.brightcove.com/services/player/bcpid1?bclid={p['id']}</linkURL><videos>"
                + "".join(video_xml(video("brightcove", i), True) for i in p["videos"]) + "</videos></playlist>")
    else:
        body = "<error><code>NOT_FOUND</code><message>The requested object was not found.</message></error>"
    return Response(200, f'<?xml version="1.0" encoding="utf-8"?>\n<response>{body}</response>', "application/xml; charset=utf-8")


def handle(req):
    if req.host == "api.brightcove.com" and req.path == "/services/library":
        return api(req.query)
    if req.host == "media.brightcove.com" and req.path.startswith("/media/videos/"):
        v = video("brightcove", req.path[len("/media/videos/"):].removesuffix(".mp4"))
        if v and v.get("ready", True):
            return media_response(req, f"brightcove:{v['id']}", v["size"], "video/mp4")
    if req.host == "media.brightcove.com" and req.path.startswith("/media/thumbs/"):
        return Response(200, png_bytes(req.path), "image/png")
    if req.host == "link.brightcove.com" and req.path.startswith("/services/player/"):
        return Response(200, "<html><head><title>Brightcove Player</title></head><body><div id=\"player\"></div></body></html>")
    return not_found()
