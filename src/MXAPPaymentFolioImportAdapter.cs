/*
 * Connects a client form to a server business object that imports fiscal folios for payments from
 * XML files and matches them. The proxy is created in OnCreateImpl, and the framework's base
 * adapter drives the OnGet, OnUpdate and OnDelete overrides. The public methods wrap single proxy
 * calls between OnBeforeAdapterMethod and OnAfterAdapterMethod and skip the call when the
 * before-hook returns false. Most of them pass the cached working data set to the server and merge
 * the returned set back into it. That working set, the list set and their separate search copies
 * are created lazily on first access and are released in Dispose.
 */
namespace Erp.Adapters
{
    using System;
    using Ice.Lib.Framework;
    using Ice.Lib.Adapters;
    using Ice.Common;
    using Ice.Lib.Searches;
    using System.Data;
    using System.Reflection;
    
    
    /// <summary>
    /// Implements IEpiAdapter and ISearch, so the framework can use it both as a data adapter and
    /// as a search source.
    /// </summary>
    public class MXAPPaymentFolioImportAdapter : Ice.Lib.Framework.EpiBaseAdapter, Ice.Lib.Adapters.IEpiAdapter, Ice.Lib.Adapters.ISearch
    {
        /// <summary>
        /// Proxy to the server business object. It is null until OnCreateImpl runs and is set back
        /// to null in Dispose, so members that read it before creation or after disposal meet a
        /// null reference.
        /// </summary>
        private Erp.Proxy.BO.MXAPPaymentFolioImportImpl mXAPPaymentFolioImportBO;
        /// <summary>
        /// Backing fields for the lazy properties below. Each stays null until its property getter
        /// first runs, which lets Dispose release only the sets that were actually built.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportDataSet _mXAPPaymentFolioImportData;
        private Erp.BO.MXAPPaymentFolioImportDataSet _mXAPPaymentFolioImportDataSearch;
        private Erp.BO.MXAPPaymentFolioImportListDataSet _mXAPPaymentFolioImportList;
        private Erp.BO.MXAPPaymentFolioImportListDataSet _mXAPPaymentFolioImportListSearch;
        
        protected override string primaryTable
        {
            get
            {
                return "";
            }
        }
        
        protected override string primaryColumn
        {
            get
            {
                return "";
            }
        }
        
        protected override string startsWithColumn
        {
            get
            {
                return "";
            }
        }
        
        protected override string like
        {
            get
            {
                return "";
            }
        }
        
        protected override string searchFormName
        {
            get
            {
                return Ice.Lib.Framework.EpiString.GetString("");
            }
        }
        
        /// <summary>
        /// Expects exactly two arguments, which are cast to string for the proxy's GetByID. Any
        /// other count throws TargetParameterCountException, and a non-string argument makes the
        /// cast throw InvalidCastException.
        /// </summary>
        protected override System.Data.DataSet OnGetByID(params object[] parameters)
        {
            if ((parameters.Length != 2))
            {
                throw new TargetParameterCountException();
            }
            return this.mXAPPaymentFolioImportBO.GetByID(((string)(parameters[0])), ((string)(parameters[1])));
        }
        
        /// <summary>
        /// Forwards three where clauses, in order, with the page size and absolute page taken from
        /// opts. MorePages comes from the proxy and tells the caller whether further pages exist.
        /// </summary>
        protected override System.Data.DataSet OnGetRows(Ice.Lib.Searches.SearchOptions opts, out bool MorePages, params string[] whereClauses)
        {
            if ((whereClauses != null) 
                        && (whereClauses.Length != 3))
            {
                throw new TargetParameterCountException();
            }
            return this.mXAPPaymentFolioImportBO.GetRows(whereClauses[0], whereClauses[1], whereClauses[2], opts.PageSize, opts.AbsolutePage, out MorePages);
        }
        
        /// <summary>
        /// The single where clause and the paging values go straight to the proxy's list query, and
        /// MorePages is filled by the proxy.
        /// </summary>
        protected override System.Data.DataSet OnGetList(string whereClause, Ice.Lib.Searches.SearchOptions opts, out bool MorePages)
        {
            return this.mXAPPaymentFolioImportBO.GetList(whereClause, opts.PageSize, opts.AbsolutePage, out MorePages);
        }
        
        /// <summary>
        /// Sends the whole working data set. Row states decide what the server treats as added,
        /// modified or deleted.
        /// </summary>
        protected override void OnUpdate()
        {
            this.mXAPPaymentFolioImportBO.Update(this.mXAPPaymentFolioImportData);
        }
        
        /// <summary>
        /// Uses the same Update call as OnUpdate, so the deletion travels in the working data set
        /// itself and is not sent as a separate request.
        /// </summary>
        protected override void OnDelete()
        {
            this.mXAPPaymentFolioImportBO.Update(this.mXAPPaymentFolioImportData);
        }
        
        protected override void onBOConnect()
        {
        }
        
        /// <summary>
        /// Clears the working set before the merge, so no earlier rows survive next to the new
        /// parameters. Merge with preserveChanges false and MissingSchemaAction.Ignore drops
        /// incoming tables or columns that the local schema lacks. The method returns true even
        /// when the before-hook cancels, and any exception is rethrown to the caller.
        /// </summary>
        public bool GetNewParameters()
        {
            Erp.BO.MXAPPaymentFolioImportDataSet callContextDataSet;
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("GetNewParameters"))
                {
                    this.mXAPPaymentFolioImportData.Clear();
                    callContextDataSet = this.mXAPPaymentFolioImportBO.GetNewParameters();
                    this.mXAPPaymentFolioImportData.Merge(callContextDataSet, false, System.Data.MissingSchemaAction.Ignore);
                    this.OnAfterAdapterMethod("GetNewParameters");
                }
            }
            catch (System.Exception)
            {
                returnValue = false;
                throw;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Passes the working set to the server and merges nothing back, unlike GetNewParameters.
        /// Exceptions propagate to the caller.
        /// </summary>
        public bool GetDefaults()
        {
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("GetDefaults"))
                {
                    this.mXAPPaymentFolioImportBO.GetDefaults(this.mXAPPaymentFolioImportData);
                    this.OnAfterAdapterMethod("GetDefaults");
                }
            }
            catch (System.Exception)
            {
                returnValue = false;
                throw;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Saves the current working set as defaults on the server.
        /// </summary>
        public bool SaveDefaults()
        {
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("SaveDefaults"))
                {
                    this.mXAPPaymentFolioImportBO.SaveDefaults(this.mXAPPaymentFolioImportData);
                    // AcceptChanges resets every row to Unchanged once the save succeeds, so a
                    // later Update does not resend these rows as edits. It is skipped if
                    // SaveDefaults throws, because the exception leaves the method first.
                    this.mXAPPaymentFolioImportData.AcceptChanges();
                    this.OnAfterAdapterMethod("SaveDefaults");
                }
            }
            catch (System.Exception)
            {
                returnValue = false;
                throw;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Calls the server with no data set, so the local working set stays as it is.
        /// </summary>
        public bool RemoveDefaults()
        {
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("RemoveDefaults"))
                {
                    this.mXAPPaymentFolioImportBO.RemoveDefaults();
                    this.OnAfterAdapterMethod("RemoveDefaults");
                }
            }
            catch (System.Exception)
            {
                returnValue = false;
                throw;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Unlike the methods above, it does not rethrow. A failure is shown to the user through
        /// ExceptionBox and reported as a false result, so callers must check the return value. The
        /// filenames array goes to the server unchanged, and the parsed rows are merged into the
        /// working set.
        /// </summary>
        public bool ParseXMLs(string[] filenames)
        {
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("ParseXMLs"))
                {
                    Erp.BO.MXAPPaymentFolioImportDataSet callContextDataSet;
                    callContextDataSet = this.mXAPPaymentFolioImportBO.ParseXmls(this.mXAPPaymentFolioImportData, filenames);
                    this.mXAPPaymentFolioImportData.Merge(callContextDataSet, false, System.Data.MissingSchemaAction.Ignore);
                    this.OnAfterAdapterMethod("ParseXMLs");
                }
            }
            catch (System.Exception ex)
            {
                returnValue = false;
                Ice.Lib.ExceptionBox.Show(ex);
            }
            return returnValue;
        }
        
        /// <summary>
        /// Sends the new matched flag for one file together with the working set, then merges the
        /// server's result back. Like ParseXMLs, it shows errors and returns false instead of
        /// throwing.
        /// </summary>
        public bool OnMatchedChanged(bool newIsMatched, string filename)
        {
            bool returnValue;
            returnValue = true;
            try
            {
                if (this.OnBeforeAdapterMethod("OnMatchedChanged"))
                {
                    Erp.BO.MXAPPaymentFolioImportDataSet callContextDataSet;
                    callContextDataSet = this.mXAPPaymentFolioImportBO.OnMatchedChanged(this.mXAPPaymentFolioImportData, newIsMatched, filename);
                    this.mXAPPaymentFolioImportData.Merge(callContextDataSet, false, System.Data.MissingSchemaAction.Ignore);
                    this.OnAfterAdapterMethod("OnMatchedChanged");
                }
            }
            catch (System.Exception ex)
            {
                returnValue = false;
                Ice.Lib.ExceptionBox.Show(ex);
            }
            return returnValue;
        }
        
        /// <summary>
        /// Returns the integer the server produces for the update. It returns 0 when the
        /// before-hook cancels or when an exception is caught and shown, so a 0 result cannot tell
        /// these cases apart from a real zero.
        /// </summary>
        public int UpdateFiscalFolio()
        {
            int returnValue;
            returnValue = 0;
            try
            {
                if (this.OnBeforeAdapterMethod("UpdateFiscalFolio"))
                {
                    // Goes through the public MXAPPaymentFolioImportData property, which returns
                    // the same lazily built working set as the private one.
                    returnValue = this.mXAPPaymentFolioImportBO.UpdateFiscalFolio(this.MXAPPaymentFolioImportData);
                    this.OnAfterAdapterMethod("UpdateFiscalFolio");
                }
            }
            catch (System.Exception ex)
            {
                Ice.Lib.ExceptionBox.Show(ex);
            }
            return returnValue;
        }
        
        /// <summary>
        /// The GetBySysRowID has no real implementation; it only raises the adapter method events.
        /// </summary>
        /// <param name="id">The Guid argument (SysRowID)</param>
        /// <returns>Always returns null.</returns>
        public Erp.BO.MXAPPaymentFolioImportDataSet GetBySysRowID(System.Guid id)
        {
            if (this.OnBeforeAdapterMethod("GetBySysRowID"))
            {
                this.OnAfterAdapterMethod("GetBySysRowID");
            }
            return null;
        }
        
        /// <summary>
        /// The GetBySysRowIDs has no real implementation; it only raises the adapter method events.
        /// </summary>
        /// <param name="ids">The list of Guid arguments (SysRowIDs)</param>
        /// <returns>Always returns null.</returns>
        public Erp.BO.MXAPPaymentFolioImportDataSet GetBySysRowIDs(System.Collections.Generic.List<System.Guid> ids)
        {
            if (this.OnBeforeAdapterMethod("GetBySysRowIDs"))
            {
                this.OnAfterAdapterMethod("GetBySysRowIDs");
            }
            return null;
        }
        
        /// <summary>
        /// On first access it builds an empty set, applies the class attributes for this business
        /// object using the sender's session, and sets the security properties. Access therefore
        /// needs sender.Session to be available. Assigning null through the setter makes the next
        /// get build and configure a fresh set.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportDataSet mXAPPaymentFolioImportData
        {
            get
            {
                if ((this._mXAPPaymentFolioImportData == null))
                {
                    this._mXAPPaymentFolioImportData = new Erp.BO.MXAPPaymentFolioImportDataSet();
                    Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(this._mXAPPaymentFolioImportData, "MXAPPaymentFolioImport", "Erp.BO", this.sender.Session);
                    this.setDSExtendedPropsForSecurity(this._mXAPPaymentFolioImportData);
                }
                return this._mXAPPaymentFolioImportData;
            }
            set
            {
                this._mXAPPaymentFolioImportData = value;
            }
        }
        
        /// <summary>
        /// Search copy of the working data set, kept apart from it so search results do not
        /// overwrite the rows being edited. It is built and configured on first access in the same
        /// way.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportDataSet mXAPPaymentFolioImportDataSearch
        {
            get
            {
                if ((this._mXAPPaymentFolioImportDataSearch == null))
                {
                    this._mXAPPaymentFolioImportDataSearch = new Erp.BO.MXAPPaymentFolioImportDataSet();
                    Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(this._mXAPPaymentFolioImportDataSearch, "MXAPPaymentFolioImport", "Erp.BO", this.sender.Session);
                    this.setDSExtendedPropsForSecurity(this._mXAPPaymentFolioImportDataSearch);
                }
                return this._mXAPPaymentFolioImportDataSearch;
            }
            set
            {
                this._mXAPPaymentFolioImportDataSearch = value;
            }
        }
        
        /// <summary>
        /// List-shaped data set returned by GetCurrentDataSet in ListDataSet mode. It is created
        /// lazily with the same attribute and security setup.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportListDataSet mXAPPaymentFolioImportList
        {
            get
            {
                if ((this._mXAPPaymentFolioImportList == null))
                {
                    this._mXAPPaymentFolioImportList = new Erp.BO.MXAPPaymentFolioImportListDataSet();
                    Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(this._mXAPPaymentFolioImportList, "MXAPPaymentFolioImport", "Erp.BO", this.sender.Session);
                    this.setDSExtendedPropsForSecurity(this._mXAPPaymentFolioImportList);
                }
                return this._mXAPPaymentFolioImportList;
            }
            set
            {
                this._mXAPPaymentFolioImportList = value;
            }
        }
        
        /// <summary>
        /// Search copy of the list set, returned by GetCurrentSearchDataSet in List mode.
        /// </summary>
        private Erp.BO.MXAPPaymentFolioImportListDataSet mXAPPaymentFolioImportListSearch
        {
            get
            {
                if ((this._mXAPPaymentFolioImportListSearch == null))
                {
                    this._mXAPPaymentFolioImportListSearch = new Erp.BO.MXAPPaymentFolioImportListDataSet();
                    Ice.Lib.ClassAttribute.ClassAttributeHandler.GetAttributes(this._mXAPPaymentFolioImportListSearch, "MXAPPaymentFolioImport", "Erp.BO", this.sender.Session);
                    this.setDSExtendedPropsForSecurity(this._mXAPPaymentFolioImportListSearch);
                }
                return this._mXAPPaymentFolioImportListSearch;
            }
            set
            {
                this._mXAPPaymentFolioImportListSearch = value;
            }
        }
        
        protected override string serviceNamespace
        {
            get
            {
                // Turns the service's URI path into a namespace by replacing each slash with a
                // colon, so a path "a/b/c" becomes "a:b:c".
                return Epicor.ServiceModel.Channels.ImplBase<Erp.Contracts.MXAPPaymentFolioImportSvcContract>.UriPath.Replace('/', ':');
            }
        }
        
        protected override void OnCreateImpl()
        {
            // Creates the proxy for the session using the contract's URI path. Every proxy-backed
            // member depends on this running first.
            this.mXAPPaymentFolioImportBO = Ice.Lib.Framework.WCFServiceSupport.CreateImpl<Erp.Proxy.BO.MXAPPaymentFolioImportImpl>(this.Session, Epicor.ServiceModel.Channels.ImplBase<Erp.Contracts.MXAPPaymentFolioImportSvcContract>.UriPath);
        }
        
        /// <summary>
        /// Null-safe in both directions: before the proxy exists the getter returns null and the
        /// setter discards the value, so a context set too early is lost.
        /// </summary>
        public override Ice.Bpm.Context.ContextDataSet BpmContext
        {
            get
            {
                if ((this.mXAPPaymentFolioImportBO != null))
                {
                    return this.mXAPPaymentFolioImportBO.BpmContext;
                }
                return null;
            }
            set
            {
                if ((this.mXAPPaymentFolioImportBO != null))
                {
                    this.mXAPPaymentFolioImportBO.BpmContext = value;
                }
            }
        }
        
        /// <summary>
        /// Read-only public view of the working set, so callers can bind to it or edit it but
        /// cannot replace it.
        /// </summary>
        public Erp.BO.MXAPPaymentFolioImportDataSet MXAPPaymentFolioImportData
        {
            get
            {
                return this.mXAPPaymentFolioImportData;
            }
        }
        
        public Erp.BO.MXAPPaymentFolioImportListDataSet MXAPPaymentFolioImportList
        {
            get
            {
                return this.mXAPPaymentFolioImportList;
            }
        }
        
        public override string BusinessObjectName
        {
            get
            {
                return "Erp.BO.MXAPPaymentFolioImport";
            }
        }
        
        public override object BusinessObject
        {
            get
            {
                return this.mXAPPaymentFolioImportBO;
            }
        }
        
        /// <summary>
        /// Search modes map to the separate search copies. Any other mode gets a new empty DataSet
        /// on each call, not a cached one.
        /// </summary>
        public override System.Data.DataSet GetCurrentSearchDataSet(Ice.Lib.Searches.SearchDataSetMode dsMode)
        {
            if ((dsMode == Ice.Lib.Searches.SearchDataSetMode.List))
            {
                return this.mXAPPaymentFolioImportListSearch;
            }
            else
            {
                if ((dsMode == Ice.Lib.Searches.SearchDataSetMode.Data))
                {
                    return this.mXAPPaymentFolioImportDataSearch;
                }
            }
            return new System.Data.DataSet();
        }
        
        /// <summary>
        /// ListDataSet and RowsDataSet modes return the cached list and working sets. Any other
        /// mode gets a fresh empty DataSet.
        /// </summary>
        public override System.Data.DataSet GetCurrentDataSet(Ice.Lib.Searches.DataSetMode dsMode)
        {
            if ((dsMode == Ice.Lib.Searches.DataSetMode.ListDataSet))
            {
                return this.mXAPPaymentFolioImportList;
            }
            else
            {
                if ((dsMode == Ice.Lib.Searches.DataSetMode.RowsDataSet))
                {
                    return this.mXAPPaymentFolioImportData;
                }
            }
            return new System.Data.DataSet();
        }
        
        /// <summary>
        /// Hands the sender to the base adapter, which supplies the sender.Session that the lazy
        /// getters use.
        /// </summary>
        public MXAPPaymentFolioImportAdapter(object Sender) : 
                base(Sender)
        {
        }
        
        protected override void Dispose(bool disposing)
        {
            // Releases resources only on an explicit dispose when the proxy exists. The proxy is
            // disposed first, then each data set that was actually built.
            if ((disposing 
                        && (this.mXAPPaymentFolioImportBO != null)))
            {
                this.mXAPPaymentFolioImportBO.Dispose();
                // Each field is nulled after it is disposed, so a later property access would
                // build a new set and not return a disposed one.
                if ((this._mXAPPaymentFolioImportData != null))
                {
                    this._mXAPPaymentFolioImportData.Dispose();
                    this._mXAPPaymentFolioImportData = null;
                }
                if ((this._mXAPPaymentFolioImportDataSearch != null))
                {
                    this._mXAPPaymentFolioImportDataSearch.Dispose();
                    this._mXAPPaymentFolioImportDataSearch = null;
                }
                if ((this._mXAPPaymentFolioImportList != null))
                {
                    this._mXAPPaymentFolioImportList.Dispose();
                    this._mXAPPaymentFolioImportList = null;
                }
                if ((this._mXAPPaymentFolioImportListSearch != null))
                {
                    this._mXAPPaymentFolioImportListSearch.Dispose();
                    this._mXAPPaymentFolioImportListSearch = null;
                }
                mXAPPaymentFolioImportBO = null;
            }
            // Runs whether or not the branch above did, so the base adapter always gets to clean
            // up.
            base.Dispose(disposing);
        }
    }
}
