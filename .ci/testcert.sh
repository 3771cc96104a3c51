#!/usr/bin/env bash
# Makes a test CA, a signer, a revoked signer, an expired signer and a TSA certificate with openssl under
# bin/testcert/ (outside git), and imports the signer into Mono's CurrentUser My store (CA into Trust) with
# certmgr. The certificates name the local PkiServer (127.0.0.1:18080) in their AIA (OCSP, caIssuers) and CDP.
set -euo pipefail
cd "$(dirname "$0")/.."
d=bin/testcert
pass=${TESTCERT_PASS:-test}
url=http://127.0.0.1:18080
rm -rf "$d"; mkdir -p "$d/new"; cd "$d"
: > index.txt; echo 1000 > serial
cat > ca.cnf <<CNF
[ca]
default_ca = test
[test]
dir = .
database = index.txt
serial = serial
new_certs_dir = new
default_md = sha256
policy = any
copy_extensions = none
unique_subject = no
[any]
commonName = supplied
organizationName = optional
countryName = optional
[req]
distinguished_name = dn
[dn]
[v3_ca]
basicConstraints = critical,CA:true
keyUsage = critical,keyCertSign,cRLSign
subjectKeyIdentifier = hash
[leaf]
basicConstraints = CA:false
keyUsage = critical,digitalSignature,nonRepudiation
authorityKeyIdentifier = keyid
authorityInfoAccess = OCSP;URI:$url/ocsp,caIssuers;URI:$url/ca.cer
crlDistributionPoints = URI:$url/ca.crl
[tsa]
basicConstraints = CA:false
keyUsage = critical,digitalSignature
extendedKeyUsage = critical,timeStamping
authorityKeyIdentifier = keyid
CNF
q() { "$@" >/dev/null 2>&1; }
q openssl req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.pem -days 3650 -subj "/CN=IXVILIA Test CA/O=IXVILIA/C=VN" -config ca.cnf -extensions v3_ca
openssl x509 -in ca.pem -outform DER -out ca.cer
# Mono 6.8 attaches no private key to a certificate (store or .pfx) when the key's private exponent or a CRT
# value is shorter than its full length (leading zero bytes; one key in a few dozen), so such a key is made again.
rsakey() { # file
  until openssl rsa -in "$1" -traditional 2>/dev/null | openssl asn1parse 2>/dev/null | awk -F: '/INTEGER/ { l[++i] = length($NF) }
      END { exit !(l[4] == l[2] && l[5] == l[2] / 2 && l[6] == l[2] / 2 && l[7] == l[2] / 2 && l[8] == l[2] / 2 && l[9] == l[2] / 2) }'; do
    q openssl genrsa -out "$1" 2048
  done
}
leaf() { # name CN ext [startdate enddate]
  rsakey "$1.key"
  q openssl req -new -key "$1.key" -out "$1.csr" -subj "/CN=$2/O=IXVILIA/C=VN" -config ca.cnf
  local dates=(-days 730); [ $# -gt 3 ] && dates=(-startdate "$4" -enddate "$5")
  q openssl ca -batch -config ca.cnf -cert ca.pem -keyfile ca.key -extensions "$3" "${dates[@]}" -in "$1.csr" -out "$1.pem"
  openssl x509 -in "$1.pem" -outform DER -out "$1.cer"
  openssl pkcs12 -export -legacy -in "$1.pem" -inkey "$1.key" -certfile ca.pem -passout "pass:$pass" -out "$1.pfx"
}
leaf signer "Nguyen Van Test" leaf
leaf revoked "Tran Thi Revoked" leaf
leaf expired "Le Van Expired" leaf 20200101000000Z 20210101000000Z
leaf tsa "IXVILIA Test TSA" tsa
q openssl ca -config ca.cnf -cert ca.pem -keyfile ca.key -revoke revoked.pem
openssl x509 -in signer.pem -noout -serial | cut -d= -f2 > signer.serial

# Mono's store: signer with its key (My), the CA as trusted root.
if command -v certmgr >/dev/null; then
  for f in ~/.config/.mono/certs/{My,Trust}/*.cer; do # earlier runs' test certificates
    [ -f "$f" ] && openssl x509 -inform DER -in "$f" -noout -issuer 2>/dev/null | grep -q "IXVILIA Test CA" && rm -f "$f"
  done
  q certmgr -importKey -c -p "$pass" My signer.pfx
  q certmgr -add -c My signer.cer
  q certmgr -add -c Trust ca.cer || true
fi
echo "testcert: $(pwd) (signer serial $(cat signer.serial))"
