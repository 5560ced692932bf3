"""Stand-in (part of stubs/sites) for blip.tv: show feeds (?skin=rss), play pages, flash feeds, player flashvars, quality
documents (jsconfig), media on j1.blip.tv and the login form.

Videos come from the "blip" section of library.json; "roles" maps each rendition (web,
source, portable, ld_flv, hd_flv) to its size.  Episode forms: http://SHOW.blip.tv/episode/N
(N-th of the show), http://blip.tv/file/ID and the front page http://www.blip.tv/ (first of
all); each serves its feed with ?skin=rss.  The flash feed of a "private" video answers 403
without the session cookie of an account of that section.
"""
import html, json, re
from sites import Response, forbidden, library, media_response, not_found, redirect, sig, video

HOSTS = ["blip.tv"]
EXT = {"web": ".flv", "source": ".mov", "portable": ".m4v", "ld_flv": "_ld.flv", "hd_flv": "_hd.flv"}
TYPES = {"source": "video/quicktime", "portable": "video/x-m4v"}
XML = "application/xml; charset=utf-8"


def videos():
    return library()["blip"]["videos"]


def safename(v):
    return v["show"].title() + "-" + re.sub(r"\W+", "", v["title"].title()) + v["id"]


def code(v):
    return sig("blip-play", v["id"])[:10]


def feed(items):
    out = []
    for v in items:
        parts = [f'<media:content blip:role="{r.title()}" type="{TYPES[r]}" url="http://j1.blip.tv/file/get/{safename(v)}{EXT[r]}" />'
                 for r in ("source", "portable") if r in v["roles"]]
        parts.append(f'<media:content blip:role="Web" type="application/x-shockwave-flash" url="http://blip.tv/play/{code(v)}" />')
        out.append(f"<item><title>{html.escape(v['title'])}</title><blip:item_id>{v['id']}</blip:item_id>"
                   f"<media:group>{''.join(parts)}</media:group></item>")
    return Response(200, '<?xml version="1.0" encoding="utf-8"?>\n<rss version="2.0" xmlns:blip="http://blip.tv/dtd/blip/1.0" '
                         f'xmlns:media="http://search.yahoo.com/mrss/"><channel>{"".join(out)}</channel></rss>', XML)


def logged_in(req):
    return any(req.cookies.get("blip_session") == sig("blip", a) for a in library()["blip"]["accounts"])


def login_form(error=""):
    return Response(200, f"""<html><head><title>Login | blip.tv</title></head><body>{error}
<form id="loginForm" method="post" action="https://blip.tv/users/authenticate">
<input type="hidden" name="nextUrl" value="http://blip.tv/dashboard" />
<input type="text" name="userlogin" value="" />
<input type="password" name="password" value="" />
</form></body></html>""")


def login(req):
    f = req.form
    if library()["blip"]["accounts"].get(f.get("userlogin")) != f.get("password"):
        return login_form('<p class="error">Wrong username or password.</p>')
    return Response(302, "", headers=[("Location", f.get("nextUrl") or "http://blip.tv/"),
                                      ("Set-Cookie", f"blip_session={sig('blip', f['userlogin'])}; Path=/")])


def handle(req):
    host, path, q = req.host, req.path, req.query
    if host == "j1.blip.tv":
        name = path[len("/file/get/"):]
        hit = [(v, r) for v in videos() for r in v["roles"] if path.startswith("/file/get/") and safename(v) + EXT[r] == name]
        if not hit:
            return not_found("No such file")
        return media_response(req, f"blip:{hit[0][0]['id']}:{hit[0][1]}", hit[0][0]["roles"][hit[0][1]], TYPES.get(hit[0][1], "video/x-flv"))
    if host != "blip.tv" and q.get("skin") == "rss":            # SHOW.blip.tv and www.blip.tv
        show = host[:-len(".blip.tv")]
        items = [v for v in videos() if show == "www" or v["show"] == show]
        m = re.fullmatch(r"/episode/(\d+)/?", path)
        return feed(items) if items and (show == "www" or m) else not_found("This show has no such page.")
    if host != "blip.tv":
        return not_found()
    m = re.fullmatch(r"/(file|play|rss/flash|players/episode|jsconfig)/(\w+)/?", path)
    kind, key = (m[1], m[2]) if m else ("", "")
    v = video("blip", key) if kind != "play" else next((v for v in videos() if code(v) == key), None)
    if kind == "file" and v and q.get("skin") == "rss":
        return feed([x for x in videos() if x["show"] == v["show"]])
    if kind == "play" and v:
        return Response(200, f'<html><body><embed src="http://a.blip.tv/api.swf#{key}" type="application/x-shockwave-flash" '
                             f'flashvars="file=http://blip.tv/rss/flash/{v["id"]}&amp;autostart=false"></embed></body></html>')
    if kind == "rss/flash" and v:
        if v.get("private") and not logged_in(req):
            return forbidden("This episode is private.")
        return Response(200, f"<rss><channel><item><title>{html.escape(v['title'])}</title><blip:item_id>{v['id']}</blip:item_id>"
                             f"<blip:safename>{safename(v)}</blip:safename></item></channel></rss>", XML)
    if kind == "players/episode" and v:
        conf = json.dumps({"title": v["title"], "file": f"http://blip.tv/rss/flash/{v['id']}", "roles": list(v["roles"])},
                          ensure_ascii=False, separators=(",", ":"))
        return Response(200, f"blip_ws.flashvars = {conf};", "application/javascript; charset=utf-8")
    if kind == "jsconfig" and v:
        role, name = q.get("role", ""), q.get("file", "")
        if role in v["roles"] and name == safename(v) + ("" if role == "web" else EXT[role]):
            url = f"http://j1.blip.tv/file/get/{safename(v)}{EXT[role]}?referrer=blip.tv&source=1"
            return Response(200, f"<media><role>{role}</role><url>{html.escape(url)}</url></media>", XML)
        return Response(200, "<media><error>No such file</error></media>", XML)
    if path == "/users/login":
        return login_form()
    if path == "/users/authenticate" and req.method == "POST":
        return login(req)
    if path == "/dashboard":
        return Response(200, "<html><body>Dashboard</body></html>") if logged_in(req) else redirect("https://blip.tv/users/login")
    return not_found("We couldn't find that page.")
