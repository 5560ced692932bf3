"""Stand-in (part of stubs/sites) for Other hosts: pages of sites the program has no parser for.

The "otherhosts" section of library.json lists "pages" by address: a blog post with "links"
(to video pages on supported sites, or none), or a clip page showing its own "video" (from
"videos") in a <video> tag, with the file at /media/ID.mp4 on the same host.
"""
import html
from urllib.parse import urlsplit
from sites import Response, library, media_response, not_found, video

HOSTS = ["videoblog.example", "homeclips.example"]


def page(p, host):
    v = video("otherhosts", p.get("video"))
    t = html.escape(v["title"] if v else p["title"])
    if v:
        body = (f'<p>{html.escape(v["description"])}</p>\n'
                f'<video controls width="640" src="http://{host}/media/{v["id"]}.mp4"></video>')
        head = f'<meta property="og:title" content="{t}" />\n<meta name="description" content="{html.escape(v["description"])}" />\n'
    else:
        links = "".join(f'<p><a href="{html.escape(u)}">{html.escape(u)}</a></p>\n' for u in p["links"])
        body = links or "<p>Nothing to watch here, just words.</p>"
        head = ""
    return Response(200, f"""<!DOCTYPE html>
<html><head><title>{t}</title>
{head}</head><body><h1>{t}</h1>
{body}
<p><a href="http://{host}/">Home</a></p>
</body></html>""")


def handle(req):
    if req.path.startswith("/media/") and req.path.endswith(".mp4"):
        v = video("otherhosts", req.path[7:-4])
        return media_response(req, f"otherhosts:{v['id']}", v["size"], "video/mp4") if v else not_found()
    for p in library()["otherhosts"]["pages"]:
        u = urlsplit(p["url"])
        if (u.hostname, u.path) == (req.host, req.path):
            return page(p, req.host)
    return not_found("Page not found.")
