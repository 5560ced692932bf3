"""Stand-in (part of stubs/sites) for VK (vk.com, vkontakte.ru): video pages in code page 1251, the login endpoint, thumbnails
on csN.userapi.com and media on csN.vk.com (or csN.vk.me for videos kept in another storage).

Videos come from the "vk" section of library.json; an id is OWNER_VIDEO as in /video-2204_1105.
The page's player vars carry the vtag; media are http://csN.vk.com/uOWNER/videos/VTAG.Q.mp4.
The mobile layout (host m.*, or a mobile browser) adds <source> links to the files; a video
kept only in the mobile version has no player on the desktop page, only a link to m.vk.com.
"""
import html, re
from urllib.parse import parse_qs, quote_plus
from sites import Response, library, media_response, not_found, png_bytes, sig, video

HOSTS = ["vk.com", "vkontakte.ru", "userapi.com", "vk.me"]
CP = "windows-1251"


def vtag(vid):
    return sig("vk", vid)[:10]


def server(vid):
    owner = vid.split("_")[0].lstrip("-")
    return f"cs{int(owner) % 900 + 100}", owner


def media_url(vid, q, storage):
    cs, owner = server(vid)
    return f"http://{cs}.{storage}/u{owner}/videos/{vtag(vid)}.{q}.mp4"


def page(vid, mobile):
    v = video("vk", vid)
    if v is None:
        body = '<div class="message">Видеозапись не найдена.</div>'
    elif v.get("private"):
        body = '<div class="message">Видеозапись скрыта владельцем.</div>'
    elif v.get("denied"):
        body = '<div class="message">Доступ к видеозаписи ограничен.</div>'
    elif v.get("mobile") and not mobile:
        hd = "mv_hd" if {"480", "720"} & set(v["qualities"]) else "mv_sd"
        body = (f'<p>Эта видеозапись доступна только в мобильной версии.</p>'
                f'<a class="{hd}" href="/video{vid}{"?hd=1" if hd == "mv_hd" else ""}">Открыть</a>')
    else:
        cs, owner = server(vid)
        thumb = f"http://{cs}.userapi.com/u{owner}/video/l_{vtag(vid)}.jpg".replace("/", "\\/")
        thumb = "" if v.get("nothumb") else f',"thumb":"{thumb}"'     # a video may have no picture yet
        body = (f'<div id="video_player"></div><script>var vars = {{"uid":"{owner}","vtag":"{vtag(vid)}",'
                f'"host":"{cs}.vk.com","md_title":"{quote_plus(v["title"])}"{thumb}}};</script>')
        if mobile:
            storage = v.get("storage", "vk.com")
            body += "".join(f'<video><source src="{media_url(vid, q, storage)}" type="video/mp4"></video>'
                            for q in v["qualities"])
    title = html.escape(v["title"]) if v else "Видеозаписи"
    return Response(200, f"<html><head><title>{title} | ВКонтакте</title></head><body>{body}</body></html>",
                    encoding=CP)


def login(req):
    form = parse_qs(req.body.decode("ascii", "replace"), encoding="cp1251")
    email, password = form.get("email", [""])[0], form.get("pass", [""])[0]
    if req.method != "POST" or library()["vk"]["accounts"].get(email) != password:
        return Response(200, f'<script>parent.onLoginFailed(4, {{"email":"{html.escape(email)}"}});</script>')
    return Response(200, f"<script>parent.onLoginDone('/id{sig(email)}');</script>",
                    headers=[("Set-Cookie", f"remixsid={sig('vk', email)}; Domain=.vk.com; Path=/")])


def media(req):
    m = re.fullmatch(r"/u(\d+)/videos/([0-9a-f]{10})\.(\d+)\.mp4", req.path)
    for v in library()["vk"]["videos"] if m else []:
        storage = v.get("storage", "vk.com")
        if vtag(v["id"]) == m[2] and media_url(v["id"], m[3], storage) == f"http://{req.host}{req.path}" \
                and m[3] in v["qualities"]:
            return media_response(req, f"vk:{v['id']}:{m[3]}", v["qualities"][m[3]], "video/mp4")
    return not_found()


def handle(req):
    if req.host == "login.vk.com":
        return login(req)
    if req.host.endswith("userapi.com"):
        m = re.fullmatch(r"/u\d+/video/l_([0-9a-f]+)\.jpg", req.path)
        return Response(200, png_bytes(m[1]), "image/jpeg") if m else not_found()
    if req.host.startswith("cs"):
        return media(req)
    m = re.fullmatch(r"/video(-?\d+_\d+)", req.path)
    if not m:
        return not_found()
    mobile = req.host.startswith("m.") or "Opera Mini" in req.headers.get("User-Agent", "")
    return page(m[1], mobile)
