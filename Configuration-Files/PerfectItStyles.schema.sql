-- The style library: one row per change to a style. The library is the latest row of each
-- (Name, Edition); a row without a Definition means the style was removed.
CREATE TABLE IF NOT EXISTS StyleEvents (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Command TEXT NOT NULL,
    Name TEXT NOT NULL,
    Edition INTEGER NOT NULL,
    Definition TEXT NULL,
    Created TEXT NOT NULL
);
CREATE INDEX IF NOT EXISTS StyleEventsByStyle ON StyleEvents (Name, Edition, Id);
