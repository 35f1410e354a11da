// Stand-in for the ERP client framework that the adapter is built on (the Ice.* namespaces and the
// service-model channels namespace): only the members that the adapter and its callers use. There
// is no application server, field security, translation or class attribute here.
namespace Ice.Core
{
    // The signed-in user and company; their application server is the stand-in server's data file.
    public class Session
    {
        public Session(string userID, string companyID, string appServer)
        {
            this.UserID = userID;
            this.CompanyID = companyID;
            this.AppServer = appServer;
        }

        public string UserID { get; private set; }
        public string CompanyID { get; private set; }
        public string AppServer { get; private set; }
    }
}

namespace Ice.Common
{
    public class BusinessObjectException : System.Exception
    {
        public BusinessObjectException(string message) : 
                base(message)
        {
        }
    }
}

namespace Ice.Bpm.Context
{
    public class ContextDataSet : System.Data.DataSet
    {
    }
}

namespace Ice.Lib
{
    public static class ExceptionBox
    {
        public static void Show(System.Exception ex)
        {
            System.Windows.Forms.MessageBox.Show(ex.Message);
        }
    }
}

namespace Ice.Lib.ClassAttribute
{
    public static class ClassAttributeHandler
    {
        public static void GetAttributes(System.Data.DataSet ds, string businessObject, string nameSpace, Ice.Core.Session session)
        {
        }
    }
}

namespace Ice.Lib.Adapters
{
    public interface IEpiAdapter
    {
    }

    public interface ISearch
    {
    }
}

namespace Ice.Lib.Searches
{
    public enum SearchDataSetMode { List, Data }

    public enum DataSetMode { ListDataSet, RowsDataSet }

    // One page of a search: PageSize 0 means all rows; AbsolutePage counts from 0.
    public class SearchOptions
    {
        public int PageSize { get; set; }
        public int AbsolutePage { get; set; }
        public Ice.Lib.Searches.SearchDataSetMode DataSetMode { get; set; }
    }
}

namespace Ice.Lib.Framework
{
    public static class EpiString
    {
        /// <summary>
        /// Returns text unchanged in this stub, whereas the framework's GetString returns the
        /// translation of text for the user's language.
        /// </summary>
        public static string GetString(string text)
        {
            return text;
        }
    }

    public static class WCFServiceSupport
    {
        // The proxy T, bound to the session; it does the server's work in process.
        public static T CreateImpl<T>(Ice.Core.Session session, string uriPath)
        {
            // uriPath is ignored here, and the proxy is built in process with the session as its
            // only constructor argument; the framework's CreateImpl instead binds the proxy to the
            // service at uriPath on the session's application server.
            return ((T)(System.Activator.CreateInstance(typeof(T), session)));
        }
    }

    public class AdapterMethodEventArgs : System.ComponentModel.CancelEventArgs
    {
        public AdapterMethodEventArgs(string methodName)
        {
            this.MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }

    public abstract class EpiBaseAdapter : System.IDisposable
    {
        // What the adapter reads of its sender: the session, which is the sender or its Session.
        public class SenderInfo
        {
            public Ice.Core.Session Session;
        }

        protected readonly Ice.Lib.Framework.EpiBaseAdapter.SenderInfo sender = new Ice.Lib.Framework.EpiBaseAdapter.SenderInfo();

        public event System.EventHandler<Ice.Lib.Framework.AdapterMethodEventArgs> BeforeAdapterMethod;
        public event System.EventHandler<Ice.Lib.Framework.AdapterMethodEventArgs> AfterAdapterMethod;

        protected EpiBaseAdapter(object Sender)
        {
            this.sender.Session = ((Sender as Ice.Core.Session) 
                        ?? ((Ice.Core.Session)(Sender.GetType().GetProperty("Session").GetValue(Sender, null))));
        }

        public Ice.Core.Session Session { get { return this.sender.Session; } }

        protected abstract string primaryTable { get; }
        protected abstract string primaryColumn { get; }
        protected abstract string startsWithColumn { get; }
        protected abstract string like { get; }
        protected abstract string searchFormName { get; }
        protected abstract string serviceNamespace { get; }
        public abstract Ice.Bpm.Context.ContextDataSet BpmContext { get; set; }
        public abstract string BusinessObjectName { get; }
        public abstract object BusinessObject { get; }
        protected abstract System.Data.DataSet OnGetByID(params object[] parameters);
        protected abstract System.Data.DataSet OnGetRows(Ice.Lib.Searches.SearchOptions opts, out bool MorePages, params string[] whereClauses);
        protected abstract System.Data.DataSet OnGetList(string whereClause, Ice.Lib.Searches.SearchOptions opts, out bool MorePages);
        protected abstract void OnUpdate();
        protected abstract void OnDelete();
        protected abstract void onBOConnect();
        protected abstract void OnCreateImpl();
        public abstract System.Data.DataSet GetCurrentSearchDataSet(Ice.Lib.Searches.SearchDataSetMode dsMode);
        public abstract System.Data.DataSet GetCurrentDataSet(Ice.Lib.Searches.DataSetMode dsMode);

        public void BOConnect()
        {
            this.OnCreateImpl();
            this.onBOConnect();
        }

        public void GetByID(params object[] keys)
        {
            Fill(this.GetCurrentDataSet(Ice.Lib.Searches.DataSetMode.RowsDataSet), this.OnGetByID(keys));
        }

        public void GetRows(Ice.Lib.Searches.SearchOptions opts, out bool morePages, params string[] whereClauses)
        {
            Fill(this.GetCurrentDataSet(Ice.Lib.Searches.DataSetMode.RowsDataSet), this.OnGetRows(opts, out morePages, whereClauses));
        }

        public void GetList(string whereClause, Ice.Lib.Searches.SearchOptions opts, out bool morePages)
        {
            Fill(this.GetCurrentDataSet(Ice.Lib.Searches.DataSetMode.ListDataSet), this.OnGetList(whereClause, opts, out morePages));
        }

        // Fills the search data set of the mode: the list from the first clause, or the rows.
        public System.Data.DataSet InvokeSearch(Ice.Lib.Searches.SearchOptions opts, params string[] whereClauses)
        {
            bool morePages;
            System.Data.DataSet result = ((opts.DataSetMode == Ice.Lib.Searches.SearchDataSetMode.List) 
                        ? this.OnGetList(whereClauses[0], opts, out morePages) 
                        : this.OnGetRows(opts, out morePages, whereClauses));
            return Fill(this.GetCurrentSearchDataSet(opts.DataSetMode), result);
        }

        public void Update()
        {
            this.OnUpdate();
        }

        public void Delete()
        {
            this.OnDelete();
        }

        private static System.Data.DataSet Fill(System.Data.DataSet target, System.Data.DataSet result)
        {
            target.Clear();
            target.Merge(result, false, System.Data.MissingSchemaAction.Ignore);
            return target;
        }

        protected bool OnBeforeAdapterMethod(string methodName)
        {
            Ice.Lib.Framework.AdapterMethodEventArgs args = new Ice.Lib.Framework.AdapterMethodEventArgs(methodName);
            if ((this.BeforeAdapterMethod != null))
            {
                this.BeforeAdapterMethod(this, args);
            }
            return (args.Cancel == false);
        }

        protected void OnAfterAdapterMethod(string methodName)
        {
            if ((this.AfterAdapterMethod != null))
            {
                this.AfterAdapterMethod(this, new Ice.Lib.Framework.AdapterMethodEventArgs(methodName));
            }
        }

        /// <summary>
        /// An empty body in this stub; the framework's method marks the columns of ds with the
        /// user's field security.
        /// </summary>
        protected void setDSExtendedPropsForSecurity(System.Data.DataSet ds)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

namespace Epicor.ServiceModel.Channels
{
    public abstract class ImplBase<TContract> : System.IDisposable
    {
        protected ImplBase(Ice.Core.Session session)
        {
            this.Session = session;
        }

        // "Erp/BO/X" for the contract Erp.Contracts.XSvcContract.
        public static string UriPath
        {
            get
            {
                System.Type contract = typeof(TContract);
                return (contract.Namespace.Split('.')[0] + "/BO/" + contract.Name.Replace("SvcContract", ""));
            }
        }

        public Ice.Core.Session Session { get; private set; }
        public Ice.Bpm.Context.ContextDataSet BpmContext { get; set; }

        public void Dispose()
        {
            this.BpmContext = null;
        }
    }
}
