-- Central database (ODBC data source LORNEREX-Update): licence records and workstation log.
CREATE TABLE IF NOT EXISTS "KUNDE_REISEPASSDATEN" (
    "KD_ID_FK" text,
    "REISEPASS_NR" text,
    "AUSSTELLUNGSORT" text,
    "GUELTIG_BIS" text
);

CREATE TABLE IF NOT EXISTS "KUNDE_KFZ" (
    "KD_ID_FK" text,
    "KENNZEICHEN" text,
    "FAHRZEUGTYP" text
);
