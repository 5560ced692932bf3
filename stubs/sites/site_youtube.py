"""Stand-in (part of stubs/sites) for YouTube: watch pages, get_video_info, media on googlevideo.com, thumbnails on ytimg.com,
list pages (playlist, user channel, search, show) and the Google login form.

Videos come from the "youtube" section of library.json, plus the videos of its "series"
(id = prefix + number, e.g. orgm0000001).  Stream URLs are
http://r1.googlevideo.com/videoplayback?id=ID&itag=N and need &signature=sig(ID, N); a "live"
video's stream comes without a length, and one with "drop_after" loses its connection early.
List pages show 50 entries from the 1-based index `paging` (page_size 50).  Playlists: the
library's PL lists, UU/LL + channel id (uploads / liked), RD + video id (mix from that video).
"""
import html, re, secrets
from urllib.parse import quote, quote_plus
from sites import Response, forbidden, library, media_response, not_found, png_bytes, redirect, sig

HOSTS = ["youtube.com", "youtu.be", "googlevideo.com", "ytimg.com", "accounts.google.com"]

MEDIA_HOST = "r1.googlevideo.com"
TYPES = {22: "video/mp4", 18: "video/mp4", 43: "video/webm", 5: "video/x-flv", 17: "video/3gpp", 36: "video/3gpp"}
QUALITY = {22: "hd720", 43: "medium", 18: "medium", 36: "small", 5: "small", 17: "small"}


def lib():
    return library()["youtube"]


def all_videos():
    vids = list(lib()["videos"])
    for s in lib().get("series", []):
        for n in range(1, s["count"] + 1):
            vid = s["prefix"] + str(n).zfill(11 - len(s["prefix"]))
            title = s["title"].format(n=n, subject=s["subjects"][(n - 1) % len(s["subjects"])])
            vids.append({"id": vid, "title": title, "duration": 60 + n * 37 % 240, "series": s["prefix"],
                         "qualities": [{"itag": 18, "size": 40000 + 1000 * n}]})
    return vids


def find(vid):
    return next((v for v in all_videos() if v["id"] == vid), None)


def thumb_url(vid):
    return f"http://i.ytimg.com/vi/{vid}/sddefault.jpg"


def media_url(vid, itag):
    return f"http://{MEDIA_HOST}/videoplayback?id={vid}&itag={itag}"


def watch_page(vid):
    v = find(vid)
    if v is None:
        return Response(200, "<html><head><title>YouTube</title></head><body>"
                             "<div id=\"unavailable-message\">This video is unavailable.</div></body></html>")
    t = html.escape(v["title"])
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t} - YouTube</title>
<meta property="og:title" content="{t}" />
<meta property="og:image" content="{thumb_url(vid)}" />
<meta itemprop="duration" content="PT{v['duration']}S" />
</head><body><h1 id="eow-title">{t}</h1>
<div id="player" data-video-id="{vid}"><img src="{thumb_url(vid)}" alt=""></div>
</body></html>""")


def video_info(vid):
    v = find(vid)
    if v is None:
        return Response(200, "status=fail&errorcode=100&reason=Video+unavailable", "text/plain; charset=utf-8")
    entries = [f"itag={q['itag']}&url={quote(media_url(vid, q['itag']), safe='')}"
               f"&quality={QUALITY[q['itag']]}&type={quote(TYPES[q['itag']], safe='')}"
               f"&fallback_host={MEDIA_HOST}&sig={sig(vid, q['itag'])}" for q in v["qualities"]]
    fmt_map = quote(",".join(entries), safe="")
    # The program's thumbnail regex ends in `"iurlsd": "(...)",\s*/>` (the `\s*/>` belongs to
    # its og:image alternative but is written outside the group), hence the "/>" after it.
    line = (f'ytplayer.config = {{"args": {{"title": "{quote_plus(v["title"])}", '
            f'"iurlsd": "{quote(thumb_url(vid), safe="")}", /> "length_seconds": {v["duration"]}, '
            f'"url_encoded_fmt_stream_map": "{fmt_map}", "video_id": "{vid}"}}}};')
    return Response(200, f"{line}\nstatus=ok&video_id={vid}\n", "text/plain; charset=utf-8")


def videoplayback(req):
    vid, itag = req.query.get("id", ""), req.query.get("itag", "")
    v = find(vid)
    q = v and next((q for q in v["qualities"] if str(q["itag"]) == itag), None)
    if not q:
        return not_found("No such stream")
    if req.query.get("signature") != sig(vid, q["itag"]):
        return forbidden("Forbidden: bad signature")
    resp = media_response(req, f"youtube:{vid}:{q['itag']}", q["size"], TYPES[q["itag"]])
    if v.get("live"):                   # a live stream's length is not known in advance
        resp.length = False
    if "drop_after" in v:               # the connection drops after that many bytes
        resp.body = resp.body[:v["drop_after"]]
    return resp


def handle(req):
    host, path = req.host, req.path
    if host == "accounts.google.com":
        return login(req)
    if host.endswith("googlevideo.com"):
        return videoplayback(req) if path == "/videoplayback" else not_found()
    if host.endswith("ytimg.com"):
        parts = path.split("/")
        if len(parts) >= 4 and parts[1] in ("vi", "ch"):
            return Response(200, png_bytes(parts[2]), "image/png")
        return not_found()
    if host == "youtu.be" or host.endswith(".youtu.be"):
        return redirect(f"https://www.youtube.com/watch?v={path.strip('/')}", 301)
    if path == "/watch":
        return watch_page(req.query.get("v", ""))
    if path == "/get_video_info":
        return video_info(req.query.get("video_id", ""))
    if path == "/playlist":
        return playlist_page(req)
    if path == "/results":
        q = req.query.get("search_query", "")
        words = re.findall(r"\w+", q.lower())
        found = [v for v in all_videos() if words and set(words) <= set(re.findall(r"\w+", v["title"].lower()))]
        return list_page(req, f"<title>{html.escape(q)} - YouTube</title>", found)
    m = re.fullmatch(r"/user/([^/]+)(/videos)?", path)
    ch = m and next((c for c in lib()["channels"] if c["name"] == m[1]), None)
    if ch:
        t = html.escape(ch["title"])
        return list_page(req, f'<title>{t} - YouTube</title>\n<meta property="og:title" content="{t}">',
                         ids(ch["uploads"]), header(ch))
    m = re.fullmatch(r"/show/([^/]+)", path)
    show = m and next((s for s in lib()["shows"] if s["name"] == m[1]), None)
    if show:
        return show_page(show)
    return not_found("This page isn't available.")


def ids(names):
    vids = {v["id"]: v for v in all_videos()}
    return [vids[i] for i in names]


def header(ch):
    return (f'<div class="channel-header"><img class="channel-header-profile-image" '
            f'src="//i.ytimg.com/ch/{ch["id"]}/photo.jpg" alt=""> {html.escape(ch["title"])}</div>\n')


def find_playlist(lid):
    """(title, videos) of a list id, or None."""
    pl = next((p for p in lib()["playlists"] if p["id"] == lid), None)
    if pl and "series" in pl:
        return pl["title"], [v for v in all_videos() if v.get("series") == pl["series"]]
    if pl:
        return pl["title"], ids(pl["videos"])
    ch = next((c for c in lib()["channels"] if c["id"] == lid[2:]), None)
    if ch and lid[:2] in ("UU", "LL"):
        return ("Uploads from " + ch["title"], ids(ch["uploads"])) if lid[:2] == "UU" else ("Liked videos", ids(ch["liked"]))
    seed = find(lid[2:]) if lid[:2] == "RD" else None
    if seed:
        rest = [v for v in lib()["videos"] if v["id"] != seed["id"]]
        return "Mix - " + seed["title"], [seed] + rest
    return None


def playlist_page(req):
    found = find_playlist(req.query.get("list", ""))
    if not found:
        return Response(200, "<html><head><title>YouTube</title></head><body>"
                             '<div class="yt-alert-message">This playlist does not exist.</div></body></html>')
    t = html.escape(found[0])
    return list_page(req, f'<title>{t} - YouTube</title>\n<meta name="title" content="{t}">', found[1],
                     f'<div id="pl-header"><h1 class="pl-header-title">{t}</h1></div>\n')


def list_page(req, head, videos, top=""):
    """One page of a video list: page_size entries from the 1-based index `paging`."""
    start, size = int(req.query.get("paging") or 1), int(req.query.get("page_size") or 50)
    items = "".join(
        f'<li><div class="yt-lockup-content">\n<h3 class="yt-lockup-title"><a class="yt-uix-tile-link" '
        f'href="/watch?v={v["id"]}" data-video-info="url=https://www.youtube.com/watch?v={v["id"]}&amp;'
        f'title={quote_plus(v["title"])}&amp;iurl={quote(thumb_url(v["id"]), safe="")}&amp;'
        f'length_seconds={v["duration"]}&amp;">{html.escape(v["title"])}</a></h3>\n'
        f'<div class="yt-lockup-meta">{v["duration"] // 60}:{v["duration"] % 60:02d}</div></div></li>\n'
        for v in videos[start - 1:start - 1 + size])
    return Response(200, f"<!DOCTYPE html>\n<html><head>{head}</head><body>\n{top}<ol class=\"item-section\">\n"
                         f"{items}</ol></body></html>")


def show_page(show):
    ch = next(c for c in lib()["channels"] if c["name"] == show["user"])
    num = int(sig(show["name"]), 16) % 900000 + 100000
    shelves = "".join(
        f'<h2 class="branded-page-box-title branded-page-related-playlists-title"><a id="shelf-{num}-{i}-{lid[2:]}" '
        f'href="/playlist?list={lid}">{html.escape(find_playlist(lid)[0])}</a></h2>\n'
        for i, lid in enumerate(show["playlists"], 1))
    return Response(200, f"<!DOCTYPE html>\n<html><head><title>{html.escape(ch['title'])} - YouTube</title>\n"
                         f'<script>var yt = {{"busername":"{ch["name"]}"}};</script></head><body>\n'
                         f"{header(ch)}{shelves}</body></html>")


def login(req):
    """accounts.google.com: the ServiceLogin form (GALX token also set as a cookie) and its POST."""
    acc, f = library()["accounts"]["youtube"], req.form
    if req.path == "/ServiceLoginAuth" and req.method == "POST":
        if f.get("GALX") and f.get("GALX") == req.cookies.get("GALX") and \
                (f.get("Email"), f.get("Passwd")) == (acc["login"], acc["password"]):
            return Response(302, "", headers=[("Location", f.get("continue") or "https://www.youtube.com/"),
                                              ("Set-Cookie", f"SID={sig('SID', acc['login'])}; Domain=.google.com; Path=/")])
        error = '<span class="error-msg">The email or password you entered is incorrect.</span>'
    elif req.path == "/ServiceLogin":
        error = ""
    else:
        return not_found()
    galx = secrets.token_hex(8)
    hidden = "".join(f'<input type="hidden" name="{k}" value="{html.escape(v)}">\n' for k, v in (
        ("continue", "https://www.youtube.com/signin?action_handle_signin=true"),
        ("service", req.query.get("service") or f.get("service") or "youtube"), ("GALX", galx)))
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>Sign in - Google Accounts</title></head><body>{error}
<form novalidate method="post" action="https://accounts.google.com/ServiceLoginAuth" id="gaia_loginform">
{hidden}<input type="email" name="Email" value=""><input type="password" name="Passwd">
<input type="submit" name="signIn" value="Sign in"></form></body></html>""",
                    headers=[("Set-Cookie", f"GALX={galx}; Domain=accounts.google.com; Path=/; Secure")])
