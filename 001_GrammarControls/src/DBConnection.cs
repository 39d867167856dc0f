using System; using System.Data; using System.Data.SqlClient; using System.Collections;
namespace GrammarControls {
   /// Any errors encountered parsing and loading the selection
   /// list DB entry
   [Serializable()] public class DorsarixDBException : Exception {
      public DorsarixDBException () : base ("Failed to parse the regular expression")
      {}
      public DorsarixDBException (string message) : base (message) { }
      public DorsarixDBException (string message, Exception innerException) 
         : base (message, innerException) {}
      protected DorsarixDBException (System.Runtime.Serialization.SerializationInfo info,
         System.Runtime.Serialization.StreamingContext context) 
         : base (info,context) {}
   }
/// Connects to a database and retrieves the from_xml, 
/// to_xml, and to_si columns in table_in_xml
   public class DBConnection   {
      public DBConnection() {}
      ///  Point to a database and get the entire table
      ///  Name of the machine or connection in my.Setting
      ///  Name of the database
      ///  Nam of the database table
      ///  Name of thte main table tag data column
      ///  Name of the database column with the Si tags, "" if no column
      ///  DataView object
      public DataView GetDataSet(string server, string dbase, 
                 string table, string column, string si_column)  {
         // Only null is rejected here; an empty server, database, table or column passes these
         // checks and fails later, at the query.
         if (server == null ) 
            { throw new ArgumentException("Accessing data from a null server"); }
         if (dbase == null) 
            { throw new ArgumentException("Accessing data from a null database"); }
         if (table == null) 
            { throw new ArgumentException("Accessing data from a null DB table"); }
         if (column == null)
            { throw new ArgumentException("Accessing data from a null DB table column"); }
         if (si_column == null)
            { throw new ArgumentException("Accessing data from a null DB table column for SI tags"); }
         DataSet dataSet = null;
         try {
            ArrayList elements = new ArrayList();
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = server;
            // The connection uses the Windows identity of the running process, so no user name or
            // password goes into the string.
            builder.IntegratedSecurity = true;
            builder.InitialCatalog = dbase;
            string conn = builder.ConnectionString;
            string si_string ="";
            // An empty si_column selects the main column alone.
            if (si_column.Length > 0) {   // Usually not used, xm databaase have no SI data
               si_string  = ", " + QuoteIdentifier(si_column);   // null or ",<si_column>" to be added,
            }
            string sql = "( SELECT " + QuoteIdentifier(column) + si_string + " FROM " + QuoteIdentifier(table) + ")";
            SqlDataAdapter dataAdapter = new SqlDataAdapter (sql,conn);
            dataAdapter.FillError +=new FillErrorEventHandler(DataAdapter_FillError);
            dataSet = new DataSet();
            dataAdapter.Fill(dataSet, table);
         } catch (SqlException ) {
            string err = server + ":"+ dbase + ":" + table +  ":" 
               + column + " is not a legal database table column";
            DorsarixDBException error = new DorsarixDBException(err);
            throw error;
         }  // end try statement
         // Fill stores the rows under the table name, but only the first table of the DataSet is
         // wrapped.
         DataView dataView = new DataView(dataSet.Tables[0]); //get on table only
         return dataView;
      }
      ///
      /// Quote a (possibly dotted) database object name so it is read as a name only
      ///
      private static string QuoteIdentifier(string name) {
         // Each dotted part is bracketed on its own, so "dbo.my]tab" becomes "[dbo].[my]]tab]".
         // Empty parts, as in "a..b", stay empty.
         string[] parts = name.Split('.');
         for (int k = 0; k < parts.Length; k++) {
            string part = parts[k].Trim();
            if (part.Length > 0 && !IsBracketed(part)) {
               part = "[" + part.Replace("]", "]]") + "]";
            }
            parts[k] = part;
         }
         return string.Join(".", parts);
      }
      ///
      /// True when the name is already enclosed in brackets with every inner ']' doubled
      ///
      private static bool IsBracketed(string part) {
         if (part.Length < 2 || !part.StartsWith("[") || !part.EndsWith("]")) {
            return false;
         }
         string inner = part.Substring(1, part.Length - 2);
         // "[a]]b]" counts as bracketed, because removing every "]]" from "a]]b" leaves no ']'.
         // "[a]b]" does not count, and is wrapped again.
         return inner.Replace("]]", "").IndexOf(']') < 0;
      }
      ///
      /// Handle FillError dataAdapter exceptions 
      ///
      ///  Name of the object that handles the exceptions
      ///  Data passed from the System.Data tables 
      private void DataAdapter_FillError(object sender, System.Data.FillErrorEventArgs e) {
         DorsarixDBException err = new DorsarixDBException("Fill Error");
         throw err;
      }
   }  //end DBConnection
} //end namespace
