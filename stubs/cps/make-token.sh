#!/usr/bin/env bash
# Stand-in for the health professional's CPS card (a smart card read through the CPS middleware's PKCS#11 module):
# a SoftHSM2 token holding a test CPS's authentication and signature certificates and their RSA keys (same CKA_ID,
# non-private objects, so that they are read and sign without any PIN), and SoftHSM2's PKCS#11 module exposed
# under the middleware's name libcps3_pkcs11_lux.so.
# Makes everything afresh under stubs/cps/token/ (generated, not committed). The test run then needs:
#   SOFTHSM2_CONF=<repo>/stubs/cps/token/softhsm2.conf  LD_LIBRARY_PATH=<repo>/stubs/cps/token/lib
set -euo pipefail
DIR="$(cd "$(dirname "$0")" && pwd)"
OUT="$DIR/token"
MODULE=/usr/lib/softhsm/libsofthsm2.so

rm -rf "$OUT"
mkdir -p "$OUT/tokens" "$OUT/lib"
cat > "$OUT/softhsm2.conf" <<CONF
directories.tokendir = $OUT/tokens
objectstore.backend = file
log.level = ERROR
slots.removable = false
CONF
export SOFTHSM2_CONF="$OUT/softhsm2.conf"
ln -s "$MODULE" "$OUT/lib/libcps3_pkcs11_lux.so"

# The card's own PINs (SO and holder): set when the token is made, never used afterwards.
softhsm2-util --init-token --free --label "CPS TEST" --so-pin 87654321 --pin 1234 >/dev/null

# A test CPS of the doctor of examples/GynDMPExample/settings.ini, issued by a test CA
SUBJ="/C=FR/O=Cabinet du Dr MARTIN/OU=3810002345678/CN=810002345678/SN=MARTIN/GN=CLAIRE"
cd "$OUT"
openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.pem -days 3650 -subj "/C=FR/O=TEST/CN=TEST AC CPS" 2>/dev/null
openssl req -x509 -CA ca.pem -CAkey ca.key -newkey rsa:2048 -nodes -keyout auth.key -out auth.pem -days 3650 -subj "$SUBJ" \
  -addext "keyUsage=critical,digitalSignature,keyEncipherment" -addext "basicConstraints=CA:FALSE" 2>/dev/null
openssl req -x509 -CA ca.pem -CAkey ca.key -newkey rsa:2048 -nodes -keyout sign.key -out sign.pem -days 3650 -subj "$SUBJ" \
  -addext "keyUsage=critical,nonRepudiation" -addext "basicConstraints=CA:FALSE" 2>/dev/null
for c in auth sign; do
  openssl x509 -in $c.pem -outform DER -out $c.der
  openssl rsa -in $c.key -traditional -outform DER -out $c.key.der 2>/dev/null
done

# Write them on the token through Pkcs11Interop (the package GynDMP uses)
PKGS="${NUGET_PACKAGES:-$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')}"
P11="$PKGS/pkcs11interop/5.3.0/lib/net45/Pkcs11Interop.dll"
[ -f "$P11" ] || dotnet restore "$DIR/../../src/GynDMP/GynDMP.csproj" >/dev/null
cp "$P11" "$DIR/../../src/GynDMP/Pkcs11/Pkcs11Interop.dll.config" "$OUT/"
mcs -nologo -out:"$OUT/MakeToken.exe" -r:"$OUT/Pkcs11Interop.dll" "$DIR/MakeToken.cs"
mono "$OUT/MakeToken.exe" "$MODULE" "CPS TEST" 01 "Certificat d'authentification CPS" auth.der auth.key.der \
  02 "Certificat de signature CPS" sign.der sign.key.der

echo "CPS token ready: SOFTHSM2_CONF=$OUT/softhsm2.conf LD_LIBRARY_PATH=$OUT/lib"
