#!/usr/bin/env python3
"""Stand-in for the social service's REST API, for running and testing the program on this machine.

Plays only the calls the program makes (OAuth 1.0 PIN sign-in, friends and followers ids, user
lookup, follow and remove, posting, user timeline, rate limits) on 127.0.0.1, with the users,
follows and statuses of users.json held in memory. Every call but the authorize page and the icons
must carry a valid HMAC-SHA1 signature (RFC 5849) from the program's consumer key.

    python3 stubs/service.py PORT
"""
import base64, hashlib, hmac, json, os, random, secrets, sys, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qsl, quote, urlsplit

CONSUMER_KEY, CONSUMER_SECRET = "YOUR_CONSUMER_KEY", "YOUR_CONSUMER_SECRET"
PAGE_SIZE = 2  # ids per page, small so that the program's cursor loop is used
LIMIT, WINDOW = 180, 900
# A blank 16x16 placeholder served as every user's icon.
ICON = base64.b64decode(
    "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAABGdBTUEAALGPC/xhBQAAAAFzUkdCAK7OHOkAAAAgY0hSTQAAeiYA"
    "AICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAB1JREFUOI1jvHDhwn8GCgATJZpHDRg1YNSAwWQAAC/2A4+2UFgdAAAAAElFTkSuQmCC")

lock = threading.Lock()
data = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "users.json"), encoding="utf-8"))
users = {u["screen_name"]: u for u in data["users"]}
by_id = {str(u["id"]): u for u in data["users"]}
follows = set(tuple(f) for f in data["follows"])
statuses = {name: [] for name in users}
for name, text, created in data["statuses"]:
    statuses[name].append({"text": text, "source": "web", "created_at": created})
request_tokens = {}  # token -> {"secret": str, "user": name or None, "pin": str or None}
access_tokens = {}   # token -> (secret, name)
calls = {}           # resource -> calls made since the start (one window: the stand-in lives shortly)
started = int(time.time())


def enc(s):
    return quote(s, safe="-._~")


def user_json(name, viewer, host):
    u = users[name]
    out = {k: u[k] for k in ("id", "screen_name", "name", "location", "description", "url", "lang",
                             "protected", "verified", "favourites_count", "created_at")}
    out.update(id_str=str(u["id"]), profile_image_url="http://%s/img/%s.png" % (host, name),
               followers_count=sum(1 for a, b in follows if b == name),
               friends_count=sum(1 for a, b in follows if a == name),
               statuses_count=len(statuses[name]), utc_offset=32400, following=(viewer, name) in follows)
    if statuses[name]:
        out["status"] = dict(statuses[name][-1])
    return out


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, ctype="application/json; charset=utf-8"):
        if not isinstance(body, bytes):
            body = (body if isinstance(body, str) else json.dumps(body, ensure_ascii=False)).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def error(self, code, message):
        self.send(code, {"errors": [{"code": code, "message": message}]})

    def do_GET(self):
        self.handle_call("GET")

    def do_POST(self):
        self.handle_call("POST")

    def handle_call(self, method):
        url = urlsplit(self.path)
        params = parse_qsl(url.query, keep_blank_values=True)
        if method == "POST":
            body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
            params += parse_qsl(body, keep_blank_values=True)
        host = self.headers.get("Host", "127.0.0.1").lower()
        with lock:
            if url.path.startswith("/img/"):
                return self.send(200, ICON, "image/png")
            if url.path == "/oauth/authorize":
                return self.authorize(dict(params))
            viewer = self.check_signature(method, host, url.path, params)
            if viewer is not False:
                self.call(url.path, dict(params), viewer, host)

    def check_signature(self, method, host, path, params):
        """Returns the signed-in user's name ('' before sign-in), or False after answering 401."""
        p = dict(params)
        signature = p.pop("oauth_signature", "")
        token = p.get("oauth_token", "")
        secret, viewer = "", ""
        if path == "/oauth/access_token":
            if token not in request_tokens:
                return self.error(401, "Unknown request token") or False
            secret = request_tokens[token]["secret"]
        elif path != "/oauth/request_token":
            if token not in access_tokens:
                return self.error(401, "Invalid or expired token") or False
            secret, viewer = access_tokens[token]
        if p.get("oauth_consumer_key") != CONSUMER_KEY or not p.get("oauth_timestamp"):
            return self.error(401, "Could not authenticate you") or False
        normalized = "&".join("%s=%s" % kv for kv in sorted((enc(k), enc(v)) for k, v in p.items()))
        base = "&".join((method, enc("http://%s%s" % (host, path)), enc(normalized)))
        key = "%s&%s" % (enc(CONSUMER_SECRET), enc(secret))
        expected = base64.b64encode(hmac.new(key.encode(), base.encode(), hashlib.sha1).digest()).decode()
        if not hmac.compare_digest(expected, signature):
            return self.error(401, "Could not authenticate you") or False
        return viewer

    def authorize(self, p):
        token = p.get("oauth_token", "")
        if token not in request_tokens:
            return self.send(401, "<html><body>Unknown request token</body></html>", "text/html; charset=utf-8")
        name = p.get("user")
        if name not in users:
            links = "".join('<li><a href="?oauth_token=%s&amp;user=%s">%s</a></li>' % (token, n, n) for n in users)
            return self.send(200, "<html><body><p>Sign in as:</p><ul>%s</ul></body></html>" % links, "text/html; charset=utf-8")
        request_tokens[token].update(user=name, pin="%07d" % random.randrange(10 ** 7))
        page = "<html><body><p>Signed in as %s. PIN:</p><code>%s</code></body></html>" % (name, request_tokens[token]["pin"])
        self.send(200, page, "text/html; charset=utf-8")

    def call(self, path, p, viewer, host):
        if path == "/oauth/request_token":
            token = secrets.token_hex(16)
            request_tokens[token] = {"secret": secrets.token_hex(20), "user": None, "pin": None}
            print("authorize: http://%s/oauth/authorize?oauth_token=%s" % (host, token), flush=True)
            return self.send(200, "oauth_token=%s&oauth_token_secret=%s&oauth_callback_confirmed=true"
                             % (token, request_tokens[token]["secret"]), "text/plain")
        if path == "/oauth/access_token":
            pending = request_tokens[p["oauth_token"]]
            if pending["pin"] is None or p.get("oauth_verifier") != pending["pin"]:
                return self.error(401, "Wrong PIN")
            del request_tokens[p["oauth_token"]]
            token, secret = secrets.token_hex(16), secrets.token_hex(20)
            access_tokens[token] = (secret, pending["user"])
            return self.send(200, "oauth_token=%s&oauth_token_secret=%s&user_id=%s&screen_name=%s"
                             % (token, secret, users[pending["user"]]["id"], pending["user"]), "text/plain")
        if not path.startswith("/1.1/") or not path.endswith(".json"):
            return self.error(404, "Sorry, that page does not exist")
        parts = path[len("/1.1/"):-len(".json")].split("/")
        family, resource = parts[0], "/" + "/".join(parts[:2])
        if resource != "/application/rate_limit_status":
            if calls.get(resource, 0) >= LIMIT:
                return self.error(429, "Rate limit exceeded")
            calls[resource] = calls.get(resource, 0) + 1

        if resource == "/account/verify_credentials":
            return self.send(200, user_json(viewer, viewer, host))
        if resource in ("/friends/ids", "/followers/ids"):
            name = p.get("screen_name", viewer)
            if name not in users:
                return self.error(404, "Sorry, that page does not exist")
            if family == "friends":
                ids = [users[b]["id"] for a, b in sorted(follows) if a == name]
            else:
                ids = [users[a]["id"] for a, b in sorted(follows) if b == name]
            start = max(int(p.get("cursor", "-1")), 0)
            end = start + PAGE_SIZE
            return self.send(200, {"ids": ids[start:end], "next_cursor": end if end < len(ids) else 0,
                                   "previous_cursor": -start if start else 0})
        if resource == "/users/lookup":
            found = [by_id[i]["screen_name"] for i in p.get("user_id", "").split(",") if i in by_id]
            if not found:
                return self.error(404, "No user matches for specified terms")
            return self.send(200, [user_json(n, viewer, host) for n in found])
        if resource in ("/friendships/create", "/friendships/destroy"):
            target = by_id.get(p.get("user_id", ""))
            if target is None:
                return self.error(404, "User not found")
            if resource == "/friendships/create":
                follows.add((viewer, target["screen_name"]))
            else:
                follows.discard((viewer, target["screen_name"]))
            return self.send(200, user_json(target["screen_name"], viewer, host))
        if resource == "/statuses/update":
            text = p.get("status", "")
            if not text or len(text) > 140:
                return self.error(403, "Status is empty or over 140 characters")
            status = {"text": text, "source": "Pochitter!", "created_at": time.strftime("%a %b %d %H:%M:%S +0000 %Y", time.gmtime())}
            statuses[viewer].append(status)
            return self.send(200, dict(status, user=user_json(viewer, viewer, host)))
        if resource == "/statuses/user_timeline" and len(parts) == 3 and parts[2] in users:
            newest = statuses[parts[2]][::-1][:200]
            return self.send(200, [dict(s, user={"screen_name": parts[2]}) for s in newest])
        if resource == "/application/rate_limit_status":
            reset = started + WINDOW
            groups = {}
            for r in ("/account/verify_credentials", "/friends/ids", "/followers/ids", "/users/lookup",
                      "/statuses/user_timeline", "/application/rate_limit_status"):
                groups.setdefault(r.split("/")[1], {})[r] = {"limit": LIMIT, "remaining": LIMIT - calls.get(r, 0), "reset": reset}
            return self.send(200, {"resources": groups})
        return self.error(404, "Sorry, that page does not exist")

    def log_message(self, fmt, *args):
        sys.stderr.write("%s\n" % (fmt % args))


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    print("listening on http://127.0.0.1:%d" % server.server_address[1], flush=True)
    server.serve_forever()
