/*
 * Maps DataEntry subclasses onto an SQLite file by reflection and runs every read and write over a
 * short-lived connection. Mapping caches each type's table name and its DataColumn properties.
 * InsertOrUpdate, Update and Load build their SQL from that mapping and bind the property values
 * as @p0, @p1 and so on in column order, plus @id. Every Execute or Query opens a new connection;
 * Open creates the tables the first time a file path is seen and then drops all cached entries.
 * ToDb and FromDb convert values between C# and SQL, storing dates as ticks, booleans as 0/1 and
 * entries as their ids.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Converters;
using Data;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The local database: stores activities and shots and answers the history and statistics queries. It is an SQLite
/// file under Application.persistentDataPath; its tables follow the DataTable/DataColumn attributes of the entries.
/// </summary>
public static class DatabaseManager
{
    public enum QueryType
    {
        Practices,
        Challenges,
        GameImprovements
    }

    /// <summary>How a challenge's shot scores are combined into the activity's score (the SQL aggregate).</summary>
    public enum QueryAggregateFunc
    {
        Min,
        Max,
        Sum
    }

    private const string FileName = "LocalDatabase.db";
    private const string MainActivitiesOfUser = "parentId IS NULL AND userId = @user";
    /// <summary>The shots of the main activity @id and of its sub-activities.</summary>
    private const string ShotsOfMainActivity = "isDeleted = 0 AND (activityId = @id OR activityId IN (SELECT id FROM Activity WHERE parentId = @id))";

    /// <summary>
    /// Caches each type's table name and mapped columns, filled on first use. It is guarded by a
    /// lock on itself because the history is read on a worker thread.
    /// </summary>
    private static readonly Dictionary<Type, (string Table, (PropertyInfo Property, string Column)[] Columns)> _mappings =
        new Dictionary<Type, (string, (PropertyInfo, string)[])>();
    /// <summary>
    /// FromDb uses this to call GetInstance&lt;T&gt; for a property type known only at run time.
    /// </summary>
    private static readonly MethodInfo _getInstance = typeof(DataEntry).GetMethod(nameof(DataEntry.GetInstance));
    private static readonly object _schemaLock = new object();
    /// <summary>
    /// Holds the file path whose tables were last ensured; Open compares the current path against
    /// it to decide whether to create tables and clear cached entries.
    /// </summary>
    private static string _schemaPath;

    /// <summary>
    /// Null when nobody is signed in. ToDb turns null into NULL, and userId = NULL matches no row
    /// in SQL, so the per-user queries then find nothing.
    /// </summary>
    private static string CurrentUserId => LoginManager.IsUserLoggedIn ? LoginManager.UserData.Id.ToString() : null;

    public static void InsertOrUpdate<T>(T entry) where T : DataEntry
    {
        var mapping = Mapping(entry.GetType());
        // INSERT OR REPLACE writes a complete row, so every mapped column is taken from the entry.
        // For a type with columns a and b, the SQL reads INSERT OR REPLACE INTO "T" (id, "a", "b")
        // VALUES (@id, @p0, @p1).
        Execute($"INSERT OR REPLACE INTO \"{mapping.Table}\" (id, {string.Join(", ", mapping.Columns.Select(c => $"\"{c.Column}\""))}) " +
                $"VALUES (@id, {string.Join(", ", mapping.Columns.Select((c, i) => "@p" + i))})", Values(entry, mapping.Columns));
    }

    public static void Update<T>(T entry) where T : DataEntry
    {
        var mapping = Mapping(entry.GetType());
        // Updates only an existing row; when no row has this id, nothing is written.
        Execute($"UPDATE \"{mapping.Table}\" SET {string.Join(", ", mapping.Columns.Select((c, i) => $"\"{c.Column}\" = @p{i}"))} WHERE id = @id",
            Values(entry, mapping.Columns));
    }

    /// <summary>Reads the user's main activities of one history tab, newest first, on another thread; the callbacks
    /// run on the main thread.</summary>
    public static void GetHistoryActivityDataByUserAsync(string userId, QueryType type, Action<HistoryActivityData[]> onComplete, Action<Exception> onError)
    {
        // The dispatcher is taken on the calling thread before the worker starts, and both
        // outcomes are handed back through it.
        var dispatcher = UnityMainThreadDispatcher.Instance();
        Task.Run(() =>
        {
            try
            {
                var history = ReadHistory(userId, type);
                dispatcher.Enqueue(() => onComplete(history));
            }
            catch (Exception exception)
            {
                // Failures, including those from opening the database, reach onError on the main
                // thread instead of staying inside the task.
                dispatcher.Enqueue(() => onError(exception));
            }
        });
    }

    public static IEnumerable<TFlightData> GetHistoryShotsAsFlightData(int mainActivityId)
    {
        var converter = new ShotFlightDataConverter();
        // Covers shots of the main activity and of its direct sub-activities, in id order, with
        // deleted shots excluded.
        return ShotIds($"SELECT id FROM Shot WHERE {ShotsOfMainActivity} ORDER BY id", ("@id", mainActivityId))
            .Select(id => converter.Convert(DataEntry.GetInstance<Shot>(id))).ToList();
    }

    public static bool QueryExistsSubActivity(int mainActivityId)
    {
        // SQLite returns EXISTS as the integer 0 or 1, which is read here as a long.
        return Convert.ToInt64(Query("SELECT EXISTS (SELECT 1 FROM Activity WHERE parentId = @id)", ("@id", mainActivityId))[0][0]) != 0;
    }

    /// <summary>Which practice-area games (by the GameType in their AdditionalData) the session's sub-activities played.</summary>
    public static void CheckPracticeAreaGameTypes(int mainActivityId, out bool practiceGreensEnabled, out bool fairwaysEnabled)
    {
        // DISTINCT works on the raw AdditionalData text, so two sub-activities with the same game
        // type but different JSON both appear; the Contains checks below treat them as one.
        var gameTypes = Query("SELECT DISTINCT additionalData FROM Activity WHERE parentId = @id AND typeId = @type",
                ("@id", mainActivityId), ("@type", Activity.PracticeTypeId))
            .Select(row => ReadField(row[0] as string, "GameType")).ToList();
        practiceGreensEnabled = gameTypes.Contains(PracticeAreaGameType.PracticeGreens.ToString());
        fairwaysEnabled = gameTypes.Contains(PracticeAreaGameType.Fairways.ToString());
    }

    /// <summary>A challenge has a leaderboard when its shots were scored (single-player games of a signed-in user).</summary>
    public static bool DoesChallengeHaveLeaderboard(int mainActivityId)
    {
        // Looks only at shots filed directly on this activity, not at shots of its sub-activities.
        return Convert.ToInt64(Query("SELECT EXISTS (SELECT 1 FROM Shot WHERE activityId = @id AND isDeleted = 0 AND score IS NOT NULL)",
            ("@id", mainActivityId))[0][0]) != 0;
    }

    public static IEnumerable<PerformanceData> GetPracticeAreaPerformanceForParentActivity(int parentActivityId, Dictionary<int, int> fieldTypeIndexes)
    {
        return Performance(SubActivityShots(parentActivityId, Activity.PracticeTypeId), fieldTypeIndexes);
    }

    /// <summary>The assessment's targets are practice-area fields: its sub-activities are read as the practice area's.</summary>
    public static List<PerformanceData> GetHistorySkillAssessments(int activityId, DateTime activityStart)
    {
        // Every field type maps to its own index, so a shot of any practice-area field subtype can
        // be placed in a performance row.
        var fieldTypeIndexes = Enum.GetValues(typeof(PracticeAreaFieldType)).Cast<PracticeAreaFieldType>().ToDictionary(t => (int)t, t => t.ToIndex());
        return Performance(SubActivityShots(activityId, Activity.PracticeTypeId), fieldTypeIndexes);
    }

    /// <summary>One point per club, in the order played, with the gap setup that the game stored on the activity.</summary>
    public static BagMappingGameData GetHistoryBagMapping(int activityId, DateTime activityStart)
    {
        var converter = new ShotFlightDataConverter();
        var points = new List<BagMappingPointSetup>();
        // Shots arrive in id order, and GroupBy keeps the order in which each club first appears,
        // so the points follow play order.
        foreach (var club in SubActivityShots(activityId, Activity.GameImprovementTypeId).GroupBy(shot => shot.ClubName))
        {
            var point = new BagMappingPointSetup { ClubName = club.Key };
            foreach (var shot in club)
                point.AddShot(new BagMappingShotData(converter.Convert(shot), new Vector2(shot.TotalPosX, shot.TotalPosY), new Vector2(shot.CarryPosX, shot.CarryPosY)));
            points.Add(point);
        }

        var additionalData = DataEntry.GetInstance<Activity>(activityId).AdditionalData;
        // A missing or unparsable value leaves the gap at 0, because TryParse sets its output to 0
        // on failure.
        float.TryParse(ReadField(additionalData, "IntendedGap"), out var intendedGap);
        float.TryParse(ReadField(additionalData, "GapTolerance"), out var gapTolerance);
        return new BagMappingGameData(points, intendedGap, gapTolerance, activityStart);
    }

    /// <summary>One point per wedge, in the order played; each shot is filed under its swing, which the point plays in order.</summary>
    public static WedgeMatrixGameData GetHistoryWedgeMatrix(int activityId, DateTime activityStart)
    {
        var converter = new ShotFlightDataConverter();
        var points = new List<WedgeMatrixPointSetup>();
        foreach (var club in SubActivityShots(activityId, Activity.GameImprovementTypeId).GroupBy(shot => shot.ClubName))
        {
            var point = new WedgeMatrixPointSetup { ClubName = club.Key };
            // OrderBy is stable, so shots of the same swing keep their id order.
            foreach (var shot in club.OrderBy(shot => shot.SwingLength))
            {
                // Advances the point until its current swing reaches the shot's SwingLength; from
                // swing 0, a shot with SwingLength 2 calls NextSwing twice. A shot whose
                // SwingLength is below the current swing goes into the current swing.
                while ((int)point.CurrentSwing < shot.SwingLength)
                    point.NextSwing();
                point.AddShot(converter.Convert(shot));
            }
            points.Add(point);
        }
        return new WedgeMatrixGameData(points, activityStart);
    }

    public static ChallengeHistoryData GetChallengeHistory(int activityId, Activity.ChallengesSubType subType)
    {
        var activity = DataEntry.GetInstance<Activity>(activityId);
        var history = new ChallengeHistoryData
        {
            DistanceToPin = activity.DistanceToTarget,
            ChallengeStartTime = activity.StartTime.ToString(CultureInfo.CurrentCulture)
        };
        // Scores are also filtered by the sub type, so asking with a different sub type returns an
        // empty list.
        history.AllShotScores.AddRange(Query("SELECT s.score FROM Shot s JOIN Activity a ON a.id = s.activityId " +
                                             "WHERE a.id = @id AND a.subTypeId = @sub AND s.isDeleted = 0 AND s.score IS NOT NULL ORDER BY s.id",
                ("@id", activityId), ("@sub", (int)subType))
            .Select(row => Convert.ToSingle(row[0])));
        return history;
    }

    public static ChallengeTopScore[] GetChallengeTopScores(Activity.ChallengesSubType subType, int count, QueryAggregateFunc aggregate, bool ascending)
    {
        // The columns follow TopScores: 0 is the id, 1 the start time, 2 the distance to target
        // and 3 the aggregated score.
        return TopScores(subType, count, aggregate, ascending)
            .Select(row => new ChallengeTopScore { Score = Convert.ToSingle(row[3]), Date = ToDate(row[1]).ToString(CultureInfo.CurrentCulture) })
            .ToArray();
    }

    public static List<ScoreListObject> GetTopScores(Activity.ChallengesSubType subType, int count, QueryAggregateFunc aggregate, bool descending)
    {
        // This overload takes its order flag the other way round: descending true is passed on as
        // ascending false.
        return TopScores(subType, count, aggregate, !descending)
            .Select(row => new ScoreListObject
            {
                esnActivityId = Convert.ToInt32(row[0]),
                date = ToDate(row[1]),
                distanceToPin = Convert.ToSingle(row[2]),
                highScore = Convert.ToSingle(row[3]),
                scoreRecorded = true
            })
            .ToList();
    }

    public static IEnumerable<DataPoint> GetReportForPractice()
    {
        return ActivityTimes("typeId = @practice");
    }

    /// <summary>Everything that is not practice, as the challenge totals (GetActivitiesReportForNonPractice) count it.</summary>
    public static IEnumerable<DataPoint> GetReportForChallenge()
    {
        // Counts every non-practice type, game improvements included.
        return ActivityTimes("typeId <> @practice");
    }

    public static IEnumerable<DataPoint> GetReportForAll()
    {
        // The condition 1 = 1 keeps the shared query shape without adding a type filter.
        return ActivityTimes("1 = 1");
    }

    /// <summary>Count of the user's practice sessions and their time in seconds.</summary>
    internal static DataSummary GetActivitiesReportForPractice()
    {
        return ActivitySummary("typeId = @practice");
    }

    internal static DataSummary GetActivitiesReportForNonPractice()
    {
        return ActivitySummary("typeId <> @practice");
    }

    /// <summary>Stores a new entry of this kind under the next free id and returns its live instance.</summary>
    internal static T Create<T>() where T : DataEntry
    {
        // The next id is one past the highest in the table, or 1 when the table is empty. The new
        // entry is written at once so that the id is taken.
        var entry = DataEntry.GetInstance<T>(Convert.ToInt32(Query($"SELECT IFNULL(MAX(id), 0) + 1 FROM \"{Mapping(typeof(T)).Table}\"")[0][0]));
        InsertOrUpdate(entry);
        return entry;
    }

    /// <summary>Fills an entry from its row, if the row exists.</summary>
    internal static void Load(DataEntry entry)
    {
        var mapping = Mapping(entry.GetType());
        // Columns are selected in mapping order, so row[i] lines up with mapping.Columns[i].
        var row = Query($"SELECT {string.Join(", ", mapping.Columns.Select(c => $"\"{c.Column}\""))} FROM \"{mapping.Table}\" WHERE id = @id",
            ("@id", entry.Id)).FirstOrDefault();
        for (var i = 0; row != null && i < mapping.Columns.Length; i++)
        {
            var value = FromDb(row[i], mapping.Columns[i].Property.PropertyType);
            // A NULL column leaves the property at its current value instead of clearing it.
            if (value != null)
                mapping.Columns[i].Property.SetValue(entry, value);
        }
    }

    internal static Shot[] GetShotsOfActivity(int activityId)
    {
        // Unlike the other shot queries, this one includes deleted shots.
        return ShotIds("SELECT id FROM Shot WHERE activityId = @id ORDER BY id", ("@id", activityId))
            .Select(DataEntry.GetInstance<Shot>).ToArray();
    }

    /// <summary>The user who signed in here before under this name, or null.</summary>
    internal static User FindUser(string userName)
    {
        // COLLATE NOCASE makes the name match regardless of case for ASCII letters.
        var row = Query("SELECT id FROM \"User\" WHERE userName = @name COLLATE NOCASE", ("@name", userName)).FirstOrDefault();
        return row == null ? null : DataEntry.GetInstance<User>(Convert.ToInt32(row[0]));
    }

    private static HistoryActivityData[] ReadHistory(string userId, QueryType type)
    {
        // The tab picks the type id as PracticeTypeId plus the enum value, so Practices,
        // Challenges and GameImprovements read three consecutive type ids in that order.
        // Activities with equal start times fall back to the higher id first.
        return Query($"SELECT id, typeId, subTypeId, startTime, endTime FROM Activity WHERE {MainActivitiesOfUser} AND typeId = @type ORDER BY startTime DESC, id DESC",
                ("@user", userId), ("@type", Activity.PracticeTypeId + (int)type))
            .Select(row =>
            {
                var item = new HistoryActivityData(Convert.ToInt32(row[0]));
                item.SetActivityType(Activity.GetGameRulesType(Convert.ToInt32(row[1]), Convert.ToInt32(row[2])));
                item.SetTime(ToDate(row[3]), ToDate(row[4]));
                // One extra query per activity collects the distinct clubs of its non-deleted
                // shots and those of its sub-activities.
                foreach (var club in Query($"SELECT DISTINCT clubName FROM Shot WHERE {ShotsOfMainActivity} AND clubName IS NOT NULL", ("@id", item.MainActivityId)))
                    item.AddClub((string)club[0]);
                return item;
            })
            .ToArray();
    }

    private static List<Shot> SubActivityShots(int parentActivityId, int typeId)
    {
        // Only direct sub-activities of the given type count, so shots filed on the parent itself
        // are not included.
        return ShotIds("SELECT s.id FROM Shot s JOIN Activity a ON a.id = s.activityId WHERE a.parentId = @id AND a.typeId = @type AND s.isDeleted = 0 ORDER BY s.id",
                ("@id", parentActivityId), ("@type", typeId))
            .Select(DataEntry.GetInstance<Shot>).ToList();
    }

    /// <summary>One row per game type, field, club and distance, as the practice area's own table groups its shots.</summary>
    private static List<PerformanceData> Performance(List<Shot> shots, Dictionary<int, int> fieldTypeIndexes)
    {
        // Null field groups are skipped. Each final group is labelled through its first shot's
        // activity SubTypeId, which must be a key in fieldTypeIndexes or the lookup throws.
        return shots.SplitShotsByGameType()
            .SelectMany(game => game.Value.SplitShotsByTargetField(fieldTypeIndexes).Where(field => field != null)
                .SelectMany(field => field.SplitShotsByClubName().Values)
                .SelectMany(club => club.SplitShotsByDistance().Values)
                .Select(group => group.GetPerformance(fieldTypeIndexes[group[0].Activity.SubTypeId], game.Key)))
            .ToList();
    }

    /// <summary>Each challenge of the signed-in user with its shot scores combined by the aggregate, best first.</summary>
    private static List<object[]> TopScores(Activity.ChallengesSubType subType, int count, QueryAggregateFunc aggregate, bool ascending)
    {
        // The function and the order are SQL words taken from the enum and the flag; the values are parameters.
        return Query($"SELECT a.id, a.startTime, a.distanceToTarget, {aggregate.ToString().ToUpperInvariant()}(s.score) AS total " +
                     $"FROM Activity a JOIN Shot s ON s.activityId = a.id WHERE a.parentId IS NULL AND a.userId = @user AND a.typeId = @type AND a.subTypeId = @sub " +
                     $"AND s.isDeleted = 0 AND s.score IS NOT NULL GROUP BY a.id ORDER BY total {(ascending ? "ASC" : "DESC")}, a.startTime LIMIT @count",
            ("@user", CurrentUserId), ("@type", Activity.ChallengeTypeId), ("@sub", (int)subType), ("@count", count));
    }

    private static List<DataPoint> ActivityTimes(string typeCondition)
    {
        // @practice is bound even when the condition does not use it, so all three report filters
        // can share this query.
        return Query($"SELECT startTime, endTime FROM Activity WHERE {MainActivitiesOfUser} AND {typeCondition}",
                ("@user", CurrentUserId), ("@practice", Activity.PracticeTypeId))
            .Select(row => new DataPoint { Start = ToDate(row[0]), End = ToDate(row[1]) })
            .ToList();
    }

    private static DataSummary ActivitySummary(string typeCondition)
    {
        // endTime - startTime is in ticks, so the sum divided by TicksPerSecond gives seconds. One
        // 30-minute session sums to 18,000,000,000 ticks, which is 1800 s. With no matching rows,
        // IFNULL makes the time 0 alongside a count of 0.
        var row = Query($"SELECT COUNT(*), IFNULL(SUM(endTime - startTime), 0) FROM Activity WHERE {MainActivitiesOfUser} AND {typeCondition}",
            ("@user", CurrentUserId), ("@practice", Activity.PracticeTypeId))[0];
        return new DataSummary { Count = Convert.ToInt32(row[0]), Time = Convert.ToInt64(row[1]) / (float)TimeSpan.TicksPerSecond };
    }

    /// <summary>A field of the JSON that the game modes store, with its quotes escaped, in AdditionalData.</summary>
    private static string ReadField(string additionalData, string name)
    {
        // Starts from an empty string, which is what null or empty AdditionalData returns.
        var value = "";
        if (!string.IsNullOrEmpty(additionalData))
            new JSONObject(additionalData.Replace("\\\"", "\"")).GetField(ref value, name);
        return value;
    }

    private static DateTime ToDate(object ticks)
    {
        // The stored ticks carry no kind, and they are read back marked Local.
        return new DateTime(Convert.ToInt64(ticks), DateTimeKind.Local);
    }

    private static object ToDb(object value)
    {
        switch (value)
        {
            case null:
                return DBNull.Value;
            case DataEntry entry:
                return entry.Id;
            case DateTime date:
                return date.Ticks;
            case bool flag:
                return flag ? 1 : 0;
            default:
                return value;
        }
    }

    private static object FromDb(object value, Type type)
    {
        // Nullable property types are converted as their underlying type, so float? reads like
        // float.
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (value is DBNull)
            return null;
        if (typeof(DataEntry).IsAssignableFrom(type))
            return _getInstance.MakeGenericMethod(type).Invoke(null, new object[] { Convert.ToInt32(value) });
        if (type == typeof(DateTime))
            return ToDate(value);
        if (type == typeof(bool))
            return Convert.ToInt64(value) != 0;
        // Every other type converts with the invariant culture, for example a stored long for an
        // int property or a double for a float.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static string SqlType(Type type)
    {
        // float and float? become REAL, and string becomes TEXT. Every other type, including bool,
        // DateTime and entry references, becomes INTEGER.
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type == typeof(float))
            return "REAL";
        return type == typeof(string) ? "TEXT" : "INTEGER";
    }

    private static (string Table, (PropertyInfo Property, string Column)[] Columns) Mapping(Type type)
    {
        // Locked because lookups can come from the history worker thread and the main thread at
        // the same time.
        lock (_mappings)
        {
            if (!_mappings.TryGetValue(type, out var mapping))
            {
                // A type without DataTable throws here, and properties without DataColumn are left
                // out.
                mapping = (type.GetCustomAttribute<DataTableAttribute>().Name,
                    type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Where(p => p.IsDefined(typeof(DataColumnAttribute)))
                        .Select(p => (p, p.GetCustomAttribute<DataColumnAttribute>().Name))
                        .ToArray());
                _mappings[type] = mapping;
            }
            return mapping;
        }
    }

    private static (string, object)[] Values(DataEntry entry, (PropertyInfo Property, string Column)[] columns)
    {
        // Parameter names match the @pN placeholders, which are built from the same column order,
        // with @id appended last.
        return columns.Select((c, i) => ("@p" + i, c.Property.GetValue(entry))).Append(("@id", (object)entry.Id)).ToArray();
    }

    /// <summary>Opens the database file, creating the missing tables the first time a file is used.</summary>
    private static SqliteConnection Open()
    {
        var path = Path.Combine(Application.persistentDataPath, FileName);
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
        connection.Open();
        bool newFile;
        lock (_schemaLock)
        {
            // Tables are ensured once per path: on the first Open, and again whenever the path
            // differs from the last one seen.
            newFile = path != _schemaPath;
            if (newFile)
            {
                // Every DataEntry subclass with DataTable in that assembly gets a table. CREATE
                // TABLE IF NOT EXISTS leaves existing tables and their columns as they are.
                foreach (var type in typeof(DataEntry).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(DataEntry)) && t.IsDefined(typeof(DataTableAttribute))))
                {
                    var mapping = Mapping(type);
                    using (var command = Command(connection, $"CREATE TABLE IF NOT EXISTS \"{mapping.Table}\" (id INTEGER PRIMARY KEY, " +
                                                             $"{string.Join(", ", mapping.Columns.Select(c => $"\"{c.Column}\" {SqlType(c.Property.PropertyType)}"))})"))
                        command.ExecuteNonQuery();
                }
                _schemaPath = path;
            }
        }
        // Another file is another store: the rows held in memory came from the previous one.
        if (newFile)
            DataEntry.ForgetAll();
        return connection;
    }

    private static SqliteCommand Command(SqliteConnection connection, string sql, params (string Name, object Value)[] parameters)
    {
        var command = connection.CreateCommand();
        command.CommandText = sql;
        foreach (var parameter in parameters)
            command.Parameters.AddWithValue(parameter.Name, ToDb(parameter.Value));
        return command;
    }

    private static void Execute(string sql, params (string, object)[] parameters)
    {
        using (var connection = Open())
        using (var command = Command(connection, sql, parameters))
            command.ExecuteNonQuery();
    }

    private static List<object[]> Query(string sql, params (string, object)[] parameters)
    {
        var rows = new List<object[]>();
        using (var connection = Open())
        using (var command = Command(connection, sql, parameters))
        using (var reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                // Rows are copied out before the connection closes, so callers get plain arrays
                // holding the values as SQLite returns them: long, double, string or DBNull.
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
        }
        return rows;
    }

    private static List<int> ShotIds(string sql, params (string, object)[] parameters)
    {
        return Query(sql, parameters).Select(row => Convert.ToInt32(row[0])).ToList();
    }
}
