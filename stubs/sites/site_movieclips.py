"""Stand-in (part of stubs/sites) for MovieClips: clip pages and the player config XML on config.movieclips.com.

Clips come from the "movieclips" section of library.json.  The clip page is
http://movieclips.com/ID-SLUG/; the config at /player/config/ID/ gives the title, page link
and RTMP stream path, or a status document: "geo_blocked" for a "blocked" clip, "not_found"
for an unknown id.  The stream itself is RTMP, which this stand-in does not serve.
"""
import html, re
from sites import Response, not_found, video

HOSTS = ["movieclips.com"]


def page_url(v):
    return f"http://movieclips.com/{v['id']}-{v['slug']}/"


def config(vid):
    v = video("movieclips", vid)
    if v is None or v.get("blocked"):
        body = f"<response><status>{'geo_blocked' if v else 'not_found'}</status></response>"
    else:
        body = (f'<config><video id="{vid}"><title>{html.escape(v["title"])}</title><link>{page_url(v)}</link>'
                f"<stream>clips/{vid}/{v['slug']}_700.flv</stream></video></config>")
    return Response(200, '<?xml version="1.0" encoding="utf-8"?>\n' + body, "application/xml; charset=utf-8")


def handle(req):
    m = re.fullmatch(r"/player/config/(\w+)/?", req.path)
    if req.host == "config.movieclips.com" and m:
        return config(m[1])
    m = re.fullmatch(r"/(\w+)-[\w-]+/?", req.path)
    v = m and video("movieclips", m[1])
    if v:
        t = html.escape(v["title"])
        return Response(200, f'<html><head><title>{t} - MOVIECLIPS.com</title></head><body><h1>{t}</h1>'
                             f'<div id="player" data-config="http://config.movieclips.com/player/config/{v["id"]}/"></div></body></html>')
    return not_found("Oops! We couldn't find that clip.")
