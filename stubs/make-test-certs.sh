#!/usr/bin/env bash
# Stand-in test data for the certificates of the CPS holder when no CPS card is used: dmpSendDoc (GynDMPClient.SendDocument.cs)
# then reads the PKCS#12 files C:\certificats\authentification.p12 and C:\certificats\signature.p12 (password 1234).
# Under Mono (no MONO_IOMAP) such a path is a file with that literal name in the working directory: this script makes
# both files, with openssl, in the directory given (default: the current one). A test CA issues an authentication
# certificate (digitalSignature, keyEncipherment) and a signature certificate (nonRepudiation) of the doctor of
# examples/GynDMPExample/settings.ini. Mono imports only PKCS#12 files with legacy algorithms (PBE-SHA1-3DES, SHA-1 MAC).
# Usage: stubs/make-test-certs.sh [directory]
set -euo pipefail
OUT="${1:-.}"
mkdir -p "$OUT"
TMP="$(mktemp -d)"
trap 'rm -rf "$TMP"' EXIT

SUBJ="/C=FR/O=Cabinet du Dr MARTIN/OU=3810002345678/CN=810002345678/SN=MARTIN/GN=CLAIRE"
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$TMP/ca.key" -out "$TMP/ca.pem" -days 3650 \
  -subj "/C=FR/O=TEST/CN=TEST AC GynDMP" 2>/dev/null
make_p12() { # name keyUsage
  openssl req -x509 -CA "$TMP/ca.pem" -CAkey "$TMP/ca.key" -newkey rsa:2048 -nodes -keyout "$TMP/$1.key" -out "$TMP/$1.pem" \
    -days 3650 -subj "$SUBJ" -addext "keyUsage=critical,$2" -addext "basicConstraints=CA:FALSE" 2>/dev/null
  openssl pkcs12 -export -in "$TMP/$1.pem" -inkey "$TMP/$1.key" -certfile "$TMP/ca.pem" -name "$1" -passout pass:1234 \
    -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -out "$OUT/C:\\certificats\\$1.p12"
}
make_p12 authentification "digitalSignature,keyEncipherment"
make_p12 signature "nonRepudiation"
