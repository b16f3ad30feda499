#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had here: a small TDS 7.4 server (standard library only)
that hands the SQL to SQLite, one database file per login database name in stubs/data/.
Usage: python3 stubs/sqlserver.py PORT   (listens on 127.0.0.1)"""
import os, re, socketserver, sqlite3, struct, sys

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data')
COLLATION = b'\x09\x04\xd0\x00\x34'
PRELOGIN = b'\x00\x00\x0b\x00\x06\x01\x00\x11\x00\x01\xff\x0f\x00\x07\xd0\x00\x00\x02'
TX = b'\x08' + struct.pack('<Q', 1)


def bvarchar(s):
	return bytes([len(s)]) + s.encode('utf-16-le')


def usvarchar(s):
	return struct.pack('<H', len(s)) + s.encode('utf-16-le')


def varbytes(b):
	return struct.pack('<H', len(b)) + b


def token(kind, body):
	return bytes([kind]) + struct.pack('<H', len(body)) + body


def envchange(kind, new, old):
	return token(0xE3, bytes([kind]) + new + old)


def done(status=0, count=0):
	return b'\xfd' + struct.pack('<HHQ', status, 0, count)


def column(values):
	v = next((x for x in values if x is not None), '')
	if isinstance(v, int):
		return b'\x26\x08', lambda x: b'\x08' + struct.pack('<q', x), b'\x00'
	if isinstance(v, float):
		return b'\x6d\x08', lambda x: b'\x08' + struct.pack('<d', x), b'\x00'
	if isinstance(v, bytes):
		return b'\xa5\x40\x1f', varbytes, b'\xff\xff'
	return b'\xe7\x40\x1f' + COLLATION, lambda x: varbytes(str(x).encode('utf-16-le')), b'\xff\xff'


def results(cur, rows, table=None, keys=()):
	names = [d[0] for d in cur.description]
	cols = [column([r[i] for r in rows]) for i in range(len(names))]
	out = b'\x81' + struct.pack('<H', len(names))
	out += b''.join(struct.pack('<IH', 0, 9) + c[0] + bvarchar(n) for c, n in zip(cols, names))
	if table:
		out += token(0xA4, b'\x01' + usvarchar(table))
		out += token(0xA5, b''.join(bytes([i + 1, 1, 8 if n in keys else 0]) for i, n in enumerate(names)))
	for r in rows:
		out += b'\xd1' + b''.join(c[2] if x is None else c[1](x) for c, x in zip(cols, r))
	return out


def value(kind, raw):
	if kind in (0x26, 0x68):
		return int.from_bytes(raw, 'little', signed=True)
	if kind == 0x6D:
		return struct.unpack('<d' if len(raw) == 8 else '<f', raw)[0]
	if kind in (0xE7, 0xEF):
		return raw.decode('utf-16-le')
	return raw.decode('latin-1') if kind in (0xA7, 0xAF) else raw


class Handler(socketserver.StreamRequestHandler):
	def handle(self):
		while True:
			kind, data = self.read()
			if kind is None:
				return
			if kind == 0x12:
				reply = PRELOGIN
			elif kind == 0x10:
				reply = self.login(data)
			elif kind == 0x01:
				reply = self.run(data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'))
			elif kind == 0x03:
				reply = self.rpc(data)
			else:
				reply = self.transaction(data)
			self.send(reply)

	def read(self):
		data = b''
		while True:
			head = self.rfile.read(8)
			if len(head) < 8:
				return None, None
			kind, status, length = struct.unpack('>BBH', head[:4])
			data += self.rfile.read(length - 8)
			if status & 1:
				return kind, data

	def send(self, data):
		for i in range(0, len(data), 4088):
			chunk = data[i:i + 4088]
			self.wfile.write(struct.pack('>BBHHBB', 4, i + 4088 >= len(data), len(chunk) + 8, 0, 1, 0) + chunk)

	def login(self, data):
		offset, count = struct.unpack_from('<HH', data, 68)
		os.makedirs(DATA, exist_ok=True)
		name = data[offset:offset + 2 * count].decode('utf-16-le')
		self.db = sqlite3.connect(os.path.join(DATA, name + '.db'), isolation_level=None)
		self.db.execute("CREATE TEMP VIEW sysobjects AS SELECT name AS id, name, 'U' AS xtype FROM main.sqlite_master WHERE type = 'table'")
		self.db.execute("CREATE TEMP VIEW sysindexes AS SELECT name AS id, 0 AS indid FROM main.sqlite_master WHERE type = 'table'")
		loginack = token(0xAD, b'\x01\x74\x00\x00\x04' + bvarchar('sqlite') + b'\x00\x00\x00\x00')
		return envchange(7, b'\x05' + COLLATION, b'\x00') + loginack + done()

	def run(self, sql, params=()):
		schema = re.search(r'FMTONLY\s+ON', sql, re.I)
		if schema:
			sql = re.sub(r'SET\s+\w+\s+\w+\s*;', '', sql, flags=re.I)
		try:
			cur = self.db.execute(sql.strip().rstrip(';'), params)
			if cur.description is None:
				return done(0x10, cur.rowcount) if cur.rowcount >= 0 else done()
			if schema:
				table = re.search(r'FROM\s+\[?(\w+)', sql, re.I).group(1)
				keys = [r[1] for r in self.db.execute('PRAGMA table_info(%s)' % table) if r[5]]
				return results(cur, [], table, keys) + done()
			rows = cur.fetchall()
			return results(cur, rows) + done()
		except sqlite3.Error as e:
			error = struct.pack('<IBB', 50000, 1, 16) + usvarchar(str(e)) + bvarchar('') + bvarchar('') + struct.pack('<I', 1)
			return token(0xAA, error) + done(0x02)

	def rpc(self, data):
		p = struct.unpack_from('<I', data)[0] + 6
		names, values = [], []
		while p < len(data):
			n = data[p]
			names.append(data[p + 1:p + 1 + 2 * n].decode('utf-16-le').lstrip('@'))
			p += 2 + 2 * n
			kind = data[p]
			if kind in (0x26, 0x68, 0x6D):
				size = data[p + 2]
				raw = data[p + 3:p + 3 + size] if size else None
				p += 3 + size
			else:
				maxlen, size = struct.unpack_from('<HH', data, p + 1)
				p += 3 + (5 if kind in (0xE7, 0xA7, 0xEF, 0xAF) else 0)
				if maxlen == 0xFFFF:
					raw, p = (b'', p + 8) if struct.unpack_from('<q', data, p)[0] != -1 else (None, p + 8)
					while raw is not None:
						size = struct.unpack_from('<I', data, p)[0]
						raw, p = raw + data[p + 4:p + 4 + size], p + 4 + size
						if size == 0:
							break
				else:
					size = struct.unpack_from('<H', data, p)[0]
					raw = data[p + 2:p + 2 + size] if size != 0xFFFF else None
					p += 2 + (size if raw is not None else 0)
			values.append(None if raw is None else value(kind, raw))
		return self.run(values[0], dict(zip(names[2:], values[2:])))

	def transaction(self, data):
		request = struct.unpack_from('<H', data, struct.unpack_from('<I', data)[0])[0]
		if request == 5:
			self.db.execute('BEGIN')
			return envchange(8, TX, b'\x00') + done()
		self.db.execute('COMMIT' if request == 7 else 'ROLLBACK')
		return envchange(9 if request == 7 else 10, b'\x00', TX) + done()


class Server(socketserver.ThreadingTCPServer):
	daemon_threads = True
	allow_reuse_address = True


Server(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
