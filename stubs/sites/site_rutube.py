"""Stand-in (part of stubs/sites) for Rutube: video pages, the info document on bl.rutube.ru, thumbnails on pic.rutube.ru.

Videos come from the "rutube" section of library.json; the id is the 32-hex vtag.  A page is
/tracks/TRACK.html?v=VTAG (its canonical address) or /video/VTAG/; it carries the title, image,
duration and the sizes of the RTMP and HTTP files.  /VTAG.xml on bl.rutube.ru lists an RTMP
address (for videos with "rtmp") and the HTTP address http://bl.rutube.ru/VTAG.mp4.
"""
import html, re
from sites import Response, media_response, not_found, png_bytes, video

HOSTS = ["rutube.ru"]


def page(v):
    if v is None:
        return Response(404, "<html><head><title>Видео не найдено :: RuTube</title></head>"
                             "<body><h1>Видео не найдено</h1></body></html>")
    t, vtag, d = html.escape(v["title"]), v["id"], v["duration"]
    return Response(200, f"""<html><head><title>{t} :: RuTube</title>
<meta property="og:title" content="{t}" />
<meta property="og:image" content="http://pic.rutube.ru/{vtag}.jpg" />
<link rel="canonical" href="http://rutube.ru/tracks/{v['track']}.html?v={vtag}" />
</head><body><div id="video" data-rtmp-size="{v.get('rtmp', 0)}" data-http-size="{v['http']}">
<span class="duration">{d // 60}:{d % 60:02}</span></div></body></html>""")


def info(v):
    if v is None:
        return not_found()
    links = [f"rtmp://video.rutube.ru/rutube_vod/mp4:vol1/{v['id']}.mp4"] * ("rtmp" in v)
    links.append(f"http://bl.rutube.ru/{v['id']}.mp4")
    addresses = "".join(f"<finalAddress><![CDATA[{a}]]></finalAddress>" for a in links)
    return Response(200, f'<?xml version="1.0" encoding="UTF-8"?>\n<response>{addresses}</response>',
                    "text/xml; charset=utf-8")


def handle(req):
    host, path = req.host, req.path
    if host == "pic.rutube.ru" and (m := re.fullmatch(r"/([0-9a-f]{32})\.jpg", path)):
        return Response(200, png_bytes(m[1]), "image/jpeg") if video("rutube", m[1]) else not_found()
    if host == "bl.rutube.ru" and (m := re.fullmatch(r"/([0-9a-f]{32})\.(xml|mp4)", path)):
        v = video("rutube", m[1])
        if m[2] == "xml" or v is None:
            return info(v)
        return media_response(req, f"rutube:{v['id']}", v["http"], "video/mp4")
    if m := re.fullmatch(r"/tracks/(\d+)\.html", path):
        v = video("rutube", req.query.get("v", ""))
        return page(v if v and str(v["track"]) == m[1] else None)
    if m := re.fullmatch(r"/video/([0-9a-f]{32})/?", path):
        return page(video("rutube", m[1]))
    return not_found()
