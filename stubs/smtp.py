# Stand-in for the outside SMTP server (smtp.gmail.com): takes mail on 127.0.0.1:587 with STARTTLS, advertises no AUTH,
# and writes each message, with its recipients, to a file in the folder given. Usage: smtp.py CERT KEY FOLDER
import os, ssl, sys, threading, time
from aiosmtpd.controller import Controller

cert, key, folder = sys.argv[1:]
tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
tls.minimum_version = ssl.TLSVersion.TLSv1  # Mono's SmtpClient offers only TLS 1.0 with SHA-1 suites
tls.set_ciphers("DEFAULT:@SECLEVEL=0")
tls.load_cert_chain(cert, key)


class Save:
    async def handle_DATA(self, server, session, envelope):
        with open(os.path.join(folder, "%d.eml" % time.time_ns()), "wb") as f:
            f.write(b"X-Rcpt-To: " + ", ".join(envelope.rcpt_tos).encode() + b"\r\n" + envelope.content)
        return "250 OK"


Controller(Save(), hostname="127.0.0.1", port=587, tls_context=tls, require_starttls=True,
           auth_exclude_mechanism=["LOGIN", "PLAIN"]).start()
threading.Event().wait()
