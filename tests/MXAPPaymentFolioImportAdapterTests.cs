/*
 * Checks the adapter against its in-process server, whose data is a server.xml file in a new
 * temporary folder; xUnit builds a new instance for each test and calls Dispose, which deletes the
 * folder. Tests that need data seed the server through one adapter and read it back through
 * another on the same file, so the asserts see what reached the file. Receipt writes small payment
 * receipts for the built-in XPaths, and ShowsMessageBox tells whether a call reported an error in
 * a message box. Expected matches follow the proxy's rules: same supplier, no folio yet, each
 * field the parameters require, and one file per payment.
 */
namespace Erp.Adapters.Tests
{
    using System.Data;
    using Erp.Adapters;
    using Ice.Lib.Searches;
    using Xunit;

    public class MXAPPaymentFolioImportAdapterTests : System.IDisposable
    {
        /// <summary>
        /// A GUID-named folder for each instance, so no two tests share a server file; the trailing
        /// slash lets file names be appended directly.
        /// </summary>
        private readonly string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString())).FullName + "/";

        public void Dispose()
        {
            System.IO.Directory.Delete(this.folder, true);
        }

        private MXAPPaymentFolioImportAdapter Connect()
        {
            // Every adapter made here uses the same server.xml, so a later Connect sees what an
            // earlier adapter saved. BOConnect must come first, because it runs the adapter's
            // OnCreateImpl and onBOConnect.
            MXAPPaymentFolioImportAdapter adapter = new MXAPPaymentFolioImportAdapter(new Ice.Core.Session("manager", "MX01", this.folder + "server.xml"));
            adapter.BOConnect();
            return adapter;
        }

        // Puts payments 1, 2, ... by these suppliers of 100.00 on 2026-01-15, and clerk's parameters, on the server.
        private void AddToServer(params string[] supplierTaxIDs)
        {
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            for (int i = 0; (i < supplierTaxIDs.Length); i++)
            {
                // The values fill the columns in order: HeadNum i + 1, the supplier, number N1,
                // the amount, the date and method 03. FiscalFolio stays null, which the proxy's
                // Match counts as no folio yet.
                adapter.MXAPPaymentFolioImportData.APPayment.Rows.Add(i + 1, supplierTaxIDs[i], "N1", 100m, new System.DateTime(2026, 1, 15), "03");
            }
            // Only FiscalFolioXPath is given (//x), so the Match flags keep their false default.
            // The key is MX01 plus clerk, so a second clerk row would break the primary key.
            adapter.MXAPPaymentFolioImportData.Parameters.Rows.Add("MX01", "clerk", "//x");
            // Expected to write the added rows to server.xml, where later adapters read them.
            adapter.Update();
        }

        private string Receipt(string fiscalFolio, string supplierTaxID, string amount = "100.00")
        {
            // Pago and TimbreFiscalDigital sit in a namespace, which the built-in XPaths ignore
            // through local-name(). The 12:00 payment time differs from the server's midnight
            // date, so a date match depends on Day comparing dates only.
            System.IO.File.WriteAllText(this.folder + fiscalFolio, "<Comprobante xmlns:p='urn:p'><Emisor Rfc='" + supplierTaxID + "'/><p:Pago FechaPago='2026-01-15T12:00:00' FormaDePagoP='03' Monto='" + amount + "' NumOperacion='N1'/><p:TimbreFiscalDigital UUID='" + fiscalFolio + "'/></Comprobante>");
            return this.folder + fiscalFolio;
        }

        private static object[] Values(DataRow row, params string[] columns)
        {
            // Reads the named columns in order, so one Assert.Equal on an object array can check
            // several fields of a row.
            return System.Array.ConvertAll(columns, column => row[column]);
        }

        // Runs action, closing the message boxes that it opens; true when it opened one.
        private static bool ShowsMessageBox(System.Action action)
        {
            bool shown = false;
            // A WinForms timer ticks on this thread's message loop, so its ticks can run only
            // while action waits in a modal loop such as MessageBox.Show. A call that returns
            // without one leaves shown false.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) => 
            {
                if ((System.Windows.Forms.Application.OpenForms.Count > 0))
                {
                    shown = true;
                    System.Windows.Forms.Application.OpenForms[0].Close();
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return shown;
        }

        [Fact]
        public void ConnectBindsTheProxyToTheSendersSessionAndKeepsBpmContext()
        {
            Ice.Core.Session session = new Ice.Core.Session("manager", "MX01", this.folder + "server.xml");
            // An anonymous object with a Session property: when Sender is not a Session itself,
            // the base constructor reads its Session property by reflection.
            MXAPPaymentFolioImportAdapter adapter = new MXAPPaymentFolioImportAdapter(new { Session = session });
            Ice.Bpm.Context.ContextDataSet context = new Ice.Bpm.Context.ContextDataSet();
            adapter.BpmContext = context;
            // Before BOConnect the test expects the context not to be kept; after connecting, the
            // same instance must come back.
            Assert.Null(adapter.BpmContext);
            adapter.BOConnect();
            Assert.Same(session, ((Erp.Proxy.BO.MXAPPaymentFolioImportImpl)(adapter.BusinessObject)).Session);
            // The protected serviceNamespace is read by reflection and must equal the proxy's
            // UriPath, Erp/BO/MXAPPaymentFolioImport, with colons in place of slashes.
            Assert.Equal("Erp:BO:MXAPPaymentFolioImport", adapter.GetType().GetProperty("serviceNamespace", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(adapter, null));
            adapter.BpmContext = context;
            Assert.Same(context, adapter.BpmContext);
        }

        [Fact]
        public void GetByIDReadsWhatUpdateSaved()
        {
            this.AddToServer();
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetByID("MX01", "clerk");
            // Column 2 is FiscalFolioXPath, which AddToServer set to //x.
            Assert.Equal("//x", adapter.MXAPPaymentFolioImportData.Parameters.Rows[0][2]);
            // The parameters' key has two columns, so a single key must fail with
            // TargetParameterCountException. Manager has no saved parameters, so the proxy's
            // BusinessObjectException must reach the caller.
            Assert.Throws<System.Reflection.TargetParameterCountException>(() => adapter.GetByID("MX01"));
            Assert.Throws<Ice.Common.BusinessObjectException>(() => adapter.GetByID("MX01", "manager"));
        }

        [Fact]
        public void GetRowsFiltersAndPages()
        {
            this.AddToServer("A", "B", "C");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            DataTable payments = adapter.MXAPPaymentFolioImportData.APPayment;
            bool morePages;
            // Empty clauses select every row. Page 0 of size 2 over three payments gives HeadNum 1
            // and 2, and because 3 > (0 + 1) × 2, morePages is true.
            adapter.GetRows(new SearchOptions { PageSize = 2 }, out morePages, "", "", "");
            Assert.Equal(2, payments.Rows.Count);
            Assert.True(morePages);
            // The filter leaves payments 2 and 3. Page 1 of size 1 skips one and takes payment 3.
            // Both 2 > (1 + 1) × 1 and clerk's 1 > 2 are false, so morePages ends false. The new
            // rows replace the earlier page in the same table.
            adapter.GetRows(new SearchOptions { PageSize = 1, AbsolutePage = 1 }, out morePages, "", "SupplierTaxID <> 'A'", "");
            Assert.Equal(3, payments.Rows[0]["HeadNum"]);
            Assert.Single(payments.Rows);
            Assert.False(morePages);
        }

        [Fact]
        public void GetListListsTheSavedParameters()
        {
            this.AddToServer();
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            bool morePages;
            // A default SearchOptions has PageSize 0, so every matching parameters row is listed.
            adapter.GetList("UserID = 'clerk'", new SearchOptions(), out morePages);
            Assert.Equal("clerk", adapter.MXAPPaymentFolioImportList.Tables[0].Rows[0]["UserID"]);
        }

        [Fact]
        public void InvokeSearchFillsTheSearchDataSetOfItsMode()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            // List mode uses only the first clause, and manager has no saved parameters, so the
            // list is empty. Data mode runs all three clauses and gets both payments.
            adapter.InvokeSearch(new SearchOptions { DataSetMode = SearchDataSetMode.List }, "UserID = 'manager'");
            Assert.Empty(adapter.GetCurrentSearchDataSet(SearchDataSetMode.List).Tables[0].Rows);
            adapter.InvokeSearch(new SearchOptions { DataSetMode = SearchDataSetMode.Data }, "", "", "");
            Assert.Equal(2, adapter.GetCurrentSearchDataSet(SearchDataSetMode.Data).Tables["APPayment"].Rows.Count);
        }

        [Fact]
        public void DeleteRemovesTheRowFromTheServer()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            bool morePages;
            adapter.GetRows(new SearchOptions(), out morePages, "", "", "");
            // Marks payment 1 as Deleted in the adapter's data set. Delete is expected to commit
            // that, so the next read returns payment 2 alone.
            adapter.MXAPPaymentFolioImportData.APPayment.Rows.Find(1).Delete();
            adapter.Delete();
            adapter.GetRows(new SearchOptions(), out morePages, "", "", "");
            Assert.Equal(2, adapter.MXAPPaymentFolioImportData.APPayment.Rows[0]["HeadNum"]);
            Assert.Single(adapter.MXAPPaymentFolioImportData.APPayment.Rows);
        }

        [Fact]
        public void GetNewParametersReplacesStaleRows()
        {
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            // A leftover XMLFile row, which GetNewParameters must clear while returning true. The
            // new parameters take their company and user from the session.
            adapter.MXAPPaymentFolioImportData.XMLFile.Rows.Add("stale.xml");
            Assert.True(adapter.GetNewParameters());
            Assert.Empty(adapter.MXAPPaymentFolioImportData.XMLFile.Rows);
            Assert.Equal(new object[] { "MX01", "manager" }, Values(adapter.MXAPPaymentFolioImportData.Parameters.Rows[0], "Company", "UserID"));
        }

        [Fact]
        public void DefaultsAreSavedReadBackAndRemoved()
        {
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetNewParameters();
            // The built-in parameters have MatchPaymentNum false, so a true value here shows which
            // row GetDefaults later returns.
            adapter.MXAPPaymentFolioImportData.Parameters.Rows[0]["MatchPaymentNum"] = true;
            adapter.SaveDefaults();
            MXAPPaymentFolioImportAdapter other = this.Connect();
            DataTable parameters = other.MXAPPaymentFolioImportData.Parameters;
            // other is a new adapter with no parameters row. GetDefaults adds the row saved under
            // the session's MX01 and manager.
            other.GetDefaults();
            Assert.Equal(true, parameters.Rows[0]["MatchPaymentNum"]);
            adapter.RemoveDefaults();
            // With the saved row removed, GetDefaults falls back to the built-in values
            // (MatchPaymentNum false, MatchAmount true) and writes them over the existing row.
            other.GetDefaults();
            Assert.Equal(new object[] { false, true }, Values(parameters.Rows[0], "MatchPaymentNum", "MatchAmount"));
        }

        [Fact]
        public void ParseXMLsMatchesEachPaymentToOneFile()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetNewParameters();
            // Amount is already required by default; these lines make number, date and method
            // required too.
            foreach (string column in new string[] { "MatchPaymentNum", "MatchPaymentDate", "MatchPaymentMethod" })
            {
                adapter.MXAPPaymentFolioImportData.Parameters.Rows[0][column] = true;
            }
            // U1 by A takes payment 1. For U2 by A, payment 1 is held by U1 and payment 2 belongs
            // to B, so it stays unmatched. U3 by Z has no payment. The file none does not exist,
            // so loading it fails and the message, which names the path, goes to ErrorMsg. Errors
            // in single files still let the call return true.
            Assert.True(adapter.ParseXMLs(new string[] { this.Receipt("U1", "A"), this.Receipt("U2", "A"), this.Receipt("U3", "Z"), this.folder + "none" }));
            DataRowCollection files = adapter.MXAPPaymentFolioImportData.XMLFile.Rows;
            Assert.Equal(new object[] { "U1", "A", true, 1 }, Values(files[0], "FiscalFolio", "SupplierTaxID", "IsMatched", "HeadNum"));
            Assert.Single(adapter.MXAPPaymentFolioImportData.XMLFile.Select("IsMatched = true"));
            Assert.Contains("none", (string)(files[3]["ErrorMsg"]));
        }

        [Fact]
        public void ParseXMLsShowsErrorsUnlessCancelled()
        {
            // GetNewParameters is not called, so the proxy rejects ParseXMLs because there are no
            // parameters.
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            string[] files = new string[] { this.Receipt("U1", "A") };
            // Cancelling in BeforeAdapterMethod is expected to skip the call, so no box appears
            // and the call returns true. Without the handler, the same call must fail, show a box
            // and return false.
            adapter.BeforeAdapterMethod += (sender, e) => e.Cancel = true;
            Assert.False(ShowsMessageBox(() => Assert.True(adapter.ParseXMLs(files))));
            adapter = this.Connect();
            Assert.True(ShowsMessageBox(() => Assert.False(adapter.ParseXMLs(files))));
        }

        [Fact]
        public void OnMatchedChangedUnmatchesAndMatchesAgain()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetNewParameters();
            // With the built-in parameters, only supplier and amount count. U1 by A takes payment
            // 1. U2 by B gives 90.00 against 100, so it stays unmatched.
            adapter.ParseXMLs(new string[] { this.Receipt("U1", "A"), this.Receipt("U2", "B", "90.00") });
            DataRowCollection files = adapter.MXAPPaymentFolioImportData.XMLFile.Rows;
            // Files are keyed by the full path given to ParseXMLs. Unmatching sets IsMatched to
            // false and HeadNum to 0, which frees payment 1 for the rematch.
            Assert.True(adapter.OnMatchedChanged(false, this.folder + "U1"));
            Assert.Equal(new object[] { false, 0 }, Values(files[0], "IsMatched", "HeadNum"));
            Assert.True(adapter.OnMatchedChanged(true, this.folder + "U1"));
            Assert.Equal(1, files[0]["HeadNum"]);
            // No payment fits U2, so the proxy throws. The adapter is expected to show the error
            // and return false.
            Assert.True(ShowsMessageBox(() => Assert.False(adapter.OnMatchedChanged(true, this.folder + "U2"))));
        }

        [Fact]
        public void UpdateFiscalFolioWritesTheFoliosOnTheServer()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetNewParameters();
            // U1 by B takes payment 2, the only payment of B. U2 by Z matches nothing, so one
            // payment is updated.
            adapter.ParseXMLs(new string[] { this.Receipt("U1", "B"), this.Receipt("U2", "Z") });
            Assert.Equal(1, adapter.UpdateFiscalFolio());
            bool morePages;
            // Only payments that have a folio remain: payment 2, which carries U1 and the
            // receipt's full path.
            adapter.GetRows(new SearchOptions(), out morePages, "", "FiscalFolio IS NOT NULL", "");
            Assert.Equal(new object[] { 2, "U1", this.folder + "U1" }, Values(adapter.MXAPPaymentFolioImportData.APPayment.Rows[0], "HeadNum", "FiscalFolio", "XMLFileName"));
            Assert.Single(adapter.MXAPPaymentFolioImportData.APPayment.Rows);
        }
    }
}
