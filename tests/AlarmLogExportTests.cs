/*
 * Tests for the alarm log Excel export. Each test builds a fresh SQLite database in its own
 * temporary folder and fills it through the entity context. It then runs
 * clsExcelGenerator.ExportAlarmLogEntity over a fixed two-day range and reopens the workbook with
 * ClosedXML to check cell text, styles and outline levels. FillDatabase must run before Export,
 * because it points the static DataManager.ConnectionString at the new file and loads
 * SamplePlugins. Dispose then releases the pooled SQLite connections so the folder can be deleted.
 */
using System;
using System.Linq;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using ClosedXML.Excel;
using TormeTix.Commons.Classes;
using TormeTix.Commons.Data;
using Xunit;

namespace Telvato.Tests
{
    /// <summary>
    /// The SQLite engine under the entity model ships for x86-64 only.
    /// </summary>
    public sealed class SqliteFactAttribute : FactAttribute
    {
        public SqliteFactAttribute()
        {
            // On any process other than x64, Skip is set, so xUnit reports each [SqliteFact] test
            // as skipped instead of running it.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "System.Data.SQLite's SQLite.Interop.dll is built for x86-64 only";
        }
    }

    public class AlarmLogExportTests : IDisposable
    {
        /// <summary>
        /// These ids are static, so every test in a run shares them. Zone ties the zone name to the
        /// intrusion entry. CallPolice gets two language rows, while CheckCameras has only one.
        /// </summary>
        static readonly Guid Zone = Guid.NewGuid(), CallPolice = Guid.NewGuid(), CheckCameras = Guid.NewGuid();
        /// <summary>
        /// This is the export range, 1 to 3 March 2024. Entries are placed relative to From:
        /// From+8h and From+1d+9.5h fall inside it, and From-1d falls outside.
        /// </summary>
        static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 3);
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder for the
        /// database and the exported files.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "tormetix-export-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Two entries in the range (the older with two operations, one of them with a note) and
        /// one before it, and any more entries given.
        /// </summary>
        void FillDatabase(params ALARMLOG[] more)
        {
            // Mono's WCF client (the server tests) can leave an ambient transaction on this thread;
            // the connections would enlist in it and keep the database locked.
            using (new TransactionScope(TransactionScopeOption.Suppress))
                FillTables(more);
            SamplePlugins.Load();
        }

        void FillTables(ALARMLOG[] more)
        {
            // The folder must exist before SQLite can create alarms.db inside it.
            Directory.CreateDirectory(_folder);
            DataManager.ConnectionString = "Data Source=" + Path.Combine(_folder, "alarms.db");
            // Entities.sql, read from the test assembly's folder, creates the schema in one
            // ExecuteNonQuery. That connection is closed before the entity context opens its own.
            using (var connection = new SQLiteConnection(DataManager.ConnectionString))
            using (var command = new SQLiteCommand(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(AlarmLogExportTests).Assembly.Location), "Entities.sql")), connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
            using (var dbe = DataManager.GetNewDbe(false))
            {
                dbe.ALARMZONE.Add(new ALARMZONE { ZONEID = Zone, ZONENAME = "Ground floor" });
                dbe.ALARMOPERATIONS.Add(new ALARMOPERATIONS { ALARMOPERATIONID = CallPolice, LANGUAGEID = "en", DEFAULTLANGUAGE = true, OPERATIONTEXT = "Call the police" });
                // The export asks for "it" while this row says "IT", yet row 10 of the first test
                // expects this text. The language lookup is therefore expected to ignore case.
                dbe.ALARMOPERATIONS.Add(new ALARMOPERATIONS { ALARMOPERATIONID = CallPolice, LANGUAGEID = "IT", DEFAULTLANGUAGE = false, OPERATIONTEXT = "Chiamare la polizia" });
                // This operation has no Italian row, so the Italian export is expected to fall
                // back to this default English text.
                dbe.ALARMOPERATIONS.Add(new ALARMOPERATIONS { ALARMOPERATIONID = CheckCameras, LANGUAGEID = "en", DEFAULTLANGUAGE = true, OPERATIONTEXT = "Check the cameras" });
                // This is the older entry in range, so it lands at row 7. ALARMTYPE 0 is expected
                // as "Normal" and event code 0 as "Allarme". Subtype "999-1" is expected as "Mains
                // power lost" in K7.
                var intrusion = new ALARMLOG { ALARMLOGID = Guid.NewGuid(), LOGDATE = From.AddHours(8), ALARMTYPE = 0, ALARMEVENTCODE = 0, ALARMSUBTYPECODE = "999-1",
                    SENSORTEXT = "Front door", SENSORNUMBER = "12", ZONEID = Zone, SENSORBUILDINGID = "HQ", USERNAME = "anna", ACKDATE = From.AddHours(8).AddMinutes(5), ALARMTEXT = "Intruder" };
                // This operation is added after CallPolice, yet it is expected first (row 8),
                // ahead of the priority-2 operation. It is acknowledged and carries the only note,
                // which goes to row 9.
                var check = new ALARMOPERATIONLOG { ALARMOPERATIONLOGID = Guid.NewGuid(), ALARMOPERATIONID = CheckCameras, PRIORITY = 1, ACKDATE = From.AddHours(8).AddMinutes(3), USERNAME = "anna" };
                check.ALARMOPERATIONNOTES.Add(new ALARMOPERATIONNOTES { ALARMOPERATIONNOTEID = Guid.NewGuid(), NOTESTEXT = "Nothing seen", NOTEDATE = From.AddHours(8).AddMinutes(4), USERNAME = "anna" });
                // This operation has no ACKDATE, so row 10 expects the "o" mark, a red fill and an
                // empty column C.
                intrusion.ALARMOPERATIONLOG.Add(new ALARMOPERATIONLOG { ALARMOPERATIONLOGID = Guid.NewGuid(), ALARMOPERATIONID = CallPolice, PRIORITY = 2 });
                intrusion.ALARMOPERATIONLOG.Add(check);
                dbe.ALARMLOG.Add(intrusion);
                // This entry is at 2 March 09:30, the newest in range, so it is row 6. It has type
                // 1 ("Silent"), event code 2 ("Evento") and no zone ("System"). SENSORNUMBER "0"
                // is expected as an empty D6.
                dbe.ALARMLOG.Add(new ALARMLOG { ALARMLOGID = Guid.NewGuid(), LOGDATE = From.AddDays(1).AddHours(9.5), ALARMTYPE = 1, ALARMEVENTCODE = 2, ALARMSUBTYPECODE = "999-ZoneTamper", SENSORTEXT = "Window", SENSORNUMBER = "0" });
                // This entry is dated 29 February, outside the range, which is why the default
                // count of exported entries is 2.
                dbe.ALARMLOG.Add(new ALARMLOG { ALARMLOGID = Guid.NewGuid(), LOGDATE = From.AddDays(-1), ALARMTYPE = 0, ALARMEVENTCODE = 0, SENSORTEXT = "Before the range" });
                dbe.ALARMLOG.AddRange(more);
                dbe.SaveChanges();
            }
        }

        async Task<XLWorkbook> Export(bool includeAlarmOperations, bool includeAnnotations, int entries = 2)
        {
            // A new file name on each call lets one test export twice into the same folder.
            string file = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".xlsx");
            var generator = new clsExcelGenerator();
            await generator.ExportAlarmLogEntity(From, To, file, null, CancellationToken.None, includeAlarmOperations, includeAnnotations, "it");
            // AlarmLogRowsCount counts entries only, not their operation or note rows. That is why
            // the third test passes 4 for its four entries in range.
            Assert.Equal(entries, generator.AlarmLogRowsCount);
            return new XLWorkbook(file);
        }

        /// <summary>
        /// This uses the export's date format; for example, From.AddHours(8) gives "01/03/2024 -
        /// 08:00:00".
        /// </summary>
        static string Stamp(DateTime date) => date.ToString("dd/MM/yyyy - HH:mm:ss");

        /// <summary>
        /// This checks the layout. The title is in A1 and the range in B2:B3, with Italian captions
        /// on row 5. Entries follow from row 6, newest first. Each entry is followed by its
        /// operations at outline level 1, and each operation by its notes.
        /// </summary>
        [SqliteFact]
        public async Task ExportWritesEachEntryNewestFirstWithItsOperationsAndNotes()
        {
            FillDatabase();
            using (var book = await Export(true, true))
            {
                var ws = book.Worksheet("AlarmLog");
                Assert.Equal("Alarm log export", ws.Cell("A1").GetString());
                Assert.Equal(From, ws.Cell("B2").GetDateTime());
                Assert.Equal(To, ws.Cell("B3").GetDateTime());
                Assert.Equal("Data/Ora", ws.Cell("A5").GetString());
                Assert.Equal("Messaggio", ws.Cell("K5").GetString());
                Assert.True(ws.Cell("K5").Style.Font.Bold);

                Assert.Equal(Stamp(From.AddDays(1).AddHours(9.5)), ws.Cell("A6").GetString());
                Assert.Equal("Silent", ws.Cell("B6").GetString());
                Assert.Equal("", ws.Cell("D6").GetString());
                Assert.Equal("Evento", ws.Cell("E6").GetString());
                Assert.Equal("System", ws.Cell("F6").GetString());
                Assert.Equal("Zone tamper", ws.Cell("K6").GetString());

                Assert.Equal(new[] { Stamp(From.AddHours(8)), "Normal", "Front door", "12", "Allarme", "Ground floor", "HQ", "anna", Stamp(From.AddHours(8).AddMinutes(5)), "Intruder", "Mains power lost" },
                    ws.Range("A7:K7").Cells().Select(o => o.GetString()));

                // An acknowledged operation gets "þ" in Wingdings and a green fill. Column C shows
                // its acknowledgement time with the user in brackets.
                Assert.Equal(new[] { "þ", "Check the cameras", Stamp(From.AddHours(8).AddMinutes(3)) + " (anna)" }, ws.Range("A8:C8").Cells().Select(o => o.GetString()));
                Assert.Equal("Wingdings", ws.Cell("A8").Style.Font.FontName);
                Assert.Equal(System.Drawing.Color.FromArgb(213, 243, 213).ToArgb(), ws.Cell("D8").Style.Fill.BackgroundColor.Color.ToArgb());
                Assert.Equal(8, ws.Cell("B8").Style.Font.FontSize);
                Assert.Equal(1, ws.Row(8).OutlineLevel);

                Assert.Equal(new[] { "", "Nothing seen", Stamp(From.AddHours(8).AddMinutes(4)) + " (anna)" }, ws.Range("A9:C9").Cells().Select(o => o.GetString()));
                Assert.True(ws.Cell("B9").Style.Font.Italic);

                Assert.Equal(new[] { "o", "Chiamare la polizia", "" }, ws.Range("A10:C10").Cells().Select(o => o.GetString()));
                Assert.Equal(System.Drawing.Color.FromArgb(242, 213, 213).ToArgb(), ws.Cell("A10").Style.Fill.BackgroundColor.Color.ToArgb());
                Assert.Equal(1, ws.Row(10).OutlineLevel);
                // Nothing follows the last entry's last operation.
                Assert.True(ws.Row(11).IsEmpty());
            }
        }

        [SqliteFact]
        public async Task ExportLeavesOutTheNotesOrTheOperationsWhenNotAsked()
        {
            // With notes off, the second operation moves up to row 9. With operations off, row 8
            // stays empty even though notes are asked for, so notes come only under operations.
            FillDatabase();
            using (var book = await Export(true, false))
            {
                var ws = book.Worksheet("AlarmLog");
                Assert.Equal("Check the cameras", ws.Cell("B8").GetString());
                Assert.Equal("Chiamare la polizia", ws.Cell("B9").GetString());
                Assert.True(ws.Row(10).IsEmpty());
            }
            using (var book = await Export(false, true))
            {
                var ws = book.Worksheet("AlarmLog");
                Assert.Equal("Front door", ws.Cell("C7").GetString());
                Assert.True(ws.Row(8).IsEmpty());
            }
        }

        [SqliteFact]
        public async Task ExportGivesAnEntryThatFailsMidwayItsOwnRow()
        {
            // This operation id has no ALARMOPERATIONS row. Cellar, at 2 March 00:00, sorts
            // between Window and the intrusion.
            var cellar = new ALARMLOG { ALARMLOGID = Guid.NewGuid(), LOGDATE = From.AddDays(1), ALARMTYPE = 0, ALARMEVENTCODE = 0, SENSORTEXT = "Cellar" };
            cellar.ALARMOPERATIONLOG.Add(new ALARMOPERATIONLOG { ALARMOPERATIONLOGID = Guid.NewGuid(), ALARMOPERATIONID = Guid.NewGuid(), PRIORITY = 1 });
            // Roof hatch, at 2 March 12:00, becomes the newest entry, row 6. Its bare "999"
            // subtype code is the failing case.
            FillDatabase(cellar, new ALARMLOG { ALARMLOGID = Guid.NewGuid(), LOGDATE = From.AddDays(1).AddHours(12), ALARMTYPE = 0, ALARMEVENTCODE = 0,
                ALARMSUBTYPECODE = "999", SENSORTEXT = "Roof hatch", SENSORNUMBER = "55", ACKDATE = From.AddDays(1).AddHours(13) });
            using (var book = await Export(true, false, 4))
            {
                // Roof hatch's subtype code and Cellar's operation fail after some of their cells
                // are written; each keeps its own row.
                var ws = book.Worksheet("AlarmLog");
                // Expected rows: Roof hatch 6, Window 7, Cellar 8, Cellar's operation 9 (column C
                // empty), and the intrusion 10.
                Assert.Equal(new[] { "Roof hatch", "Window", "Cellar", "", "Front door" }, ws.Range("C6:C10").Cells().Select(o => o.GetString()));
                // Roof hatch has a sensor number and an ACKDATE. Empty D7 and I7 show that none of
                // its cells spilled into Window's row.
                Assert.Equal("", ws.Cell("D7").GetString() + ws.Cell("I7").GetString());
                // Row 10 is the intrusion's own entry row, so the failed operation's formatting
                // must not have spread onto it.
                Assert.NotEqual("Wingdings", ws.Cell("A10").Style.Font.FontName);
            }
        }

        public void Dispose()
        {
            // Pooled connections keep alarms.db open, and Directory.Delete would fail while they
            // do.
            SQLiteConnection.ClearAllPools();
            // This is guarded because only FillTables creates the folder.
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }
    }
}
