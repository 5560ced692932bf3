"""Stand-in (part of stubs/sites) for PandoraTV: channel pages, the player's info script and media files.

Page: http://channel.pandora.tv/channel/video.ptv?ch_userid=USER&prgid=ID.  The player asks
http://www.pandora.tv/external/getVideoInfo.ptv?ch_userid=USER&prgid=ID&format=js for the title,
the base stream URL (flvr host, quality of the upload as the last segment) and one quality
button per file ({"ID_Q":"Q"}).  Files of the uploaded quality lie under org/, the others
under trans/, as Q + "p" directories: on the flvs.pandora.tv host ("form": "host") or under
www.pandora.tv/flvs/ ("form": "path").  Videos: "pandora" section of library.json.
"""
import html, json, re
from sites import Response, media_response, not_found, video


HOSTS = ["pandora.tv"]


def find(req):
    v = video("pandora", req.query.get("prgid", ""))
    return v if v and v["user"] == req.query.get("ch_userid") else None


def channel_page(req):
    v = find(req)
    if v is None:
        return not_found("The video does not exist or has been deleted.")
    t = html.escape(v["title"])
    return Response(200, f"<html><head><title>{t} : PandoraTV</title></head><body>"
                         f"<h2 class=\"title\">{t}</h2><div id=\"pandora_player\"></div></body></html>")


def video_info(req):
    v = find(req)
    if v is None:
        return Response(200, 'var videoInfo = {"result":"fail","msg":"No such video"};', "text/javascript")
    host = "http://flvr.pandora.tv" if v["form"] == "host" else "http://www.pandora.tv/flvr"
    info = {"result": "ok", "title": v["title"],
            "flvUrl": f"{host}/flv2pan/{v['user']}/{v['qualities'][0]['q']}",
            "qualityBtn": {f"{v['id']}_{q['q']}": q["q"] for q in v["qualities"]}}
    text = json.dumps(info, ensure_ascii=False, separators=(",", ":"))
    return Response(200, f"var videoInfo = {text};", "text/javascript; charset=utf-8")


def media(req):
    form, prefix = ("host", "/flv2pan/") if req.host == "flvs.pandora.tv" else ("path", "/flvs/")
    m = re.fullmatch(re.escape(prefix) + r"(org|trans)/(\w+)/(\d+)p/(\d+)_(\d+)\.flv", req.path)
    v = m and video("pandora", m.group(4))
    q = v and next((q for q in v["qualities"] if q["q"] == m.group(5)), None)
    if not q or v["form"] != form or v["user"] != m.group(2) or m.group(3) != q["q"] \
            or m.group(1) != ("org" if q is v["qualities"][0] else "trans"):
        return not_found("No such file")
    return media_response(req, f"pandora:{v['id']}:{q['q']}", q["size"], "video/x-flv")


def handle(req):
    if req.path == "/channel/video.ptv":
        return channel_page(req)
    if req.path == "/external/getVideoInfo.ptv":
        return video_info(req)
    return media(req)
