"""Stand-in (part of stubs/sites) for Photobucket: media pages sN.photobucket.com/user/USER/media/ID.flv.html, FLV files on
vidN.photobucket.com/albums/USER/ID.flv.

Videos come from the "photobucket" section of library.json.  The page hands the file to its
player in <link rel="video_src" href="...player.swf?file=ESCAPED-URL"> and keeps the
description URL-escaped in its media data script.
"""
import html, json, re
from urllib.parse import quote
from sites import Response, media_response, not_found, video

HOSTS = ["photobucket.com"]


def media_url(v):
    return f"http://vid{v['server']}.photobucket.com/albums/{v['user']}/{v['id']}.flv"


def page(v):
    t = html.escape(v["title"])
    data = json.dumps({"title": quote(v["title"]), "description": quote(v["description"]), "username": v["user"]}, separators=(",", ":"))
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} video by {v['user']} - Photobucket</title>
<meta name="title" content="{t}" />
<meta property="og:title" content="{t}" />
<link rel="video_src" href="http://static.photobucket.com/player.swf?file={quote(media_url(v), safe='')}" />
</head><body><h1>{t}</h1>
<div id="mediaPlayer"></div>
<script type="text/javascript">Pb.Data.add('mediaDetail', {data});</script>
</body></html>""")


def handle(req):
    m = re.fullmatch(r"/user/([\w.-]+)/media/([\w.-]+)\.flv\.html", req.path)
    if m and req.host.startswith("s"):
        v = video("photobucket", m.group(2))
        if v and v["user"] == m.group(1):
            return page(v)
        return not_found("Sorry, the media you are looking for could not be found.")
    m = re.fullmatch(r"/albums/([\w.-]+)/([\w.-]+)\.flv", req.path)
    v = m and video("photobucket", m.group(2))
    if v and req.url == media_url(v):
        return media_response(req, f"photobucket:{v['id']}", v["size"], "video/x-flv")
    return not_found()
