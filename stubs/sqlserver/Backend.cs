// Stand-in for Microsoft SQL Server: the PostgreSQL side. Each TDS connection has a PostgreSQL connection (Npgsql);
// the T-SQL that src/ writes is rewritten to PostgreSQL's dialect where the two differ, run there, and its results
// are written back as TDS tokens. CREATE PROCEDURE batches of db/ are kept here and run with their parameters bound.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    /// <summary>A NULL parameter value with the TDS type it was sent as.</summary>
    class TypedNull
    {
        public readonly byte Type;

        public TypedNull(byte pType)
        {
            Type = pType;
        }

        public NpgsqlDbType DbType
        {
            get
            {
                switch (Type)
                {
                    case 0x26: case 0x38: case 0x34: case 0x30: return NpgsqlDbType.Bigint;
                    case 0x7F: return NpgsqlDbType.Bigint;
                    case 0x68: case 0x32: return NpgsqlDbType.Boolean;
                    case 0x6D: case 0x3E: case 0x3B: return NpgsqlDbType.Double;
                    case 0x6A: case 0x6C: case 0x6E: case 0x3C: case 0x7A: return NpgsqlDbType.Numeric;
                    case 0x6F: case 0x3D: case 0x3A: case 0x28: case 0x2A: return NpgsqlDbType.Timestamp;
                    case 0xA5: case 0xAD: case 0x22: return NpgsqlDbType.Bytea;
                    case 0x24: return NpgsqlDbType.Uuid;
                    default: return NpgsqlDbType.Text;
                }
            }
        }
    }

    class Procedure
    {
        public string Name;
        public List<KeyValuePair<string, string>> Parameters = new List<KeyValuePair<string, string>>();
        public string Body;
    }

    static class Dialect
    {
        // PostgreSQL reserved words the schema uses as names, and names that start with a digit: they are quoted in lower case wherever they appear bracketed
        private static readonly HashSet<string> RESERVED = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "group", "order", "user", "desc", "asc", "to", "from", "table", "column", "check", "default", "end", "limit",
            "offset", "where", "select", "when", "then", "case", "primary", "references", "unique", "analyse", "analyze",
            "both", "leading", "trailing", "only", "all", "any", "some", "window", "with", "grant", "do", "else", "fetch",
            "for", "foreign", "having", "in", "into", "not", "null", "on", "or", "and", "placing", "returning", "union",
            "using", "variadic", "array", "as", "cast", "collate", "constraint", "create", "current_date", "current_time",
            "current_user", "distinct", "false", "true", "initially", "lateral", "localtime", "session_user", "symmetric"
        };

        /// <summary>The spelling of each name as the schema and the queries write it, to give result columns back their case.</summary>
        public static readonly Dictionary<string, string> Names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void LearnNames(string pSql)
        {
            foreach (Match m in Regex.Matches(stripLiterals(pSql), @"(?<=\[)[A-Za-z_][A-Za-z0-9_ ]*(?=\])|\b[A-Za-z_][A-Za-z0-9_]*\b"))
            {
                if (m.Value.Any(char.IsUpper))
                {
                    Names[m.Value] = m.Value;
                }
            }
        }

        public static string ColumnName(string pName)
        {
            string name;
            return Names.TryGetValue(pName, out name) ? name : pName;
        }

        private static string stripLiterals(string pSql)
        {
            return Regex.Replace(pSql, "'(?:[^']|'')*'", "''");
        }

        /// <summary>Applies pRewrite to the parts of the statement outside string literals.</summary>
        private static string outsideLiterals(string pSql, Func<string, string> pRewrite)
        {
            StringBuilder result = new StringBuilder();
            int last = 0;
            foreach (Match m in Regex.Matches(pSql, "'(?:[^']|'')*'"))
            {
                result.Append(pRewrite(pSql.Substring(last, m.Index - last)));
                result.Append(m.Value);
                last = m.Index + m.Length;
            }
            result.Append(pRewrite(pSql.Substring(last)));
            return result.ToString();
        }

        /// <summary>T-SQL as the library writes it, in PostgreSQL's dialect.</summary>
        public static string Translate(string pSql)
        {
            string sql = outsideLiterals(pSql, part =>
            {
                part = Regex.Replace(part, @"\[([^\]]+)\]", m => RESERVED.Contains(m.Groups[1].Value) || !Regex.IsMatch(m.Groups[1].Value, @"^[A-Za-z_]\w*$")
                    ? "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"" : m.Groups[1].Value);
                part = Regex.Replace(part, @"\bN(?=')", "");
                // A COLLATE clause is dropped, so comparisons follow the PostgreSQL database's own
                // collation rather than the one the statement names, as SQL Server would.
                part = Regex.Replace(part, @"\bCOLLATE\s+\w+", "", RegexOptions.IgnoreCase);
                // NOLOCK is dropped: reads here see only committed rows, whereas SQL Server under
                // NOLOCK may also read rows of uncommitted transactions.
                part = Regex.Replace(part, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bdbo\.", "", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bISNULL\s*\(", "COALESCE(", RegexOptions.IgnoreCase);
                // PostgreSQL's LOCALTIMESTAMP is the start time of the current transaction, so
                // every statement in one transaction gets the same value here, unlike GETDATE in
                // SQL Server, which reads the clock for each statement.
                part = Regex.Replace(part, @"\bGETDATE\s*\(\s*\)", "LOCALTIMESTAMP", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bLEN\s*\(", "LENGTH(", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\b(DATEADD|DATEDIFF|DATEPART)\s*\(\s*(\w+)\s*,", m => m.Groups[1].Value.ToLowerInvariant() + "('" + m.Groups[2].Value.ToLowerInvariant() + "',", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bLIKE\b", "ILIKE", RegexOptions.IgnoreCase);
                return part;
            });

            // UPDATE t SET t.col = ...: PostgreSQL names the columns of SET without their table
            if (Regex.IsMatch(sql, @"^\s*UPDATE\b", RegexOptions.IgnoreCase))
            {
                sql = outsideLiterals(sql, part => Regex.Replace(part, @"(\bSET\s+|,\s*)[A-Za-z_][A-Za-z0-9_]*\.([A-Za-z_""][A-Za-z0-9_""]*\s*=)", "$1$2", RegexOptions.IgnoreCase));
            }

            // (SELECT TOP n ...) in a subquery: LIMIT n inside its brackets
            sql = outsideLiterals(sql, part => Regex.Replace(part, @"\(\s*SELECT\s+TOP\s+(\d+)\s+([^()]*)\)", "(SELECT $2 LIMIT $1)", RegexOptions.IgnoreCase));

            // SELECT [DISTINCT] TOP n ...: LIMIT n at the end
            Match top = Regex.Match(sql, @"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*\(?\s*(\d+)\s*\)?\s+", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = top.Groups[1].Value + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[2].Value;
            }
            return emptyAsZero(sql);
        }

        /// <summary>Numeric and bit columns of each table ("table.column", lower case), read from the loaded schema.</summary>
        public static readonly HashSet<string> NumericColumns = new HashSet<string>();

        /// <summary>SQL Server reads '' written to a numeric or bit column as 0: so does an INSERT or UPDATE here.</summary>
        private static string emptyAsZero(string pSql)
        {
            Match insert = Regex.Match(pSql, @"^(\s*INSERT\s+INTO\s+""?(\w+)""?\s*\(([^)]*)\)\s*VALUES\s*\()(.*)(\)\s*;?\s*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match update = Regex.Match(pSql, @"^\s*UPDATE\s+""?(\w+)""?\s+SET\b", RegexOptions.IgnoreCase);
            if (insert.Success)
            {
                string table = insert.Groups[2].Value.ToLowerInvariant();
                string[] columns = insert.Groups[3].Value.Split(',').Select(c => c.Trim().Trim('"').ToLowerInvariant()).ToArray();
                List<string> values = new List<string>();
                StringBuilder value = new StringBuilder();
                bool quoted = false;
                foreach (char c in insert.Groups[4].Value)
                {
                    if (c == '\'') quoted = !quoted;
                    if (c == ',' && !quoted)
                    {
                        values.Add(value.ToString());
                        value.Clear();
                    }
                    else value.Append(c);
                }
                values.Add(value.ToString());
                if (values.Count != columns.Length) return pSql;
                for (int i = 0; i < values.Count; i++)
                {
                    // Numeric columns here include decimal and numeric ones, which also get 0,
                    // whereas SQL Server fails when converting '' to decimal or numeric.
                    if (values[i].Trim() == "''" && NumericColumns.Contains(table + "." + columns[i])) values[i] = " '0'";
                }
                return insert.Groups[1].Value + string.Join(",", values) + insert.Groups[5].Value;
            }
            if (update.Success)
            {
                string table = update.Groups[1].Value.ToLowerInvariant();
                return Regex.Replace(pSql, @"\b(\w+)\s*=\s*''(?!')", m => NumericColumns.Contains(table + "." + m.Groups[1].Value.ToLowerInvariant()) ? m.Groups[1].Value + " = '0'" : m.Value);
            }
            return pSql;
        }

        /// <summary>A CREATE TABLE or INSERT batch of db/ in PostgreSQL's dialect.</summary>
        public static string TranslateDdl(string pSql)
        {
            string sql = Translate(pSql);
            sql = outsideLiterals(sql, part =>
            {
                part = Regex.Replace(part, @"\bn?varchar\s*\(\s*max\s*\)|\bntext\b|\bnvarchar\b(?!\s*\()", "text", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bn?(?:var)?char\s*\(", "varchar(", RegexOptions.IgnoreCase);
                // A column declared date becomes a timestamp here and keeps any time of day
                // written to it, which SQL Server's date type drops.
                part = Regex.Replace(part, @"(?<=[\w""\]]\s+)\b(?:smalldatetime|datetime2|datetime|date)\b", "timestamp", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bfloat\b", "double precision", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bmoney\b", "numeric(19,4)", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bvarbinary\s*\(\s*max\s*\)|\bimage\b", "bytea", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\btinyint\b", "smallint", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bbit\b", "boolean", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\buniqueidentifier\b", "uuid", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\bIDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "GENERATED BY DEFAULT AS IDENTITY", RegexOptions.IgnoreCase);
                part = Regex.Replace(part, @"\b(?:NON)?CLUSTERED\b", "", RegexOptions.IgnoreCase);
                return part;
            });
            return sql;
        }

        /// <summary>CREATE PROCEDURE name @p type [= default], ... AS [BEGIN] body [END]</summary>
        public static Procedure ParseProcedure(string pSql)
        {
            Match m = Regex.Match(pSql, @"^(?:\s*--[^\n]*\n)*\s*CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) return null;
            Procedure p = new Procedure { Name = m.Groups[1].Value };
            // Only each parameter's name and type word are kept; a default after = and an OUTPUT
            // mark are not, so no declared default is ever applied and no output value is sent
            // back.
            foreach (Match param in Regex.Matches(m.Groups[2].Value, @"@(\w+)\s+([A-Za-z]+(?:\s*\([^)]*\))?)"))
            {
                p.Parameters.Add(new KeyValuePair<string, string>(param.Groups[1].Value.ToLowerInvariant(), param.Groups[2].Value.ToLowerInvariant()));
            }
            string body = m.Groups[3].Value.Trim();
            Match block = Regex.Match(body, @"^BEGIN\b(.*)\bEND\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (block.Success) body = block.Groups[1].Value;
            body = Regex.Replace(body, @"^\s*SET\s+NOCOUNT\s+\w+\s*;?", "", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            p.Body = Regex.Replace(Translate(body), @"@(\w+)", pm => "@" + pm.Groups[1].Value.ToLowerInvariant());
            return p;
        }

        public static NpgsqlDbType DbType(string pDeclared)
        {
            string t = pDeclared.ToLowerInvariant();
            if (t.StartsWith("bigint")) return NpgsqlDbType.Bigint;
            if (t.StartsWith("int") || t.StartsWith("smallint") || t.StartsWith("tinyint")) return NpgsqlDbType.Integer;
            if (t.StartsWith("bit")) return NpgsqlDbType.Boolean;
            if (t.Contains("date")) return NpgsqlDbType.Timestamp;
            if (t.StartsWith("float") || t.StartsWith("real")) return NpgsqlDbType.Double;
            if (t.StartsWith("decimal") || t.StartsWith("numeric") || t.StartsWith("money")) return NpgsqlDbType.Numeric;
            if (t.Contains("binary") || t.StartsWith("image")) return NpgsqlDbType.Bytea;
            return NpgsqlDbType.Text;
        }
    }

    class Backend : IDisposable
    {
        public static string ConnectionString;
        public static readonly Dictionary<string, Procedure> Procedures = new Dictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);

        private readonly NpgsqlConnection connection;
        private NpgsqlTransaction transaction;

        public Backend()
        {
            connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        public void Begin()
        {
            // A Begin while a transaction is open is ignored and the next Commit ends it, unlike
            // SQL Server, which counts nested transactions and commits only at the outermost.
            if (transaction == null) transaction = connection.BeginTransaction();
        }

        public void Commit()
        {
            if (transaction != null) transaction.Commit();
            transaction = null;
        }

        public void Rollback()
        {
            if (transaction != null) transaction.Rollback();
            transaction = null;
        }

        /// <summary>Runs a SQL batch and writes its results, ending with DONE.</summary>
        public void Batch(string pSql, TokenWriter pOut)
        {
            string sql = pSql.Trim();
            if (Environment.GetEnvironmentVariable("STANDIN_TRACE") != null) Console.Error.WriteLine("batch: " + sql);
            Dialect.LearnNames(sql);
            // A lone SET option such as SET NOCOUNT ON is acknowledged without being applied,
            // unlike SQL Server, where the option changes the session's later behaviour.
            if (Regex.IsMatch(sql, @"^SET\s+\w+\s+\w+\s*;?$", RegexOptions.IgnoreCase))
            {
                pOut.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_FINAL, 0);
                return;
            }
            // SqlCommandBuilder asks for the key columns of its SELECT in browse mode, without rows
            Match browse = Regex.Match(sql, @"SET\s+FMTONLY\s+ON\s*;(.*?)\s*SET\s+FMTONLY\s+OFF", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (browse.Success && Regex.IsMatch(sql, @"SET\s+NO_BROWSETABLE\s+ON", RegexOptions.IgnoreCase))
            {
                keyInfo(Dialect.Translate(browse.Groups[1].Value.Trim()), pOut);
                return;
            }
            run(Dialect.Translate(sql), null, pOut, false);
        }

        /// <summary>COLMETADATA, then TABNAME and COLINFO naming each column's table and key, as browse mode answers.</summary>
        private void keyInfo(string pSql, TokenWriter pOut)
        {
            try
            {
                using (NpgsqlCommand command = new NpgsqlCommand(pSql, connection, transaction))
                using (NpgsqlDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
                {
                    var schema = reader.GetColumnSchema();
                    Results.Write(reader, pOut);
                    List<string> tables = schema.Select(c => c.BaseTableName).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
                    TokenWriter names = new TokenWriter();
                    foreach (string table in tables)
                    {
                        names.Byte(1);
                        names.USVarChar(Dialect.ColumnName(table));
                    }
                    byte[] data = names.ToArray();
                    pOut.Byte(0xA4);
                    pOut.UShort(data.Length);
                    pOut.Bytes(data);
                    TokenWriter info = new TokenWriter();
                    for (int i = 0; i < schema.Count; i++)
                    {
                        int table = tables.IndexOf(schema[i].BaseTableName) + 1;
                        info.Byte((byte)(i + 1));
                        info.Byte((byte)table);
                        info.Byte((byte)((table == 0 ? 0x04 : 0) | (schema[i].IsKey == true ? 0x08 : 0)));
                    }
                    data = info.ToArray();
                    pOut.Byte(0xA5);
                    pOut.UShort(data.Length);
                    pOut.Bytes(data);
                    pOut.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_COUNT, 0, true);
                }
            }
            catch (PostgresException e)
            {
                // As in run, errors here carry number 50000 instead of SQL Server's own error
                // numbers.
                pOut.Error(50000, e.MessageText + ": " + pSql);
                pOut.Done(TokenWriter.TOKEN_DONE, TokenWriter.DONE_ERROR, 0);
            }
        }

        /// <summary>Runs a stored procedure, or sp_executesql, with its parameters, ending with DONEPROC.</summary>
        public void Call(string pName, List<KeyValuePair<string, object>> pParameters, TokenWriter pOut)
        {
            List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
            string sql;
            if (pName.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string statement = (string)pParameters[0].Value;
                Dialect.LearnNames(statement);
                sql = Regex.Replace(Dialect.Translate(statement), @"@(\w+)", m => "@" + m.Groups[1].Value.ToLowerInvariant());
                // The first two parameters of sp_executesql, the statement and its parameter
                // declarations, are skipped, so each type comes from the value sent rather than
                // from those declarations, as it would in SQL Server.
                foreach (KeyValuePair<string, object> p in pParameters.Skip(2))
                {
                    string name = p.Key.Trim().TrimStart('@').ToLowerInvariant();
                    TypedNull typedNull = p.Value as TypedNull;
                    parameters.Add(typedNull != null ? new NpgsqlParameter(name, typedNull.DbType) { Value = DBNull.Value } : new NpgsqlParameter(name, p.Value));
                }
            }
            else
            {
                Procedure procedure;
                if (!Procedures.TryGetValue(pName.Trim(), out procedure))
                {
                    pOut.Error(2812, string.Format("Could not find stored procedure '{0}'.", pName));
                    pOut.Done(TokenWriter.TOKEN_DONEPROC, TokenWriter.DONE_ERROR, 0);
                    return;
                }
                sql = procedure.Body;
                for (int i = 0; i < procedure.Parameters.Count; i++)
                {
                    string name = procedure.Parameters[i].Key;
                    // A parameter the call leaves out is NULL here, unlike SQL Server, which uses
                    // the declared default or fails with error 201 when there is none.
                    object value = DBNull.Value;
                    KeyValuePair<string, object> given = pParameters.FirstOrDefault(p => p.Key.Trim().TrimStart('@').Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (given.Key != null) value = given.Value ?? DBNull.Value;
                    else if (i < pParameters.Count && pParameters[i].Key == "") value = pParameters[i].Value ?? DBNull.Value;
                    if (value is TypedNull) value = DBNull.Value;
                    NpgsqlDbType type = Dialect.DbType(procedure.Parameters[i].Value);
                    if (value is bool && type != NpgsqlDbType.Boolean) value = (bool)value ? 1 : 0;
                    parameters.Add(new NpgsqlParameter(name, type) { Value = value });
                }
            }
            run(sql, parameters, pOut, true);
        }

        private void run(string pSql, List<NpgsqlParameter> pParameters, TokenWriter pOut, bool pProc)
        {
            byte innerDone = pProc ? TokenWriter.TOKEN_DONEINPROC : TokenWriter.TOKEN_DONE;
            byte finalDone = pProc ? TokenWriter.TOKEN_DONEPROC : TokenWriter.TOKEN_DONE;
            try
            {
                using (NpgsqlCommand command = new NpgsqlCommand(pSql, connection, transaction))
                {
                    if (pParameters != null) command.Parameters.AddRange(pParameters.ToArray());
                    TokenWriter results = new TokenWriter();
                    int sets = 0;
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                            {
                                long rows = Results.Write(reader, results);
                                results.Done(innerDone, TokenWriter.DONE_COUNT | TokenWriter.DONE_MORE, rows, true);
                                sets++;
                            }
                        } while (reader.NextResult());
                        reader.Close();
                        pOut.Bytes(results.ToArray());
                        if (pProc)
                        {
                            pOut.Byte(TokenWriter.TOKEN_RETURNSTATUS);
                            // The return status is always 0, unlike SQL Server, which sends the
                            // value of the procedure's RETURN statement.
                            pOut.Int(0);
                        }
                        int affected = reader.RecordsAffected;
                        if (sets == 0 && affected >= 0) pOut.Done(finalDone, TokenWriter.DONE_COUNT, affected);
                        else pOut.Done(finalDone, TokenWriter.DONE_FINAL, 0);
                    }
                }
            }
            catch (PostgresException e)
            {
                // After a PostgreSQL error inside a transaction, later statements fail until
                // Rollback, unlike SQL Server, where most statement errors leave the transaction
                // usable.
                Console.Error.WriteLine("error: " + e.MessageText + " in: " + pSql);
                // Every database error is reported with number 50000 and the SQL text appended,
                // whereas SQL Server gives each error its own number, such as 2627 for a duplicate
                // primary key.
                pOut.Error(50000, e.MessageText + (e.Position > 0 ? " (at " + e.Position + ")" : "") + ": " + pSql);
                pOut.Done(finalDone, TokenWriter.DONE_ERROR, 0);
            }
            catch (Exception e) when (e is NpgsqlException || e is InvalidCastException || e is FormatException || e is ArgumentException)
            {
                Console.Error.WriteLine("error: " + e.Message + " in: " + pSql);
                pOut.Error(50000, e.Message + ": " + pSql);
                pOut.Done(finalDone, TokenWriter.DONE_ERROR, 0);
            }
        }

        /// <summary>Runs db/: tables and reference rows once into an empty database, procedures into memory every time.</summary>
        public static void LoadSchema(string pFolder)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                foreach (string statement in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "prelude.sql")).Aggregate("", (a, l) => a + l + "\n").Split("\n;\n", StringSplitOptions.RemoveEmptyEntries))
                {
                    using (NpgsqlCommand command = new NpgsqlCommand(statement, connection)) command.ExecuteNonQuery();
                }
                bool loaded;
                using (NpgsqlCommand check = new NpgsqlCommand("SELECT to_regclass('standin_loaded') IS NOT NULL", connection)) loaded = (bool)check.ExecuteScalar();

                foreach (string file in Directory.GetFiles(pFolder, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
                {
                    string text = File.ReadAllText(file);
                    Dialect.LearnNames(text);
                    foreach (string batch in Regex.Split(text, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    {
                        if (batch.Trim() == "") continue;
                        Procedure procedure = Dialect.ParseProcedure(batch);
                        if (procedure != null)
                        {
                            Procedures[procedure.Name] = procedure;
                        }
                        else if (!loaded)
                        {
                            using (NpgsqlCommand command = new NpgsqlCommand(Dialect.TranslateDdl(batch), connection)) command.ExecuteNonQuery();
                        }
                    }
                }
                if (!loaded)
                {
                    using (NpgsqlCommand done = new NpgsqlCommand("CREATE TABLE standin_loaded (at timestamp)", connection)) done.ExecuteNonQuery();
                }
                using (NpgsqlCommand numeric = new NpgsqlCommand("SELECT table_name || '.' || column_name FROM information_schema.columns WHERE table_schema = 'public' " +
                    "AND data_type IN ('smallint', 'integer', 'bigint', 'real', 'double precision', 'numeric', 'boolean')", connection))
                using (NpgsqlDataReader reader = numeric.ExecuteReader())
                {
                    while (reader.Read()) Dialect.NumericColumns.Add(reader.GetString(0).ToLowerInvariant());
                }
            }
        }
    }

    /// <summary>Writes a PostgreSQL result set as COLMETADATA and ROW tokens.</summary>
    static class Results
    {
        enum Kind { Int, Short, Long, Bit, Float, Decimal, DateTime, Text, Binary, Guid }

        public static long Write(NpgsqlDataReader pReader, TokenWriter pOut)
        {
            int count = pReader.FieldCount;
            Kind[] kinds = new Kind[count];
            byte[] scales = new byte[count];
            var schema = pReader.GetColumnSchema();

            pOut.Byte(TokenWriter.TOKEN_COLMETADATA);
            pOut.UShort(count);
            for (int i = 0; i < count; i++)
            {
                Type type = pReader.GetFieldType(i);
                pOut.UInt(0);
                pOut.UShort(0x0001 | 0x0008);
                if (type == typeof(int) || type == typeof(byte))
                {
                    kinds[i] = Kind.Int; pOut.Byte(0x26); pOut.Byte(4);
                }
                else if (type == typeof(short))
                {
                    kinds[i] = Kind.Short; pOut.Byte(0x26); pOut.Byte(2);
                }
                else if (type == typeof(long))
                {
                    kinds[i] = Kind.Long; pOut.Byte(0x26); pOut.Byte(8);
                }
                else if (type == typeof(bool))
                {
                    kinds[i] = Kind.Bit; pOut.Byte(0x68); pOut.Byte(1);
                }
                else if (type == typeof(double) || type == typeof(float))
                {
                    // A real column is sent in 8 bytes like double precision, whereas SQL Server
                    // sends real in 4 bytes.
                    kinds[i] = Kind.Float; pOut.Byte(0x6D); pOut.Byte(8);
                }
                else if (type == typeof(decimal))
                {
                    kinds[i] = Kind.Decimal;
                    int? scale = schema[i].NumericScale;
                    scales[i] = (byte)(scale.HasValue && scale.Value >= 0 && scale.Value <= 38 ? scale.Value : 4);
                    // Precision is always sent as 38, with scale 4 when PostgreSQL reports none;
                    // SQL Server sends the column's declared precision and scale.
                    pOut.Byte(0x6A); pOut.Byte(17); pOut.Byte(38); pOut.Byte(scales[i]);
                }
                else if (type == typeof(DateTime) || type == typeof(DateOnly))
                {
                    // Date and timestamp columns are both sent in this one form, to a
                    // three-hundredth of a second, whereas SQL Server sends date and datetime2
                    // columns as their own types with their own precision.
                    kinds[i] = Kind.DateTime; pOut.Byte(0x6F); pOut.Byte(8);
                }
                else if (type == typeof(byte[]))
                {
                    kinds[i] = Kind.Binary; pOut.Byte(0xA5); pOut.UShort(0xFFFF);
                }
                else if (type == typeof(Guid))
                {
                    kinds[i] = Kind.Guid; pOut.Byte(0x24); pOut.Byte(16);
                }
                else
                {
                    // Every other type, varchar(n) included, is sent in this one text form and
                    // encoded as UTF-16 in writeValue, whereas SQL Server reports each column's
                    // declared type and length.
                    kinds[i] = Kind.Text; pOut.Byte(0xE7); pOut.UShort(0xFFFF); pOut.Bytes(TokenWriter.COLLATION);
                }
                pOut.BVarChar(Dialect.ColumnName(pReader.GetName(i)));
            }

            long rows = 0;
            while (pReader.Read())
            {
                pOut.Byte(TokenWriter.TOKEN_ROW);
                for (int i = 0; i < count; i++)
                {
                    object value = pReader.IsDBNull(i) ? null : pReader.GetValue(i);
                    writeValue(pOut, kinds[i], scales[i], value);
                }
                rows++;
            }
            return rows;
        }

        private static void writeValue(TokenWriter pOut, Kind pKind, byte pScale, object pValue)
        {
            switch (pKind)
            {
                case Kind.Int:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(4); pOut.Int(Convert.ToInt32(pValue)); return;
                case Kind.Short:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(2); pOut.Bytes(BitConverter.GetBytes((short)pValue)); return;
                case Kind.Long:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(8); pOut.Long((long)pValue); return;
                case Kind.Bit:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(1); pOut.Byte((byte)((bool)pValue ? 1 : 0)); return;
                case Kind.Float:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(8); pOut.Bytes(BitConverter.GetBytes(Convert.ToDouble(pValue))); return;
                case Kind.Decimal:
                    {
                        if (pValue == null) { pOut.Byte(0); return; }
                        decimal d = Math.Round((decimal)pValue, pScale);
                        int[] bits = decimal.GetBits(d);
                        int scale = (bits[3] >> 16) & 0xFF;
                        System.Numerics.BigInteger magnitude = new System.Numerics.BigInteger(Math.Abs(d) * (decimal)Math.Pow(10, scale));
                        magnitude *= System.Numerics.BigInteger.Pow(10, pScale - scale);
                        byte[] m = magnitude.ToByteArray();
                        byte[] sixteen = new byte[16];
                        Array.Copy(m, sixteen, Math.Min(16, m.Length));
                        pOut.Byte(17); pOut.Byte((byte)(d < 0 ? 0 : 1)); pOut.Bytes(sixteen);
                        return;
                    }
                case Kind.DateTime:
                    {
                        if (pValue == null) { pOut.Byte(0); return; }
                        DateTime t = pValue is DateOnly ? ((DateOnly)pValue).ToDateTime(TimeOnly.MinValue) : (DateTime)pValue;
                        DateTime origin = new DateTime(1900, 1, 1);
                        int days = (int)Math.Floor((t - origin).TotalDays);
                        uint ticks = (uint)Math.Round((t - origin.AddDays(days)).TotalSeconds * 300);
                        pOut.Byte(8); pOut.Int(days); pOut.UInt(ticks);
                        return;
                    }
                case Kind.Guid:
                    if (pValue == null) { pOut.Byte(0); return; }
                    pOut.Byte(16); pOut.Bytes(((Guid)pValue).ToByteArray()); return;
                case Kind.Binary:
                    plp(pOut, pValue == null ? null : (byte[])pValue); return;
                default:
                    plp(pOut, pValue == null ? null : Encoding.Unicode.GetBytes(Convert.ToString(pValue, CultureInfo.InvariantCulture))); return;
            }
        }

        private static void plp(TokenWriter pOut, byte[] pData)
        {
            if (pData == null) { pOut.ULong(0xFFFFFFFFFFFFFFFF); return; }
            pOut.ULong((ulong)pData.Length);
            if (pData.Length > 0) { pOut.Int(pData.Length); pOut.Bytes(pData); }
            pOut.Int(0);
        }
    }
}
