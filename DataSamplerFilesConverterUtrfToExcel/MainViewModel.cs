/*
 * Batch-converts binary sampler recordings into one Excel workbook each, and backs the main
 * window's folder fields, busy flag and folder dialogs. ConvertData scans the input folder tree on
 * a background task. For each non-empty file it reads the XML parameter list from the header,
 * writes fixed time columns plus one column per parameter, and decodes every fixed-layout record
 * into a row. It then appends total and average rows and saves the workbook under the output
 * folder. getSizeByType and getValueByType must agree on the same type codes, because the first
 * sets how many bytes each value takes and the second decodes those bytes. Any exception aborts
 * the remaining files and is shown in a message box, while InProccess is cleared in every case.
 */
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml;

namespace DataSamplerFilesConverterUtrfToExcel
{
    public class MainViewModel : ViewModelBase
    {

        /// <summary>
        /// Both folders default to the drive root. The dispatcher is captured from the constructing
        /// thread, so the view model must be built on the UI thread for ShowFolderBrowseDialog to
        /// marshal its dialog there.
        /// </summary>
        public MainViewModel()
        {
            UtrfFilesPath = "C:\\";
            ExcelFilesPath = "C:\\";
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        private bool _inProccess = false;
        private string _utrfFilesPath = string.Empty;
        private string _excelFilesPath = string.Empty;
        private Dispatcher _dispatcher;

        public string UtrfFilesPath
        {
            get { return _utrfFilesPath; }
            set
            {
                _utrfFilesPath = value;
                OnPropertyChanged(nameof(UtrfFilesPath));
            }
        }
        public string ExcelFilesPath
        {
            get { return _excelFilesPath; }
            set
            {
                _excelFilesPath = value;
                OnPropertyChanged(nameof(ExcelFilesPath));
            }
        }

        /// <summary>
        /// Set from the worker thread by ConvertData: true when the task starts and false in its
        /// finally block.
        /// </summary>
        public bool InProccess
        {
            get { return _inProccess; }
            set
            {
                _inProccess = value;
                OnPropertyChanged(nameof(InProccess));
            }
        }

        /// <summary>
        /// Returns at once while the work runs on a thread-pool task. Files are handled one after
        /// another, and the first exception stops the whole batch, so files after a failing one are
        /// not converted.
        /// </summary>
        internal void ConvertData()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                InProccess = true;
                int fileCount = 0;
                try
                {
                    // Recursive search. The filter keeps paths whose lower-cased name ends in the
                    // letters utrf or usmp, with or without a dot before them.
                    string[] filePaths = Directory.GetFiles(UtrfFilesPath, "*.*",
                                       SearchOption.AllDirectories).Where(s => s.ToLower().EndsWith("utrf") || s.ToLower().EndsWith("usmp")).ToArray();
                    foreach (string filePath in filePaths) // For Utrf Folder
                    {
                        #region Read File

                        // One entry per parameter in header order: type code, name, and byte size
                        // from getSizeByType. The same order drives both the header columns and
                        // the record decoding.
                        var plcParameters = new List<Tuple<string, string, uint>>();
                        int headerLengthIndex = 24;
                        int headerLength = 0;

                        var fileBytesAll = File.ReadAllBytes(filePath);
                       
                        // Empty files are skipped and not counted, so a folder holding only empty
                        // files shows no message at all.
                        if (fileBytesAll != null && fileBytesAll.Length > 0) // only for no empty files
                        {
                            fileCount++;
                            // The XML header text starts at byte 640. Its byte length is a 16-bit
                            // value at bytes 24 and 25, read in machine byte order.
                            int headerDefaultStartIndex = 640;
                            var intBuffer = new byte[2];
                            Array.Copy(fileBytesAll, headerLengthIndex, intBuffer, 0, 2);
                            headerLength = BitConverter.ToUInt16(intBuffer, 0);

                            #region Read Header From File
                            // The stream is a window of headerLength bytes starting at offset 640,
                            // so ReadToEnd stops at the stated header end instead of reading into
                            // the records.
                            using (MemoryStream memoryStream = new MemoryStream(fileBytesAll, headerDefaultStartIndex, headerLength))
                            using (StreamReader reader = new StreamReader(memoryStream))
                            {
                                memoryStream.Seek(0, SeekOrigin.Begin);
                                string newData = reader.ReadToEnd();
                                var doc = new XmlDocument();
                                // No external resources such as DTDs are resolved while the header
                                // is parsed.
                                doc.XmlResolver = null;
                                
                                    // Only the text before the closing Feeds tag is parsed. The
                                    // length of any trailing text is taken off headerLength so the
                                    // record scan begins right after the tag; a 500-byte header
                                    // with 12 characters after the tag puts the first record at
                                    // 640 + 488 = 1128. A header without that tag leaves no second
                                    // element, which throws and ends the batch.
                                    var splittedData = newData.Split(new string[] { "</Feeds>" }, StringSplitOptions.None);
                                    doc.LoadXml(new StringBuilder(splittedData[0]).Append("</Feeds>").ToString());
                                    headerLength -= splittedData[1].Length;

                                    // Each child of the document's last node is one parameter. Its
                                    // first attribute is read as the type code and its second as
                                    // the display name, by position rather than by attribute name.
                                    foreach (XmlNode node in doc.LastChild.ChildNodes)
                                    {
                                        plcParameters.Add(new Tuple<string, string, uint>(node.Attributes[0].Value, node.Attributes[1].Value, getSizeByType(node.Attributes[0].Value)));
                                    }
                                
                            }
                            #endregion // Read

                            #endregion

                            #region Create Excel File
                            ExcelEngine excelEngine = new ExcelEngine();
                            IApplication application = excelEngine.Excel;
                            IWorkbook workbook = application.Workbooks.Create(1);
                            workbook.Version = ExcelVersion.Excel2007;
                            IWorksheet sheet = workbook.Worksheets[0];
                            sheet.Name = "Data Sheet";
                            // headerColumnNumber is a 0-based column index: the text goes to the
                            // 1-based letter headerColumnNumber + 1. The fixed headers therefore
                            // fill B to H, leaving column A for the record number, and
                            // sheet.Columns takes the same 0-based index for widths.
                            int headerColumnNumber = 1;
                            int intervalColumnNumber = 0;
                            int subintervalColumnNumber = 0;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Date";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Time";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Milliseconds";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Day of week";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Interval Time ms";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            // Keeps the 0-based index of column F, which holds each row's
                            // millisecond counter and, below the data, the counter span and its
                            // average.
                            intervalColumnNumber = headerColumnNumber;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Sub Interval Time ms";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 30.5;
                            // Column G holds each row's counter difference from the previous row
                            // and, below the data, the sum of those differences.
                            subintervalColumnNumber = headerColumnNumber;
                            headerColumnNumber++;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = "Triggered";
                            sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                            headerColumnNumber++;

                            // These indexes are 0-based: B shows the date serial as a whole
                            // number, C the time fraction with four decimals, and D the
                            // milliseconds. Rows[0] is the bold header row 1.
                            sheet.Columns[1].CellStyle.NumberFormat = "0";
                            sheet.Columns[2].CellStyle.NumberFormat = "0.0000";
                            sheet.Columns[3].CellStyle.NumberFormat = "0";
                            sheet.Rows[0].CellStyle.Font.Bold = true;
                            sheet.Rows[0].CellStyle.Font.FontName = "Arial";
                            sheet.Rows[0].CellStyle.Font.Size = 12.5;

                            foreach (var p in plcParameters)
                            {
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber + 1), 1)].Value = $"{p.Item2} Value";
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber), 1)].CellStyle.Font.Bold = true;
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber), 1)].CellStyle.Font.FontName = "Arial";
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(headerColumnNumber), 1)].CellStyle.Font.Size = 12.5;
                                sheet.Columns[headerColumnNumber].ColumnWidth = 19;
                                headerColumnNumber++;
                            }

                            #endregion

                            #region Read Data
                            // Each record is 8 time bytes, a 4-byte millisecond counter, 1
                            // triggered byte, then every parameter value at its size in header
                            // order. With parameters of sizes 4 and 2, a record is 8 + 4 + 1 + 6 =
                            // 19 bytes.
                            int timeLengthInBytes = 8; // unsigned long long :: unsigned long + unsigned long
                            int millisecsLengthInBytes = 4;
                            int triggeredLengthInBytes = 1;
                            int rowIndex = 2;

                            // Records start right after the header text, and i points at the start
                            // of the current record on each pass.
                            int i = headerDefaultStartIndex + headerLength;
                            while (i < fileBytesAll.Length)
                            {
                                uint fileOffset = 0;
                                // cellColumnNumber is 0-based like headerColumnNumber, so each
                                // write targets letter cellColumnNumber + 1. Column A gets the
                                // record number, which is 1 for the first data row (row 2).
                                int cellColumnNumber = 0;
                                #region Convert Time
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = (rowIndex - 1).ToString(); // No number
                                cellColumnNumber++;

                                var timeBytes = new byte[timeLengthInBytes];
                                var milliSecBytes = new byte[millisecsLengthInBytes];
                                // A record cut short at the end of the file makes Array.Copy
                                // throw, which ends the batch through the catch below.
                                Array.Copy(fileBytesAll, i, timeBytes, 0, timeLengthInBytes);
                                Array.Copy(fileBytesAll, i + timeLengthInBytes, milliSecBytes, 0, millisecsLengthInBytes);
                                ulong valueInUnsigned = BitConverter.ToUInt64(timeBytes, 0);
                                var flagZeroValue = false;
                                // An all-zero time field makes every cell of the row 0: date,
                                // time, milliseconds, day of week, counter, interval, triggered
                                // and each value. i still advances by the full record size.
                                if(valueInUnsigned == 0)
                                {
                                    flagZeroValue = true;
                                }
                                if (flagZeroValue)
                                {
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = valueInUnsigned.ToString();
                                    cellColumnNumber++;
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = valueInUnsigned.ToString();
                                    cellColumnNumber++;
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = valueInUnsigned.ToString();
                                    cellColumnNumber++;
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = valueInUnsigned.ToString();
                                }
                                else
                                {
                                    // Time bytes in order: hundredths of a second, second, minute,
                                    // hour, day of week, day, month, and year counted from 2000.
                                    var hundredths = timeBytes[0]; // 1st byte
                                    var second = timeBytes[1];  // 2nd byte
                                    var minute = timeBytes[2];  // 3rd byte
                                    var hour = timeBytes[3];  // 4th byte
                                    var dayOfWeek = timeBytes[4];  // 5th byte
                                    var day = timeBytes[5]; // 6th byte
                                    var month = timeBytes[6]; // 7th byte
                                    var year = timeBytes[7]; // 8th byte
                                    var milliseconds = hundredths * 10; // hundredths of a second * 10
                                    var secondsPerDay = 24 * 60 * 60;
                                    // Out-of-range fields such as month 0 make the DateTime
                                    // constructor throw, which stops the batch.
                                    DateTime recordTime = GetDateTime(year + 2000, month, day, hour, minute, second, milliseconds);
                                    // Excel date serial: whole days since 1900-01-01 plus 2,
                                    // matching Excel's count, which starts at 1 and includes its
                                    // 1900 leap day. For 2000-01-01 that is 36524 days on, giving
                                    // 36526.
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = ((recordTime.Date - new DateTime(1900, 1, 1).Date).TotalSeconds / secondsPerDay + 2).ToString();
                                    cellColumnNumber++;

                                    // Time of day as the fraction of a day that Excel stores,
                                    // without the hundredths: 12:00:00 gives 43200 / 86400 = 0.5.
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = ((((recordTime.Hour * 3600) + ((recordTime.Minute * 60) + recordTime.Second)) / ((double)secondsPerDay))).ToString();
                                    cellColumnNumber++;

                                    // Hundredths are scaled to milliseconds, so 37 gives 370.
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = milliseconds.ToString();
                                    cellColumnNumber++;

                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = dayOfWeek.ToString();
                                }
                                cellColumnNumber++;
                                #endregion
                                #region Convert Time ms

                                // Column F gets the 4-byte counter, read in machine byte order.
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = flagZeroValue ? "0" : BitConverter.ToUInt32(milliSecBytes, 0).ToString();
                                cellColumnNumber++;
                                #endregion
                                #region Convert Interval ms
                                // Row 2 has no predecessor, so its G cell stays empty. Later rows
                                // subtract the previous row's F from this row's F, both read back
                                // from the sheet. An all-zero previous row counts as 0, and a
                                // smaller current value wraps around as an unsigned result instead
                                // of going negative.
                                if (rowIndex > 2)
                                {
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = flagZeroValue ? "0" : (Convert.ToUInt32(sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber), rowIndex)].Value) - Convert.ToUInt32(sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber), rowIndex - 1)].Value)).ToString();
                                }
                                cellColumnNumber++;
                                #endregion
                                #region Convert Triggered
                                // The triggered flag is the single byte right after the counter.
                                sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = flagZeroValue ? "0" : fileBytesAll[i + timeLengthInBytes + millisecsLengthInBytes].ToString();
                                cellColumnNumber++;
                                #endregion
                                #region Convert Values

                                foreach (var p in plcParameters)
                                {
                                    byte[] valueData = new byte[p.Item3];
                                    // fileOffset sums the sizes of the parameters already read, so
                                    // each value is copied from just after the triggered byte plus
                                    // that offset.
                                    Array.Copy(fileBytesAll, i + timeLengthInBytes + millisecsLengthInBytes + triggeredLengthInBytes + fileOffset, valueData, 0, p.Item3);

                                    // Unknown type codes have size 0 and decode to an empty
                                    // string.
                                    sheet.Range[string.Format("{0}{1}", getExcelColumnName(cellColumnNumber + 1), rowIndex)].Value = flagZeroValue ? "0" : getValueByType(p.Item1, valueData).ToString();

                                    cellColumnNumber++;
                                    fileOffset += p.Item3;
                                }
                                #endregion

                                // Moves to the next record: 13 fixed bytes plus the parameter
                                // bytes.
                                i += (int)fileOffset + timeLengthInBytes + millisecsLengthInBytes + triggeredLengthInBytes;

                                rowIndex++;
                            }

                            #endregion

                            #region SubInterval

                            uint interval = 0;
                            // Rows and Cells are 0-based here: Rows[rowIndex - 2] is the last data
                            // row and Rows[1] the first, so interval is the counter span across
                            // the file. Empty counter cells, and a file without records, count as 0.
                            var lastIntervalTime = rowIndex == 2 || sheet.Rows[rowIndex - 2].Cells[intervalColumnNumber].Value == string.Empty ? 0 : Convert.ToUInt32(sheet.Rows[rowIndex - 2].Cells[intervalColumnNumber].Value);
                            var firstIntervalTime = sheet.Rows[1].Cells[intervalColumnNumber].Value == string.Empty ? 0 : Convert.ToUInt32(sheet.Rows[1].Cells[intervalColumnNumber].Value);
                            interval =  lastIntervalTime - firstIntervalTime;
                            // The totals row sits directly under the data, and its F cell gets the
                            // counter span.
                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(intervalColumnNumber + 1), rowIndex)].Value = interval.ToString();
                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(intervalColumnNumber + 1), rowIndex)].CellStyle.Font.Bold = true;
                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(intervalColumnNumber + 1), rowIndex)].CellStyle.Font.FontName = "Arial";
                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(intervalColumnNumber + 1), rowIndex)].CellStyle.Font.Size = 12.5;

                            // Sums column G over rows 2 to rowIndex, which covers the data rows
                            // plus the still-empty totals row. TryParse turns empty cells, such as
                            // row 2 and the totals cell, into 0.
                            uint subInterval = 0;
                            for (int ii = 1; ii < rowIndex; ii++)
                            {
                                UInt32 tempReadInterval = 0;
                                UInt32.TryParse(sheet.Range[string.Format("{0}{1}", getExcelColumnName(subintervalColumnNumber + 1), ii + 1)].Value, out tempReadInterval);
                                subInterval += tempReadInterval;
                            }


                            // Rows and Cells are 0-based, so Rows[rowIndex - 1] is the 1-based
                            // totals row written below.
                            sheet.Rows[rowIndex - 1].Cells[subintervalColumnNumber].CellStyle.Font.Bold = true;
                            sheet.Rows[rowIndex - 1].Cells[subintervalColumnNumber].CellStyle.Font.FontName = "Arial";
                            sheet.Rows[rowIndex - 1].Cells[subintervalColumnNumber].CellStyle.Font.Size = 12.5;

                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(subintervalColumnNumber + 1), rowIndex)].Value = subInterval.ToString();

                            rowIndex++;

                            // After the increment this equals the number of data rows; a file
                            // without records divides by 1. For example, a 400 ms span over 5 rows
                            // gives 80 in the average row below the totals.
                            var denominatorValue = rowIndex - 3;
                            if(denominatorValue <= 0)
                            {
                                denominatorValue = 1;
                            }

                            // The average row goes under the totals: column F gets the counter
                            // span divided by the data row count.
                            sheet.Range[string.Format("{0}{1}", getExcelColumnName(intervalColumnNumber + 1), rowIndex)].Value = ((float) interval / denominatorValue).ToString();

                            sheet.Rows[rowIndex - 1].Cells[intervalColumnNumber].CellStyle.Font.Bold = true;
                            sheet.Rows[rowIndex - 1].Cells[intervalColumnNumber].CellStyle.Font.FontName = "Arial";
                            sheet.Rows[rowIndex - 1].Cells[intervalColumnNumber].CellStyle.Font.Size = 12.5;

                            #endregion

                            #region save Excel File
                            // The output name is the input's base name plus .xlsx in the output
                            // folder. Inputs with the same base name in different subfolders, or a
                            // utrf and usmp pair, therefore share one output path.
                            workbook.SaveAs(Path.Combine(ExcelFilesPath, Path.GetFileNameWithoutExtension(filePath) + ".xlsx"));
                            #endregion
                        }
                    }

                    if(fileCount > 0)
                    {
                        System.Windows.MessageBox.Show("File Converted Successfuly", "Convert", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the loop. Its message is shown and files not yet reached
                    // are skipped.
                    System.Windows.MessageBox.Show(ex.Message, "Validation error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                finally
                {
                    InProccess = false;
                }
            });
        }

        /// <summary>
        /// Byte width for each type code: 1 for i8 and B, 2 for i and u, 4 for U, I, f and r, and 0
        /// for anything else, which makes that parameter take no bytes in the record.
        /// </summary>
        private uint getSizeByType(string type)
        {
            if (type == "i8" || type == "B")                                                    // INT8 = char ,  UINT8 = Byte
            { return 1; }
            else if (type == "i" || type == "u")                                                // INT16 = short,  UNT16 = unsigned short
            { return 2; }
            else if (type == "U" || type == "I" || type == "f" || type == "r")                  // INT32 = long,   UINT32 = unsigned int,  Float = float,  time = unsigned long
            { return 4; }

            return 0;
        }
        private DateTime GetDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            return new DateTime(year, month, day, hour, minute, second, millisecond);
        }

        /// <summary>
        /// Decodes one value by type code with BitConverter in machine byte order, reading both f
        /// and r as a 4-byte float. An unknown code gives an empty string. The codes here must stay
        /// in step with getSizeByType.
        /// </summary>
        private object getValueByType(string type, byte[] valueData)
        {
            if (type == "i8")                                                    // INT8 = char
            { return (sbyte)valueData[0]; }
            else if (type == "B")                                                   // UINT8 = Byte
            { return valueData[0]; }
            else if (type == "i")                                                   //  INT16 = short
            { return BitConverter.ToInt16(valueData, 0); }
            else if (type == "u")                                                  // UNT16 = unsigned short
            { return BitConverter.ToUInt16(valueData, 0); }
            else if (type == "U")                                                  // UINT32 = unsigned int,  time = unsigned long
            { return BitConverter.ToUInt32(valueData, 0); }
            else if (type == "I")                                                  // INT32 = long
            { return BitConverter.ToInt32(valueData, 0); }
            else if (type == "f" || type == "r")                                   // Float = float
            { return BitConverter.ToSingle(valueData, 0); }
            return "";
        }
        /// <summary>
        /// Converts a 1-based column number to Excel letters in bijective base 26: 1 gives A, 26
        /// gives Z, and 27 gives AA (27 - 1 = 26, remainder 0 is A, then 1 is left, which is A
        /// again). 0 or less gives an empty string.
        /// </summary>
        private static string getExcelColumnName(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = String.Empty;
            int modulo;

            while (dividend > 0)
            {
                modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (dividend - modulo) / 26;
            }
            return columnName;
        }

        /// <summary>
        /// Both folders must be non-empty paths to existing directories. Otherwise a message is
        /// shown and false is returned, so the caller skips conversion.
        /// </summary>
        internal bool ValidData()
        {
            if (string.IsNullOrEmpty(UtrfFilesPath) || string.IsNullOrEmpty(ExcelFilesPath) || !Directory.Exists(UtrfFilesPath) || !Directory.Exists(ExcelFilesPath))
            {
                System.Windows.MessageBox.Show("Please Choose Folder", "Folder validation error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the folder picked in the dialog, or the current path for the chosen side if the
        /// dialog is cancelled (input when inputFile is true). initialDirectory is applied only
        /// when it is non-empty.
        /// </summary>
        public string ShowFolderBrowseDialog(bool inputFile, string initialDirectory = null)
        {
            var selectedFolder = inputFile ? UtrfFilesPath : ExcelFilesPath;
            Action action = () =>
            {
                var dialog = new WPFFolderBrowser.WPFFolderBrowserDialog();
                dialog.DereferenceLinks = true;
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                dialog.ShowPlacesList = true;
                dialog.AddToMruList = true;

                bool? result = dialog.ShowDialog();

                if (result.HasValue && result.Value)
                {
                    selectedFolder = dialog.FileName;
                }

            };

            // The dialog runs on the captured dispatcher's thread. From any other thread, Invoke
            // blocks until the dialog closes, so selectedFolder is set before it is returned.
            if (_dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                _dispatcher.Invoke(action);
            }

            return selectedFolder;
        }
    }
}
