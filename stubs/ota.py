# Stand-in for the hotel's OTA server: python3 ota.py PORT HOTELS.xml
import sys, xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer

NS = '{http://www.opentravel.org/OTA/2003/05}'
hotels = list(ET.parse(sys.argv[2]).getroot())

class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        rq = ET.fromstring(self.rfile.read(int(self.headers['Content-Length'])))
        code = rq.find('.//' + NS + 'HotelDescriptiveInfo').get('HotelCode')
        key = dict(rq.find('.//' + NS + 'RequestorID').attrib, HotelCode=code)
        hotel = [h for h in hotels if h.attrib == key]
        rs = ET.Element(NS + 'OTA_HotelDescriptiveInfoRS')
        if hotel:
            ET.SubElement(rs, NS + 'Success')
            ET.SubElement(ET.SubElement(rs, NS + 'HotelDescriptiveContents'), hotel[0].tag, HotelCode=code).extend(hotel[0])
        else:
            ET.SubElement(ET.SubElement(rs, NS + 'Errors'), NS + 'Error').text = 'Authentication failed'
        self.send_response(200)
        self.end_headers()
        self.wfile.write(ET.tostring(rs, encoding='utf-8'))

HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
