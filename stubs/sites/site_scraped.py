"""Stand-in (part of stubs/sites) for IFILM (the scraped site): video pages www.ifilm.com/video/ID, FLV files on
videos.ifilm.com/flv/ID.

Videos come from the "scraped" section of library.json.  The page shows the runtime as
"Runtime: m:ss" (or h:mm:ss) and gives its player the media host and the video id in a script.
"""
import html, re
from sites import Response, media_response, not_found, video

HOSTS = ["ifilm.com"]
MEDIA_HOST = "http://videos.ifilm.com"


def runtime(seconds):
    h, m, s = seconds // 3600, seconds // 60 % 60, seconds % 60
    return f"{h}:{m:02}:{s:02}" if h else f"{m}:{s:02}"


def page(v):
    t = html.escape(v["title"])
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - IFILM</title>
<meta name="description" content="{html.escape(v['description'])}" />
</head><body>
<h1 class="videoTitle">{t}</h1>
<ul class="videoInfo"><li class="duration">Runtime: {runtime(v['duration'])}</li><li class="id">#{v['id']}</li></ul>
<div id="player"></div>
<script type="text/javascript">var IFILM = {{ mediaHost: "{MEDIA_HOST}", videoId: "{v['id']}" }};</script>
</body></html>""")


def handle(req):
    if req.host.startswith("videos."):
        m = re.fullmatch(r"/flv/(\d+)", req.path)
        v = m and video("scraped", m.group(1))
        return media_response(req, f"scraped:{v['id']}", v["size"], "video/x-flv") if v else not_found()
    m = re.fullmatch(r"/video/(\d+)/?", req.path)
    v = m and video("scraped", m.group(1))
    return page(v) if v else not_found("The video you requested is not available.")
