/*
 * Exports the alarm log rows whose LOGDATE falls in a date range to an Excel 2007 workbook. The
 * workbook has a title block, a dark header row and one row per log entry, each optionally
 * followed by grouped rows for its alarm operations and their notes. Both public exports build the
 * same layout. ExportAlarmLog pages raw SQL results into memory and reports progress, elapsed time
 * and row counts. ExportAlarmLogEntity enumerates an Entity Framework query and reports only a
 * percentage. Both run on a pool thread, take operation texts from GetOperations and message texts
 * from getPluginResource, and set AlarmLogRowsCount once the file is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Telvato.CommonControls.ModelForms;
using Telvato.Extensibility.PluginMessages;
using Infragistics.Documents.Excel;
using Infragistics.Win.Misc;
using TormeTix.Commons;
using TormeTix.Commons.Classes;
using TormeTix.Commons.Data;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Concurrent;
using System.Drawing;

namespace TormeTix.Commons.Classes
{
    /// <summary>
    /// Gestisce la generazione del file excel del log storico
    /// </summary>
    public class clsExcelGenerator
    {
        /// <summary>
        /// Groups every language row of one alarm operation read in GetOperations, so that one text
        /// can later be picked per operation id.
        /// </summary>
        public class clsDeliveries
        {
            public Guid AlarmOperationId { get; set; }
            public List<clsDeliveryItem> LocalizedItems { get; set; }
        }

        /// <summary>
        /// One language row of an alarm operation. Default marks the row used when no row matches
        /// the requested language.
        /// </summary>
        public class clsDeliveryItem
        {
            public Guid AlarmOperationId { get; set; }
            public string Language { get; set; }
            public string OperationText { get; set; }
            public bool Default { get; set; }
        }

        /// <summary>
        /// Table named in the raw SQL of ExportAlarmLog; ExportAlarmLogEntity reads dbe.ALARMLOG
        /// and does not use this value.
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// Set only after a workbook is saved: to the downloaded row count in the legacy export and
        /// to a fresh count query in the entity export. A cancelled export still saves and sets it,
        /// while one that throws before saving leaves the previous value.
        /// </summary>
        public int AlarmLogRowsCount { get; internal set; }
        private CancellationToken _ct;

        /// <summary>
        /// Restituisce il numero di righe processate in un export
        /// </summary>
        public int RowsElaborated { get; set; }

        public clsExcelGenerator()
        {
            // Because the legacy queries map rows to ALARMLOG, any other table set here must have
            // the same columns.
            TableName = "ALARMLOG";
        }

        /// <summary>
        /// Esportazione alarmlog, legacy
        /// </summary>
        /// <param name="dtFrom">data inizio</param>
        /// <param name="dtTo">data fine</param>
        /// <param name="filename">nome file</param>
        /// <param name="progress"></param>
        /// <param name="info"></param>
        /// <param name="elapsed"></param>
        /// <param name="rowsElaborated"></param>
        /// <param name="ct"></param>
        /// <param name="includeAlarmOperations"></param>
        /// <param name="includeAnnotations"></param>
        /// <param name="langId"></param>
        /// <returns></returns>
        public async Task ExportAlarmLog(DateTime dtFrom, DateTime dtTo, string filename, IProgress<int> progress, IProgress<string> info, IProgress<TimeSpan> elapsed, IProgress<int> rowsElaborated, CancellationToken ct, bool includeAlarmOperations = false, bool includeAnnotations = false, string langId = "")
        {
            var dbe = DataManager.GetNewDbeLv();
            _ct = ct;

            var parameters = new List<System.Data.Common.DbParameter>();
            parameters.Add(new SqlParameter("@FromDate", dtFrom));
            parameters.Add(new SqlParameter("@ToDate", dtTo));
            string SQL;
            SQL = string.Format("Select * from {0} where LOGDATE >= '{1}' AND LOGDATE <= '{2}' ORDER BY LOGDATE DESC", TableName, dtFrom.ToString("yyyy-MM-dd HH:mm:ss"), dtTo.ToString("yyyy-MM-dd HH:mm:ss"));

            // If ct is already cancelled when Task.Run is called, the delegate never runs and the
            // await throws OperationCanceledException. Later cancellation only stops the loops,
            // and the partial workbook is still saved. Any other exception is shown in a message
            // box and the returned task completes normally, so a caller cannot tell failure from
            // success by the task alone.
            await Task.Run(() =>
              {
                  try
                  {
                      var downloadStart = DateTime.Now;

                      if (info != null) info.Report("Donwloading data from DB...");
                      // Counts the matching rows with parameters before paging, so the number of
                      // pages and the download percentage are known up front.
                      var rowsCount = dbe.Database.SqlQuery<int>(string.Format("Select Count (ALARMLOGID) from  {0} WHERE LOGDATE >= @From AND LOGDATE <= @To", TableName), new SqlParameter("@From", dtFrom), new SqlParameter("@To", dtTo)).Single();
                      var alarmLogDb = new List<ALARMLOG>();
                      var pagesize = 400;
                      // Pages of 400 rows, rounded up: 1000 matching rows give 1000 / 400 = 2.5,
                      // so pages = 3.
                      var pages = (int)Math.Ceiling(rowsCount / (float)pagesize);
                      // With no matching rows the download is skipped, which also keeps pages
                      // above zero for the p * 100 / pages division.
                      if (rowsCount != 0)
                      {
                          for (int p = 0; p <= pages; p++)
                          {
                              if (ct.IsCancellationRequested)
                                  break;
                              // Download progress per page: with pages = 3, page p = 1 reports 33
                              // percent and 400 rows elaborated.
                              if (progress != null) progress.Report(p * 100 / pages);
                              if (elapsed != null) elapsed.Report(DateTime.Now.Subtract(downloadStart));
                              if (rowsElaborated != null) rowsElaborated.Report(p * pagesize);
                              // SQL Server needs the ORDER BY for OFFSET and FETCH; the pages walk
                              // the range newest first, so alarmLogDb stays sorted by LOGDATE
                              // descending.
                              var currPage = dbe.Database.SqlQuery<ALARMLOG>(string.Format("Select * from {0} where LOGDATE >= @From AND LOGDATE <= @To ORDER BY LOGDATE DESC OFFSET {1} ROWS FETCH NEXT {2} ROWS ONLY", TableName, p * pagesize, pagesize), new SqlParameter("@From", dtFrom), new SqlParameter("@To", dtTo));
                              alarmLogDb.AddRange(currPage.ToList());
                          }
                      }

                      // Operation texts keyed by ALARMOPERATIONID; left empty when operations are
                      // not exported, because only the operation rows read it.
                      var dicOperations = new Dictionary<Guid, string>();
                      if (includeAlarmOperations)
                          dicOperations = GetOperations(langId);

                      if (info != null) info.Report("Save to Excel file...");
                      // Rows 0 to 2 hold the title and the requested range. The From and To cells
                      // receive DateTime values, while the log dates below are written as
                      // formatted strings.
                      Workbook wb = new Workbook();
                      Worksheet ws = wb.Worksheets.Add("AlarmLog");
                      wb.SetCurrentFormat(WorkbookFormat.Excel2007);
                      ws.Rows[0].Cells[0].Value = "Alarm log export";
                      ws.Rows[1].Cells[0].Value = "From date";
                      ws.Rows[1].Cells[1].Value = dtFrom;
                      ws.Rows[2].Cells[0].Value = "To date";
                      ws.Rows[2].Cells[1].Value = dtTo;

                      //Columns
                      int dateColumn = 0;
                      int alarmTypeColumn = 1;
                      int messageColumn = 2;
                      int numberColumn = 3;
                      int eventColumn = 4;
                      int zoneNameColumn = 5;
                      int sitoColumn = 6;
                      int userNameColumn = 7;
                      int ackDateColumn = 8;
                      int textColumn = 9;
                      int messageTextColumn = 10;

                      //alarm operation special row
                      int priorityColName = 0;
                      // Operation rows reuse columns 0 to 2 of the log layout: a status symbol in
                      // column 0, the operation text in column 1 and the acknowledgement date and
                      // user in column 2. Note rows also put their text in column 1.
                      int textColName = 1;
                      int ackColName = 2;
                      int annotationTextColumn = 1;

                      // Light red fills pending operation rows and light green acknowledged ones;
                      // each operation's note rows repeat that colour in column 0.
                      var redColor = Color.FromArgb(242, 213, 213);
                      var greenColor = Color.FromArgb(213, 243, 213);

                      // Data starts at row index 5, so the header goes to row 4 and row 3 stays
                      // blank between the date range and the table.
                      int currRow = 5;
                      // Column 3, the sensor number, keeps the default width.
                      ws.Columns[dateColumn].SetWidth(150, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[alarmTypeColumn].SetWidth(260, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[messageColumn].SetWidth(300, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[eventColumn].SetWidth(100, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[zoneNameColumn].SetWidth(200, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[sitoColumn].SetWidth(200, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[userNameColumn].SetWidth(100, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[ackDateColumn].SetWidth(150, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[textColumn].SetWidth(250, WorksheetColumnWidthUnit.Pixel);
                      ws.Columns[messageTextColumn].SetWidth(300, WorksheetColumnWidthUnit.Pixel);

                      ws.Rows[currRow - 1].Cells[dateColumn].Value = "Data/Ora";
                      ws.Rows[currRow - 1].Cells[alarmTypeColumn].Value = "Tipo allarme";
                      ws.Rows[currRow - 1].Cells[messageColumn].Value = "Descrizione";
                      ws.Rows[currRow - 1].Cells[numberColumn].Value = "Numero";
                      ws.Rows[currRow - 1].Cells[eventColumn].Value = "Evento";
                      ws.Rows[currRow - 1].Cells[zoneNameColumn].Value = "Nome area";
                      ws.Rows[currRow - 1].Cells[sitoColumn].Value = "Edificio";
                      ws.Rows[currRow - 1].Cells[userNameColumn].Value = "Nome utente";
                      ws.Rows[currRow - 1].Cells[ackDateColumn].Value = "Data/ora ricon.";
                      ws.Rows[currRow - 1].Cells[textColumn].Value = "Testo";
                      ws.Rows[currRow - 1].Cells[messageTextColumn].Value = "Messaggio";

                      // Styles all 11 header cells, columns 0 to 10, with a dark grey fill and
                      // white bold text.
                      for (int i = 0; i < 11; i++)
                      {
                          ws.Rows[currRow - 1].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(Color.FromArgb(60, 60, 60)), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                          ws.Rows[currRow - 1].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.White);
                          ws.Rows[currRow - 1].Cells[i].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                      }

                      int iterations = 0;
                      // Divisor for the write percentage; the loop body only runs when this count
                      // is above zero, so the division never sees zero.
                      int alarmLogCount = alarmLogDb.Count();

                      // Cancellation is checked before each log row. Breaking out still reaches
                      // wb.Save, so the file holds the rows written so far.
                      foreach (var logRow in alarmLogDb)
                      {
                          if (ct.IsCancellationRequested)
                              break;
                          // Each log row is written inside its own try block. A row that throws,
                          // for example on a null LOGDATE, ALARMTYPE or ALARMEVENTCODE, a missing
                          // operation text or a malformed subtype code, keeps whatever cells were
                          // already written, and the catch moves past that row so the next log row
                          // starts on a fresh one. The export then goes on, and the row still counts
                          // in iterations.
                          try
                          {
                              // Write progress starts again from 0 and is reported before the row
                              // is written: the 3rd of 200 rows, with iterations = 2, reports 100
                              // * 2 / 200 = 1.
                              if (progress != null) progress.Report(100 * iterations / alarmLogCount);
                              if (rowsElaborated != null) rowsElaborated.Report(iterations);
                              RowsElaborated = iterations;
                              if (elapsed != null) elapsed.Report(DateTime.Now.Subtract(downloadStart));
                              // Dates are stored as day/month/year text rather than Excel date
                              // values, so Excel sorts this column as text.
                              ws.Rows[currRow].Cells[dateColumn].Value = logRow.LOGDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss");
                              ws.Rows[currRow].Cells[alarmTypeColumn].Value = EnumFunctions.getAlarmTypeResource((enumAlarmType)logRow.ALARMTYPE.Value);
                              ws.Rows[currRow].Cells[messageColumn].Value = logRow.SENSORTEXT;
                              // A sensor number of "0" counts as missing and leaves the cell
                              // empty.
                              if (logRow.SENSORNUMBER != null && logRow.SENSORNUMBER != "0")
                                  ws.Rows[currRow].Cells[numberColumn].Value = logRow.SENSORNUMBER.ToString();
                              // Event codes other than Alarm, AlarmClosed and Event leave the event cell
                              // empty.
                              switch ((enumAlarmEventCode)logRow.ALARMEVENTCODE.Value)
                              {
                                  case enumAlarmEventCode.Alarm:
                                      ws.Rows[currRow].Cells[eventColumn].Value = "Allarme";
                                      break;
                                  case enumAlarmEventCode.AlarmClosed:
                                      ws.Rows[currRow].Cells[eventColumn].Value = "Fine allarme";
                                      break;
                                  case enumAlarmEventCode.Event:
                                      ws.Rows[currRow].Cells[eventColumn].Value = "Evento";
                                      break;
                              }

                              // This export copies the ZONENAME stored in the log row, whereas the
                              // entity export looks the name up by ZONEID.
                              ws.Rows[currRow].Cells[zoneNameColumn].Value = logRow.ZONENAME;
                              ws.Rows[currRow].Cells[sitoColumn].Value = logRow.SENSORBUILDINGID;
                              ws.Rows[currRow].Cells[userNameColumn].Value = logRow.USERNAME;
                              if (logRow.ACKDATE.HasValue)
                                  ws.Rows[currRow].Cells[ackDateColumn].Value = logRow.ACKDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss");
                              ws.Rows[currRow].Cells[textColumn].Value = logRow.ALARMTEXT;

                              // Last column of the log row; getPluginResource returns an empty
                              // string when there is no subtype code or no matching device.
                              ws.Rows[currRow].Cells[messageTextColumn].Value = getPluginResource(logRow.ALARMSUBTYPECODE);
                              // Advancing here makes the operation rows start directly below their
                              // log row.
                              currRow++;
                              if (includeAlarmOperations)
                              {
                                  // Runs its own database query per log row on the same context:
                                  // once for Count and again for the ordered enumeration.
                                  var alarmOperations = dbe.ALARMOPERATIONLOG.Where(o => o.ALARMLOGID == logRow.ALARMLOGID);
                                  if (alarmOperations.Count() != 0)
                                  {
                                      //icons
                                      Color currColor;
                                      // Operations appear in ascending PRIORITY, one row each.
                                      foreach (var operation in alarmOperations.OrderBy(o => o.PRIORITY))
                                      {
                                          // Column 0 uses the Wingdings font, so the one-character
                                          // strings written below show as symbols: one for
                                          // acknowledged operations and another for pending ones.
                                          ws.Rows[currRow].Cells[priorityColName].CellFormat.Font.Name = "Wingdings";
                                          ws.Rows[currRow].Cells[priorityColName].CellFormat.Alignment = HorizontalCellAlignment.Center;

                                          if (operation.ACKDATE.HasValue)
                                          {
                                              ws.Rows[currRow].Cells[priorityColName].Value = "þ";
                                              // Date followed by the user in parentheses; pending
                                              // operations leave column 2 empty.
                                              ws.Rows[currRow].Cells[ackColName].Value = string.Format("{0} ({1})", operation.ACKDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss"), operation.USERNAME);
                                              currColor = greenColor;
                                          }
                                          else
                                          {
                                              ws.Rows[currRow].Cells[priorityColName].Value = "o";
                                              currColor = redColor;
                                          }
                                          ws.Rows[currRow].Cells[textColName].Value = dicOperations[operation.ALARMOPERATIONID.Value];
                                          // Outline level 1 groups operation rows under the log
                                          // row above, so Excel can collapse them; note rows do
                                          // not set a level.
                                          ws.Rows[currRow].OutlineLevel = 1;
                                          // Fills columns 0 to 3, one column past the
                                          // acknowledgement column, with the status colour.
                                          for (int i = 0; i <= 3; i++)
                                          {
                                              ws.Rows[currRow].Cells[i].CellFormat.Font.Height = 160;
                                              //Background
                                              ws.Rows[currRow].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(currColor), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                              ws.Rows[currRow].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.Black);
                                          }

                                          currRow++;
                                          if (includeAnnotations)
                                          {
                                              //annotations
                                              if (operation.ALARMOPERATIONNOTES.Count != 0)
                                              {

                                                  // Each note takes its own row, with its text in
                                                  // column 1 and its date and user in column 2. Column
                                                  // 0 keeps the operation colour, and columns 1 to 3
                                                  // use the system Info colours in italics. NOTEDATE
                                                  // is read through .Value, so a null note date throws
                                                  // into the row catch.
                                                  foreach (var annot in operation.ALARMOPERATIONNOTES)
                                                  {
                                                      ws.Rows[currRow].Cells[annotationTextColumn].Value = annot.NOTESTEXT;
                                                      ws.Rows[currRow].Cells[ackColName].Value = string.Format("{0} ({1})", annot.NOTEDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss"), annot.USERNAME);
                                                      ws.Rows[currRow].Cells[0].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(currColor), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                                      for (int i = 1; i <= 3; i++)
                                                      {
                                                          ws.Rows[currRow].Cells[i].CellFormat.Font.Height = 160;
                                                          ws.Rows[currRow].Cells[i].CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
                                                          //Background
                                                          ws.Rows[currRow].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(Color.FromKnownColor(KnownColor.Info)), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                                          ws.Rows[currRow].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.FromKnownColor(KnownColor.InfoText));
                                                      }
                                                      currRow++;
                                                  }
                                              }
                                          }

                                      }

                                  }
                              }
                          }
                          catch (Exception)
                          {
                              currRow++;
                          }
                          iterations++;
                      }
                      // The workbook is saved even after cancellation. A Save failure goes to the
                      // outer catch, and AlarmLogRowsCount is then not set.
                      wb.Save(filename);
                      if (progress != null)
                      {
                          // After saving, -1 is reported, a value outside the 0 to 100 range the
                          // loops produce, to mark the end of the export.
                          progress.Report(-1);
                      }
                      if (info != null) info.Report("Excel file saved");
                      if (elapsed != null) elapsed.Report(DateTime.Now.Subtract(downloadStart));
                      // The final count is the number of rows downloaded, even when cancellation
                      // stopped the write loop early.
                      if (rowsElaborated != null) rowsElaborated.Report(alarmLogDb.Count);

                      AlarmLogRowsCount = alarmLogDb.Count;
                  }
                  catch (Exception ex)
                  {
                      // Shown from the pool thread that runs the export, not from the UI thread.
                      MyMessageBox.Show(ex.Message, "Export Alarmlog", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  }
              }, ct);
        }

        /// <summary>
        /// Nuova gestione tramite entity
        /// </summary>
        /// <param name="dtFrom"></param>
        /// <param name="dtTo"></param>
        /// <param name="filename"></param>
        /// <param name="progress"></param>
        /// <param name="ct"></param>
        /// <param name="includeAlarmOperations"></param>
        /// <param name="includeAnnotations"></param>
        /// <param name="langId"></param>
        /// <returns></returns>
        public async Task ExportAlarmLogEntity(DateTime dtFrom, DateTime dtTo, string filename, IProgress<int> progress, CancellationToken ct, bool includeAlarmOperations = false, bool includeAnnotations = false, string langId = "")
        {
            var dbe = DataManager.GetNewDbe(false);
            _ct = ct;

            // Same threading, cancellation and message-box error handling as ExportAlarmLog.
            await Task.Run(() =>
            {
                try
                {
                    // The query is deferred and untracked: Count and the foreach below each run it
                    // on the database, and the foreach streams rows instead of loading them all
                    // first. The date filter comes from the DateTime values, so no SQL text is
                    // built by string formatting here.
                    var alarmLogs = (from o in dbe.ALARMLOG.AsNoTracking()
                                     where (o.LOGDATE >= dtFrom && o.LOGDATE <= dtTo)
                                     orderby o.LOGDATE descending
                                     select o);
                    var rowsCount = alarmLogs.Count();


                    // All zones are loaded once, so each log row resolves its zone name in memory
                    // by ZONEID.
                    var alarmZones = dbe.ALARMZONE.AsNoTracking().ToList();

                    var dicOperations = new Dictionary<Guid, string>();
                    if (includeAlarmOperations)
                        dicOperations = GetOperations(langId);

                    // The workbook layout below matches ExportAlarmLog column for column,
                    // including the header styling and operation and note rows.
                    Workbook wb = new Workbook();
                    Worksheet ws = wb.Worksheets.Add("AlarmLog");
                    wb.SetCurrentFormat(WorkbookFormat.Excel2007);
                    ws.Rows[0].Cells[0].Value = "Alarm log export";
                    ws.Rows[1].Cells[0].Value = "From date";
                    ws.Rows[1].Cells[1].Value = dtFrom;
                    ws.Rows[2].Cells[0].Value = "To date";
                    ws.Rows[2].Cells[1].Value = dtTo;

                    //Columns
                    int dateColumn = 0;
                    int alarmTypeColumn = 1;
                    int messageColumn = 2;
                    int numberColumn = 3;
                    int eventColumn = 4;
                    int zoneNameColumn = 5;
                    int sitoColumn = 6;
                    int userNameColumn = 7;
                    int ackDateColumn = 8;
                    int textColumn = 9;
                    int messageTextColumn = 10;

                    //alarm operation special row
                    int priorityColName = 0;
                    int textColName = 1;
                    int ackColName = 2;
                    int annotationTextColumn = 1;

                    var redColor = Color.FromArgb(242, 213, 213);
                    var greenColor = Color.FromArgb(213, 243, 213);

                    int currRow = 5;
                    ws.Columns[dateColumn].SetWidth(150, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[alarmTypeColumn].SetWidth(260, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[messageColumn].SetWidth(300, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[eventColumn].SetWidth(100, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[zoneNameColumn].SetWidth(200, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[sitoColumn].SetWidth(200, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[userNameColumn].SetWidth(100, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[ackDateColumn].SetWidth(150, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[textColumn].SetWidth(250, WorksheetColumnWidthUnit.Pixel);
                    ws.Columns[messageTextColumn].SetWidth(300, WorksheetColumnWidthUnit.Pixel);

                    ws.Rows[currRow - 1].Cells[dateColumn].Value = "Data/Ora";
                    ws.Rows[currRow - 1].Cells[alarmTypeColumn].Value = "Tipo allarme";
                    ws.Rows[currRow - 1].Cells[messageColumn].Value = "Descrizione";
                    ws.Rows[currRow - 1].Cells[numberColumn].Value = "Numero";
                    ws.Rows[currRow - 1].Cells[eventColumn].Value = "Evento";
                    ws.Rows[currRow - 1].Cells[zoneNameColumn].Value = "Nome area";
                    ws.Rows[currRow - 1].Cells[sitoColumn].Value = "Edificio";
                    ws.Rows[currRow - 1].Cells[userNameColumn].Value = "Nome utente";
                    ws.Rows[currRow - 1].Cells[ackDateColumn].Value = "Data/ora ricon.";
                    ws.Rows[currRow - 1].Cells[textColumn].Value = "Testo";
                    ws.Rows[currRow - 1].Cells[messageTextColumn].Value = "Messaggio";

                    for (int i = 0; i < 11; i++)
                    {
                        ws.Rows[currRow - 1].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(Color.FromArgb(60, 60, 60)), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                        ws.Rows[currRow - 1].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.White);
                        ws.Rows[currRow - 1].Cells[i].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    }

                    int iterations = 0;
                    // Runs another COUNT on the database to get the divisor for the percentage.
                    int alarmLogCount = alarmLogs.Count();

                    // Rows are streamed from the open query. Breaking on cancellation still leads
                    // to the save of what was written.
                    foreach (var logRow in alarmLogs)
                    {
                        if (ct.IsCancellationRequested)
                            break;
                        // Each row has its own try block, as in ExportAlarmLog. Only a percentage
                        // is reported here: no elapsed time, row count or RowsElaborated.
                        try
                        {
                            if (progress != null) progress.Report(100 * iterations / alarmLogCount);
                            ws.Rows[currRow].Cells[dateColumn].Value = logRow.LOGDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss");
                            ws.Rows[currRow].Cells[alarmTypeColumn].Value = EnumFunctions.getAlarmTypeResource((enumAlarmType)logRow.ALARMTYPE.Value);
                            ws.Rows[currRow].Cells[messageColumn].Value = logRow.SENSORTEXT;
                            if (logRow.SENSORNUMBER != null && logRow.SENSORNUMBER != "0")
                                ws.Rows[currRow].Cells[numberColumn].Value = logRow.SENSORNUMBER.ToString();
                            switch ((enumAlarmEventCode)logRow.ALARMEVENTCODE.Value)
                            {
                                case enumAlarmEventCode.Alarm:
                                    ws.Rows[currRow].Cells[eventColumn].Value = "Allarme";
                                    break;
                                case enumAlarmEventCode.AlarmClosed:
                                    ws.Rows[currRow].Cells[eventColumn].Value = "Fine allarme";
                                    break;
                                case enumAlarmEventCode.Event:
                                    ws.Rows[currRow].Cells[eventColumn].Value = "Evento";
                                    break;
                            }
                            // A null ZONEID writes "System". A ZONEID with no match in alarmZones
                            // leaves the cell empty: ZONEID 7 missing from ALARMZONE gives a blank
                            // zone name.
                            if (logRow.ZONEID.HasValue)
                            {
                                var zone = alarmZones.Where(o => o.ZONEID == logRow.ZONEID).FirstOrDefault();
                                if (zone != null)
                                    ws.Rows[currRow].Cells[zoneNameColumn].Value = zone.ZONENAME;
                            }
                            else
                                ws.Rows[currRow].Cells[zoneNameColumn].Value = "System";
                            ws.Rows[currRow].Cells[sitoColumn].Value = logRow.SENSORBUILDINGID;
                            ws.Rows[currRow].Cells[userNameColumn].Value = logRow.USERNAME;
                            if (logRow.ACKDATE.HasValue)
                                ws.Rows[currRow].Cells[ackDateColumn].Value = logRow.ACKDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss");
                            ws.Rows[currRow].Cells[textColumn].Value = logRow.ALARMTEXT;

                            ws.Rows[currRow].Cells[messageTextColumn].Value = getPluginResource(logRow.ALARMSUBTYPECODE);
                            currRow++;
                            if (includeAlarmOperations)
                            {
                                // Operations come from the log row's navigation property, with no
                                // explicit query per row as in the legacy export.
                                var alarmOperations = logRow.ALARMOPERATIONLOG;
                                if (alarmOperations.Count() != 0)
                                {
                                    //icons
                                    Color currColor;
                                    foreach (var operation in alarmOperations.OrderBy(o => o.PRIORITY))
                                    {
                                        ws.Rows[currRow].Cells[priorityColName].CellFormat.Font.Name = "Wingdings";
                                        ws.Rows[currRow].Cells[priorityColName].CellFormat.Alignment = HorizontalCellAlignment.Center;

                                        if (operation.ACKDATE.HasValue)
                                        {
                                            ws.Rows[currRow].Cells[priorityColName].Value = "þ";
                                            ws.Rows[currRow].Cells[ackColName].Value = string.Format("{0} ({1})", operation.ACKDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss"), operation.USERNAME);
                                            currColor = greenColor;
                                        }
                                        else
                                        {
                                            ws.Rows[currRow].Cells[priorityColName].Value = "o";
                                            currColor = redColor;
                                        }
                                        // A missing entry in dicOperations throws
                                        // KeyNotFoundException here. The row catch then skips the
                                        // rest of this log row's operations.
                                        ws.Rows[currRow].Cells[textColName].Value = dicOperations[operation.ALARMOPERATIONID.Value];
                                        ws.Rows[currRow].OutlineLevel = 1;
                                        for (int i = 0; i <= 3; i++)
                                        {
                                            ws.Rows[currRow].Cells[i].CellFormat.Font.Height = 160;
                                            //Background
                                            ws.Rows[currRow].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(currColor), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                            ws.Rows[currRow].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.Black);
                                        }

                                        currRow++;
                                        if (includeAnnotations)
                                        {
                                            //annotations
                                            if (operation.ALARMOPERATIONNOTES.Count != 0)
                                            {

                                                foreach (var annot in operation.ALARMOPERATIONNOTES)
                                                {
                                                    ws.Rows[currRow].Cells[annotationTextColumn].Value = annot.NOTESTEXT;
                                                    ws.Rows[currRow].Cells[ackColName].Value = string.Format("{0} ({1})", annot.NOTEDATE.Value.ToString("dd/MM/yyyy - HH:mm:ss"), annot.USERNAME);
                                                    ws.Rows[currRow].Cells[0].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(currColor), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                                    for (int i = 1; i <= 3; i++)
                                                    {
                                                        ws.Rows[currRow].Cells[i].CellFormat.Font.Height = 160;
                                                        ws.Rows[currRow].Cells[i].CellFormat.Font.Italic = ExcelDefaultableBoolean.True;
                                                        //Background
                                                        ws.Rows[currRow].Cells[i].CellFormat.Fill = new CellFillPattern(new WorkbookColorInfo(Color.FromKnownColor(KnownColor.Info)), new WorkbookColorInfo(Color.Transparent), Infragistics.Documents.Excel.FillPatternStyle.Solid);
                                                        ws.Rows[currRow].Cells[i].CellFormat.Font.ColorInfo = new WorkbookColorInfo(Color.FromKnownColor(KnownColor.InfoText));
                                                    }
                                                    currRow++;
                                                }
                                            }
                                        }

                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {
                            currRow++;
                        }
                        iterations++;
                    }
                    // Saved even after cancellation, with the rows enumerated so far.
                    wb.Save(filename);
                    if (progress != null)
                    {
                        progress.Report(-1);
                    }

                    // Set from one more COUNT query rather than from iterations, so it is the
                    // matching total even when cancellation stopped the loop early.
                    AlarmLogRowsCount = alarmLogs.Count();
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show(ex.Message, "Export Alarmlog", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }, ct);
        }

        /// <summary>
        /// Restituisce il messaggio in base al tipo dell'allarme tecnico
        /// </summary>
        /// <param name="subTypeCode">codice specifico IOP</param>
        /// <returns></returns>
        private string getPluginResource(string subTypeCode)
        {
            // A null subtype code gives an empty message cell.
            if (subTypeCode == null)
                return "";
            // The code has the form device-resource: "12-34" splits into device 12 and resource
            // 34. A code without a hyphen makes splits[1] throw, and a non-numeric device part
            // makes Convert.ToInt32 throw. Both exceptions reach the caller's row catch.
            string[] splits = subTypeCode.Split(new char[] { '-' });
            // Takes the first plugin whose DeviceCode equals the numeric device part; that part is
            // converted again for each plugin tested.
            var plugMan = mefManager.PluginMessages.Where(o => o.DeviceCode == Convert.ToInt32(splits[0])).FirstOrDefault();
            if (plugMan == null)
                return "";
            var resource = splits[1];//resource code
            int resourceId = 0;
            // Numeric resource parts use the integer overload of getResource, others the string
            // overload: "12-34" looks up id 34, "12-ALM" looks up key "ALM".
            var isNumber = int.TryParse(resource, out resourceId);
            if (isNumber)
                return plugMan.getResource(resourceId, null);
            else
                return plugMan.getResource(resource, null);
        }

        /// <summary>
        /// Restituisce il catalogo dei messaggi
        /// </summary>
        /// <param name="langId"></param>
        /// <returns></returns>
        private Dictionary<Guid, string> GetOperations(string langId)
        {
            Dictionary<Guid, string> results = new Dictionary<Guid, string>();
            // Uses its own context, separate from the one the export reads log rows from.
            var dbe = DataManager.GetNewDbe(false);
            var deliveries = new List<clsDeliveries>();

            // ALARMOPERATIONS holds one row per operation and language. Rows are grouped by
            // ALARMOPERATIONID through a linear search of the groups found so far, so the work
            // grows with groups times rows. DEFAULTLANGUAGE is read through .Value, so a null
            // there throws out of GetOperations, and the caller's outer catch aborts the whole
            // export.
            foreach (var item in dbe.ALARMOPERATIONS)
            {
                var cur = deliveries.Where(o => o.AlarmOperationId == item.ALARMOPERATIONID).FirstOrDefault();
                if (cur == null)
                {
                    cur = new clsDeliveries();
                    cur.AlarmOperationId = item.ALARMOPERATIONID;
                    cur.LocalizedItems = new List<clsDeliveryItem>();
                    deliveries.Add(cur);
                }

                cur.LocalizedItems.Add(new clsDeliveryItem { AlarmOperationId = item.ALARMOPERATIONID, Default = item.DEFAULTLANGUAGE.Value, Language = item.LANGUAGEID, OperationText = item.OPERATIONTEXT });
            }

            var deliveryColl = new List<clsDeliveryItem>();
            var lang = langId;
            // An empty langId falls back to the current thread culture, so it-IT gives "it". Only
            // the stored languages are lower-cased, so langId must be lower case to match.
            if (lang == "" )           
                lang = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            
            // For each operation, the row in lang wins, then the first row flagged Default.
            // Otherwise the operation is left out, and any export row that references it throws on
            // the dictionary lookup. Example: rows en (default) and it with lang de give the en
            // text.
            foreach (var cur in deliveries)
            {
                var locItem = cur.LocalizedItems.Where(o => o.Language.ToLower() == lang).FirstOrDefault();
                if (locItem != null)
                    deliveryColl.Add(locItem);
                else
                {
                    locItem = cur.LocalizedItems.Where(o => o.Default == true).FirstOrDefault();
                    if (locItem != null)
                    {
                        deliveryColl.Add(locItem);
                    }
                }
            }

            foreach (var cur in deliveryColl)
            {
                // Each group adds at most one item and group ids are distinct, so Add never meets
                // a duplicate key.
                results.Add(cur.AlarmOperationId, cur.OperationText);
            }

            return results;
        }

        /// <summary>
        /// Cancella export
        /// </summary>
        public void CancelExport()
        {
        }
    }
}
