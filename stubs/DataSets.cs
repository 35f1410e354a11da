// Stand-in for the data sets of the business object's service contract: the user's import
// parameters, the AP payments and the XML files read, and the list of saved parameters.
namespace Erp.BO
{
    public class MXAPPaymentFolioImportDataSet : System.Data.DataSet
    {
        public MXAPPaymentFolioImportDataSet()
        {
            this.DataSetName = "MXAPPaymentFolioImportDataSet";
            this.Locale = System.Globalization.CultureInfo.InvariantCulture;
            Erp.BO.MXAPPaymentFolioImportDataSet.AddTable(this, "Parameters", 2, "Company", "UserID", "FiscalFolioXPath", "SupplierTaxIDXPath", "PaymentNumXPath", "AmountXPath", "PaymentDateXPath", "PaymentMethodXPath", "MatchPaymentNum:Boolean", "MatchAmount:Boolean", "MatchPaymentDate:Boolean", "MatchPaymentMethod:Boolean");
            Erp.BO.MXAPPaymentFolioImportDataSet.AddTable(this, "APPayment", 1, "HeadNum:Int32", "SupplierTaxID", "PaymentNum", "Amount:Decimal", "PaymentDate:DateTime", "PaymentMethod", "FiscalFolio", "XMLFileName");
            Erp.BO.MXAPPaymentFolioImportDataSet.AddTable(this, "XMLFile", 1, "FileName", "FiscalFolio", "SupplierTaxID", "PaymentNum", "Amount:Decimal", "PaymentDate:DateTime", "PaymentMethod", "IsMatched:Boolean", "HeadNum:Int32", "ErrorMsg").Columns["HeadNum"].DefaultValue = 0;
        }

        public System.Data.DataTable Parameters { get { return this.Tables["Parameters"]; } }
        public System.Data.DataTable APPayment { get { return this.Tables["APPayment"]; } }
        public System.Data.DataTable XMLFile { get { return this.Tables["XMLFile"]; } }

        // A table of the columns "Name" (a string) or "Name:Type" keyed on the first keyCount of them.
        internal static System.Data.DataTable AddTable(System.Data.DataSet ds, string name, int keyCount, params string[] columns)
        {
            System.Data.DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
            {
                string[] parts = (column + ":String").Split(':');
                table.Columns.Add(parts[0], System.Type.GetType("System." + parts[1]));
            }
            table.Columns.Add("SysRowID", typeof(System.Guid));
            table.Columns.Add("RowMod", typeof(string));
            System.Data.DataColumn[] key = new System.Data.DataColumn[keyCount];
            foreach (System.Data.DataColumn column in table.Columns)
            {
                if ((column.Ordinal < keyCount))
                {
                    key[column.Ordinal] = column;
                }
                if ((column.DataType == typeof(bool)))
                {
                    column.DefaultValue = false;
                }
                if ((column.DataType == typeof(System.DateTime)))
                {
                    column.DateTimeMode = System.Data.DataSetDateTime.Unspecified;
                }
            }
            table.PrimaryKey = key;
            return table;
        }
    }

    public class MXAPPaymentFolioImportListDataSet : System.Data.DataSet
    {
        public MXAPPaymentFolioImportListDataSet()
        {
            this.DataSetName = "MXAPPaymentFolioImportListDataSet";
            Erp.BO.MXAPPaymentFolioImportDataSet.AddTable(this, "MXAPPaymentFolioImportList", 2, "Company", "UserID");
        }
    }
}
