/*
 * Loads an XML parameter file into a DataTable and filters its rows by data source name into a
 * four-column command table. LoadDataTableFromKeyString must run first, because it fills the
 * shared tableParameter field that CreateCommandTable reads. Load failures are reported through
 * ErrorEvent rather than thrown.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Schema;
using System.Configuration;

namespace com.soltatro.twain_dll {
    public class classParameter : XmlDocument {
        public delegate void MessageEventHandler(string message);
        private MessageEventHandler MessageEvent;
        /// <summary>
        /// Adding or removing a handler here changes the private MessageEvent delegate, which
        /// LoadDataTableFromKeyString invokes with an exception's message text.
        /// </summary>
        public event MessageEventHandler ErrorEvent {
            add {
                MessageEvent += value;
            }
            remove {
                MessageEvent -= value;
            }
        }

        private string filePath = String.Empty;

        private DataTable tableParameter;

        #region property

        public string COLUMN_NAME_DATA_SOURCE_NAME {
            get { return "datasourcename"; }
        }

        public string COLUMN_NAME_COMMAND {
            get { return "command"; }
        }

        public string COLUMN_NAME_VALUE_TYPE {
            get { return "valuetype"; }
        }

        public string COLUMN_NAME_VALUE {
            get { return "value"; }
        }

        public string COLUMN_NAME_COMMENT {
            get { return "comment"; }
        }

        public string ParameterFilePath {
            get {
                return filePath;
            }
            set {
                filePath = value;
            }
        }

        /// <summary>
        /// Setting this replaces the table that CreateCommandTable reads, so rows can be supplied
        /// without loading a file.
        /// </summary>
        public DataTable ParameterTable {
            get { return tableParameter; }
            set { tableParameter = value; }
        }

        #endregion

        public classParameter(string path) {
            filePath = path;
        }

        /// <summary>
        /// Reads the file at filePath into this document and lets a DataSet infer tables from the
        /// document element. Only the first inferred table is kept, renamed to tableName. The field
        /// is reset to null first, so a failed load or an empty result discards any earlier table
        /// and returns null.
        /// </summary>
        public DataTable LoadDataTableFromKeyString(string tableName) {
            DataSet ds = new DataSet("root");
            tableParameter = null;

            try {
                this.Load(filePath);
                using (MemoryStream mStream = new MemoryStream()) {
                    this.Save(mStream);

                    using (XmlReader reader = new XmlNodeReader(this.DocumentElement)) {
                        ds.ReadXml(reader);
                        reader.Close();
                    }
                    // DataSet inference turns repeated child elements into table rows, for example
                    // several param elements under the root yield one table with a column per
                    // child element.
                    if (ds.Tables.Count > 0) {
                        tableParameter = ds.Tables[0];
                        tableParameter.TableName = tableName;
                    }
                    mStream.Close();
                }
            } catch (Exception ex) {
                // A missing file or malformed XML reaches only subscribers; with none attached the
                // error is dropped and null is returned.
                if (MessageEvent != null) { MessageEvent(ex.Message); }
            }

            if (tableParameter != null) { tableParameter.TableName = tableName; }

            return tableParameter;
        }

//call, only when the tableParameter is not null

        public DataTable CreateCommandTable(string dataSource) {
            // Precondition: tableParameter must be set and must have a datasourcename column. A
            // DBNull cell in that column throws InvalidCastException at the string cast below.
            DataTable cmdTable = new DataTable("CommandTable");
            // A column added by name alone is typed as string, so the ToString results below fit
            // it.
            cmdTable.Columns.Add(COLUMN_NAME_COMMAND); //DataColumn is omittable
            cmdTable.Columns.Add(COLUMN_NAME_VALUE_TYPE);
            cmdTable.Columns.Add(COLUMN_NAME_VALUE);
            cmdTable.Columns.Add(COLUMN_NAME_COMMENT);

            String command = String.Empty;
            String valuetype = String.Empty;
            String value = String.Empty;
            String comment = String.Empty;

            foreach (DataRow parameterRow in tableParameter.Rows) {
                String dsname = (string)parameterRow[COLUMN_NAME_DATA_SOURCE_NAME];
                // String.Equals is ordinal and case-sensitive, so with dataSource "scannerA" a row
                // naming "ScannerA" is skipped.
                if (dsname.Equals(dataSource)) {
                    //Capture Setting
                    Object dataitem = tableParameter.Columns.Contains(COLUMN_NAME_COMMAND) ? parameterRow[COLUMN_NAME_COMMAND] : DBNull.Value;
                    // A column that no row has, or a DBNull cell, becomes an empty string through
                    // ToString, so missing optional fields never throw.
                    command = dataitem.ToString();
                    dataitem = tableParameter.Columns.Contains(COLUMN_NAME_VALUE_TYPE) ? parameterRow[COLUMN_NAME_VALUE_TYPE] : DBNull.Value;
                    valuetype = dataitem.ToString();
                    dataitem = tableParameter.Columns.Contains(COLUMN_NAME_VALUE) ? parameterRow[COLUMN_NAME_VALUE] : DBNull.Value;
                    value = dataitem.ToString();
                    dataitem = tableParameter.Columns.Contains(COLUMN_NAME_COMMENT) ? parameterRow[COLUMN_NAME_COMMENT] : DBNull.Value;
                    comment = dataitem.ToString();
                    //Now write the parameter table
                    DataRow exicuteRow = cmdTable.NewRow();
                    exicuteRow[COLUMN_NAME_COMMAND] = command;
                    exicuteRow[COLUMN_NAME_VALUE_TYPE] = valuetype;
                    exicuteRow[COLUMN_NAME_VALUE] = value;
                    exicuteRow[COLUMN_NAME_COMMENT] = comment;
                    cmdTable.Rows.Add(exicuteRow);
                }
            }

            return cmdTable;
        }
    }
}
