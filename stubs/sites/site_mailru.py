"""Stand-in (part of stubs/sites) for Mail.Ru video and the capture service.

my.mail.ru ("mymail" in library.json): /ID.html pages list their media in <source> tags and set a
video_key cookie; media on video.my.mail.ru/v/ID/Q.mp4?k=KEY&p2p=1.
capture.videotools.example: the SOAP 1.1 service IVideoInfoService.GetQualityInfo(url); it fetches
the asked page through this stand-in and answers the <source> links found there, with the page's
cookie (an empty list when the page has none).
video.mail.ru ("videomail"): /ID.html pages in code page 1251, the /ID.lite meta document
($urlhash, $vsign, $hd=1, $external=EXT), media on content.video.mail.ru/OWNER/v-N.flv (SD) and
/hv-N.mp4 (HD) with h = md5 of its 5 last chars + vsign (11 hex chars first) and u = urlhash;
external sources at api.video.mail.ru/videos/EXT.xml (files, or no thumbnail for an RTMP
stream, whose streams are in /rtmp/info.xml?id=). Login: the form on /login posts to
auth.mail.ru/cgi-bin/auth, which redirects to the page (with the Mpop cookie) or to ?fail=1.
A private video shows its page only with a login's cookie.
"""
import hashlib, html, re
from email.message import Message
from sites import Request, Response, dispatch, forbidden, library, media_response, not_found, png_bytes, redirect, sig, video

HOSTS = ["mail.ru", "capture.videotools.example"]
CP = "windows-1251"
NO_VIDEO = "<html><head><title>Видео не найдено</title></head><body><p>Видео не найдено.</p></body></html>"


def my_page(vid):
    v = video("mymail", vid)
    if v is None:
        return Response(404, NO_VIDEO)
    t, key = html.escape(v["title"]), sig("mymail", vid)
    src = "".join(f'<source src="http://video.my.mail.ru/v/{vid}/{q}.mp4?k={key}&amp;p2p=1" type="video/mp4">'
                  for q in v["qualities"])
    return Response(200, f'<html><head><title>{t} | Мой Мир@Mail.Ru</title>\n<meta property="og:title" '
                         f'content="{t}" />\n</head><body><video controls>{src}</video></body></html>',
                    headers=[("Set-Cookie", f"video_key={key}; Path=/")])


def capture(req):
    m = re.search(r"<(?:\w+:)?url>([^<]*)</", req.body.decode("utf-8"))
    url = html.unescape(m[1]) if m else ""
    m = re.match(r"(https?)://([^/]+)(.*)", url)
    headers = Message()
    page = dispatch(Request("GET", m[1], m[2], m[3] or "/", headers, b"")) if m else Response(404)
    cookie = next((v.split(";")[0] for k, v in page.headers if k == "Set-Cookie"), "")
    items = "".join(f"<a:HttpVideoInfo><a:url>{link}</a:url><a:cookie>{html.escape(cookie)}</a:cookie></a:HttpVideoInfo>"
                    for link in re.findall(r'<source src="([^"]+)"', page.body.decode("utf-8", "replace")))
    return Response(200, '<s:Envelope xmlns:s="http://schemas.xmlsoap.org/soap/envelope/"><s:Body>'
                         '<GetQualityInfoResponse xmlns="http://tempuri.org/"><GetQualityInfoResult '
                         'xmlns:a="http://schemas.datacontract.org/2004/07/CaptureLib" '
                         f'xmlns:i="http://www.w3.org/2001/XMLSchema-instance">{items}</GetQualityInfoResult>'
                         '</GetQualityInfoResponse></s:Body></s:Envelope>', "text/xml; charset=utf-8")


def logged_in(req):
    return req.cookies.get("Mpop") in {sig("mpop", a) for a in library()["videomail"]["accounts"]}


def vm_page(req, vid):
    v = video("videomail", vid)
    if v is None:
        return Response(404, NO_VIDEO, encoding=CP)
    t, num = html.escape(v["title"]), vid.rsplit("/", 1)[1]
    if v.get("private") and not logged_in(req):
        body = "<p>Автор ограничил доступ к этому видео.</p>"
    else:
        body = (f'<h1 class="video_title">{t}</h1><object><param name="movieId" value="{sig("movie", vid)}">'
                f'</object><span class="duration">{v["duration"] // 60}:{v["duration"] % 60:02}</span>')
    return Response(200, f'<html><head><title>{t} - Видео@Mail.Ru</title><link rel="image_src" '
                         f'href="http://content.video.mail.ru/{vid.rsplit("/", 1)[0]}/i-{num}.jpg">'
                         f"</head><body>{body}</body></html>", encoding=CP)


def vm_lite(vid):
    v = video("videomail", vid)
    if v is None:
        return not_found()
    lines = [f"$urlhash={sig('urlhash', vid)}", f"$vsign={sig('vsign', vid)}"]
    lines += ["$hd=1"] * ("hd" in v) + [f"$external={v.get('external')}"] * ("external" in v)
    return Response(200, "\n".join(lines) + "\n", "text/plain; charset=utf-8")


def ext_video(ext):
    return next((v for v in library()["videomail"]["videos"] if v.get("external") == ext), None)


def external(ext):
    v = ext_video(ext)
    if v is None:
        return not_found()
    thumb = "" if "rtmp" in v else f"http://ext.video.mail.ru/{ext}/thumb.jpg"
    files = "".join(f'<file quality="{q}">http://ext.video.mail.ru/{ext}/{q}.mp4</file>' for q in v.get("files", {}))
    return Response(200, f'<?xml version="1.0" encoding="utf-8"?>\n<video><thumb>{thumb}</thumb>{files}</video>',
                    "text/xml; charset=utf-8")


def rtmp_info(mid):
    v = next((v for v in library()["videomail"]["videos"] if sig("movie", v["id"]) == mid and "rtmp" in v), None)
    if v is None:
        return not_found()
    streams = "".join(f'<stream bitrate="{b}">mp4:{v["external"]}/{b}.mp4</stream>' for b in v["rtmp"])
    return Response(200, f"<movie><server>rtmp://fms.video.mail.ru/vod</server>{streams}</movie>", "text/xml; charset=utf-8")


def content(req):
    m = re.fullmatch(r"/(.+)/(v|hv|i)-(\d+)\.(flv|mp4|jpg)", req.path)
    v = m and video("videomail", f"{m[1]}/{m[3]}")
    if not v:
        return not_found()
    if m[2] == "i":
        return Response(200, png_bytes(v["id"]), "image/jpeg")
    q, h = {"v": "sd", "hv": "hd"}[m[2]], req.query.get("h", "")
    md5 = "".join(format(b, "x") for b in hashlib.md5((h[11:] + sig("vsign", v["id"])).encode()).digest())
    if q not in v or len(h) != 16 or h[:11] != md5[:11] or req.query.get("u") != sig("urlhash", v["id"]):
        return forbidden()
    return media_response(req, f"videomail:{v['id']}:{q}", v[q], "video/mp4" if q == "hd" else "video/x-flv")


def auth(req):
    f = req.form
    login = f.get("Login", "") if "@" in f.get("Login", "") else f"{f.get('Login', '')}@{f.get('Domain', '')}"
    if library()["videomail"]["accounts"].get(login) != f.get("Password"):
        return redirect(f.get("FailPage") or "http://video.mail.ru/login?fail=1")
    r = redirect(f.get("page") or "http://video.mail.ru/")
    r.headers.append(("Set-Cookie", f"Mpop={sig('mpop', login)}; Domain=.mail.ru; Path=/"))
    return r


LOGIN_FORM = """<html><body><form name="auth" action="https://auth.mail.ru/cgi-bin/auth" method="post">
<input type="hidden" name="page" value="http://video.mail.ru/">
<input type="hidden" name="FailPage" value="http://video.mail.ru/login?fail=1">
<input type="text" name="Login" value="">
<input type="password" name="Password" value="">
<input type="hidden" name="Domain" value="mail.ru">
<input type="submit" value="Войти"></form></body></html>"""


def handle(req):
    host, path = req.host, req.path
    if host == "capture.videotools.example":
        return capture(req) if path == "/VideoInfoService.svc" and req.method == "POST" else not_found()
    if host == "auth.mail.ru":
        return auth(req) if req.method == "POST" else not_found()
    if host == "video.my.mail.ru" and (m := re.fullmatch(r"/v/(.+)/(\w+)\.mp4", path)):
        size = (v := video("mymail", m[1])) and v["qualities"].get(m[2])
        ok = size and req.query.get("k") == sig("mymail", m[1])
        return media_response(req, f"mymail:{m[1]}:{m[2]}", size, "video/mp4") if ok else not_found()
    if host == "my.mail.ru" and (m := re.fullmatch(r"/(.+)\.html", path)):
        return my_page(m[1])
    if host == "content.video.mail.ru":
        return content(req)
    if host == "ext.video.mail.ru" and (m := re.fullmatch(r"/(.+)/(\w+)\.(mp4|jpg)", path)) and (v := ext_video(m[1])):
        if m[3] == "jpg":
            return Response(200, png_bytes(m[1]), "image/jpeg")
        size = v.get("files", {}).get(m[2])
        return media_response(req, f"videomail:{v['id']}:{m[2]}", size, "video/mp4") if size else not_found()
    if host == "api.video.mail.ru" and (m := re.fullmatch(r"/videos/(.+)\.xml", path)):
        return external(m[1])
    if host == "video.mail.ru":
        if path == "/login":
            return Response(200, LOGIN_FORM)
        if path == "/rtmp/info.xml":
            return rtmp_info(req.query.get("id", ""))
        if m := re.fullmatch(r"/(.+)\.(html|lite)", path):
            return vm_page(req, m[1]) if m[2] == "html" else vm_lite(m[1])
    return not_found()
