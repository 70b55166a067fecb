#!/usr/bin/env python3
"""Stand-in for a router plugged into this machine (a device): on 127.0.0.1 it answers the SSDP
M-SEARCH on UDP 1900 with a Location, serves its UPnP device description there (URLBase,
manufacturer, modelName, modelNumber, UDN, a WLANConfiguration service with a controlURL) and,
behind HTTP basic authentication, its set-up pages.

    router.py [--port 49152] [--manufacturer M] [--model M] [--number N] [--udn U] [--user U] [--password P]

It runs until killed; it prints "ready" once both sockets listen."""
import argparse, base64, http.server, socket, threading

a = argparse.ArgumentParser()
a.add_argument('--port', type=int, default=49152)
a.add_argument('--manufacturer', default='NETGEAR, Inc.')
a.add_argument('--model', default='DG834ADSL Firewall Router')
a.add_argument('--number', default='DG834')
a.add_argument('--udn', default='uuid:00000000-0000-0000-0000-000000000001')
a.add_argument('--user', default='admin')
a.add_argument('--password', default='password')
args = a.parse_args()
base = 'http://127.0.0.1:%d' % args.port

DESCRIPTION = f"""<?xml version="1.0"?>
<root xmlns="urn:schemas-upnp-org:device-1-0">
<specVersion><major>1</major><minor>0</minor></specVersion>
<URLBase>{base}</URLBase>
<device>
<deviceType>urn:schemas-upnp-org:device:InternetGatewayDevice:1</deviceType>
<friendlyName>{args.model}</friendlyName>
<manufacturer>{args.manufacturer}</manufacturer>
<manufacturerURL>http://127.0.0.1/</manufacturerURL>
<modelName>{args.model}</modelName>
<modelNumber>{args.number}</modelNumber>
<UDN>{args.udn}</UDN>
<serviceList><service>
<serviceType>urn:dslforum-org:service:WLANConfiguration:1</serviceType>
<serviceId>urn:dslforum-org:serviceId:WLANConfiguration1</serviceId>
<controlURL>/upnp/control/WLANConfiguration1</controlURL>
<SCPDURL>/WLANConfiguration1.xml</SCPDURL>
</service></serviceList>
</device>
</root>
"""

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        if self.path == '/description.xml':
            return self.answer(200, DESCRIPTION, 'text/xml')
        expected = 'Basic ' + base64.b64encode(f'{args.user}:{args.password}'.encode()).decode()
        if self.headers.get('Authorization') != expected:
            self.send_response(401)
            self.send_header('WWW-Authenticate', 'Basic realm="router"')
            self.send_header('Content-Length', '0')
            return self.end_headers()
        self.answer(200, '<html><body>router set-up</body></html>', 'text/html')

    def answer(self, code, body, kind):
        data = body.encode()
        self.send_response(code)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, *a):
        pass

def ssdp():
    s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    s.bind(('127.0.0.1', 1900))
    ready.set()
    while True:
        data, peer = s.recvfrom(4096)
        if data.startswith(b'M-SEARCH') and b'ssdp:discover' in data:
            s.sendto((f'HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=120\r\nST: upnp:rootdevice\r\nUSN: {args.udn}::upnp:rootdevice\r\n'
                      f'EXT:\r\nSERVER: stand-in UPnP/1.0\r\nLocation: {base}/description.xml\r\n\r\n').encode(), peer)

ready = threading.Event()
server = http.server.ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
threading.Thread(target=ssdp, daemon=True).start()
ready.wait()
print('ready', flush=True)
server.serve_forever()
