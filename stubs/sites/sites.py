#!/usr/bin/env python3
"""Stand-in for the video sites and the capture service the program talks to.

The real sites cannot be reached from here, so this is a small HTTP(S) proxy on
127.0.0.1 that answers for them itself.  Point the program (or curl) at it as its
HTTP proxy:

    python3 stubs/sites/sites.py [--port N] [--pidfile FILE]

The first line on stdout is the proxy address, ``http://127.0.0.1:PORT`` (flushed
at once; ``--port 0``, the default, picks a free port).  ``--pidfile FILE`` writes
the process id; stop the stub by killing that pid (SIGTERM).  One line per request
(method, URL, status) is logged to stderr.

Plain http requests arrive in absolute form (``GET http://host/path HTTP/1.1``).
For https the client sends ``CONNECT host:443``; the stub answers 200, wraps the
socket in TLS with a certificate for that host signed by its own CA and reads the
inner requests from it.  The CA lives outside the repository, in
``$XDG_CACHE_HOME/solrinor-sites`` (or ``~/.cache/solrinor-sites``): ``ca.pem`` is
the certificate clients must trust.  It is made with the ``openssl`` command on
first start and handed to Mono with ``cert-sync --user`` (when that tool exists).

Sites are plugged in as modules ``site_*.py`` next to this file.  Each defines
``HOSTS`` (host names; ``a.b`` also matches ``x.a.b``) and ``handle(req)`` which
gets a ``Request`` and returns a ``Response``.  Modules import helpers from here
(``from sites import Response, video, media_response, ...``); their data lives in
``library.json``.  Adding a site never needs a change to this file.
"""
import argparse, contextlib, fcntl, glob, hashlib, html, importlib, json, os, re, shutil, signal
import ssl, struct, subprocess, sys, tempfile, threading, traceback, warnings, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
STATE = os.path.join(os.environ.get("XDG_CACHE_HOME") or os.path.expanduser("~/.cache"),
                     "solrinor-sites")
CA_PEM, CA_KEY = os.path.join(STATE, "ca.pem"), os.path.join(STATE, "ca.key")
LEAF_DIR, LEAF_KEY = os.path.join(STATE, "hosts"), os.path.join(STATE, "host.key")
CA_NAME = "Solrinor Sites Stub CA"
SITES = []                      # (module, hosts) in load order


# ---------------------------------------------------------------- requests/responses
class Request:
    """One request as seen by a site module."""
    def __init__(self, method, scheme, host, target, headers, body):
        parts = urlsplit(target)
        self.method, self.scheme, self.host = method, scheme, host.lower()
        self.path = parts.path or "/"
        self.query_string = parts.query
        self.query = {k: v[0] for k, v in parse_qs(parts.query, keep_blank_values=True).items()}
        self.headers = headers                      # http.client.HTTPMessage: case-insensitive
        self.body = body
        self.url = f"{scheme}://{self.host}{self.path}" + (f"?{parts.query}" if parts.query else "")
        ctype = headers.get("Content-Type", "")
        self.form = ({k: v[0] for k, v in parse_qs(body.decode("latin-1"), keep_blank_values=True).items()}
                     if ctype.startswith("application/x-www-form-urlencoded") else {})
        self.cookies = {}
        for part in ";".join(headers.get_all("Cookie") or []).split(";"):
            if "=" in part:
                k, v = part.split("=", 1)
                self.cookies[k.strip()] = v.strip()


class Response:
    """A response: body may be bytes or str (encoded with `encoding`); headers a dict or
    a list of (name, value) pairs (use the list form for several Set-Cookie lines).  `length` is
    the Content-Length sent, the body's own unless a module changes it: False sends none, so the
    body ends when the connection closes; a larger number makes a connection that drops early."""
    def __init__(self, status=200, body=b"", content_type="text/html; charset=utf-8",
                 headers=None, encoding="utf-8"):
        if isinstance(body, str):
            if encoding.lower() != "utf-8" and content_type == "text/html; charset=utf-8":
                content_type = f"text/html; charset={encoding}"
            body = body.encode(encoding)
        self.status, self.body, self.content_type = status, body, content_type
        self.headers = list(headers.items()) if isinstance(headers, dict) else list(headers or [])
        self.length = len(body)


def redirect(location, status=302):
    return Response(status, f'<a href="{html.escape(location)}">moved</a>', headers={"Location": location})


def forbidden(text="Forbidden"):
    return Response(403, text, "text/plain; charset=utf-8")


def not_found(text="Not found"):
    return Response(404, f"<html><head><title>Not found</title></head><body><p>{html.escape(text)}</p></body></html>")


# ---------------------------------------------------------------- helpers for modules
_lib = {"mtime": None, "data": None}
_lib_lock = threading.Lock()


def library():
    """The parsed library.json (re-read when the file changes)."""
    path = os.path.join(HERE, "library.json")
    with _lib_lock:
        mtime = os.path.getmtime(path)
        if _lib["mtime"] != mtime:
            with open(path, encoding="utf-8") as f:
                _lib["data"], _lib["mtime"] = json.load(f), mtime
        return _lib["data"]


def video(site, vid):
    return next((v for v in library().get(site, {}).get("videos", []) if v["id"] == vid), None)


def media_bytes(key, size):
    unit = f"{key}\n".encode("utf-8")
    return (unit * (size // len(unit) + 1))[:size]


def media_response(req, key, size, content_type):
    return Response(200, media_bytes(key, size), content_type)


def png_bytes(seed, width=64, height=48):
    # Small enough for the window's 72x56 thumbnail box: Mono draws nothing for a larger centred image.
    r, g, b = hashlib.sha1(str(seed).encode()).digest()[:3]
    raw = (b"\0" + bytes((r, g, b)) * width) * height
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def sig(*parts):
    return hashlib.sha1(":".join(map(str, parts)).encode("utf-8")).hexdigest()[:16]


# ---------------------------------------------------------------- certificates
_cert_lock = threading.Lock()
_contexts = {}


def _openssl(*args, stdin=None):
    subprocess.run(["openssl", *args], input=stdin, check=True,
                   stdout=subprocess.DEVNULL, stderr=subprocess.PIPE)


@contextlib.contextmanager
def _state_lock():
    """Serialises certificate work with other stub processes sharing the state folder."""
    os.makedirs(LEAF_DIR, exist_ok=True)
    with open(os.path.join(STATE, "lock"), "w") as f:
        fcntl.flock(f, fcntl.LOCK_EX)
        yield


def ensure_ca():
    with _state_lock():
        _ensure_ca()


def _ensure_ca():
    if not (os.path.exists(CA_PEM) and os.path.exists(CA_KEY)):
        _make_ca()
    # Let Mono trust the CA: put it into Mono's user store unless it is there already
    # (replacing an older CA of ours, which has the same subject and thus the same file name).
    with open(CA_PEM) as f:
        pem = f.read().strip()
    trust = os.path.join(os.environ.get("XDG_CONFIG_HOME") or os.path.expanduser("~/.config"),
                         ".mono", "new-certs", "Trust")
    synced = False
    for path in glob.glob(os.path.join(trust, "*")):
        with open(path, errors="replace") as f:
            text = f.read()
        if pem in text:
            synced = True
        elif CA_NAME in text:
            os.remove(path)
    if shutil.which("cert-sync") and not synced:
        subprocess.run(["cert-sync", "--user", CA_PEM], stdout=subprocess.DEVNULL,
                       stderr=subprocess.DEVNULL)


def _make_ca():
    _openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-sha256", "-days", "3650",
             "-keyout", CA_KEY, "-out", CA_PEM, "-subj", f"/O=Solrinor Stub/CN={CA_NAME}",
             "-addext", "basicConstraints=critical,CA:TRUE",
             "-addext", "keyUsage=critical,keyCertSign,cRLSign")
    shutil.rmtree(LEAF_DIR, ignore_errors=True)     # old leaves were signed by another CA
    os.makedirs(LEAF_DIR, exist_ok=True)


def _leaf(host):
    """Path of the cert for host (the key is shared by all hosts), created on demand."""
    if not re.fullmatch(r"[a-z0-9._-]+", host):
        raise ValueError(f"bad host name {host!r}")
    pem = os.path.join(LEAF_DIR, host + ".pem")
    with _state_lock():
        if os.path.exists(pem):
            return pem
        if not os.path.exists(LEAF_KEY):
            _openssl("genrsa", "-out", LEAF_KEY, "2048")
        with tempfile.TemporaryDirectory() as tmp:
            csr, ext = os.path.join(tmp, "csr"), os.path.join(tmp, "ext")
            with open(ext, "w") as f:
                f.write(f"subjectAltName=DNS:{host}\nbasicConstraints=critical,CA:FALSE\n"
                        "keyUsage=critical,digitalSignature,keyEncipherment\n"
                        "extendedKeyUsage=serverAuth\nsubjectKeyIdentifier=hash\n"
                        "authorityKeyIdentifier=keyid\n")
            _openssl("req", "-new", "-key", LEAF_KEY, "-subj", f"/CN={host}", "-out", csr)
            _openssl("x509", "-req", "-in", csr, "-CA", CA_PEM, "-CAkey", CA_KEY, "-set_serial",
                     "0x" + os.urandom(15).hex(), "-days", "825", "-sha256", "-extfile", ext,
                     "-out", pem + ".tmp")
        os.replace(pem + ".tmp", pem)
    return pem


def tls_context(host):
    with _cert_lock:
        if host not in _contexts:
            ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
            try:
                with warnings.catch_warnings():
                    warnings.simplefilter("ignore", DeprecationWarning)
                    ctx.minimum_version = ssl.TLSVersion.TLSv1
            except (ValueError, AttributeError):
                pass
            try:
                ctx.set_ciphers("DEFAULT:@SECLEVEL=0")
            except ssl.SSLError:
                pass
            ctx.load_cert_chain(_leaf(host), LEAF_KEY)
            _contexts[host] = ctx
        return _contexts[host]


# ---------------------------------------------------------------- dispatch
def load_sites():
    sys.modules.setdefault("sites", sys.modules[__name__])   # modules share this instance
    sys.dont_write_bytecode = True                           # no __pycache__ in the repo
    sys.path.insert(0, HERE)
    for path in sorted(glob.glob(os.path.join(HERE, "site_*.py"))):
        mod = importlib.import_module(os.path.basename(path)[:-3])
        SITES.append((mod, [h.lower() for h in mod.HOSTS]))


def find_site(host):
    best = None
    for mod, hosts in SITES:
        for h in hosts:
            if (host == h or host.endswith("." + h)) and (best is None or len(h) > best[1]):
                best = (mod, len(h))
    return best and best[0]


def dispatch(req):
    mod = find_site(req.host)
    if mod is None:
        return Response(404, f"<html><head><title>No such site</title></head><body><h1>No such site</h1>"
                             f"<p>{html.escape(req.host)} is not simulated here.</p></body></html>")
    try:
        return mod.handle(req)
    except Exception:
        text = traceback.format_exc()
        sys.stderr.write(f"error in {mod.__name__} for {req.url}:\n{text}")
        return Response(500, text, "text/plain; charset=utf-8")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    scheme, default_host = "http", None
    timeout = 120

    def log_message(self, *args):
        pass

    def _serve(self):
        body = b""
        if "chunked" in self.headers.get("Transfer-Encoding", "").lower():
            while (size := int(self.rfile.readline().split(b";")[0].strip() or b"0", 16)):
                body += self.rfile.read(size)
                self.rfile.readline()
            while self.rfile.readline().strip():          # trailer lines
                pass
        elif (n := int(self.headers.get("Content-Length") or 0)):
            body = self.rfile.read(n)
        target = self.path
        if target.startswith(("http://", "https://")):
            parts = urlsplit(target)
            scheme, host = parts.scheme, parts.hostname or ""
            target = parts.path + ("?" + parts.query if parts.query else "")
        else:
            scheme = self.scheme
            host = (self.headers.get("Host") or self.default_host or "").rsplit(":", 1)[0]
        req = Request(self.command, scheme, host, target, self.headers, body)
        resp = dispatch(req)
        self.send_response(resp.status)
        self.send_header("Content-Type", resp.content_type)
        if resp.length is not False:
            self.send_header("Content-Length", str(resp.length))
        if resp.length != len(resp.body):
            self.send_header("Connection", "close")
            self.close_connection = True
        for k, v in resp.headers:
            self.send_header(k, v)
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(resp.body)
        sys.stderr.write(f"{self.command} {req.url} {resp.status}\n")
        sys.stderr.flush()

    do_GET = do_HEAD = do_POST = _serve

    def do_CONNECT(self):
        host = self.path.rsplit(":", 1)[0].strip("[]").lower()
        try:
            ctx = tls_context(host)
        except Exception as e:
            self.send_error(502, f"no certificate for {host}: {e}")
            return
        self.send_response(200, "Connection established")
        self.end_headers()
        self.close_connection = True
        try:
            tls = ctx.wrap_socket(self.connection, server_side=True)
        except (ssl.SSLError, OSError) as e:
            sys.stderr.write(f"CONNECT {host} TLS handshake failed: {e}\n")
            return
        inner = type("TLSHandler", (Handler,), {"scheme": "https", "default_host": host})
        try:
            inner(tls, self.client_address, self.server)     # serves keep-alive requests until closed
        except (ssl.SSLError, OSError):
            pass


def main():
    ap = argparse.ArgumentParser(description=__doc__.split("\n")[0])
    ap.add_argument("--port", type=int, default=0)
    ap.add_argument("--pidfile")
    args = ap.parse_args()
    ensure_ca()
    load_sites()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.daemon_threads = True
    if args.pidfile:
        with open(args.pidfile, "w") as f:
            f.write(f"{os.getpid()}\n")
    def stop(*_):
        if args.pidfile and os.path.exists(args.pidfile):
            os.remove(args.pidfile)
        os._exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print(f"http://127.0.0.1:{server.server_address[1]}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
