#!/bin/bash
# Stands in for the Windows installer of BelreRa: creates the PostgreSQL roles, databases and
# schema that stand in for the central InterBase server and the local database, points
# dbserver.example at this machine, and writes the registry values the program reads into
# Mono's registry (HKEY_LOCAL_MACHINE is kept under /etc/mono/registry/LocalMachine).
#
# Usage (as root): stubs/setup.sh [INSTALL_DIR] [SERVER]
#   INSTALL_DIR  the program folder, registry value Path (default /opt/lornerex)
#   SERVER       YES on the licence server, else NO (registry value Server, default NO)
# Installs no packages and starts nothing: a local PostgreSQL must already be running and
# reachable by the postgres user's psql, e.g. on Debian: pg_ctlcluster 15 main start
# Running it again changes nothing that is already in place.
set -euo pipefail

INSTALL_DIR=${1:-/opt/lornerex}
SERVER=${2:-NO}
SCHEMA=$(cd "$(dirname "$0")/../src/BelreRa/schema" && pwd)
REGISTRY=/etc/mono/registry/LocalMachine

CENTRAL_USER='<DB_USER>'
CENTRAL_PASSWORD='<DB_PASSWORD>'
CENTRAL_DB='D:\Programme\LORNEREX-Sytetra\BBOffice-BBSytetra.gdb'
LOCAL_USER=bbsytetra
LOCAL_PASSWORD=bbsytetra
LOCAL_DB=bbsytetra

pg() { runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 "$@"; }

# The code connects to the central database by this name.
grep -qE '^[[:space:]]*127\.0\.0\.1[[:space:]]+(.*[[:space:]])?dbserver\.example([[:space:]]|$)' /etc/hosts \
    || echo '127.0.0.1 dbserver.example' >> /etc/hosts

# Password logins over TCP on 127.0.0.1.
HBA=$(pg -Atc 'SHOW hba_file')
if ! grep -qE '^[[:space:]]*host[[:space:]]+all[[:space:]]+all[[:space:]]+127\.0\.0\.1/32[[:space:]]+(scram-sha-256|md5|password|trust)' "$HBA"; then
    sed -i '1i host all all 127.0.0.1/32 scram-sha-256' "$HBA"
    pg -c 'SELECT pg_reload_conf()' >/dev/null
fi

# ensure_db ROLE PASSWORD DATABASE SCHEMAFILE
ensure_db() {
    pg -v u="$1" -v p="$2" -v d="$3" <<'SQL'
SELECT format('CREATE ROLE %I LOGIN', :'u') WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'u') \gexec
ALTER ROLE :"u" LOGIN PASSWORD :'p';
SELECT format('CREATE DATABASE %I OWNER %I', :'d', :'u') WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = :'d') \gexec
SQL
    PGPASSWORD="$2" PGOPTIONS="-c client_min_messages=warning" psql -X -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U "$1" -d "$3" -f "$4"
}
ensure_db "$CENTRAL_USER" "$CENTRAL_PASSWORD" "$CENTRAL_DB" "$SCHEMA/central.sql"
ensure_db "$LOCAL_USER" "$LOCAL_PASSWORD" "$LOCAL_DB" "$SCHEMA/local.sql"

# reg_set 'KEY\PATH' NAME VALUE: a string value in Mono's on-disk registry (one folder per key,
# named in lower case, with the key's values in values.xml), other values kept.
reg_set() {
    local dir
    dir="$REGISTRY/$(printf '%s' "$1" | tr '\\' '/' | tr '[:upper:]' '[:lower:]')"
    mkdir -p "$dir"
    [ -f "$dir/values.xml" ] || printf '<values>\n</values>\n' > "$dir/values.xml"
    N="$2" V="$3" perl -0pi -e '
        sub esc { my $s = shift; $s =~ s/&/&amp;/g; $s =~ s/</&lt;/g; $s =~ s/>/&gt;/g; $s =~ s/"/&quot;/g; $s =~ s/\x27/&apos;/g; $s }
        my ($n, $v) = (esc($ENV{N}), esc($ENV{V}));
        s{<value name="\Q$n\E"\s+type="[^"]*">.*?</value>\n?}{}s;
        s{</values>}{<value name="$n"\ntype="string">$v</value>\n</values>};
    ' "$dir/values.xml"
}

mkdir -p "$INSTALL_DIR"
reg_set 'SOFTWARE\LORNEREX-Sytetra Ltd.' Path "$INSTALL_DIR"
reg_set 'SOFTWARE\LORNEREX-Sytetra Ltd.' Server "$SERVER"
reg_set 'SOFTWARE\ODBC\ODBC.INI\BBSytetra' Server 127.0.0.1
reg_set 'SOFTWARE\ODBC\ODBC.INI\BBSytetra' Database "$LOCAL_DB"
reg_set 'SOFTWARE\ODBC\ODBC.INI\BBSytetra' UID "$LOCAL_USER"
reg_set 'SOFTWARE\ODBC\ODBC.INI\BBSytetra' Password "$LOCAL_PASSWORD"
