"""Stand-in (part of stubs/sites) for MySpace: video pages, the RSS of a video on mediaservices, the redirect of videos hosted on
other sites, media on content.myspace.com and the login form on secure.myspace.com.

Videos come from the "myspace" section of library.json.  A "private" video shows the private
marker unless the request carries the session cookie of an account of that section; a video
with "external" (a page on another site) has no player, only a link out through
/video/redirect?id=, which answers 302 to the leaving page with the target URL-escaped.
"""
import html, re
from urllib.parse import quote
from sites import Response, library, media_response, not_found, redirect, sig, video

HOSTS = ["myspace.com"]
FORM_TOKEN = sig("myspace", "login form")


def page_url(v):
    return f"http://www.myspace.com/{v['user']}/video/{re.sub(r'[^a-z0-9]+', '-', v['title'].lower()).strip('-')}/{v['id']}"


def logged_in(req):
    return any(req.cookies.get("MSPAUTH") == sig("myspace", a) for a in library()["myspace"]["accounts"])


def video_page(req, vid):
    v = video("myspace", vid)
    if v is None:
        return not_found("Sorry! This video is not available.")
    t = html.escape(v["title"])
    if v.get("external"):
        body = f'<a class="externalVideo" href="http://www.myspace.com/video/redirect?id={vid}">Watch this video</a>'
    elif v.get("private") and not logged_in(req):
        body = '<div class="privateVideo">This video is private. Log in to see it.</div>'
    else:
        body = (f'<object type="application/x-shockwave-flash" data="http://lads.myspace.com/videos/vplayer.swf">'
                f'<param name="flashvars" value="m=vplayer&amp;videoId={vid}&amp;channelId={v["channel"]}" /></object>')
    return Response(200, f"<html><head><title>{t} - MySpace Video</title></head><body><h1>{t}</h1>{body}</body></html>")


def rss(req):
    v = video("myspace", req.query.get("videoID", ""))
    item = ""
    if v and not v.get("external") and v["channel"] == req.query.get("channelID"):
        item = (f"<item><title>{html.escape(v['title'])}</title><link>{page_url(v)}</link>"
                f'<media:content url="http://content.myspace.com/videos/{v["id"]}.flv" type="video/x-flv" /></item>')
    return Response(200, f'<?xml version="1.0" encoding="utf-8"?>\n<rss version="2.0" xmlns:media="http://search.yahoo.com/mrss/">'
                         f"<channel><title>MySpace Video</title>{item}</channel></rss>", "application/rss+xml; charset=utf-8")


def login_form(error=""):
    return Response(200, f"""<html><head><title>Log In - MySpace</title></head><body>{error}
<form id="LoginForm" action="https://secure.myspace.com/index.cfm?fuseaction=login.process" method="post">
<input type="hidden" name="token" value="{FORM_TOKEN}" />
<input type="text" name="email" value="" />
<input type="password" name="password" value="" />
<input type="submit" name="loginbutton" value="Log In" />
</form></body></html>""")


def login(req):
    f, accounts = req.form, library()["myspace"]["accounts"]
    if f.get("token") != FORM_TOKEN or accounts.get(f.get("email")) != f.get("password"):
        return login_form('<p class="error">The email or password is incorrect.</p>')
    r = redirect("http://www.myspace.com/home")
    r.headers.append(("Set-Cookie", f"MSPAUTH={sig('myspace', f['email'])}; Domain=.myspace.com; Path=/"))
    return r


def handle(req):
    host, path, q = req.host, req.path, req.query
    if host == "secure.myspace.com" and path == "/index.cfm":
        action = q.get("fuseaction")
        if action == "login.simpleform":
            return login_form()
        if action == "login.process" and req.method == "POST":
            return login(req)
    if host == "mediaservices.myspace.com" and path == "/services/rss.ashx":
        return rss(req)
    if host == "content.myspace.com":
        m = re.fullmatch(r"/videos/(\d+)\.flv", path)
        v = m and video("myspace", m[1])
        if v and not v.get("external"):
            return media_response(req, f"myspace:{m[1]}", v["size"], "video/x-flv")
    if path == "/home":
        return Response(200, f"<html><body>{'Welcome back' if logged_in(req) else 'Log in'}</body></html>")
    if path == "/video/redirect":
        v = video("myspace", q.get("id", ""))
        if v and v.get("external"):
            return redirect(f"http://www.myspace.com/leaving?url={quote(v['external'], safe='')}")
    m = re.fullmatch(r"/[\w-]+/video/[\w-]+/(\d+)/?", path)
    if m:
        return video_page(req, m[1])
    return not_found("Sorry! This page is not available.")
