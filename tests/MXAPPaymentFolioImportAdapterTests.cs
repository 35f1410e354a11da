namespace Erp.Adapters.Tests
{
    using Erp.Adapters;
    using Ice.Lib.Searches;
    using Xunit;


    public class MXAPPaymentFolioImportAdapterTests : System.IDisposable
    {
        private readonly string server = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".xml");

        public void Dispose()
        {
            System.IO.File.Delete(this.server);
        }

        private MXAPPaymentFolioImportAdapter Connect()
        {
            MXAPPaymentFolioImportAdapter adapter = new MXAPPaymentFolioImportAdapter(new Ice.Core.Session("manager", "MX01", this.server));
            adapter.BOConnect();
            return adapter;
        }

        /// <summary>
        /// Puts AP payments numbered from 1, by the given suppliers, of 100.00 on one day, and a
        /// parameters row of the user clerk on the server.
        /// </summary>
        private void AddToServer(params string[] supplierTaxIDs)
        {
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            for (int i = 0; (i < supplierTaxIDs.Length); i++)
            {
                adapter.MXAPPaymentFolioImportData.APPayment.Rows.Add(i + 1, supplierTaxIDs[i], "N" + (i + 1), 100m, new System.DateTime(2026, 1, 15), "03");
            }
            adapter.MXAPPaymentFolioImportData.Parameters.Rows.Add("MX01", "clerk", "//x");
            adapter.Update();
        }

        [Fact]
        public void ConnectBindsTheProxyToTheSendersSession()
        {
            Ice.Core.Session session = new Ice.Core.Session("manager", "MX01", this.server);
            MXAPPaymentFolioImportAdapter adapter = new MXAPPaymentFolioImportAdapter(new { Session = session });
            adapter.BOConnect();
            Assert.Same(session, ((Erp.Proxy.BO.MXAPPaymentFolioImportImpl)(adapter.BusinessObject)).Session);
            Assert.Equal("Erp:BO:MXAPPaymentFolioImport", adapter.GetType().GetProperty("serviceNamespace", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(adapter, null));
        }

        [Fact]
        public void GetByIDReadsWhatUpdateSaved()
        {
            this.AddToServer();
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            adapter.GetByID("MX01", "clerk");
            Assert.Equal("//x", adapter.MXAPPaymentFolioImportData.Parameters.Rows[0]["FiscalFolioXPath"]);
            Assert.Throws<System.Reflection.TargetParameterCountException>(() => adapter.GetByID("MX01"));
            Assert.Throws<Ice.Common.BusinessObjectException>(() => adapter.GetByID("MX01", "manager"));
        }

        [Fact]
        public void GetRowsFiltersAndPages()
        {
            this.AddToServer("A", "B", "C");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            bool morePages;
            adapter.GetRows(new SearchOptions { PageSize = 2 }, out morePages, "", "", "");
            Assert.Equal(2, adapter.MXAPPaymentFolioImportData.APPayment.Rows.Count);
            Assert.True(morePages);
            adapter.GetRows(new SearchOptions { PageSize = 1, AbsolutePage = 1 }, out morePages, "", "SupplierTaxID <> 'A'", "");
            Assert.Equal(3, adapter.MXAPPaymentFolioImportData.APPayment.Rows[0]["HeadNum"]);
            Assert.Equal(1, adapter.MXAPPaymentFolioImportData.APPayment.Rows.Count);
            Assert.False(morePages);
        }

        [Fact]
        public void GetListListsTheSavedParameters()
        {
            this.AddToServer();
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            bool morePages;
            adapter.GetList("UserID = 'clerk'", new SearchOptions(), out morePages);
            Assert.Equal("clerk", adapter.MXAPPaymentFolioImportList.Tables[0].Rows[0]["UserID"]);
            adapter.GetList("UserID = 'manager'", new SearchOptions(), out morePages);
            Assert.Empty(adapter.MXAPPaymentFolioImportList.Tables[0].Rows);
        }

        [Fact]
        public void InvokeSearchFillsTheSearchDataSetOfItsMode()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            System.Data.DataSet list = adapter.InvokeSearch(new SearchOptions { DataSetMode = SearchDataSetMode.List }, "");
            Assert.Same(adapter.GetCurrentSearchDataSet(SearchDataSetMode.List), list);
            Assert.Single(list.Tables[0].Rows);
            System.Data.DataSet data = adapter.InvokeSearch(new SearchOptions { DataSetMode = SearchDataSetMode.Data }, "", "", "");
            Assert.Same(adapter.GetCurrentSearchDataSet(SearchDataSetMode.Data), data);
            Assert.Equal(2, data.Tables["APPayment"].Rows.Count);
            Assert.Empty(adapter.MXAPPaymentFolioImportData.APPayment.Rows);
        }

        [Fact]
        public void DeleteRemovesTheRowFromTheServer()
        {
            this.AddToServer("A", "B");
            MXAPPaymentFolioImportAdapter adapter = this.Connect();
            bool morePages;
            adapter.GetRows(new SearchOptions(), out morePages, "", "", "");
            adapter.MXAPPaymentFolioImportData.APPayment.Rows.Find(1).Delete();
            adapter.Delete();
            adapter = this.Connect();
            adapter.GetRows(new SearchOptions(), out morePages, "", "", "");
            Assert.Equal(2, adapter.MXAPPaymentFolioImportData.APPayment.Rows[0]["HeadNum"]);
            Assert.Single(adapter.MXAPPaymentFolioImportData.APPayment.Rows);
        }

        [Fact]
        public void BpmContextIsKeptOnlyOnceConnected()
        {
            MXAPPaymentFolioImportAdapter adapter = new MXAPPaymentFolioImportAdapter(new Ice.Core.Session("manager", "MX01", this.server));
            Ice.Bpm.Context.ContextDataSet context = new Ice.Bpm.Context.ContextDataSet();
            adapter.BpmContext = context;
            Assert.Null(adapter.BpmContext);
            adapter.BOConnect();
            adapter.BpmContext = context;
            Assert.Same(context, adapter.BpmContext);
        }
    }
}
