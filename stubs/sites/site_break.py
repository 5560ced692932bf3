"""Stand-in (part of stubs/sites) for Break: video pages www.break.com/video/SLUG-ID, FLV media on media1/media2.break.com.

Videos come from the "break" section of library.json.  A page names its media file in four
script variables (media host, content path, file name, hash); a "legacy" video leaves host and
path empty and gives the whole address as the file name.  Media need ?ec=sig("break", ID).
A video with "youtube" embeds that YouTube video's player instead of its own.
"""
import html, re
from sites import Response, forbidden, media_response, not_found, sig, video

HOSTS = ["break.com"]


def page(v):
    vid, t = v["id"], html.escape(v["title"])
    head = f'<meta property="og:title" content="{t}" />\n<meta name="description" content="{html.escape(v["description"])}" />'
    if "youtube" in v:
        body = (f'<iframe width="640" height="360" src="https://www.youtube.com/embed/{v["youtube"]}" '
                'frameborder="0" allowfullscreen></iframe>')
    else:
        head = f'<meta name="embed_video_title" content="{t}" />\n' + head
        if v.get("legacy"):
            host, path, name = "", "", f"http://media2.break.com/legacy/{vid}"
        else:
            host, path, name = "http://media1.break.com", f"/dnet/media/{vid[:2]}/{vid[2:4]}", vid
        body = ("<div id=\"video-player\"></div>\n<script type=\"text/javascript\">\n"
                f"var sGlobalMediaHost = '{host}';\nvar sGlobalContentFilePath = '{path}';\n"
                f"var sGlobalFileName = '{name}';\nvar sGlobalFileHash = '{sig('break', vid)}';\n</script>")
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} | Break.com</title>
{head}
</head><body><h1>{t}</h1>
{body}
</body></html>""")


def handle(req):
    if req.host in ("break.com", "www.break.com"):
        m = re.fullmatch(r"/video/(?:[\w-]*-)?(\d+)/?", req.path)
        v = m and video("break", m.group(1))
        return page(v) if v else not_found("Sorry, this video is no longer available.")
    m = re.fullmatch(r"/(?:dnet/media/\d\d/\d\d|legacy)/(\d+)\.flv", req.path)
    v = m and video("break", m.group(1))
    if not v or "youtube" in v:
        return not_found()
    if req.query.get("ec") != sig("break", v["id"]):
        return forbidden()
    return media_response(req, f"break:{v['id']}", v["size"], "video/x-flv")
