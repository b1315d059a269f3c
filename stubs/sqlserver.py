# Stand-in for SQL Server: speaks just enough TDS to log in and run the stored procedure updateRAViewedDate on a CSV of remittance advices.
import csv, socketserver, struct, sys

advices = {row['XML_UID']: row for row in csv.DictReader(open(sys.argv[1]))}
PRELOGIN = struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 255) + bytes(6) + b'\x02'
NAME = 'sqlserver'.encode('utf-16-le')
ACK = b'\x01\x74\x00\x00\x04' + bytes([len(NAME) // 2]) + NAME + bytes(4)
LOGIN = b'\xe3\x08\x00\x07\x05\x09\x04\xd0\x00\x34\x00\xad' + struct.pack('<H', len(ACK)) + ACK + b'\xfd' + bytes(12)
COLUMN = 'IsTaxInvoice'.encode('utf-16-le')


def update_ra_viewed_date(data):
    i = struct.unpack_from('<I', data)[0]
    i += 4 + 2 * struct.unpack_from('<H', data, i)[0]
    args = {}
    while i < len(data):
        n = data[i]
        name = data[i + 1:i + 1 + 2 * n].decode('utf-16-le')
        i += 2 + 2 * n
        if data[i] == 0xe7:
            n = struct.unpack_from('<H', data, i + 8)[0]
            args[name] = data[i + 10:i + 10 + n].decode('utf-16-le')
            i += 10 + n
        else:
            n = data[i + 2]
            args[name] = int.from_bytes(data[i + 3:i + 3 + n], 'little', signed=True)
            i += 3 + n
    advice = advices.get(str(args['@XML_UID']))
    if advice is None:
        return b'\xfe' + struct.pack('<HHQ', 0x10, 0, 0)
    advice['LastViewedDate'], advice['ViewerEAN'] = args['@LastViewedDate'], args['@EAN_Number']
    print('viewed XML_UID=%s on %s by EAN %r' % (advice['XML_UID'], advice['LastViewedDate'], advice['ViewerEAN']), flush=True)
    return (b'\x81' + struct.pack('<HIHB', 1, 0, 0, 0x38) + bytes([len(COLUMN) // 2]) + COLUMN
            + b'\xd1' + struct.pack('<i', int(advice['IsTaxInvoice'])) + b'\xfe' + struct.pack('<HHQ', 0x10, 0, 1))


class Connection(socketserver.BaseRequestHandler):
    def handle(self):
        stream = self.request.makefile('rb')
        while True:
            data, status = b'', 0
            while not status & 1:
                head = stream.read(8)
                if len(head) < 8:
                    return
                kind, status, size = struct.unpack('>BBH', head[:4])
                data += stream.read(size - 8)
            answer = {0x12: lambda d: PRELOGIN, 0x10: lambda d: LOGIN, 3: update_ra_viewed_date}[kind](data)
            self.request.sendall(struct.pack('>BBHHBB', 4, 1, len(answer) + 8, 0, 1, 0) + answer)


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Connection).serve_forever()
