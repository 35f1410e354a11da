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
                foreach (System.Data.DataRow row in Page(data.Tables[i], whereClauses[i], pageSize, absolutePage, ref morePages))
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
            foreach (System.Data.DataRow row in Page(this.Load().Parameters, whereClause, pageSize, absolutePage, ref morePages))
            {
                list.Tables[0].Rows.Add(row["Company"], row["UserID"], row["SysRowID"]);
            }
            return list;
        }

        // Commits ds's added, modified and deleted rows to the server by key.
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
                        target.Rows.Remove(target.Rows.Find(System.Array.ConvertAll(table.PrimaryKey, column => row[column, System.Data.DataRowVersion.Original])));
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

        // The built-in settings: XPaths into a CFDI payment receipt of any version; the amount must agree.
        public Erp.BO.MXAPPaymentFolioImportDataSet GetNewParameters()
        {
            Erp.BO.MXAPPaymentFolioImportDataSet ds = new Erp.BO.MXAPPaymentFolioImportDataSet();
            string payment = "//*[local-name()='Pago']/@";
            ds.Parameters.Rows.Add(this.Session.CompanyID, this.Session.UserID, "//*[local-name()='TimbreFiscalDigital']/@UUID", "//*[local-name()='Emisor']/@Rfc", payment + "NumOperacion", payment + "Monto", payment + "FechaPago", payment + "FormaDePagoP", false, true, false, false, System.Guid.NewGuid());
            return ds;
        }

        public void GetDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            System.Data.DataRow saved = (this.Load().Parameters.Rows.Find(new object[] { this.Session.CompanyID, this.Session.UserID }) 
                        ?? this.GetNewParameters().Parameters.Rows[0]);
            if ((ds.Parameters.Rows.Count == 0))
            {
                ds.Parameters.Rows.Add(saved.ItemArray);
            }
            else
            {
                ds.Parameters.Rows[0].ItemArray = saved.ItemArray;
            }
        }

        public void SaveDefaults(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = this.LoadWithoutDefaults();
            object[] values = ds.Parameters.Rows[0].ItemArray;
            values[0] = this.Session.CompanyID;
            values[1] = this.Session.UserID;
            data.Parameters.Rows.Add(values);
            this.Save(data);
        }

        public void RemoveDefaults()
        {
            this.Save(this.LoadWithoutDefaults());
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet ParseXmls(Erp.BO.MXAPPaymentFolioImportDataSet ds, string[] filenames)
        {
            if ((ds.Parameters.Rows.Count == 0))
            {
                throw new Ice.Common.BusinessObjectException("There are no import parameters.");
            }
            System.Data.DataTable payments = this.Load().APPayment;
            foreach (string filename in filenames)
            {
                System.Data.DataRow row = ds.XMLFile.Rows.Find(filename);
                if ((row != null))
                {
                    ds.XMLFile.Rows.Remove(row);
                }
                row = ds.XMLFile.Rows.Add(filename);
                try
                {
                    System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                    document.Load(filename);
                    foreach (string column in new string[] { "FiscalFolio", "SupplierTaxID", "PaymentNum", "Amount", "PaymentDate", "PaymentMethod" })
                    {
                        System.Xml.XmlNode node = document.SelectSingleNode((string)(ds.Parameters.Rows[0][column + "XPath"]));
                        row[column] = ((node == null) ? ((object)(System.DBNull.Value)) : node.InnerText);
                    }
                    if ((System.Convert.ToString(row["FiscalFolio"]) == ""))
                    {
                        row["ErrorMsg"] = "The file gives no fiscal folio.";
                    }
                    else
                    {
                        this.Match(ds, row, payments);
                    }
                }
                catch (System.Exception ex)
                {
                    row["ErrorMsg"] = ex.Message;
                }
            }
            return ds;
        }

        public Erp.BO.MXAPPaymentFolioImportDataSet OnMatchedChanged(Erp.BO.MXAPPaymentFolioImportDataSet ds, bool newIsMatched, string filename)
        {
            System.Data.DataRow row = ds.XMLFile.Rows.Find(filename);
            if ((row == null))
            {
                throw new Ice.Common.BusinessObjectException("There is no XML file " + filename + ".");
            }
            if ((newIsMatched == false))
            {
                row["IsMatched"] = false;
                row["HeadNum"] = 0;
            }
            else if ((this.Match(ds, row, this.Load().APPayment) == false))
            {
                throw new Ice.Common.BusinessObjectException("No AP payment fits the XML file " + filename + ".");
            }
            return ds;
        }

        public int UpdateFiscalFolio(Erp.BO.MXAPPaymentFolioImportDataSet ds)
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = this.Load();
            System.Data.DataRow[] rows = ds.XMLFile.Select("IsMatched = true");
            foreach (System.Data.DataRow row in rows)
            {
                System.Data.DataRow payment = data.APPayment.Rows.Find(row["HeadNum"]);
                payment["FiscalFolio"] = row["FiscalFolio"];
                payment["XMLFileName"] = row["FileName"];
            }
            this.Save(data);
            return rows.Length;
        }

        // The first of payments with no folio yet, of the same supplier, and the same number, amount,
        // day and method where the parameters ask for it, that no other matched file of ds holds.
        private bool Match(Erp.BO.MXAPPaymentFolioImportDataSet ds, System.Data.DataRow file, System.Data.DataTable payments)
        {
            foreach (System.Data.DataRow payment in payments.Rows)
            {
                bool fits = ((System.Convert.ToString(payment["FiscalFolio"]) == "") && object.Equals(payment["SupplierTaxID"], file["SupplierTaxID"]));
                foreach (string column in new string[] { "PaymentNum", "Amount", "PaymentDate", "PaymentMethod" })
                {
                    fits &= (((bool)(ds.Parameters.Rows[0]["Match" + column]) == false) || object.Equals(Day(payment[column]), Day(file[column])));
                }
                foreach (System.Data.DataRow other in ds.XMLFile.Rows)
                {
                    fits &= ((other == file) || ((bool)(other["IsMatched"]) == false) || (object.Equals(other["HeadNum"], payment["HeadNum"]) == false));
                }
                if (fits)
                {
                    file["IsMatched"] = true;
                    file["HeadNum"] = payment["HeadNum"];
                    return true;
                }
            }
            return false;
        }

        private static object Day(object value)
        {
            return ((value is System.DateTime) ? ((System.DateTime)(value)).Date : value);
        }

        private Erp.BO.MXAPPaymentFolioImportDataSet LoadWithoutDefaults()
        {
            Erp.BO.MXAPPaymentFolioImportDataSet data = this.Load();
            System.Data.DataRow row = data.Parameters.Rows.Find(new object[] { this.Session.CompanyID, this.Session.UserID });
            if ((row != null))
            {
                data.Parameters.Rows.Remove(row);
            }
            return data;
        }

        // One page of the rows that match whereClause (DataTable.Select syntax); pageSize 0: all.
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
