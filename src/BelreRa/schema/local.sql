-- Local database (ODBC data source BBSytetra): the installation's parameters.
CREATE TABLE IF NOT EXISTS "VERWALTUNG_PARAMETER" (
    "KD_NUMMER" text,
    "LIZENZ" text,
    "VERSION" text,
    "HASH" text
);
