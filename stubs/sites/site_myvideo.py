"""Stand-in (part of stubs/sites) for MyVideo: watch pages www.myvideo.de/watch/ID/..., the player's video XML and media files.

A page of a video with "qualities" carries request_id=sig("myvideo", ID) in its flashvars; the
XML (/dynamic/get_player_video_xml.php?request_id=R) gives the file head
http://is4.myvideo.de/de/movie4/mp4:ID_[quality].mp4 and one <quality name=".."/> per file.
A video with "youtube" is only embedded: its page links to that YouTube watch page.
Videos: "myvideo" section of library.json.
"""
import html, re
from sites import Response, media_response, not_found, sig, video, library

HOSTS = ["myvideo.de"]


def watch_page(vid):
    v = video("myvideo", vid)
    if v is None:
        return not_found("Dieses Video existiert nicht.")
    t = html.escape(v["title"])
    if "youtube" in v:
        player = (f'<div class="external_video"><a href="https://www.youtube.com/watch?v={v["youtube"]}">'
                  f'{t} auf YouTube ansehen</a></div>')
    else:
        player = ('<object id="movie_player" type="application/x-shockwave-flash" data="/player.swf">'
                  f'<param name="flashvars" value="request_id={sig("myvideo", vid)}&amp;autorun=no" /></object>')
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - MyVideo</title>
<meta property="og:title" content="{t}" />
</head><body><h1 class="globalHd">{t}</h1>
{player}
</body></html>""")


def video_xml(rid):
    v = next((v for v in library().get("myvideo", {}).get("videos", [])
              if "qualities" in v and sig("myvideo", v["id"]) == rid), None)
    if v is None:
        body = "<player><error>Video nicht gefunden</error></player>"
    else:
        qualities = "".join(f'<quality name="{q["name"]}" />' for q in v["qualities"])
        body = (f"<player><filehead>http://is4.myvideo.de/de/movie4/mp4:{v['id']}_[quality].mp4</filehead>"
                f"<qualities>{qualities}</qualities></player>")
    return Response(200, '<?xml version="1.0" encoding="utf-8"?>\n' + body, "text/xml; charset=utf-8")


def media(req):
    m = re.fullmatch(r"/de/movie4/(\d+)_(\w+)\.mp4", req.path)
    v = m and video("myvideo", m.group(1))
    q = v and next((q for q in v.get("qualities", []) if q["name"] == m.group(2)), None)
    if not q:
        return not_found("No such file")
    return media_response(req, f"myvideo:{v['id']}:{q['name']}", q["size"], "video/mp4")


def handle(req):
    if req.host == "is4.myvideo.de":
        return media(req)
    if req.path == "/dynamic/get_player_video_xml.php":
        return video_xml(req.query.get("request_id", ""))
    m = re.fullmatch(r"/watch/(\d+)(?:/[^/]*)?", req.path)
    return watch_page(m.group(1)) if m else not_found()
