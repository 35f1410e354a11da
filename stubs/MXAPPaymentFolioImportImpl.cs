// Stand-in for the business object's service contract and its client proxy. There is no
// application server here: the proxy does the server's work in process, on a data set kept in the
// file that the session names as its server (DataSet XML; no file is an empty server).
namespace Erp.Contracts
{
    public interface MXAPPaymentFolioImportSvcContract
    {
        Erp.BO.MXAPPaymentFolioImportDataSet GetByID(string company, string userID);

        Erp.BO.MXAPPaymentFolioImportDataSet GetRows(string whereClauseParameters, string whereClauseAPPayment, string whereClauseXMLFile, int pageSize, int absolutePage, out bool morePages);

        Erp.BO.MXAPPaymentFolioImportListDataSet GetList(string whereClause, int pageSize, int absolutePage, out bool morePages);

        void Update(Erp.BO.MXAPPaymentFolioImportDataSet ds);

        Erp.BO.MXAPPaymentFolioImportDataSet GetNewParameters();

        void GetDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds);

        void SaveDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds);

        void RemoveDefaults();

        Erp.BO.MXAPPaymentFolioImportDataSet ParseXmls(Erp.BO.MXAPPaymentFolioImportDataSet ds, string[] filenames);

        Erp.BO.MXAPPaymentFolioImportDataSet OnMatchedChanged(Erp.BO.MXAPPaymentFolioImportDataSet ds, bool newIsMatched, string filename);

        int UpdateFiscalFolio(Erp.BO.MXAPPaymentFolioImportDataSet ds);
    }
}

namespace Erp.Proxy.BO
{
    public class MXAPPaymentFolioImportImpl : Epicor.ServiceModel.Channels.ImplBase<Erp.Contracts.MXAPPaymentFolioImportSvcContract>, Erp.Contracts.MXAPPaymentFolioImportSvcContract
    {
        public MXAPPaymentFolioImportImpl(Ice.Core.Session session) : 
                base(session)
        {
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet GetByID(string company, string userID)
        {
            System.Data.DataRow row = this.Load().Parameters.Rows.Find(new object[] { company, userID });
            if ((row == null))
            {
                throw new Ice.Common.BusinessObjectException("No parameters are saved for user " + userID + " of company " + company + ".");
            }
            Erp.BO.MXAPPaymentFolioImportDataSet ds = new Erp.BO.MXAPPaymentFolioImportDataSet();
            ds.Parameters.ImportRow(row);
            return ds;
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet GetRows(string whereClauseParameters, string whereClauseAPPayment, string whereClauseXMLFile, int pageSize, int absolutePage, out bool morePages)
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = this.Load();
            Erp.BO.MXAPPaymentFolioImportDataSet ds = new Erp.BO.MXAPPaymentFolioImportDataSet();
            string[] whereClauses = new string[] { whereClauseParameters, whereClauseAPPayment, whereClauseXMLFile };
            morePages = false;
            for (int i = 0; (i < whereClauses.Length); i++)
            {
                foreach (System.Data.DataRow row in Erp.Proxy.BO.MXAPPaymentFolioImportImpl.Page(data.Tables[i], whereClauses[i], pageSize, absolutePage, ref morePages))
                {
                    ds.Tables[i].ImportRow(row);
                }
            }
            return ds;
        }

        public Erp.BO.MXAPPaymentFolioImportListDataSet GetList(string whereClause, int pageSize, int absolutePage, out bool morePages)
        {
            Erp.BO.MXAPPaymentFolioImportListDataSet list = new Erp.BO.MXAPPaymentFolioImportListDataSet();
            morePages = false;
            foreach (System.Data.DataRow row in Erp.Proxy.BO.MXAPPaymentFolioImportImpl.Page(this.Load().Parameters, whereClause, pageSize, absolutePage, ref morePages))
            {
                list.Tables[0].Rows.Add(row["Company"], row["UserID"], row["SysRowID"]);
            }
            return list;
        }

        /// <summary>
        /// Commits the added, modified and deleted rows of every table to the server by key, then
        /// accepts them in ds.
        /// </summary>
        public void Update(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = this.Load();
            foreach (System.Data.DataTable table in ds.Tables)
            {
                System.Data.DataTable target = data.Tables[table.TableName];
                foreach (System.Data.DataRow row in table.Rows)
                {
                    if ((row.RowState == System.Data.DataRowState.Deleted))
                    {
                        System.Data.DataRow old = target.Rows.Find(System.Array.ConvertAll(table.PrimaryKey, column => row[column, System.Data.DataRowVersion.Original]));
                        if ((old != null))
                        {
                            target.Rows.Remove(old);
                        }
                    }
                    else if ((row.RowState != System.Data.DataRowState.Unchanged))
                    {
                        target.LoadDataRow(row.ItemArray, true);
                    }
                }
            }
            this.Save(data);
            ds.AcceptChanges();
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet GetNewParameters()
        {
            throw new System.NotSupportedException();
        }

        public void GetDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            throw new System.NotSupportedException();
        }

        public void SaveDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveDefaults()
        {
            throw new System.NotSupportedException();
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet ParseXmls(Erp.BO.MXAPPaymentFolioImportDataSet ds, string[] filenames)
        {
            throw new System.NotSupportedException();
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet OnMatchedChanged(Erp.BO.MXAPPaymentFolioImportDataSet ds, bool newIsMatched, string filename)
        {
            throw new System.NotSupportedException();
        }

        public int UpdateFiscalFolio(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The rows of table that match whereClause (DataTable.Select syntax; empty means all), one
        /// page of them: pageSize 0 means all. morePages is set when rows lie past that page.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Data.DataRow> Page(System.Data.DataTable table, string whereClause, int pageSize, int absolutePage, ref bool morePages)
        {
            System.Data.DataRow[] rows = table.Select(whereClause);
            if ((pageSize == 0))
            {
                return rows;
            }
            morePages = (morePages || (rows.Length > ((absolutePage + 1) * pageSize)));
            return System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(rows, (absolutePage * pageSize)), pageSize);
        }

        /// <summary>
        /// The server's data, read from its file.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportDataSet Load()
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = new Erp.BO.MXAPPaymentFolioImportDataSet();
            if (System.IO.File.Exists(this.Session.AppServer))
            {
                data.ReadXml(this.Session.AppServer);
                data.AcceptChanges();
            }
            return data;
        }

        private void Save(Erp.BO.MXAPPaymentFolioImportDataSet data)
        {
            data.WriteXml(this.Session.AppServer);
        }
    }
}
