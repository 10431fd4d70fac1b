#!/usr/bin/python3
# Stand-in for the IEC 61850 gateway's FTP server (not the gateway): serves this folder's
# spazc40x.cid on 127.0.0.1 port 21 to one user, by Debian's python3-pyftpdlib.
# Usage: /usr/bin/python3 stubs/gateway/gateway.py [USER PASSWORD]   (default: gateway gateway)
import os
import sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

user, password = (sys.argv[1:3] + ["gateway", "gateway"])[:2]
authorizer = DummyAuthorizer()
authorizer.add_user(user, password, os.path.dirname(os.path.abspath(__file__)), perm="elr")
FTPHandler.authorizer = authorizer
FTPHandler.auth_failed_timeout = 0
FTPServer(("127.0.0.1", 21), FTPHandler).serve_forever()
