# Ersatz für den Update-Server www.updateserver.example, den diese Maschine nicht erreicht: ein HTTP-Proxy
# auf 127.0.0.1, der den Pfad jeder angefragten URL aus einem Ordner liefert (sonst 404).
# Aufruf: python3 updateserver.py [Port, 8080] [Ordner, stubs/server]
import functools, http.server, os, sys, urllib.parse

class Proxy(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, pfad):
        return super().translate_path(urllib.parse.urlsplit(pfad).path)

    def list_directory(self, pfad):
        self.send_error(404)

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
ordner = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "server")
http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Proxy, directory=ordner)).serve_forever()
