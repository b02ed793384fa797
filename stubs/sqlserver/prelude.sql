-- T-SQL functions the library's SQL calls, written for PostgreSQL. Loaded by the SQL Server stand-in at start.
CREATE OR REPLACE FUNCTION dateadd(unit text, n integer, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT d + CASE lower(unit)
    WHEN 'year' THEN make_interval(years => n) WHEN 'yy' THEN make_interval(years => n) WHEN 'yyyy' THEN make_interval(years => n)
    WHEN 'month' THEN make_interval(months => n) WHEN 'mm' THEN make_interval(months => n) WHEN 'm' THEN make_interval(months => n)
    WHEN 'week' THEN make_interval(weeks => n) WHEN 'wk' THEN make_interval(weeks => n)
    WHEN 'hour' THEN make_interval(hours => n) WHEN 'hh' THEN make_interval(hours => n)
    WHEN 'minute' THEN make_interval(mins => n) WHEN 'mi' THEN make_interval(mins => n)
    WHEN 'second' THEN make_interval(secs => n) WHEN 'ss' THEN make_interval(secs => n)
    ELSE make_interval(days => n) END
$$
;
CREATE OR REPLACE FUNCTION datediff(unit text, a timestamp, b timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower(unit)
    WHEN 'year' THEN extract(year FROM b)::int - extract(year FROM a)::int
    WHEN 'yy' THEN extract(year FROM b)::int - extract(year FROM a)::int
    WHEN 'month' THEN (extract(year FROM b)::int - extract(year FROM a)::int) * 12 + extract(month FROM b)::int - extract(month FROM a)::int
    WHEN 'mm' THEN (extract(year FROM b)::int - extract(year FROM a)::int) * 12 + extract(month FROM b)::int - extract(month FROM a)::int
    WHEN 'hour' THEN floor(extract(epoch FROM b - a) / 3600)::int
    WHEN 'minute' THEN floor(extract(epoch FROM b - a) / 60)::int
    ELSE (b::date - a::date) END
$$
;
CREATE OR REPLACE FUNCTION datepart(unit text, d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$
  SELECT extract(isodow FROM d)::int % 7 + 1 WHERE lower(unit) IN ('weekday', 'dw')
  UNION ALL SELECT extract(year FROM d)::int WHERE lower(unit) IN ('year', 'yy', 'yyyy')
  UNION ALL SELECT extract(month FROM d)::int WHERE lower(unit) IN ('month', 'mm', 'm')
  UNION ALL SELECT extract(day FROM d)::int WHERE lower(unit) IN ('day', 'dd', 'd')
$$
;
CREATE OR REPLACE FUNCTION year(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(year FROM d)::int $$
;
CREATE OR REPLACE FUNCTION month(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(month FROM d)::int $$
;
CREATE OR REPLACE FUNCTION day(d timestamp) RETURNS integer LANGUAGE sql IMMUTABLE AS $$ SELECT extract(day FROM d)::int $$
