-- Schema of the host's database, as far as the plug-in's SQL names it (SQLite stand-in).
CREATE TABLE IF NOT EXISTS SYS_CONFIG (
    PREVIEW_ORIENTATION TEXT
);
CREATE TABLE IF NOT EXISTS DOC_INFO (
    IDOC_ID INTEGER PRIMARY KEY,
    DOC_NO TEXT,
    DOC_STATUS INTEGER,
    INT_REV_NO INTEGER,
    END_OF_LIFE TEXT,
    CHECKED_OUT INTEGER NOT NULL DEFAULT 0 -- kept by the host stand-in's check in/out
);
