/*
 * Connects an adapter for the current user in company MX01, gets new parameters, parses the XML
 * files named after the first argument, prints each file's outcome, then commits the matches and
 * prints the count that call returns.
 */
namespace Erp.Adapters.Example
{
    // The client form's part of the folio import. Arguments: the server's data file, then XML files.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Erp.Adapters.MXAPPaymentFolioImportAdapter adapter = new Erp.Adapters.MXAPPaymentFolioImportAdapter(new Ice.Core.Session(System.Environment.UserName, "MX01", args[0]));
            adapter.BOConnect();
            adapter.GetNewParameters();
            adapter.ParseXMLs(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(args, 1)));
            foreach (System.Data.DataRow row in adapter.MXAPPaymentFolioImportData.XMLFile.Rows)
            {
                // The cast needs a non-null IsMatched, and the data set's Boolean columns default
                // to false.
                System.Console.WriteLine("{0}: folio {1}, supplier {2}, {3}", row["FileName"], row["FiscalFolio"], row["SupplierTaxID"], ((bool)(row["IsMatched"]) ? ("AP payment " + row["HeadNum"]) : ("unmatched " + row["ErrorMsg"])));
            }
            System.Console.WriteLine("AP payments updated: {0}", adapter.UpdateFiscalFolio());
        }
    }
}
